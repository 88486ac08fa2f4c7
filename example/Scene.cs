// The word game's scene, built in code: the objects a scene would hold, with the project's
// scripts attached and their public fields wired. The engine's own scene is not in this project.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in its constructor; Program.cs reaches the scripts and panels through
/// these public fields.
/// </summary>
public class Scene
{
    public GameObject canvas;
    public GameController game;
    public GUIController gui;
    public wordController words;
    /// <summary>
    /// The same object as openwords.messageboxcontent; Program.cs treats its children as the listed
    /// words' buttons, so "meaning 2" clicks the child at index 1.
    /// </summary>
    public GameObject wordsContent;

    public Scene()
    {
        // Wired while inactive and woken at the end, as the engine loads a scene.
        canvas = new GameObject("Canvas");
        // Only what sits under the canvas waits: the three controller objects below are roots, so
        // each script's Awake and OnEnable run as it is added, before its fields are wired, and
        // only Start, queued for the first frame, sees them set.
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        // With the centre anchors of a new RectTransform and no parent, the canvas rect is exactly
        // this sizeDelta, 1080 by 1920 with the default screen.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        Transform c = canvas.transform;

        words = new GameObject("wordController").AddComponent<wordController>();
        gui = new GameObject("GUIController").AddComponent<GUIController>();
        game = new GameObject("GameController").AddComponent<GameController>();
        game.canvas = canvas.GetComponent<Canvas>();
        game.wordcontroller = words.gameObject;
        game.guicontroller = gui.gameObject;
        game.purchasecontroller = new GameObject("HandlerPurchase");
        game.purchasecontroller.AddComponent<HandlerPurchase>();

        gui.enterword = Add("enterword", c);
        // The typed line goes into this InputField's text before Program.cs passes it to
        // GameController._enterword.
        gui.enterword.AddComponent<InputField>();
        gui.InputFieldWord_Placeholder = Label("Placeholder", gui.enterword.transform);
        gui.firstword = Label("firstword", c).gameObject;
        gui.knowlettrs = Label("knowlettrs", c).gameObject;
        gui.unknowlettrs = Label("unknowlettrs", c).gameObject;
        gui.alphabet = Label("alphabet", c).gameObject;
        gui.guitrying = Label("guitrying", c).gameObject;
        gui.levels = Label("levels", c).gameObject;
        gui.chance_text = Label("chance_text", c).gameObject;
        gui.messageboxcontent = Add("messageboxcontent", c);
        // Row makes a root object outside the canvas, so Show in Program.cs never prints it or its
        // Text.
        gui.messagebuttonpref = Row("messagebuttonpref");

        gui.panel_menu = Panel("panel_menu", c);
        Transform menu = gui.panel_menu.transform;
        Label("title", menu, "СЛОВА", "WORDS");
        Label("newgame", menu, "Новая игра", "New game");
        gui.button_continue = Add("button_continue", menu);
        gui.button_continue.AddComponent<Button>();
        Label("label", gui.button_continue.transform, "Продолжить", "Continue");
        gui.labels_score_3 = Label("labels_score_3", menu);
        gui.labels_score_4 = Label("labels_score_4", menu);
        gui.labels_score_5 = Label("labels_score_5", menu);
        gui.labels_score_6 = Label("labels_score_6", menu);
        gui.Panel_menu_newgame_dialog = Panel("Panel_menu_newgame_dialog", c);
        gui.panel_menu_howplay = Panel("panel_menu_howplay", c);
        gui.panel_menu_config = Panel("panel_menu_config", c);
        gui.panel_menu_config_dialog = Panel("panel_menu_config_dialog", c);
        gui.panel_menu_config_dialog_lang = Panel("panel_menu_config_dialog_lang", c);
        Label("label", gui.panel_menu_config_dialog_lang.transform, "Выберите язык", "Choose the language");
        gui.panel_shop = Panel("panel_shop", c);
        Label("label", gui.panel_shop.transform, "Магазин подсказок", "Shop of hints");
        gui.panel_dialog_deadend = Panel("panel_dialog_deadend", c);
        Label("label", gui.panel_dialog_deadend.transform, "Все слова этой длины отгаданы", "All words of this length are solved");

        gui.panel_dialog = Panel("panel_dialog", c);
        panel_dialog dialog = gui.panel_dialog.AddComponent<panel_dialog>();
        Transform d = gui.panel_dialog.transform;
        dialog.status = Label("status", d).gameObject;
        dialog.word = Label("word", d).gameObject;
        dialog.text_level = Label("text_level", d);
        dialog.button_next = Add("button_next", d);
        dialog.button_next.AddComponent<Button>();
        Label("label", dialog.button_next.transform, "Дальше", "Next");
        dialog.button_menu = Add("button_menu", d);
        dialog.button_menu.AddComponent<Button>();
        Label("label", dialog.button_menu.transform, "Меню", "Menu");
        dialog.image_win = Add("image_win", d);
        dialog.image_win.AddComponent<Image>();
        dialog.image_lose = Add("image_lose", d);
        dialog.image_lose.AddComponent<Image>();

        gui.panel_fastmessage = Panel("panel_fastmessage", c);
        gui.panel_fastmessage.AddComponent<Fader>();
        gui.panel_fastmessage.AddComponent<fastmessage>().text = Label("message", gui.panel_fastmessage.transform);

        gui.panel_openwords = Panel("panel_openwords", c);
        gui.panel_openwords_dict = Panel("panel_openwords_dict", c);
        panel_openwords openwords = gui.panel_openwords.AddComponent<panel_openwords>();
        openwords.wordcontroller = words.gameObject;
        openwords.panel_openword_dict = gui.panel_openwords_dict;
        openwords.panel_openword_dict_content = Label("meaning", gui.panel_openwords_dict.transform).gameObject;
        openwords.messagebuttonpref = Row("openwordspref");
        // GetComponent in Program.cs looks only at an object's own components, so the Button must
        // sit on the row object itself, not on its Text child.
        openwords.messagebuttonpref.AddComponent<Button>();
        openwords.messageboxcontent = wordsContent = Add("content", gui.panel_openwords.transform);

        // Every script under the canvas gets Awake and OnEnable here, with all fields above
        // already set; their Start runs on the first frame of Engine.Run.
        canvas.SetActive(true);
    }

    static GameObject Add(string name, Transform parent)
    {
        var o = new GameObject(name);
        // SetParent under an inactive parent wakes nothing, so components added afterwards also
        // wait until the canvas is activated.
        o.transform.SetParent(parent);
        return o;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Add(name, parent);
        // Anchors spanning 0 to 1 stretch the panel over its parent's whole rect, plus its own
        // sizeDelta.
        panel.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
        panel.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        return panel;
    }

    // A Text; given a Russian and an English text, relabelled by localizationController.
    static Text Label(string name, Transform parent, string ru = null, string en = null)
    {
        GameObject o = Add(name, parent);
        // The pair is stored Russian first, English second; with ru null no localizationController
        // is added, and the Text keeps whatever the scripts write into it.
        if (ru != null) o.AddComponent<localizationController>().local = new string[] { ru, en };
        return o.AddComponent<Text>();
    }

    // A list row prefab: a line's height, with a Text child.
    static GameObject Row(string name)
    {
        var row = new GameObject(name);
        // Having no parent, the row's rect is exactly this size, 600 by 50.
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 50);
        Label("line", row.transform);
        return row;
    }
}
