/*
 * Shows one player's entry during a game. It marks real users, scales a star bar to a rating, and
 * owns any avatar sprite other than the default, destroying it and its texture when the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class useringameController : MonoBehaviour
{
    public GameObject starsline;
    public GameObject iconuser;
    public Sprite _imageDefault;
    public bool isrealuser;
    public GameObject iconrealuser;
    public string id_user;
    public Text nameuser;
    public Text word;
    public Text timer;
    public Text field;
    public Text scores;
    public Text lang;
    public Text countheart;
    public GameObject iconheart;
    public string testrait;
    private void Start()
    {
        iconuser.GetComponent<Image>().sprite = _imageDefault;
    }

    public void setrealuser(string setact)
    {
        // Only the exact string "1" shows the real-user icon.
        if (setact == "1") iconrealuser.SetActive(true);
        else iconrealuser.SetActive(false);
    }

    public void rating(string text)
    {
        float f = 0;
        // Parsed with the invariant culture, so "3.5" works on any device locale; text that cannot
        // be parsed counts as 0.
        if (!float.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out f))
        {
            f = 0f;
        }
        if (f > 5) f = 5;

        // A rating of "3.5" gives perc 0.7, so a 200-wide parent gives a 140-wide star bar.
        float perc = f / 5;

        float _w = starsline.transform.parent.GetComponent<RectTransform>().rect.width;
        float _sw = _w * perc;
        // The width comes from the parent's current rect, so the parent must already be laid out
        // when this runs.
        starsline.GetComponent<RectTransform>().sizeDelta = new Vector2(_sw, starsline.GetComponent<RectTransform>().rect.height);
    }

    private void OnDestroy()
    {
        if (iconuser.GetComponent<Image>().sprite != null)
        {
            // The shared default sprite is kept; any other sprite is treated as owned and
            // destroyed with its texture.
            if (iconuser.GetComponent<Image>().sprite != _imageDefault)
            {
                DestroyImmediate(iconuser.GetComponent<Image>().sprite.texture);
                DestroyImmediate(iconuser.GetComponent<Image>().sprite);
                Resources.UnloadUnusedAssets();
                print("destroy");
            }
            iconuser.GetComponent<Image>().sprite = null;
        }
    }
}
