/*
 * Exercises each scene component on its own. Every test builds a small object tree with Make and
 * Add, sets the component's public fields, activates it, then advances the shared Engine clock
 * with Run or Frame. It then asserts on visible state and on the static callbacks the component
 * raises. The constructor calls GameTests.Fresh, so the engine queue, preferences and the
 * language-change delegate start empty for every test, and it then selects language 1, which the
 * labels below expect to be English. Objects whose components read their fields when enabled are
 * made inactive, wired, and only then activated.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene components, each added to objects wired as a scene wires them, then activated.
public class ComponentTests
{
    public ComponentTests()
    {
        // Fresh must run before the language is stored, because it deletes all preferences.
        GameTests.Fresh();
        PlayerPrefs.SetInt("lang", 1);
    }

    /// <summary>
    /// Parenting happens before the active flag is set; with active left true the object is live at
    /// once, so any component added to it afterwards starts immediately.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent.transform);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The object is created active, so the component is added to a live object; use Make with
    /// active false instead when fields must be set first.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component { return Make(name, parent).AddComponent<T>(); }

    /// <summary>
    /// Sets only sizeDelta, which is what Width reads back and what the sizing asserts below
    /// compare.
    /// </summary>
    static void Size(GameObject o, float w, float h) { o.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h); }

    static float Width(GameObject o) { return o.GetComponent<RectTransform>().sizeDelta.x; }

    [Fact]
    public void FaderFadesInOutAndFills()
    {
        GameObject panel = Make("panel", active: false);
        CanvasGroup group = panel.AddComponent<CanvasGroup>();
        Fader fader = panel.AddComponent<Fader>();
        fader.autofade = true;
        // Activation starts the automatic fade-in, and raycasts stay off until the fade completes.
        panel.SetActive(true);
        Assert.False(group.blocksRaycasts);
        // Alpha near 0.5 after one second and 1 after 2.1 seconds fit a fade-in of about two
        // seconds.
        Engine.Run(1);
        Assert.InRange(group.alpha, 0.4f, 0.6f);
        Engine.Run(1.1f);
        Assert.Equal(1, group.alpha);
        Assert.True(group.blocksRaycasts);
        fader.FadeMeOut();
        Engine.Run(2.1f);
        Assert.Equal(0, group.alpha);
        Assert.False(group.blocksRaycasts);
        // FadeInDelayOut fades in, holds, fades out and then deactivates the object: it is still
        // active at 4.4 seconds and inactive by 4.6.
        fader.FadeInDelayOut();
        Engine.Run(4.4f);
        Assert.True(panel.activeSelf);
        Engine.Run(0.2f);
        Assert.False(panel.activeSelf);

        GameObject bar = Make("bar", active: false);
        Image image = bar.AddComponent<Image>();
        Fader filler = bar.AddComponent<Fader>();
        // With autofill the Fader drives the Image's fillAmount. A waitdelay of 1 holds it at 0
        // for the first second, and it is full by 3.1 seconds.
        filler.autofill = true;
        filler.waitdelay = 1;
        bar.SetActive(true);
        Engine.Run(1);
        Assert.Equal(0, image.fillAmount);
        Engine.Run(2.1f);
        Assert.True(image.fillAmount >= 1);
    }

    [Fact]
    public void PanelFadeFadesItsPanelInWhenEnabled()
    {
        GameObject panel = Make("panel", active: false);
        panel.AddComponent<Fader>().durationFadeIn = 1;
        // No CanvasGroup is added here; the assertions rely on the components creating one.
        panel.AddComponent<panel_fade>();
        // The fade starts the moment the panel is enabled, so alpha is still near 0 before any
        // time passes, and with durationFadeIn 1 it is full after 1.1 seconds.
        panel.SetActive(true);
        Assert.InRange(panel.GetComponent<CanvasGroup>().alpha, 0, 0.05f);
        Engine.Run(1.1f);
        Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void FpsActionKeepsScreenOnAndSetsFrameRate()
    {
        GameObject o = Make("fps", active: false);
        FPSAction fps = o.AddComponent<FPSAction>();
        // With upspeed set, enabling is expected to apply fps as the target frame rate and to keep
        // the screen from sleeping.
        fps.upspeed = true;
        fps.fps = 30;
        o.SetActive(true);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(30, Application.targetFrameRate);
    }

    [Fact]
    public void SetCanvasBoundsAnchorsPanelToSafeArea()
    {
        // The canvas starts inactive so that both RectTransforms are assigned before
        // SetCanvasBounds runs; the expected anchors (0,0) to (1,1) make the panel span the whole
        // canvas.
        GameObject canvas = Make("canvas", active: false);
        GameObject panel = Make("panel", canvas);
        SetCanvasBounds bounds = canvas.AddComponent<SetCanvasBounds>();
        bounds.canvas = canvas.GetComponent<RectTransform>();
        bounds.panel = panel.GetComponent<RectTransform>();
        canvas.SetActive(true);
        Assert.Equal(new Vector2(0, 0), bounds.panel.anchorMin);
        Assert.Equal(new Vector2(1, 1), bounds.panel.anchorMax);
    }

    [Fact]
    public void LocalizationRelabelsTextsAndImagesOnLanguageChange()
    {
        // label and flag are created active; the asserts follow a Frame, so the components are
        // expected to pick up the language on the next frame rather than when added.
        GameObject label = Make("label");
        Text text = label.AddComponent<Text>();
        localizationController local = label.AddComponent<localizationController>();
        // Strings and sprites are indexed by language number: with lang 1 from the constructor,
        // entry 1 ("Menu", en) is expected.
        local.local = new[] { "Меню", "Menu" };
        Sprite ru = new Sprite(), en = new Sprite();
        Image image = Add<Image>("flag", null);
        image.gameObject.AddComponent<imagelocalizationController>().localimage = new[] { ru, en };
        Engine.Frame(0.02f);
        Assert.Equal("Menu", text.text);
        Assert.Same(en, image.sprite);
        Assert.Equal("eng", localizationController.getcountrylang());

        // Raising GameControllerChangeLang after setlang(0) is what these assertions rely on to
        // refresh both components.
        local.setlang(0);
        GameController.GameControllerChangeLang();
        Assert.Equal("Меню", text.text);
        Assert.Same(ru, image.sprite);
        // The static helpers also pick by the current language: index 0 now gives the first
        // argument.
        Assert.Equal("да", localizationController.localization("да", "yes"));
        Assert.Same(ru, imagelocalizationController.localization(new[] { ru, en }));
        Assert.Equal("рус", localizationController.getcountrylang());
        // Once the objects are destroyed and the frame ends, raising the event again must not
        // reach them, and language 7, past both entries, gives an empty code.
        Object.Destroy(label);
        Object.Destroy(image.gameObject);
        Engine.Frame(0.02f);
        GameController.GameControllerChangeLang();
        local.setlang(7);
        Assert.Equal(string.Empty, localizationController.getcountrylang());
    }

    [Fact]
    public void FlipPageTurnsPagesWithTheirEventsAndDelays()
    {
        GameObject book = Make("book", active: false);
        // CurPageLeft is expected to be the book's width plus 200 by its height: 1000 by 600 here,
        // and 500 by 400 after the resize below.
        Size(book, 800, 600);
        flipPage flip = book.AddComponent<flipPage>();
        // In this test the first turn takes the 2-second begin delay and the later turns the
        // 0.5-second continue delay, as the Run durations show.
        flip.begindelayspeed = 2;
        flip.continuedelayspeed = 0.5f;
        flip.CurPageLeft = Make("CurPageLeft", book);
        flip.CurSubPanel = Make("CurSubPanel", flip.CurPageLeft);
        flip.NextPageLayer = Make("NextPageLayer", book);
        flip.NextPageLayer.AddComponent<CanvasGroup>();
        flip.backPageImage = Add<Image>("backPageImage", book);
        flip.shadow = Make("shadow", book);
        flip.backPageStock = Make("backPageStock", book);
        flip.backPageStockShadow = Make("backPageStockShadow", book);
        GameObject pages = Make("pages", book);
        flip.backparent = pages.transform;
        flip.Pages = new[] { Add<Image>("page0", pages).gameObject, Add<Image>("page1", pages).gameObject, Add<Image>("page2", pages).gameObject };
        flip.firstpage = flip.Pages[0];
        int prev = -1, post = -1;
        // Static callbacks: prev fires as a turn starts and post when it ends, each with the
        // target page number.
        flipPage.prevflipPageNCurent = p => prev = p;
        flipPage.postflipPageNCurent = p => post = p;
        book.SetActive(true);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector2(1000, 600), flip.CurPageLeft.GetComponent<RectTransform>().sizeDelta);

        // Turning to page 1 moves the current page 0 under CurSubPanel; post stays -1 until the
        // 2-second delay has passed.
        flip.OpenPage(1);
        Assert.Equal(1, prev);
        Assert.Same(flip.CurSubPanel.transform, flip.Pages[0].transform.parent);
        Engine.Run(1.9f);
        Assert.Equal(-1, post);
        Engine.Run(0.2f);
        Assert.Equal(1, post);
        // When the turn ends, the turned page goes back under pages and is hidden, and the
        // back-page stock is shown.
        Assert.Same(pages.transform, flip.Pages[0].transform.parent);
        Assert.False(flip.Pages[0].activeSelf);
        Assert.True(flip.backPageStock.activeSelf);

        // Turning back to 0 also lends page 0 to CurSubPanel; after the 0.5-second delay it is
        // returned and page 1 is hidden.
        flip.OpenPage(0);
        Assert.Same(flip.CurSubPanel.transform, flip.Pages[0].transform.parent);
        Engine.Run(0.6f);
        Assert.Equal(0, post);
        Assert.Same(pages.transform, flip.Pages[0].transform.parent);
        Assert.False(flip.Pages[1].activeSelf);

        // startpageup and startpagedown act on one page: up shows it and then hides it after the
        // delay, while down leaves it shown and parented under pages.
        flip.startpageup(flip.Pages[2]);
        Assert.True(flip.Pages[2].activeSelf);
        Engine.Run(0.6f);
        Assert.False(flip.Pages[2].activeSelf);
        flip.startpagedown(flip.Pages[2]);
        Engine.Run(0.6f);
        Assert.True(flip.Pages[2].activeSelf);
        Assert.Same(pages.transform, flip.Pages[2].transform.parent);

        Size(book, 300, 400);
        // backpagechangeresizesize re-reads the book size, so a resize takes effect without
        // reactivating.
        flip.backpagechangeresizesize();
        Assert.Equal(new Vector2(500, 400), flip.CurPageLeft.GetComponent<RectTransform>().sizeDelta);

        flip.OpenPage(0);
        Engine.Run(0.6f);
        Assert.True(flip.Pages[0].activeSelf);
        flip.OpenPage(1);
        Engine.Run(0.2f);
        // Opening page 2 while the turn to page 1 is still running must leave no page under
        // CurSubPanel and only page 2 shown.
        flip.OpenPage(2);
        Engine.Run(0.6f);
        Assert.Equal(0, flip.CurSubPanel.transform.childCount);
        Assert.Equal(new[] { false, false, true }, flip.Pages.Select(p => p.activeSelf));
    }

    [Fact]
    public void ShowAlphabetBuildsFiveToARowAndAnnouncesThePick()
    {
        GameObject picker = Make("picker", active: false);
        // The picker starts inactive and makealphagame is called directly; button_alpha is a
        // template outside the list, cloned once per letter.
        showAlphabet alphabet = picker.AddComponent<showAlphabet>();
        alphabet.alphabetlist = Make("list", picker);
        alphabet.button_alpha = Make("button");
        alphabet.button_alpha.AddComponent<Button>();
        Size(alphabet.button_alpha, 50, 50);
        Add<Text>("letter", alphabet.button_alpha);
        string picked = null;
        showAlphabet.showAlphabetGetletter = l => picked = l;
        alphabet.makealphagame();
        Transform list = alphabet.alphabetlist.transform;
        Assert.Equal(26, list.childCount);
        // With 50 by 50 buttons, five to a row: x = -100 + 50 × column and y = 150 - 50 × row, so
        // letter 5 (F) starts the second row at (-100, 100).
        Assert.Equal(new Vector2(-100, 150), list.GetChild(0).GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(100, 150), list.GetChild(4).GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(-100, 100), list.GetChild(5).GetComponent<RectTransform>().anchoredPosition);
        // Each clone has its own onClick listener. Letter 2 is C, and a pick reports it and hides
        // the picker.
        list.GetChild(2).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("C", picked);
        Assert.False(picker.activeSelf);
        alphabet.makealphagame();
        // Closing without a pick reports an empty string.
        alphabet.closelist();
        Assert.Equal(string.Empty, picked);
        Assert.False(picker.activeSelf);
    }

    [Fact]
    public void RoseFindsTheComputersMove()
    {
        rose cpu = Add<rose>("rose", null);
        Dictionary<string, string> move = null, help = null;
        rose.roseActionResultat = m => move = m;
        rose.roseActionHelpResultat = m => help = m;
        // The expected move extends CAT to CATS with S and arrives through roseActionResultat; the
        // sixth argument "help" sends the same search to roseActionHelpResultat instead.
        cpu.turn_cpu("___CAT___", new ArrayList { "dogs", "cats" }, new ArrayList(), 5, "CAT");
        Assert.Equal("CATS", move["word"]);
        Assert.Equal("S", move["l"]);
        Assert.Equal("2", move["pos"]);
        Assert.Equal("3,4,5,p-2", move["turnresult"]);
        cpu.turn_cpu("___CAT___", new ArrayList { "cats" }, new ArrayList(), 5, "CAT", "help");
        Assert.Equal("CATS", help["word"]);
        // With CATS listed as already used, the callback receives null.
        cpu.turn_cpu("___CAT___", new ArrayList { "dogs", "cats" }, new ArrayList { "CATS" }, 5, "CAT");
        Assert.Null(move);
    }

    [Fact]
    public void RecordsTableSortsTrimsHighlightsOnceSwitchesAndClears()
    {
        // row is the template each record is cloned from: child 0 holds the place, child 1 the
        // name, and the Image's alpha marks the highlighted record.
        GameObject row = Make("row");
        Size(row, 600, 40);
        row.AddComponent<Image>();
        foreach (string name in new[] { "place", "name" }) Add<Text>(name, row);
        ratingstarcontroller stars = Add<ratingstarcontroller>("rating", row);
        stars.starsline = Make("starsline", stars.gameObject);
        foreach (string name in new[] { "c2", "c3", "c4", "time" }) Add<Text>(name, row);
        // Twelve records p0 to p11 whose second field is i % 3 and whose time ends in second i;
        // only p0 carries a trailing 1.
        PlayerPrefs.SetString("loadtabletop5", string.Join(";", Enumerable.Range(0, 12).Select(i => "p" + i + "," + i % 3 + ",a,b,c,01.01.24 10:00:" + i.ToString("00") + ".000," + (i == 0 ? 1 : 0))));
        GameObject top = Make("top", active: false);
        recorstop10 table = top.AddComponent<recorstop10>();
        table.prefabTableRow = row;
        table.scrollcontent = Make("content", top);
        top.SetActive(true);
        Transform content = table.scrollcontent.transform;
        string[] names = content.Cast<Transform>().Select(r => r.GetChild(1).GetComponent<Text>().text).ToArray();
        // Sorted by the second field descending, ties by time ascending, and cut to ten: the 2s
        // (p2, p5, p8, p11), then the 1s, then p0 and p3, dropping p6 and p9.
        Assert.Equal(new[] { "p2", "p5", "p8", "p11", "p1", "p4", "p7", "p10", "p0", "p3" }, names);
        Assert.Equal("1", content.GetChild(0).GetChild(0).GetComponent<Text>().text);
        // p0, in ninth place, is the flagged record and is shown with alpha 0.3; the others get 0.
        Assert.Equal(0.3f, content.GetChild(8).GetComponent<Image>().color.a);
        Assert.Equal(0f, content.GetChild(7).GetComponent<Image>().color.a);
        string stored = PlayerPrefs.GetString("loadtabletop5");
        // The table is written back with ten records and p0's flag cleared, so the highlight shows
        // only once.
        Assert.Equal(10, stored.Split(';').Length);
        Assert.StartsWith("p0,0,a,b,c,01.01.24 10:00:00.000,0", stored.Split(';')[8]);

        PlayerPrefs.SetString("loadtabletop6", "q,4,a,b,c,02.01.24 10:00:00.000,0");
        // setfieldsize(4) shows the table stored under loadtabletop6. Old rows go through Destroy,
        // so the count is checked after a frame.
        table.setfieldsize(4);
        Engine.Frame(0.02f);
        Assert.Equal(1, content.childCount);
        // cleartop empties both the rows and the stored table, so reactivating finds nothing to
        // show.
        table.cleartop();
        Engine.Frame(0.02f);
        Assert.Equal(0, content.childCount);
        top.SetActive(false);
        top.SetActive(true);
        Assert.Equal(0, content.childCount);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("loadtabletop6"));
    }

    [Fact]
    public void RatingBarFillsAtOnceOrSmoothly()
    {
        GameObject bar = Make("bar");
        Size(bar, 200, 20);
        ratingstarcontroller stars = bar.AddComponent<ratingstarcontroller>();
        stars.starsline = Make("starsline", bar);
        // The expected widths fit a 0-to-5 scale on the 200-wide bar: 2.5 gives 2.5 / 5 × 200 =
        // 100, and 9 is capped at 200.
        stars.rating("2.5");
        Assert.Equal(100, Width(stars.starsline));
        stars.rating("9");
        Assert.Equal(200, Width(stars.starsline));
        // With smoothfill the bar restarts from 0 and grows over durationFadeIn: near half at 0.5
        // s and full for 5 of 5 after 1.1 s.
        stars.smoothfill = true;
        stars.durationFadeIn = 1;
        stars.rating("5");
        Assert.Equal(0, Width(stars.starsline));
        Engine.Run(0.5f);
        Assert.InRange(Width(stars.starsline), 80, 120);
        Engine.Run(0.6f);
        Assert.Equal(200, Width(stars.starsline));
    }

    /// <summary>
    /// Builds a sprite with its own texture, like an avatar loaded at run time and unlike the
    /// default sprite.
    /// </summary>
    static Sprite Loaded() { return new Sprite { texture = new Texture2D() }; }

    [Fact]
    public void ScoreRowShowsMedalsForTopThreeAndFreesItsAvatar()
    {
        GameObject o = Make("row", active: false);
        scorerowonlinecontroller row = o.AddComponent<scorerowonlinecontroller>();
        row.rating_obj = Make("rating", o);
        row.rating_obj.AddComponent<ratingstarcontroller>().starsline = Make("starsline", row.rating_obj);
        row.imagefanfar = Add<Image>("medal", o).gameObject;
        row.avatarimage = Add<Image>("avatar", o).gameObject;
        row._imageDefault = new Sprite();
        row.nn_obj = Add<Text>("nn", o);
        row.nameplayer_obj = Add<Text>("name", o);
        row.score_obj = Add<Text>("score", o);
        row.gold = new Color(1, 0.8f, 0, 1);
        row.solver = new Color(0.7f, 0.7f, 0.7f, 1);
        o.SetActive(true);
        Engine.Frame(0.02f);
        Assert.Same(row._imageDefault, row.avatarimage.GetComponent<Image>().sprite);
        // The first argument is the place: 2 shows the medal in the solver colour, 1 in gold, and
        // 4 hides it.
        row.setsorerow("2", "3", "Ann", "120");
        Assert.Equal(new[] { "2", "Ann", "120" }, new[] { row.nn_obj.text, row.nameplayer_obj.text, row.score_obj.text });
        Assert.True(row.imagefanfar.activeSelf);
        Assert.Equal(row.solver, row.imagefanfar.GetComponent<Image>().color);
        row.setsorerow("1", "3", "Bob", "150");
        Assert.Equal(row.gold, row.imagefanfar.GetComponent<Image>().color);
        row.setsorerow("4", "3", "Cid", "90");
        Assert.False(row.imagefanfar.activeSelf);

        Sprite avatar = Loaded();
        Texture2D texture = avatar.texture;
        row.avatarimage.GetComponent<Image>().sprite = avatar;
        // Destroying the row must also destroy the loaded avatar and its texture, which then
        // compare equal to null, while the shared default sprite survives.
        Object.Destroy(o);
        Engine.Frame(0.02f);
        Assert.True(avatar == null && texture == null);
        Assert.False(row._imageDefault == null);
    }

    [Fact]
    public void UserInGameShowsMarkAndRatingAndFreesItsAvatar()
    {
        GameObject o = Make("user", active: false);
        useringameController user = o.AddComponent<useringameController>();
        user.iconrealuser = Make("real", o);
        user.iconuser = Add<Image>("icon", o).gameObject;
        user._imageDefault = new Sprite();
        GameObject bar = Make("bar", o);
        Size(bar, 200, 20);
        user.starsline = Make("starsline", bar);
        o.SetActive(true);
        Engine.Frame(0.02f);
        // The mark is shown only for "1".
        user.setrealuser("0");
        Assert.False(user.iconrealuser.activeSelf);
        user.setrealuser("1");
        Assert.True(user.iconrealuser.activeSelf);
        // Same scale as ratingstarcontroller: 4 / 5 × 200 = 160.
        user.rating("4");
        Assert.Equal(160, Width(user.starsline));

        Sprite avatar = Loaded();
        user.iconuser.GetComponent<Image>().sprite = avatar;
        // As with the score row, only the loaded avatar is destroyed along with the object, not
        // the default sprite.
        Object.Destroy(o);
        Engine.Frame(0.02f);
        Assert.True(avatar == null);
        Assert.False(user._imageDefault == null);
    }

    [Fact]
    public void UpdateTryShowsTipsAndVibrationAfterHalfASecond()
    {
        // Bought tips and the vibration setting come from preferences. The labels fill only after
        // half a second, so nothing shows at 0.4 s and both show at 0.6 s.
        PlayerPrefs.SetInt("add_try", 3);
        PlayerPrefs.SetInt("vibroeffectstart", 1);
        GameObject o = Make("shop", active: false);
        update_try tips = o.AddComponent<update_try>();
        tips.sign_for_word1 = Add<Text>("sign1", o);
        tips.sign_for_word2 = Add<Text>("sign2", o);
        tips.vibra = Add<Toggle>("vibra", o);
        tips.vibra_2 = Add<Toggle>("vibra2", o);
        o.SetActive(true);
        Engine.Run(0.4f);
        Assert.Equal(string.Empty, tips.sign_for_word1.text);
        Engine.Run(0.2f);
        Assert.Equal("tips:3", tips.sign_for_word1.text);
        Assert.Equal("tips:3", tips.sign_for_word2.text);
        Assert.True(tips.vibra.isOn && tips.vibra_2.isOn);
    }

    [Fact]
    public void SocialNameIsCutPastTwentyCharacters()
    {
        // Past 20 characters the joined name keeps its first 17 and adds "...": "Alexandra
        // Konstantinova" has 23.
        Assert.Equal("Ann Lee", new SocialData { FirstName = "Ann", LastName = "Lee" }.FormatName);
        Assert.Equal("Alexandra Konstan...", new SocialData { FirstName = "Alexandra", LastName = "Konstantinova" }.FormatName);
    }
}
