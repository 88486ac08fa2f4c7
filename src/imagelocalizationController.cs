using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Swaps the Image on this object to the sprite for the chosen language, now and whenever
/// GameController announces a language change.
/// </summary>
public class imagelocalizationController : MonoBehaviour
{
    public Sprite[] localimage;
    
    // Start is called before the first frame update
    void Start()
    {
        // Unsubscribed in OnDestroy, so the event keeps no destroyed component.
        GameController.GameControllerChangeLang += menucontrollerChangeLang;
        menucontrollerChangeLang();
    }

    void OnDestroy()
    {
        GameController.GameControllerChangeLang -= menucontrollerChangeLang;
    }

    void menucontrollerChangeLang()
    {
            // The saved "lang" value, default 0, is used directly as an index. localimage needs an
            // entry for every language index.
            int lanc = PlayerPrefs.GetInt("lang",0);
            GetComponent<Image>().sprite = localimage[lanc];
    }

    /// <summary>
    /// Same lookup for any sprite array. It reads PlayerPrefs on every call.
    /// </summary>
    public static Sprite localization(Sprite[] sprite){
        return sprite[PlayerPrefs.GetInt("lang",0)];
    }
}
