// Unity's part for the game's scripts: the scene that their serialized fields describe, the
// content loaded from a JSON file, the presses of the scene's buttons, and what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects and components that the game's scripts expect a Unity scene to hold,
/// and sets the serialized fields the scripts read. It also keeps a table of pressable buttons by
/// command word. Press turns one command into one button press, and Screen renders the active part
/// of the canvas as text. The caller runs frames between them through PlayerLoop.
/// </summary>
public class Scene
{
    public readonly GameManager game;
    public readonly ADManager ads;
    public readonly SaveLoadManager saves;
    public readonly CategoryManager categories;
    public readonly CurrencyManager currency;
    public readonly AudioManager audio;
    public readonly UIManager ui;
    public readonly IAPManager shop;
    public readonly ApplicationManager application;
    public readonly CategoryUI categoryUI;
    public readonly CoinsManager counter;
    public readonly GameObject intro, banner;

    readonly Transform canvas;
    /// <summary>
    /// Maps each command word to the button's GameObject and its press action; only Button fills
    /// it. Press refuses a command whose object is not active in the hierarchy, so a button can be
    /// pressed only while its whole menu is shown.
    /// </summary>
    readonly Dictionary<string, (GameObject button, Action<string> press)> buttons = new Dictionary<string, (GameObject, Action<string>)>();
    /// <summary>
    /// Names the three game colors, so Content can print an Image's color only when it equals one
    /// of them exactly.
    /// </summary>
    readonly Dictionary<Color, string> colorNames;

    // The categories as CategoryObject's and Question's own fields; a picture is a sprite's name.
    public static List<CategoryObject> LoadCategories(string path) =>
        JsonSerializer.Deserialize<List<CategoryObject>>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });

    // A new play, as a fresh start of the game: the scripts' static fields and the stand-ins' state empty.
    public Scene(List<CategoryObject> content)
    {
        PlayerLoop.Reset();
        // Clears static state left by an earlier Scene in the same process. Each static field of
        // each type in the assembly holding GameManager is set to null. Constants, readonly fields
        // and strings are skipped and keep their values.
        foreach (var type in typeof(GameManager).Assembly.GetTypes())
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly && field.FieldType != typeof(string))
                    field.SetValue(null, null);

        // All ten manager components sit on one GameObject outside the canvas, so Screen never
        // prints them.
        var managers = new GameObject("Managers");
        game = managers.AddComponent<GameManager>();
        ads = managers.AddComponent<ADManager>();
        saves = managers.AddComponent<SaveLoadManager>();
        categories = managers.AddComponent<CategoryManager>();
        currency = managers.AddComponent<CurrencyManager>();
        audio = managers.AddComponent<AudioManager>();
        ui = managers.AddComponent<UIManager>();
        shop = managers.AddComponent<IAPManager>();
        application = managers.AddComponent<ApplicationManager>();
        categoryUI = managers.AddComponent<CategoryUI>();
        // Prefabs is created inactive and outside the canvas, so templates parented here are
        // neither printed by Screen nor pressable.
        var prefabs = Make("Prefabs", null, false);
        canvas = Make("Canvas", null).transform;

        // The content and the empty lists are assigned here, before PlayIntro runs any frame, so
        // the scripts' Awake and Start find them already set.
        categories.defaultCategories = content;
        categories.categoriesSaveData = new List<CategorySaveData>();
        game.questions = new List<Question>();
        game.UsedAdsInQuestion = new List<string>();

        // The menus of UIManager: the game stays under the pause menu and the ending screens.
        string[] menuNames = { "Main Menu", "Alpha Menu", "Selection Menu", "Category Menu", "Game", "Pause Menu", "Ending 1", "Ending 2", "Ending 3" };
        // Creates nine inactive menus under the canvas. Their array index is the number used by
        // the "menu" command, Screen's menu list and the tests' Shown: for example, 3 is the
        // Category Menu and 4 the Game.
        var menus = menuNames.Select(n => Make(n, canvas, false).transform).ToArray();
        // deactivateOtherMenu is false for index 4, the Game, and true for the other eight menus.
        ui.uiObjects = menus.Select((m, i) => new UIObject { uiGameObject = m.gameObject, deactivateOtherMenu = i != 4 }).ToList();

        intro = Make("Intro", canvas);
        intro.AddComponent<Animation>().clip = new AnimationClip { name = "intro" };
        // Points OpenMenuAfterIntro at the Main Menu, which PlayIntro then opens by calling
        // ChangeUI.
        intro.AddComponent<OpenMenuAfterIntro>().MenuUI = menus[0].gameObject;
        intro.AddComponent<DestroyAnimation>().NonStaticAnimationObjects = new List<GameObject>();

        // The quit warning starts inactive, so its cancel and quit buttons can be pressed only
        // while the scripts show it.
        var quit = Make("Quit Warning", canvas, false).transform;
        ui.quitUI = quit.gameObject;
        Label("Question", quit, "Do you want to quit?");
        Button("cancel", quit, _ => ui.CancelQuitWarning());
        Button("quit", quit, _ => ui.Quit());

        // Main menu
        var main = menus[0];
        // Puts one coin label on each of the Main, Category and Game menus; the tests expect all
        // three to show the same amount.
        currency.moneyText = new List<Text> { Label("Coins", main), Label("Coins", menus[3]), Label("Coins", menus[4]) };
        Button("play", main, _ => categoryUI.LoadCategory());
        audio.SoundButton = Button("sound", main, _ => audio.ToggleSound());
        audio.MusicButton = Button("music", main, _ => audio.ToggleMusic());
        // This is the only button whose action reads its argument: "buy coins100" calls
        // BuyCoins("coins100").
        Button("buy", main, id => shop.BuyCoins(id));
        Button("noads", main, _ => shop.BuyNoAds());
        Button("rate", main, _ => application.RateUrl());
        Button("share", main, _ => application.ShareMessage());
        // The counter is a Text with CoinsManager on the same object. With CoinsToAdd at 500, the
        // tests read 500$ after one add and 1.5k$ after three.
        counter = Label("Counter", main).gameObject.AddComponent<CoinsManager>();
        counter.CoinsText = counter.GetComponent<Text>();
        counter.CoinsToAdd = 500;
        counter.Spanne01 = 999;
        Button("add", main, _ => counter.AddCoins());
        banner = Label("Banner", main, "New pictures every week!").gameObject;
        // close is declared before its assignment so the lambda can capture it. The lambda runs
        // only on a later press, and by then close holds the Destroy component.
        Destroy close = null;
        close = Button("close", banner.transform, _ => close.DestroyElement()).AddComponent<Destroy>();
        close.ElementToDestroy = banner;
        Label("Coming Soon", menus[1], "Coming soon");

        // Category menu and its prefabs
        categoryUI.categoryLayoutHolder = Make("Categories", menus[3]);
        categoryUI.CategoryButton = new Sprite { name = "category" };
        categoryUI.LockedSprite = new Sprite { name = "lock" };
        // Sets up the unlocked template: an Image named Category, whose picture, name and
        // completion texts are children that the tests find by name. Its copies are named
        // Category(Clone).
        var unlocked = Picture("Category", prefabs.transform).gameObject;
        var unlockedUI = unlocked.AddComponent<ThisCategoryUI>();
        unlockedUI.categoryImage = Picture("Category_Image", unlocked.transform);
        unlockedUI.categoryText = Label("Category Name_Text", unlocked.transform);
        unlockedUI.categoryCompletionText = Label("Category Completion_Text", unlocked.transform);
        categoryUI.categoryPrefab = unlocked;
        // Sets up the locked template. Press refuses any category whose name starts with Category
        // Locked, so copies of this template never reach ChangeCategory.
        var locked = Picture("Category Locked", prefabs.transform).gameObject;
        var lockedUI = locked.AddComponent<ThisCategoryUI>();
        lockedUI.categoryLockedImage = Picture("Category_Image", locked.transform);
        // Wired to no field; the tests find it by name and expect the lock sprite on it.
        Picture("Category Locked_Image", locked.transform);
        lockedUI.categoryLockedText = Label("Category Name_Text", locked.transform);
        categoryUI.categoryLockedPrefab = locked;

        // Game
        var play = menus[4];
        game.categoryImage = Picture("Category Image", play);
        game.categoryLevel = Label("Level", play);
        // Creates four question layouts holding one to four pictures; the tests expect exactly one
        // active, matching the question's picture count.
        var format1 = Make("Format 1", play).transform;
        game.format1 = format1.gameObject;
        game.format1QuestionImage1 = Picture("Picture 1", format1);
        var format2 = Make("Format 2", play).transform;
        game.format2 = format2.gameObject;
        game.format2QuestionImage1 = Picture("Picture 1", format2);
        game.format2QuestionImage2 = Picture("Picture 2", format2);
        var format3 = Make("Format 3", play).transform;
        game.format3 = format3.gameObject;
        game.format3QuestionImage1 = Picture("Picture 1", format3);
        game.format3QuestionImage2 = Picture("Picture 2", format3);
        game.format3QuestionImage3 = Picture("Picture 3", format3);
        var format4 = Make("Format 4", play).transform;
        game.format4 = format4.gameObject;
        game.format4QuestionImage1 = Picture("Picture 1", format4);
        game.format4QuestionImage2 = Picture("Picture 2", format4);
        game.format4QuestionImage3 = Picture("Picture 3", format4);
        game.format4QuestionImage4 = Picture("Picture 4", format4);
        // Grid Format 1 holds two grids and Grid Format 2 holds five. The tests see the ten-letter
        // FRUITSALAD use the second layout, with five slots in each of its first two grids.
        game.gridFormat1 = Make("Grid Format 1", play);
        game.gridFormat1Grid1 = Make("Grid 1", game.gridFormat1.transform);
        game.gridFormat1Grid2 = Make("Grid 2", game.gridFormat1.transform);
        game.gridFormat2 = Make("Grid Format 2", play);
        game.gridFormat2Grid1 = Make("Grid 1", game.gridFormat2.transform);
        game.gridFormat2Grid2 = Make("Grid 2", game.gridFormat2.transform);
        game.gridFormat2Grid3 = Make("Grid 3", game.gridFormat2.transform);
        game.gridFormat2Grid4 = Make("Grid 4", game.gridFormat2.transform);
        game.gridFormat2Grid5 = Make("Grid 5", game.gridFormat2.transform);
        // The answer-slot template keeps its Image and Text on one object, so Content prints a
        // slot's color and letter as one item. An empty slot's '\0' prints as '_'.
        var slot = Picture("Answer Letter", prefabs.transform);
        var slotUI = slot.gameObject.AddComponent<ThisAwnserLetterUI>();
        slotUI.letterBackground = slot;
        slotUI.letterText = slot.gameObject.AddComponent<Text>();
        game.letterAwnserPrefab = slot.gameObject;
        game.Letters = Make("Letters", play);
        // Creates eighteen fixed letter buttons rather than copies. The tests expect each to show
        // one uppercase letter.
        for (int i = 0; i < 18; i++)
        {
            var letter = Label("Letter", game.Letters.transform).gameObject;
            var letterUI = letter.AddComponent<ThisLetterUI>();
            letterUI.letterText = letter.GetComponent<Text>();
            letterUI.disabledBackground = Picture("Disabled", letter.transform).gameObject;
            game.letterGameObjects.Add(letter);
        }
        game.defaultLetterSprite = new Sprite { name = "letter" };
        game.Interpret = Label("Interpret", play).gameObject;
        // Starts inactive; while it is active in the hierarchy, Press finds no letter or slot to
        // press.
        game.preventActionsUI = Make("Prevent Actions", play, false);
        // Kept as a field so the game can hide it; once it is hidden, the "ad" command is refused
        // as not on the screen.
        game.UseAdsButton = Button("ad", play, _ => game.UseShowingAds());
        Button("hint", play, _ => game.UseLetterHint());
        Button("delete", play, _ => game.UseDeleteHint());
        Button("interpret", play, _ => game.ShowInterpret());
        Button("pause", play, _ => game.Pause());
        var congrats = Make("Congrats", play, false).transform;
        game.CongratsUI = congrats.gameObject;
        game.CongratsTitle = Label("Title", congrats, "Correct!").gameObject;
        Button("continue", congrats, _ => game.Continue());
        // The ending text lives on menu 8, Ending 3.
        game.questionsUnlockedText = Label("Ending Text", menus[8]);
        game.correctColor = new Color(0.2f, 0.8f, 0.2f);
        game.wrongColor = new Color(0.9f, 0.2f, 0.2f);
        game.hintColor = new Color(1f, 0.8f, 0.1f);
        colorNames = new Dictionary<Color, string> { [game.correctColor] = "correct", [game.wrongColor] = "wrong", [game.hintColor] = "hint" };
        // The tests trace these coin amounts: an ad adds 25 (100 to 125), a letter hint and a
        // delete take 10 each, and an interpretation takes 20 (100, 90, 80, 60).
        game.moneyToAddOnSharingQuestion = 25;
        game.moneyToRemoveOnHintUse = 10;
        game.moneyToRemoveOnInterpret = 20;
        game.CheckpointSound = Sound("Checkpoint", managers.transform, "checkpoint");

        // Pause menu
        Button("resume", menus[5], _ => game.UnPause());
        audio.soundImage = Picture("Sound", menus[5]);
        audio.musicImage = Picture("Music", menus[5]);

        // Sound and music
        audio.uiClickSound = Sound("Click", managers.transform, "click");
        audio.uiCheckSound = new AudioClip { name = "check", length = 1 };
        // No clip is set here. Both tracks are 40 seconds long, and the tests see the source's
        // clip change after a 41-second wait.
        audio.musicSource = Sound("Music", managers.transform, null);
        audio.soundTracks = new List<AudioClip> { new AudioClip { name = "track 1", length = 40 }, new AudioClip { name = "track 2", length = 40 } };
        audio.SoundOnSprite = new Sprite { name = "on" };
        audio.SoundOffSprite = new Sprite { name = "off" };
        audio.soundEnabledSprite = new Sprite { name = "sound on" };
        audio.soundDisabledSprite = new Sprite { name = "sound off" };
        audio.musicEnabledSprite = new Sprite { name = "music on" };
        audio.musicDisabledSprite = new Sprite { name = "music off" };

        ads.enableADS = true;
        ads.GooglePlayStore = "1234567";
        application.rateURL = "market://details?id=com.example.pictureword";
        application.shareSubject = "Picture Word";
        application.shareMessage = "Can you guess the word from the pictures?";
    }

    // Awake and Start, then the intro's clip, whose end calls its two events.
    public void PlayIntro()
    {
        // Runs one second of frames first, so the scripts have gone through Awake and Start before
        // the intro's end events are called.
        Wait(1);
        intro.GetComponent<OpenMenuAfterIntro>().ChangeUI();
        intro.GetComponent<DestroyAnimation>().DestroyComponents();
        // A closing frame lets what the two events started run before the caller reads the first
        // screen.
        PlayerLoop.Frame();
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds divided by Time.deltaTime, rounded. With a deltaTime of 0.02,
        // Wait(0.2f) runs 10 frames and Wait(41) runs 2050. A zero, negative or
        // less-than-half-frame wait runs none.
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
            PlayerLoop.Frame();
    }

    // One command: the press of one button of the scene; what went wrong is said, else null.
    public string Press(string command)
    {
        // Splits at the first space only, so everything after the command word is one argument:
        // "buy coins100" gives "buy" and "coins100". With no space, the argument is empty.
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Read once per command; while the blocker is shown, the letter and slot lookups skip
        // every item.
        bool blocked = game.preventActionsUI.activeInHierarchy;
        switch (words[0])
        {
            case "wait":
                // float.Parse here and int.Parse below throw on a missing or malformed number;
                // Program catches and logs the exception.
                Wait(float.Parse(arg));
                return null;
            case "escape":
                // Escape goes to Input, not to a button; the tests use it on the Main Menu to
                // bring up the quit warning.
                Input.PressKey(KeyCode.Escape);
                return null;
            case "menu":
                ui.ChangeUI(int.Parse(arg));
                return null;
            case "letter":
                // The argument is upper-cased, so "letter a" matches A. When two active letters
                // show A, the first in letterGameObjects is pressed.
                var letter = game.letterGameObjects.FirstOrDefault(l => !blocked && l.activeInHierarchy && l.GetComponent<Text>().text == arg.ToUpperInvariant());
                if (letter == null) return "no letter " + arg + " to press";
                letter.GetComponent<ThisLetterUI>().AddInput();
                return null;
            case "slot":
                // Slots are counted from 1 among the active ones, so "slot 1" is the first shown
                // answer slot, whether or not it holds a letter.
                var slot = Item(game.letterAnswerGameObjects.Where(s => !blocked && s.activeInHierarchy), arg);
                if (slot == null) return "no slot " + arg + " to press";
                slot.GetComponent<ThisAwnserLetterUI>().RemoveInput();
                return null;
            case "category":
                // Categories are counted from 1 among the holder's active children, locked ones
                // included, so "category 2" can name a locked category and be refused.
                var category = Item(Children(categoryUI.categoryLayoutHolder).Where(c => c.activeInHierarchy), arg);
                if (category == null) return "no category " + arg + " to press";
                if (category.name.StartsWith("Category Locked")) return "that category is locked";
                category.GetComponent<ThisCategoryUI>().ChangeCategory();
                return null;
        }
        // Any other word must be a registered button that is active in the hierarchy; the whole
        // argument goes to its action.
        if (!buttons.TryGetValue(words[0], out var button)) return "unknown command: " + command;
        if (!button.button.activeInHierarchy) return "no " + words[0] + " button on the screen";
        button.press(arg);
        return null;
    }

    // The active menus, the texts and sprite names on active objects (repeated items on one line),
    // the buttons that can be pressed and the sounds playing.
    public string Screen()
    {
        var screen = new StringBuilder("menus: ");
        // Lists each menu whose own activeSelf is set, as index and name, for example "menus: 4
        // Game, 5 Pause Menu".
        screen.AppendLine(string.Join(", ", ui.uiObjects.Select((m, i) => m.uiGameObject.activeSelf ? i + " " + m.uiGameObject.name : null).Where(m => m != null)));
        foreach (var child in Children(canvas.gameObject)) Show(child, "", screen);
        screen.AppendLine("buttons: " + string.Join(" ", buttons.Where(b => b.Value.button.activeInHierarchy).Select(b => b.Key)));
        // Only these three sources are checked; a source that plays while muted is listed with
        // "(muted)".
        var sources = new[] { audio.uiClickSound, game.CheckpointSound, audio.musicSource }.Where(s => s.isPlaying);
        screen.AppendLine("sounds: " + string.Join(", ", sources.Select(s => s.gameObject.name + " " + s.clip.name + (s.mute ? " (muted)" : ""))));
        return screen.ToString();
    }

    /// <summary>
    /// Prints one line per object that has content, prefixed by its path of names joined by '/'.
    /// When there is more than one active child and each shares the first child's name or is a
    /// clone, the whole group goes on one line, each member flattened, and the walk stops there.
    /// For example, the eighteen letters print as "Game/Letters: A | B | ...".
    /// </summary>
    void Show(GameObject obj, string path, StringBuilder screen)
    {
        path += obj.name;
        var children = Children(obj);
        if (children.Count > 1 && children.All(c => c.name == children[0].name || c.name.EndsWith("(Clone)")))
        {
            screen.AppendLine(path + ": " + string.Join(" | ", children.Select(Flat)));
            return;
        }
        string content = Content(obj);
        if (content != "") screen.AppendLine(path + ": " + content);
        foreach (var child in children) Show(child, path + "/", screen);
    }

    /// <summary>
    /// Renders one object and all its active descendants, depth first, as their non-empty contents
    /// joined by spaces.
    /// </summary>
    string Flat(GameObject obj) => string.Join(" ", Children(obj).Select(Flat).Prepend(Content(obj)).Where(s => s != ""));

    /// <summary>
    /// Builds the sprite name in brackets, then a known color in parentheses, then the text with
    /// '\0' shown as '_'. Missing parts are left out, so an object with none of them gives "".
    /// </summary>
    string Content(GameObject obj)
    {
        var image = obj.GetComponent<Image>();
        var parts = new[]
        {
            image?.sprite != null ? "[" + image.sprite.name + "]" : "",
            image != null && colorNames.TryGetValue(image.color, out var color) ? "(" + color + ")" : "",
            obj.GetComponent<Text>()?.text.Replace('\0', '_') ?? "",
        };
        return string.Join(" ", parts.Where(p => p != ""));
    }

    /// <summary>
    /// Returns direct children whose own activeSelf is set, in transform order; an inactive child
    /// hides its whole subtree from Screen and from Press's lookups.
    /// </summary>
    static List<GameObject> Children(GameObject obj)
    {
        var active = new List<GameObject>();
        foreach (Transform child in obj.transform)
            if (child.gameObject.activeSelf) active.Add(child.gameObject);
        return active;
    }

    /// <summary>
    /// Counts from 1: "2" gives the second item. Zero, a number past the end or a non-number gives
    /// null, which Press reports as nothing to press.
    /// </summary>
    static GameObject Item(IEnumerable<GameObject> items, string place) =>
        int.TryParse(place, out int n) ? items.ElementAtOrDefault(n - 1) : null;

    /// <summary>
    /// Each button is an Image named after its command; registering the same command again replaces
    /// the earlier entry.
    /// </summary>
    GameObject Button(string command, Transform parent, Action<string> press)
    {
        var button = Picture(command, parent).gameObject;
        buttons[command] = (button, press);
        return button;
    }

    /// <summary>
    /// Sets the parent before the active state, with worldPositionStays false; a null parent makes
    /// a root object.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent, false);
        obj.SetActive(active);
        return obj;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent) => Make(name, parent).AddComponent<Image>();

    /// <summary>
    /// Each named clip is 0.1 seconds long; a null clip name leaves the source without a clip.
    /// </summary>
    static AudioSource Sound(string name, Transform parent, string clip)
    {
        var source = Make(name, parent).AddComponent<AudioSource>();
        if (clip != null) source.clip = new AudioClip { name = clip, length = 0.1f };
        return source;
    }
}
