/*
 * Rebuilds a scrolling list of words from a wordController, with one button per word, and opens a
 * dictionary panel when a word is clicked. makelist removes the old buttons, stacks new ones
 * downward by the prefab's height and grows the content to fit. buttonClick shows the word in
 * upper case together with the text returned by findgetworddict.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class panel_openwords : MonoBehaviour
{
    public GameObject wordcontroller;
    public GameObject panel_openword_dict;
    public GameObject panel_openword_dict_content;

    public GameObject messagebuttonpref;
    public GameObject messageboxcontent;

    public void makelist()
    {
        if (this.gameObject.activeSelf)
        {
            ArrayList bywordslist = wordcontroller.GetComponent<wordController>().getWordtoByList();

            // Destroy takes effect at the end of the frame, so the old buttons still exist while
            // the new ones are added.
            foreach (Transform child in messageboxcontent.transform)
            {
                Destroy(child.gameObject);
            }

            messageboxcontent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);

            float prefheight = messagebuttonpref.GetComponent<RectTransform>().rect.height;

            for (int i = 0; i < bywordslist.Count; i++)
            {
                GameObject temppref = Instantiate(messagebuttonpref, messageboxcontent.transform);
                // With a 40-unit prefab, the third button (i = 2) sits at y = -80, and the content
                // height becomes 120.
                temppref.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -i * prefheight);

                // The word is copied into a local so each listener captures its own word, not the
                // shared loop index.
                var word = bywordslist[i].ToString();
                temppref.GetComponentInChildren<Text>().text = word;

                Button mlbutton = temppref.GetComponent<Button>();
                mlbutton.onClick.AddListener(() => buttonClick(word));
                messageboxcontent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (i * prefheight) + prefheight);
            }
        }
    }

    private void buttonClick(string thisword)
    {
        panel_openword_dict.SetActive(true);
        panel_openword_dict_content.GetComponent<Text>().text = thisword.ToUpper() + " - " + wordcontroller.GetComponent<wordController>().findgetworddict(thisword);
    }
}
