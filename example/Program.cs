// Plays the engine's part for the word game: builds the scene, runs the frames and, for each line
// typed, does what the scene's buttons do, then prints every Text on screen. The engine's log goes
// to standard error.
using System;
using UnityEngine;
using UnityEngine.UI;

var scene = new Scene();
Engine.Run(3);
Show(scene.canvas.transform);
string line;
while ((line = Console.ReadLine()) != null && line != "quit")
{
    string[] typed = line.Split(' ');
    switch (typed[0])
    {
        case "new":
            scene.gui.setwordlength(int.Parse(typed[1]));
            scene.game.startnewgame();
            scene.gui.panel_menu.SetActive(false);
            break;
        case "continue":
            if (typed.Length > 1) scene.gui.setwordlength(int.Parse(typed[1]));
            scene.game.startcontinuegame();
            scene.gui.panel_menu.SetActive(false);
            break;
        case "hint":
            scene.game.nextwhischance();
            break;
        case "next":
            scene.game.startnextgame();
            scene.gui.panel_dialog.SetActive(false);
            break;
        case "menu":
            foreach (GameObject panel in new[] { scene.gui.panel_dialog, scene.gui.panel_openwords, scene.gui.panel_openwords_dict })
                panel.SetActive(false);
            scene.gui.openmenu();
            scene.gui.loadscore_level();
            break;
        case "reset":
            scene.gui.resetscore();
            break;
        case "lang":
            scene.game.setlang(int.Parse(typed[1]));
            scene.gui.panel_menu_config_dialog_lang.SetActive(false);
            break;
        case "words":
            scene.gui.panel_openwords.SetActive(true);
            scene.gui.open_panel_words();
            break;
        case "meaning":
            scene.wordsContent.transform.GetChild(int.Parse(typed[1]) - 1).GetComponent<Button>().onClick.Invoke();
            break;
        default:
            InputField input = scene.gui.enterword.GetComponent<InputField>();
            input.text = line;
            scene.game._enterword(input.text);
            break;
    }
    Engine.Run(1);
    Console.WriteLine("> " + line);
    Show(scene.canvas.transform);
}
// The engine saves the preferences when the program quits.
PlayerPrefs.Save();

static void Show(Transform t)
{
    if (!t.gameObject.activeInHierarchy) return;
    Text text = t.GetComponent<Text>();
    if (text != null) Console.WriteLine(t.gameObject.name + ": " + text.text);
    foreach (Transform child in t) Show(child);
}
