/*
 * Each time the object is enabled, waits half a second, writes the stored hint count into two
 * labels in Russian or English through localizationController, then sets two vibration toggles
 * from the "vibroeffectstart" PlayerPref.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class update_try : MonoBehaviour
{
    public Text sign_for_word1;
    public Text sign_for_word2;
    public Toggle vibra;
    public Toggle vibra_2;
    void OnEnable()
    {
        StartCoroutine(waitones());
    }

    IEnumerator waitones()
    {
        // The count is read before the wait, so a change during that half second is not shown.
        int add_try_to = PlayerPrefs.GetInt("add_try");
        yield return new WaitForSeconds(0.5f);
        sign_for_word1.text = localizationController.localization("подсказки: " + add_try_to, "tips:" + add_try_to);
        sign_for_word2.text = localizationController.localization("подсказки: " + add_try_to, "tips:" + add_try_to);

        if (vibra != null && vibra_2 != null)
        {
            // A missing key reads as 0 and turns both toggles off; any other value turns both on.
            if (PlayerPrefs.GetInt("vibroeffectstart") == 0)
            {
                vibra.isOn = false;
                vibra_2.isOn = false;
            }
            else
            {
                vibra.isOn = true;
                vibra_2.isOn = true;
            }
        }
    }
}
