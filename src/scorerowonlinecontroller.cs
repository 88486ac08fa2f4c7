/*
 * Fills one leaderboard row: setsorerow writes the place number, stars, name and score, and shows
 * a ribbon image tinted for places 1 to 3. The avatar starts as the default sprite. On destroy,
 * any other sprite is destroyed with its texture and unused assets are unloaded, so the row owns
 * any other avatar sprite assigned to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class scorerowonlinecontroller : MonoBehaviour
{
    public GameObject rating_obj;
    public GameObject imagefanfar;
    public GameObject avatarimage;
    public Sprite _imageDefault;
    public Text nn_obj;
    public Text nameplayer_obj;
    public Text score_obj;
    public Text heartcount;
    public GameObject verify;
    public Color gold;
    public Color solver;
    public Color bronze;
    private void Start()
    {
        avatarimage.GetComponent<Image>().sprite = _imageDefault;
    }

    public void setsorerow(string nn, string rating, string nameplayer, string score)
    {
        // Hidden first, so a row filled again for a place below third loses an earlier ribbon.
        imagefanfar.SetActive(false);

        nn_obj.text = nn;
        rating_obj.GetComponent<ratingstarcontroller>().rating(rating);
        nameplayer_obj.text = nameplayer;
        score_obj.text = score;

        // nn is compared as text, so only exactly "1", "2" or "3" get a colour; "01" or " 1" do
        // not.
        switch (nn)
        {
            case "1":

                imagefanfar.GetComponent<Image>().color = gold;
                imagefanfar.SetActive(true);
                break;
            case "2":

                imagefanfar.GetComponent<Image>().color = solver;
                imagefanfar.SetActive(true);
                break;
            case "3":

                imagefanfar.GetComponent<Image>().color = bronze;
                imagefanfar.SetActive(true);
                break;
        }
    }

    private void OnDestroy()
    {
        if (avatarimage.GetComponent<Image>().sprite != null)
        {
            // The shared default sprite is left alone; only a different sprite is treated as owned
            // and destroyed.
            if (avatarimage.GetComponent<Image>().sprite != _imageDefault)
            {
                DestroyImmediate(avatarimage.GetComponent<Image>().sprite.texture);
                DestroyImmediate(avatarimage.GetComponent<Image>().sprite);
                Resources.UnloadUnusedAssets();
                print("destroy");
            }
            avatarimage.GetComponent<Image>().sprite = null;
        }
    }
}
