/*
 * Shows a letter picker. makealphagame picks the alphabet by the "lang" PlayerPref index and
 * replaces the old buttons with one button per upper-case letter, five to a row, centred on the
 * container. Each button sends its letter through the static showAlphabetGetletter callback and
 * hides the picker. closelist sends an empty string instead, so listeners can tell a cancel from a
 * choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class showAlphabet : MonoBehaviour {
    public delegate void showAlphabetAction();
    /// <summary>
    /// The no-op default lets the picker work with no subscriber.
    /// </summary>
    public static System.Action<string> showAlphabetGetletter = (a) => { return; };
    public GameObject button_alpha;
    public GameObject alphabetlist;
    public string word;
    private string currentalphabet;
    public int setlang;
    /// <summary>
    /// Index 0 holds the 32 Cyrillic letters without ё, and index 1 the 26 Latin ones, so "lang"
    /// must be 0 or 1.
    /// </summary>
    public string[] alphabetLetters = new string[] {
        "абвгдежзийклмнопрстуфхцчшщъыьэюя",
        "abcdefghijklmnopqrstuvwxyz"
    };

    public void makealphagame()
    {
        this.gameObject.SetActive(true);
        // GetInt returns 0 for a missing key, so the first alphabet is the default.
        setlang = PlayerPrefs.GetInt("lang");
        currentalphabet = alphabetLetters[setlang];
        currentalphabet = currentalphabet.ToUpper();
        //destroy
        foreach (Transform child in alphabetlist.transform)
        {
            child.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            Destroy(child.gameObject);
        }
        //create
        var sw_line = 5; // буквы по строкам
        // 32 letters give 7 rows with 2 on the last, and 26 give 6 rows with 1 on the last.
        var sw_largc = Mathf.CeilToInt((float)currentalphabet.Length / sw_line); // общее число 
        // Centres a five-button row on x = 0: with 100-wide buttons the first centre is at -200
        // and the fifth at +200.
        float startX = -(button_alpha.GetComponent<RectTransform>().sizeDelta.x * sw_line) / 2 + button_alpha.GetComponent<RectTransform>().sizeDelta.x / 2;
        // The top row starts half the block's height above the centre; 7 rows of 80 put it at 280,
        // and each following row is 80 lower.
        float startY = (button_alpha.GetComponent<RectTransform>().sizeDelta.y * sw_largc) / 2;
        for (int i = 0; i < sw_largc; i++)
        {
            for (int j = 0; j < sw_line; j++)
            {
                if (j + i * sw_line < currentalphabet.Length)
                {
                    GameObject box = Instantiate(button_alpha, new Vector3(startX + (button_alpha.GetComponent<RectTransform>().sizeDelta.x * j), startY - ((button_alpha.GetComponent<RectTransform>().sizeDelta.y) * i), 0), Quaternion.identity);
                    box.GetComponent<RectTransform>().anchoredPosition = new Vector3(startX + (button_alpha.GetComponent<RectTransform>().sizeDelta.x * j), startY - ((button_alpha.GetComponent<RectTransform>().sizeDelta.y) * i), 0);
                    box.transform.SetParent(alphabetlist.transform, false);

                    box.GetComponentInChildren<Text>().text = currentalphabet.Substring(j + i * sw_line, 1);

                    Button localbt = box.GetComponent<Button>();
                    // box is a new local on each pass, so each listener reports its own button's
                    // letter.
                    localbt.onClick.AddListener(() => buttonClick(box));
                }
            }
        }
    }

    private void buttonClick(GameObject indexObject)
    {
        showAlphabetGetletter(indexObject.GetComponentInChildren<Text>().text);
        // The picker is hidden after the callback, so if a listener reopens it during the
        // callback, it is hidden again.
        this.gameObject.SetActive(false);
    }

    public void closelist()
    {
        showAlphabetGetletter(string.Empty);
        this.gameObject.SetActive(false);
    }
}
