/*
 * Drives a round-result dialog. Three setters write the level, status and word texts, and setwin
 * or setlose switch the two buttons and the two images so that one of each pair is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class panel_dialog : MonoBehaviour {
    
    public GameObject status;
    public GameObject word;
    public GameObject button_next;
    public GameObject button_menu;
    public GameObject image_win;
    public GameObject image_lose;
    public Text text_level;

    public void settext_level(string text)
    {
        text_level.text = text;
    }

    public void setstatus(string text)
    {
        // status and word are GameObjects, so each call looks up their Text component, and they
        // must carry one.
        status.GetComponent<Text>().text = text;
    }

    public void setword(string text)
    {
        word.GetComponent<Text>().text = text;
    }

    public void setwin()
    {
        // A win offers the next button and the win image; setlose shows the menu button and the
        // lose image instead.
        button_next.SetActive(true);
        button_menu.SetActive(false);
        image_win.SetActive(true);
        image_lose.SetActive(false);
    }
    public void setlose()
    {
        button_next.SetActive(false);
        button_menu.SetActive(true);
        image_win.SetActive(false);
        image_lose.SetActive(true);

    }

}
