/*
 * Sets the Text on this object to the entry of local at the language index stored under "lang". It
 * does this on Start and again whenever GameController raises its language-change event. Static
 * helpers return a string, or a short language tag, for the stored index.
 */
using UnityEngine;

public class localizationController : MonoBehaviour
{
    public string[] local;

    public void setlang(int lang)
    {
        PlayerPrefs.SetInt("lang", lang);
        PlayerPrefs.Save();
    }

    private void Start()
    {
        menucontrollerChangeLang();

        GameController.GameControllerChangeLang += GameControllerChangeLang;

    }

    private void OnDestroy()
    {
        // Unsubscribing here stops the static event from calling back into a destroyed component.
        GameController.GameControllerChangeLang -= GameControllerChangeLang;
    }

    void GameControllerChangeLang()
    {
        menucontrollerChangeLang();
    }

    void menucontrollerChangeLang()
    {

        int lang = PlayerPrefs.GetInt("lang", 0);

        if (local.Length > 0)
        {
            gameObject.GetComponent<UnityEngine.UI.Text>().text = local[lang];
        }

    }

    public static string localization(params string[] text)
    {
        // Callers pass one string per language in index order; an index past the end of the array
        // throws.
        return text[PlayerPrefs.GetInt("lang", 0)];
    }

    public static string getcountrylang()
    {
        switch (PlayerPrefs.GetInt("lang", 0))
        {
            case 0:
                return "рус";
            case 1:
                return "eng";
            default:
                return string.Empty;
        }
    }

}
