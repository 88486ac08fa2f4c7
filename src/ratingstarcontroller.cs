/*
 * Sizes a star strip to a 0–5 rating as a share of its parent's width, either at once or by a
 * coroutine. rating stores the parent width in a shared field before starting the coroutine, which
 * reads it every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

public class ratingstarcontroller : MonoBehaviour
{
    public GameObject starsline;

    public float durationFadeIn;

    public float waitdelay;

    float widthparent;

    public bool smoothfill;

    public void rating(string text)
    {
        float rait;
        // Unparsable text counts as 0; invariant culture keeps "3.5" readable whatever the device
        // locale.
        if (!float.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out rait))
            rait = 0;
                   
        if (rait> 5)      
            rait = 5;
        float raitp= rait / 5f;

        widthparent = starsline.transform.parent.GetComponent<RectTransform>().rect.width;
        // For example, "3.5" becomes 0.7, so a 200-wide parent gives a 140-wide strip.
        float width = widthparent * raitp;
        // Unity cannot start a coroutine on an inactive object, so that case sets the width
        // directly.
        if (smoothfill && isActiveAndEnabled)
            StartCoroutine("smoothfillDo", raitp);
        else      
            starsline.GetComponent<RectTransform>().sizeDelta = new Vector2(width, starsline.GetComponent<RectTransform>().rect.height);      
    }
    IEnumerator smoothfillDo(float p_rait)
    {
    
        float p_width=0;
        starsline.GetComponent<RectTransform>().sizeDelta = new Vector2(widthparent * p_width, starsline.GetComponent<RectTransform>().rect.height);
        yield return new WaitForSeconds(waitdelay);
        while (p_width < p_rait)
        {
            // A full 0-to-1 fill takes durationFadeIn seconds, and Min stops the fill exactly at
            // the target.
            p_width = Mathf.Min(p_width + Time.deltaTime / durationFadeIn, p_rait);
            starsline.GetComponent<RectTransform>().sizeDelta = new Vector2(widthparent * p_width, starsline.GetComponent<RectTransform>().rect.height);
            yield return null;
        }
        yield return null;
    }
}
