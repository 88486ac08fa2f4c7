/*
 * Fades a UI element in and out with coroutines, using a CanvasGroup's alpha for fades and an
 * Image's fillAmount for fills. Each frame adds or subtracts Time.deltaTime divided by a duration,
 * so a 2-second fade at 60 fps moves about 0.0083 per frame. The coroutines are started by name so
 * that StopCoroutine with the same name can cancel them. Fade-in and fade-out cancel each other,
 * and fillIn cancels every coroutine on the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Takes a type in its constructor but stores nothing.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute:System.Attribute {
    public MonoPInvokeCallbackAttribute(System.Type type) {
    }
}

public class Fader : MonoBehaviour {

    public float             durationFadeIn  = 2f;
    public float             durationFadeOut = 2f;
    public float             waitdelay       = 0.5f;
    public bool              autofade;
    public bool              autofill;


    void OnEnable()
    {
        // fillIn stops every coroutine, so it goes first and the fade-in it would stop starts after.
        if (autofill)
        {
            fillIn();
        }

        if (autofade)
        {
            FadeMeIn();
        }
    }


    public void fillIn()
    {
        // This also cancels any fade running on this component, not only an earlier fill.
        StopAllCoroutines();
        StartCoroutine("DofillIn");
    }

    IEnumerator DofillIn()
    {

        // Needs an Image component on the same GameObject.
        var image = GetComponent<Image>();

        image.fillAmount = 0;


        yield return new WaitForSeconds(waitdelay);


        while (image.fillAmount < 1)
        {
            image.fillAmount += Time.deltaTime / durationFadeIn;
            yield return null;
        }


        yield return null;
    }


    public void FadeMeOut()
    {
        StopCoroutine("DoFadeIn");
        StartCoroutine("DoFadeOut");
    }

    public void FadeMeIn()
    {
        StopCoroutine("DoFadeOut");
        StartCoroutine("DoFadeIn");
    }

    public void FadeInDelayOut()
    {
        // Restarting by name means a repeated call begins again from alpha 0 rather than running
        // two sequences at once.
        StopCoroutine("DoFadeInDelayOut");
        StartCoroutine("DoFadeInDelayOut");
    }

    IEnumerator DoFadeInDelayOut()
    {
        var canvasGroup = GetComponent<CanvasGroup>();

        canvasGroup.alpha = 0;



        canvasGroup.blocksRaycasts = false;
        gameObject.SetActive(true);
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += Time.deltaTime / durationFadeIn;
            yield return null;
        }

        // Snaps to exactly 1 because the last step can overshoot.
        canvasGroup.alpha = 1;

        // Hold time while fully visible, which fastmessage sets from the message length.
        yield return new WaitForSeconds(waitdelay);

        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.deltaTime / durationFadeOut;
            yield return null;
        }

        canvasGroup.interactable = false;
        gameObject.SetActive(false);


        yield return null;



    }

    IEnumerator DoFadeIn()
    {
        var canvasGroup = GetComponent<CanvasGroup>();

        canvasGroup.alpha               = 0;
        canvasGroup.interactable        = true;
        // Raycasts stay off until the element is fully visible, so clicks pass through during the
        // fade.
        canvasGroup.blocksRaycasts      = false;


        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += Time.deltaTime / durationFadeIn;
            yield return null;
        }

        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;

        yield return null;

    }

    IEnumerator DoFadeOut()
    {
        var canvasGroup = GetComponent<CanvasGroup>();

        canvasGroup.alpha = 1;

        canvasGroup.interactable    = true;
        // Raycasts are turned off at the start, so the fading element stops catching clicks at
        // once.
        canvasGroup.blocksRaycasts  = false;


        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.deltaTime / durationFadeOut;
            yield return null;
        }



        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        yield return null;



    }
}
