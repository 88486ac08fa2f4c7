/*
 * Drives the word game end to end through Scene, which builds the GameController, GUIController
 * and wordController with their panels. Each test calls the methods the buttons call and asserts
 * on labels, panels and stored preferences. Start builds the scene and runs the Engine clock
 * through start-up. NewGame picks a length and replaces the random word with a known one, and
 * Enter types and submits a guess. Fresh clears the static state shared between tests, and with
 * keepPrefs a second Start acts as a restart that keeps saved preferences.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The word game's jobs through the scene the program builds, driven as its buttons drive it.
public class GameTests
{
    Scene scene;
    GameController game;
    GUIController gui;
    wordController words;

    // A new run of the program: nothing pending, no saved preferences, no listeners left.
    internal static void Fresh(bool keepPrefs = false)
    {
        Engine.Reset();
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        // The language-change delegate is static, so without this, subscribers from a previous
        // scene would still be called.
        GameController.GameControllerChangeLang = () => { };
        // A new ads object drops whatever the static Instanse held from the previous test.
        GoogleMobileAdsScript.Instanse = new GoogleMobileAdsScript();
    }

    public GameTests()
    {
        Fresh();
        // Language 1 gives the English labels the tests compare against; it is set after Fresh,
        // which deletes all preferences.
        PlayerPrefs.SetInt("lang", 1);
    }

    /// <summary>
    /// Three seconds covers start-up; the first test shows the dictionary becoming usable between
    /// 1.9 and 2.1 seconds.
    /// </summary>
    void Start(float seconds = 3)
    {
        scene = new Scene();
        game = scene.game;
        gui = scene.gui;
        words = scene.words;
        Engine.Run(seconds);
    }

    static string Text(GameObject o) { return o.GetComponent<Text>().text; }
    string Message() { return gui.panel_fastmessage.GetComponent<fastmessage>().text.text; }
    static Text Child(GameObject parent, string name) { return parent.transform.Cast<Transform>().First(t => t.gameObject.name == name).GetComponent<Text>(); }
    string Dialog(string child) { return Child(gui.panel_dialog, child).text; }

    /// <summary>
    /// startnewgame picks a random word of the chosen length, so the known word must be assigned
    /// after it.
    /// </summary>
    void NewGame(int length, string word)
    {
        gui.setwordlength(length);
        game.startnewgame();
        gui.panel_menu.SetActive(false);
        words.word = word;
    }

    /// <summary>
    /// Goes through the input field's text, the way the enter button reads it.
    /// </summary>
    void Enter(string word)
    {
        InputField input = gui.enterword.GetComponent<InputField>();
        input.text = word;
        game._enterword(input.text);
    }

    // The rows on screen once the frame's Destroys are done.
    static string[] Rows(GameObject content)
    {
        Engine.Frame(0.02f);
        return content.transform.Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text).ToArray();
    }

    [Fact]
    public void StartUpShowsMenuScoresContinueAndLanguageDialog()
    {
        // labels_score_5 feeds the length-5 score label; savesome14 holds a saved round that makes
        // Continue visible at start-up.
        PlayerPrefs.SetInt("labels_score_5", 7);
        PlayerPrefs.SetString("savesome14", "saved");
        Start(1.9f);
        Assert.True(gui.panel_menu.activeSelf);
        Assert.False(gui.panel_dialog.activeSelf || gui.panel_shop.activeSelf || gui.panel_openwords.activeSelf || gui.panel_fastmessage.activeSelf);
        Assert.Equal("7", gui.labels_score_5.text);
        Assert.Equal("0", gui.labels_score_3.text);
        Assert.True(gui.button_continue.activeSelf);
        // Continue depends on the chosen length: picking 5 hides it.
        gui.setwordlength(5);
        Assert.False(gui.button_continue.activeSelf);
        Assert.True(gui.panel_menu_config_dialog_lang.activeSelf);
        // The dictionary is not loaded at 1.9 s but is by 2.1 s.
        Assert.False(words.check_word("cat"));
        Engine.Run(0.2f);
        Assert.True(words.check_word("cat"));

        // A restart that keeps the preferences skips the language dialog.
        Fresh(keepPrefs: true);
        Start();
        Assert.False(gui.panel_menu_config_dialog_lang.activeSelf);
    }

    [Fact]
    public void NewGameOfChosenLength()
    {
        // Two bought chances: the label shows 6, which fits four free chances plus these two.
        PlayerPrefs.SetInt("add_try", 2);
        Start();
        gui.setwordlength(5);
        game.startnewgame();
        Assert.Equal(5, words.word.Length);
        Assert.True(words.check_word(words.word));
        Assert.Equal("Some word from 5 letters", Text(gui.firstword));
        Assert.Equal("Enter here a noun in the singular from 5 letters...", gui.InputFieldWord_Placeholder.text);
        Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", Text(gui.alphabet));
        // Five tries per letter: 5 × 5 = 25 here, 3 × 5 = 15 for the three-letter games below.
        Assert.Equal("25", Text(gui.guitrying));
        Assert.Equal("1", Text(gui.levels));
        Assert.Equal("6", Text(gui.chance_text));
        Assert.Equal("Started", Message());
    }

    [Fact]
    public void GuessesAreCheckedCountedAndListed()
    {
        Start();
        NewGame(3, "fox");
        // Blank input is ignored and leaves the last message; unknown and wrong-length words are
        // rejected without using a try, so the count stays 15.
        Enter(" ");
        Assert.Equal("Started", Message());
        Enter("xyz");
        Assert.Equal("There is no such word in the dictionary", Message());
        Enter("lamp");
        Assert.Equal("The word is not that long", Message());
        Assert.Equal("15", Text(gui.guitrying));
        // Guesses compare case-insensitively: "Dog" uses a try, and "dog" is then a repeat that
        // costs nothing.
        Enter("Dog");
        Assert.Equal("14", Text(gui.guitrying));
        Enter("dog");
        Assert.Equal("The word has already been", Message());
        Assert.Equal("14", Text(gui.guitrying));
        Enter("cat");
        Assert.Equal("13", Text(gui.guitrying));
        // CAT shares no letter with FOX, so all its letters are excluded; each row shows the
        // matched letters and their count, blank when there are none.
        Assert.Equal("CAT", Text(gui.unknowlettrs));
        Assert.Equal(new[] { "DOG 1", " 0" }, Rows(gui.messageboxcontent));
    }

    [Fact]
    public void DeducesKnownAndExcludedLetters()
    {
        Start();
        NewGame(3, "fox");
        // BUS matches nothing, excluding B, U and S. BOX matches O and X. DOG's one match must
        // then be O, which excludes D and G. The alphabet drops both excluded and known letters.
        Enter("bus");
        Enter("box");
        Enter("dog");
        Assert.Equal("OX", Text(gui.knowlettrs));
        Assert.Equal("BUSDG", Text(gui.unknowlettrs));
        Assert.Equal("ACEFHIJKLMNPQRTVWYZ", Text(gui.alphabet));
        Assert.Equal(new[] { " 0", "OX 2", "O 1" }, Rows(gui.messageboxcontent));
    }

    [Fact]
    public void WinShowsDialogRecordsScoreAndEveryThirdRoundAnAd()
    {
        Start();
        NewGame(3, "fox");
        // A win opens the dialog with the word's meaning and the Next button, adds 1 to the
        // length-3 score and lists the word as solved.
        Enter("fox");
        Assert.True(gui.panel_dialog.activeSelf);
        Assert.Equal("SUCCESSFUL", Dialog("status"));
        Assert.Equal("FOX - a wild animal with a bushy red tail", Dialog("word"));
        Assert.True(gui.panel_dialog.GetComponent<panel_dialog>().button_next.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("labels_score_3"));
        Assert.Equal(5, game.usechance);
        Assert.Equal(new object[] { "FOX" }, words.getWordtoByList().ToArray());
        // ShowInterstitial counts won rounds and is back to 0 after the third win, the round of
        // the ad.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowInterstitial"));
        game.startnextgame();
        Enter(words.word);
        Assert.Equal(2, PlayerPrefs.GetInt("labels_score_3"));
        game.startnextgame();
        Enter(words.word);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowInterstitial"));
    }

    [Fact]
    public void LossShowsTheHiddenWordOnTheNextEntry()
    {
        Start();
        NewGame(3, "fox");
        // Fifteen wrong guesses use every try, and the loss dialog appears only on the next entry.
        foreach (string w in "cat dog sun map key box cup pen hat bus owl ant bee egg ice".Split(' '))
            Enter(w);
        Assert.Equal("0", Text(gui.guitrying));
        Assert.False(gui.panel_dialog.activeSelf);
        Enter("jam");
        Assert.True(gui.panel_dialog.activeSelf);
        Assert.Equal("ATTEMPT TO END", Dialog("status"));
        Assert.Equal("FOX - a wild animal with a bushy red tail", Dialog("word"));
        Assert.True(gui.panel_dialog.GetComponent<panel_dialog>().button_menu.activeSelf);
    }

    [Fact]
    public void NextRoundsUntilTheDeadEnd()
    {
        Start();
        NewGame(3, "fox");
        Enter("fox");
        game.startnextgame();
        Assert.Equal("2", Text(gui.levels));
        Assert.NotEqual("fox", words.word);
        int rounds = 1;
        // Each round is won until the dead-end dialog shows; 20 rounds are expected, the first
        // included.
        while (!gui.panel_dialog_deadend.activeSelf)
        {
            Enter(words.word);
            game.startnextgame();
            rounds++;
        }
        Assert.Equal(20, rounds);
    }

    [Fact]
    public void HintsUseFreeThenBoughtChancesThenTheShop()
    {
        Start();
        NewGame(3, "fox");
        // Each free hint reveals the next letter in order and lowers the label from 4; a hint with
        // the word fully known shows its meaning and leaves "+50".
        game.nextwhischance();
        Assert.Equal("F", Text(gui.knowlettrs));
        Assert.Equal("3", Text(gui.chance_text));
        game.nextwhischance();
        game.nextwhischance();
        Assert.Equal("FOX", Text(gui.knowlettrs));
        game.nextwhischance();
        Assert.Equal("FOX - a wild animal with a bushy red tail", Dialog("word"));
        Assert.Equal(0, game.usechance);
        Assert.Equal("+50", Text(gui.chance_text));

        // Free chances are not restored for the next round, so this hint spends the one bought
        // chance; with none left, the next hint opens the shop.
        PlayerPrefs.SetInt("add_try", 1);
        game.startnextgame();
        game.nextwhischance();
        Assert.Equal(0, PlayerPrefs.GetInt("add_try"));
        Assert.Equal(1, words.knowletters.Length);
        Assert.Equal("+50", Text(gui.chance_text));
        Assert.False(gui.panel_shop.activeSelf);
        game.nextwhischance();
        Assert.True(gui.panel_shop.activeSelf);
    }

    [Fact]
    public void ContinueBringsBackTheSavedRound()
    {
        Start();
        NewGame(3, "fox");
        Enter("dog");
        // The restart keeps preferences, so the round saved after the DOG guess returns with its
        // word, 14 tries and its row.
        Fresh(keepPrefs: true);
        Start();
        Assert.False(gui.button_continue.activeSelf);
        gui.setwordlength(3);
        Assert.True(gui.button_continue.activeSelf);
        game.startcontinuegame();
        Assert.Equal("fox", words.word);
        Assert.Equal("14", Text(gui.guitrying));
        Assert.Equal(new[] { "DOG 1" }, Rows(gui.messageboxcontent));
    }

    [Fact]
    public void LanguageChangeRelabelsAndStartsARussianGame()
    {
        Start();
        Text newgame = Child(gui.panel_menu, "newgame");
        Assert.Equal("New game", newgame.text);
        // setlang(0) stores the language, relabels the menu and starts a Russian game with the
        // default length of 4.
        game.setlang(0);
        Assert.Equal(0, PlayerPrefs.GetInt("lang"));
        Assert.Equal("Новая игра", newgame.text);
        Assert.Equal("Некое слово из 4 букв", Text(gui.firstword));
        Assert.True(words.check_word("стол"));
        Assert.True(words.word.All(c => c >= 'а' && c <= 'я'));
    }

    [Fact]
    public void SolvedWordsListShowsMeaningOnClick()
    {
        Start();
        NewGame(3, "fox");
        Enter("fox");
        game.startnextgame();
        words.word = "cat";
        Enter("cat");
        // The solved-words panel is activated before it is filled; clicking a row opens that
        // word's meaning.
        gui.panel_openwords.SetActive(true);
        gui.open_panel_words();
        Assert.Equal(new[] { "FOX", "CAT" }, Rows(scene.wordsContent));
        scene.wordsContent.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(gui.panel_openwords_dict.activeSelf);
        Assert.Equal("CAT - a small furry pet that purrs", gui.panel_openwords_dict.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ScoreReset()
    {
        PlayerPrefs.SetInt("labels_score_4", 3);
        Start();
        Assert.Equal("3", gui.labels_score_4.text);
        // Both the label and the stored score return to 0.
        gui.resetscore();
        Assert.Equal("0", gui.labels_score_4.text);
        Assert.Equal(0, PlayerPrefs.GetInt("labels_score_4"));
    }

    [Fact]
    public void AdRewardAddsABoughtChance()
    {
        Start();
        NewGame(4, "lamp");
        // A rewarded video adds one bought chance: 4 + 1 = 5 on the label.
        GoogleMobileAdsScript.Instanse.RewardBasedVideoCallBack();
        Assert.Equal(1, PlayerPrefs.GetInt("add_try"));
        Assert.Equal("5", Text(gui.chance_text));
    }

    [Fact]
    public void QuickMessageFadesInHoldsAndFadesOut()
    {
        Start();
        // The hold grows with the text: 0.5 s for a short message and 2 s for 50 characters. After
        // fade-in and hold the panel is fully shown at 3.5 s and gone by 6.1 s.
        gui.showfastmessage("Started");
        Fader fader = gui.panel_fastmessage.GetComponent<Fader>();
        Assert.Equal(0.5f, fader.waitdelay);
        gui.showfastmessage(new string('x', 50));
        Assert.Equal(2f, fader.waitdelay);
        Engine.Run(3.5f);
        Assert.Equal(1f, gui.panel_fastmessage.GetComponent<CanvasGroup>().alpha);
        Engine.Run(2.6f);
        Assert.False(gui.panel_fastmessage.activeSelf);
    }
}
