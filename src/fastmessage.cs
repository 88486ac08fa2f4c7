/*
 * Shows a text message through the Fader on the same object. The Fader's hold time is set from the
 * message length, and after delay seconds the Fader fades in, holds, then fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(CanvasGroup))]
public class fastmessage : MonoBehaviour {

	public Text text;
	public float delay;

	void OnEnable()
	{
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
    }


	public void showmessage(string stringtext)
	{
		text.text = stringtext;
		// Text shows at 25 characters per second, so 50 characters hold for 2 seconds, and short
		// text holds for at least 0.5 seconds.
		float calc_wait =  stringtext.Length / 25f;
		if (calc_wait < 0.5f) {
			calc_wait = 0.5f;
		} 

		GetComponent<Fader>().waitdelay = calc_wait;

		if (gameObject.activeSelf) {
			StartCoroutine("waiting");
		}

		
	}

    IEnumerator waiting()
    {
        yield return new WaitForSeconds(delay);
        if (gameObject.activeSelf)
        {
            GetComponent<Fader>().FadeInDelayOut();
        }



    }



}
