/*
 * Drives the word game's screen: on start it hides every popup panel except the main menu and
 * stretches each panel to fill its parent. It then loads the per-length scores from PlayerPrefs
 * and, on first launch only, opens the language picker. The continue button is shown only when a
 * saved game string exists for the current language index and word length; Start, loadscore_level
 * and setwordlength each repeat this check. Other code calls the public methods to open the
 * result, dead-end and quick-message panels, to clear the playfield texts, and to rebuild the
 * scrolling list of tried words.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GUIController : MonoBehaviour
{
    // всплывающие панели-------------------------
    public GameObject panel_dialog;
    public GameObject panel_dialog_deadend;
    public GameObject panel_menu;
    public GameObject Panel_menu_newgame_dialog;
    public GameObject panel_menu_howplay;
    public GameObject panel_menu_config;
    public GameObject panel_menu_config_dialog;
    public GameObject panel_menu_config_dialog_lang;
    public GameObject panel_openwords;
    public GameObject panel_openwords_dict;
    public GameObject panel_fastmessage;
    public GameObject panel_shop;

    // обьекты игрового поля---------------------
    public GameObject enterword;
    public GameObject firstword;
    public GameObject knowlettrs;
    public GameObject unknowlettrs;
    public GameObject alphabet;
    public GameObject guitrying;
    public GameObject levels;
    public GameObject chance_text;

    // обьекты счета-----------------------------
    public Text labels_score_3;
    public Text labels_score_4;
    public Text labels_score_5;
    public Text labels_score_6;
    // префабы
    public GameObject messagebuttonpref;
    public GameObject messageboxcontent;
    public Text InputFieldWord_Placeholder;
    public GameObject button_continue;

    /// <summary>
    /// Used together with the stored language index to build the save key; it starts at 4 and is
    /// changed through setwordlength.
    /// </summary>
    public int wordlenght = 4;

    void Start()
    {


        // The key joins "savesome", the stored language int and the length. For example, language
        // 1 with length 5 looks up "savesome15". A missing or empty string hides the continue
        // button.
        if (PlayerPrefs.GetString("savesome" + PlayerPrefs.GetInt("lang", 0) + wordlenght.ToString(), string.Empty) != string.Empty)
        {
            button_continue.SetActive(true);
        }
        else
        {
            button_continue.SetActive(false);
        }

        panel_shop.SetActive(false);
        // Zeroing offsetMin and offsetMax makes the rect match its anchors exactly, so a panel
        // with stretched anchors fills its parent wherever it was placed in the editor.
        panel_shop.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_shop.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);


        panel_menu_config_dialog_lang.SetActive(false);
        panel_menu_config_dialog_lang.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_menu_config_dialog_lang.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);



        panel_dialog_deadend.SetActive(false);
        panel_dialog_deadend.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_dialog_deadend.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        panel_fastmessage.SetActive(false);
        panel_fastmessage.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_fastmessage.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        Panel_menu_newgame_dialog.SetActive(false);
        Panel_menu_newgame_dialog.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        Panel_menu_newgame_dialog.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        panel_openwords.SetActive(false);
        panel_openwords.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_openwords.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        panel_openwords_dict.SetActive(false);
        panel_openwords_dict.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_openwords_dict.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // всплывающие панели
        panel_dialog.SetActive(false);
        panel_dialog.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_dialog.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // The main menu is the only panel left active after Start.
        panel_menu.SetActive(true);
        panel_menu.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_menu.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        panel_menu_howplay.SetActive(false);
        panel_menu_howplay.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_menu_howplay.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        panel_menu_config.SetActive(false);
        panel_menu_config.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_menu_config.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);


        panel_menu_config_dialog.SetActive(false);
        panel_menu_config_dialog.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        panel_menu_config_dialog.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // Runs after the panels are reset; it fills the score labels and checks the continue
        // button again.
        loadscore_level();

        // The "fistlang" flag is 0 until this block runs once. It then stores 1 and saves at once,
        // so the language dialog appears only on the first launch.
        if (PlayerPrefs.GetInt("fistlang", 0) == 0)
        {
            panel_menu_config_dialog_lang.SetActive(true);
            PlayerPrefs.SetInt("fistlang", 1);
            PlayerPrefs.Save();
        }

    }


    public void showfastmessage(string text)
    {
        // The panel is activated before its fastmessage component receives the text.
        panel_fastmessage.SetActive(true);
        panel_fastmessage.GetComponent<fastmessage>().showmessage(text);
    }

    public void open_panel_words()
    {
        // This only asks the panel's own component to build its list; this method does not change
        // the panel's active state.
        panel_openwords.GetComponent<panel_openwords>().makelist();
    }

    public void loadscore_level()
    {
        // GetInt without a default returns 0 for a missing key, so a fresh install shows zero for
        // every length.
        labels_score_3.text = PlayerPrefs.GetInt("labels_score_3").ToString();
        labels_score_4.text = PlayerPrefs.GetInt("labels_score_4").ToString();
        labels_score_5.text = PlayerPrefs.GetInt("labels_score_5").ToString();
        labels_score_6.text = PlayerPrefs.GetInt("labels_score_6").ToString();

        if (PlayerPrefs.GetString("savesome" + PlayerPrefs.GetInt("lang", 0) + wordlenght.ToString(), string.Empty) != string.Empty)
        {
            button_continue.SetActive(true);
        }
        else
        {
            button_continue.SetActive(false);
        }
    }

    /// <summary>
    /// Writes zeros, saves them, then reloads the labels so the screen matches the stored values.
    /// </summary>
    public void resetscore()
    {
        PlayerPrefs.SetInt("labels_score_3", 0);
        PlayerPrefs.SetInt("labels_score_4", 0);
        PlayerPrefs.SetInt("labels_score_5", 0);
        PlayerPrefs.SetInt("labels_score_6", 0);
        PlayerPrefs.Save();
        loadscore_level();
    }

    public void openmenu()
    {
        panel_menu.SetActive(true);
    }

    public void opendialogdeadend()
    {
        panel_dialog_deadend.SetActive(true);
    }

    /// <summary>
    /// The level text is set first, then the status text and win or lose state chosen by win, then
    /// the word. The panel is shown only after all of these are filled in. The status strings are
    /// passed in language-index order, Russian then English.
    /// </summary>
    public void opendialog(bool win, string word, int level)
    {
        panel_dialog.GetComponent<panel_dialog>().settext_level(level.ToString());
        if (win)
        {
            panel_dialog.GetComponent<panel_dialog>().setstatus(localizationController.localization(new string[] { "ОТГАДАНО", "SUCCESSFUL" }));
            panel_dialog.GetComponent<panel_dialog>().setwin();
        }
        else
        {
            panel_dialog.GetComponent<panel_dialog>().setstatus(localizationController.localization(new string[] { "ПОПЫТКИ ЗАКОНЧИЛИСЬ", "ATTEMPT TO END" }));
            panel_dialog.GetComponent<panel_dialog>().setlose();
        }

        panel_dialog.GetComponent<panel_dialog>().setword(word);
        panel_dialog.SetActive(true);
    }

    public void clearalltext()
    {
        enterword.GetComponent<InputField>().text = string.Empty;
        firstword.GetComponent<Text>().text = string.Empty;
        alphabet.GetComponent<Text>().text = string.Empty;
        levels.GetComponent<Text>().text = string.Empty;
        chance_text.GetComponent<Text>().text = string.Empty;
        clearwordslist();
        guitrying.GetComponent<Text>().text = string.Empty;
        knowlettrs.GetComponent<Text>().text = string.Empty;
        unknowlettrs.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Same as clearalltext except that the levels and chance_text texts are kept, so they carry
    /// over into the next level.
    /// </summary>
    public void cleartextnextlevel()
    {
        enterword.GetComponent<InputField>().text = string.Empty;
        firstword.GetComponent<Text>().text = string.Empty;
        alphabet.GetComponent<Text>().text = string.Empty;
        clearwordslist();
        guitrying.GetComponent<Text>().text = string.Empty;
        knowlettrs.GetComponent<Text>().text = string.Empty;
        unknowlettrs.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Stores the length and immediately recomputes the continue button for that length under the
    /// current language.
    /// </summary>
    public void setwordlength( int wrdl = 4 )
    {

        wordlenght = wrdl;

        if (PlayerPrefs.GetString("savesome" + PlayerPrefs.GetInt("lang", 0) + wordlenght.ToString(), string.Empty) != string.Empty)
        {
            button_continue.SetActive(true);
        }
        else
        {
            button_continue.SetActive(false);
        }
    }

    void clearwordslist()
    {
        // Destroy is deferred until the end of the frame, so the children are removed only after
        // this loop has finished.
        foreach (Transform child in messageboxcontent.transform)
        {
            Destroy(child.gameObject);
        }

        // A zero sizeDelta collapses the content height, so the scroll area has nothing left to
        // scroll.
        messageboxcontent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
    }

    public void makebywordslist(string[] wordslist)
    {
        // The list is rebuilt only while this object is itself active; activeSelf ignores the
        // state of its parents.
        if (this.gameObject.activeSelf)
        {
            foreach (Transform child in messageboxcontent.transform)
            {
                Destroy(child.gameObject);
            }

            // Rows are stacked downward, each offset by the prefab's height, and the content
            // height grows to count times height. For example, three words with a height of 40 go
            // at y 0, -40 and -80, and the content height becomes 120. An empty array leaves the
            // old content size unchanged.
            float messageleght = messagebuttonpref.GetComponent<RectTransform>().rect.height;
            for (int i = 0; i < wordslist.Length; i++)
            {
                GameObject mes = Instantiate(messagebuttonpref, messageboxcontent.transform);
                mes.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -i * messageleght);

                // Words are shown in upper case, whatever case the caller passes.
                mes.GetComponentInChildren<Text>().text = wordslist[i].ToUpper();
                messageboxcontent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, i * messageleght + messageleght);
            }

        }
    }
}
