/*
 * Each time the object is enabled, makes its CanvasGroup invisible and unclickable, then has the
 * Fader on the same object fade it in.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class panel_fade : MonoBehaviour {

    void OnEnable()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.blocksRaycasts = false;

        if (gameObject.activeSelf)
        {
            GetComponent<Fader>().FadeMeIn();   
        }
    }
}
