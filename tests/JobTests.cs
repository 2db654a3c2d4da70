/*
 * Plays the game end to end through Scene and the Play base. Each test starts on a fresh temporary
 * save folder, presses buttons by command as a player would with a frame after each, then checks
 * the scripts' fields, the scene's objects and the records kept by the stubs. A second Start on
 * the same folder loads the save written by the first, which several tests use to check what
 * persists. Play turns off parallel test runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, as a player does it.
public class JobTests : Play
{
    /// <summary>
    /// The first start writes sv.dat with only the first category unlocked, 100 coins, and sound
    /// and music on. One solved question adds 15 coins, so the next start on the same folder loads
    /// 115 coins, one completed question, sound off and an ad counter of 1.
    /// </summary>
    [Fact]
    public void StartMakesASaveThatLaterStartsLoad()
    {
        Start();
        Assert.True(File.Exists(SavePath));
        Assert.Equal(new[] { true, false, false }, scene.categories.categoriesSaveData.Select(c => c.categoryUnlocked));
        Assert.Equal(100, scene.currency.currentMoney);
        Assert.True(scene.audio.soundOn && scene.audio.musicOn);

        Press("play", "category 1");
        Solve();
        Press("menu 0", "sound");
        Start();
        Assert.Equal(115, scene.currency.currentMoney);
        Assert.Equal(1, scene.categories.categoriesSaveData[0].quesitonsCompleted);
        Assert.False(scene.audio.soundOn);
        Assert.Equal(1, scene.ads.currentGame);
    }

    /// <summary>
    /// The three buttons appear in content order as copies of the unlocked or locked template;
    /// pressing the locked second one is refused by Press itself.
    /// </summary>
    [Fact]
    public void CategoryMenuListsUnlockedLockedAndSpecialCategories()
    {
        Start();
        Press("play");
        Assert.True(Shown(3));
        var shown = scene.categoryUI.categoryLayoutHolder.transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "Category(Clone)", "Category Locked(Clone)", "Category(Clone)" }, shown.Select(c => c.gameObject.name));
        Assert.Equal("fruits", shown[0].Find("Category_Image").GetComponent<Image>().sprite.name);
        Assert.Equal("Fruits", shown[0].Find("Category Name_Text").GetComponent<Text>().text);
        Assert.Equal("0/4", shown[0].Find("Category Completion_Text").GetComponent<Text>().text);
        Assert.Equal("lock", shown[1].Find("Category Locked_Image").GetComponent<Image>().sprite.name);
        Assert.Equal("Animals", shown[1].Find("Category Name_Text").GetComponent<Text>().text);
        Assert.Equal("that category is locked", scene.Press("category 2"));
        Assert.Equal("0/1", shown[2].Find("Category Completion_Text").GetComponent<Text>().text);
    }

    /// <summary>
    /// Fruits has four questions whose picture count runs from 1 to 4. For each, the slot count
    /// matches the answer's length, and the 18 letters contain every answer letter as often as it
    /// occurs, for example both P's of APPLE.
    /// </summary>
    [Fact]
    public void EachQuestionShowsItsPicturesSlotsAndLetters()
    {
        Start();
        Press("play", "category 1");
        Assert.True(Shown(4));
        Assert.Equal("fruits", scene.game.categoryImage.sprite.name);
        var formats = new[] { scene.game.format1, scene.game.format2, scene.game.format3, scene.game.format4 };
        for (int pictures = 1; pictures <= 4; pictures++)
        {
            Assert.Equal(pictures + "/4", scene.game.categoryLevel.text);
            Assert.Equal(pictures, formats.Select((f, i) => f.activeSelf ? i + 1 : 0).Single(n => n > 0));
            string answer = scene.game.correctAwnser;
            Assert.Equal(answer.Length, Slots.Count);
            var letters = scene.game.letterGameObjects.Select(l => l.GetComponent<Text>().text).ToList();
            Assert.Equal(18, letters.Count(l => l.Length == 1 && char.IsUpper(l[0])));
            Assert.All(answer.GroupBy(c => c), g => Assert.True(letters.Count(l => l == g.Key.ToString()) >= g.Count()));
            if (pictures < 4) Solve();
        }
        // The ten-letter last answer uses the second grid layout, with five slots in each of its
        // first two grids.
        Assert.Equal("FRUITSALAD", scene.game.correctAwnser);
        Assert.True(scene.game.gridFormat2.activeSelf);
        Assert.Equal(5, scene.game.gridFormat2Grid1.transform.Cast<Transform>().Count());
        Assert.Equal(5, scene.game.gridFormat2Grid2.transform.Cast<Transform>().Count());
    }

    /// <summary>
    /// Two letters fill the first two slots and disable their buttons, leaving 18 − 2 = 16 showing.
    /// Pressing slot 1 empties it back to '\0' and returns the A. Completing APPLE hides the
    /// letters and shows the congratulations.
    /// </summary>
    [Fact]
    public void LettersFillSlotsAndTheRightAnswerIsCongratulated()
    {
        Start();
        Press("play", "category 1", "letter A", "letter P");
        Assert.Equal("AP", string.Concat(Slots.Select(s => s.thisAwnserLetterChar).Where(c => c != '\0')));
        Assert.Equal(16, scene.game.letterGameObjects.Count(l => l.GetComponent<ThisLetterUI>().canShowLetter));
        Press("slot 1");
        Assert.Equal('\0', Slots[0].thisAwnserLetterChar);
        Assert.Contains(scene.game.letterGameObjects, l => l.GetComponent<Text>().text == "A");
        Press("letter A", "slot 1", "letter A", "letter P", "letter L", "letter E");
        Assert.Equal("APPLE", scene.game.currentInput);
        Assert.False(scene.game.Letters.activeSelf);
        Assert.True(scene.game.CongratsUI.activeSelf);
    }

    /// <summary>
    /// Four solves at 15 coins each take 100 to 160, mark 4 completed and unlock Animals. The play
    /// ends on menu 8 rather than 7, with one ad shown along the way. Back in the category menu,
    /// Fruits reads 4/4 and the second button is no longer a locked copy.
    /// </summary>
    [Fact]
    public void FinishingACategoryRewardsAndUnlocksTheNext()
    {
        Start();
        Press("play", "category 1");
        for (int i = 0; i < 4; i++) Solve();
        Assert.Equal(160, scene.currency.currentMoney);
        Assert.Equal(4, scene.categories.categoriesSaveData[0].quesitonsCompleted);
        Assert.True(scene.categories.categoriesSaveData[1].categoryUnlocked);
        Assert.Equal("You have unlocked the next category.", scene.game.questionsUnlockedText.text);
        Assert.True(Shown(8) && !Shown(7));
        Assert.Equal(1, Advertisement.adsShown);
        Press("menu 0", "play");
        var shown = scene.categoryUI.categoryLayoutHolder.transform.Cast<Transform>().ToList();
        Assert.Equal("4/4", shown[0].Find("Category Completion_Text").GetComponent<Text>().text);
        Assert.Equal("Category(Clone)", shown[1].gameObject.name);
    }

    /// <summary>
    /// Each help costs coins. The letter hint fills one slot with its correct letter in the hint
    /// color (100 to 90). Delete disables a letter that is not in APPLE (to 80). The interpretation
    /// shows its text (to 60).
    /// </summary>
    [Fact]
    public void HintsHelpForTheirCoins()
    {
        Start();
        Press("play", "category 1", "hint");
        var hinted = Slots.Single(s => s.hintLetter);
        Assert.Equal(scene.game.correctAwnser[Slots.IndexOf(hinted)], hinted.thisAwnserLetterChar);
        Assert.Equal(scene.game.hintColor, hinted.letterBackground.color);
        Assert.Equal(90, scene.currency.currentMoney);

        Press("delete");
        var deleted = scene.game.letterGameObjects.Select(l => l.GetComponent<ThisLetterUI>()).Where(l => !l.canShowLetter);
        Assert.Contains(deleted, l => !"APPLE".Contains(l.thisLetterChar));
        Assert.Equal(80, scene.currency.currentMoney);

        Press("interpret");
        Assert.Equal("It keeps the doctor away.", scene.game.Interpret.GetComponent<Text>().text);
        Assert.True(scene.game.Interpret.activeSelf);
        Assert.Equal(60, scene.currency.currentMoney);
    }

    /// <summary>
    /// An ad pays 25 (100 to 125) and hides its button for that word, which is stored in
    /// UsedAdsInQuestion. After a solve (140), it pays again for the next word (165). After a
    /// restart on the same save, APPLE's ad stays hidden, and even a direct UseShowingAds adds
    /// nothing.
    /// </summary>
    [Fact]
    public void AnAdGivesCoinsOnceAWord()
    {
        Start();
        Press("play", "category 1", "ad");
        Assert.Equal(125, scene.currency.currentMoney);
        Assert.False(scene.game.UseAdsButton.activeSelf);
        Assert.Equal(new[] { "APPLE" }, scene.game.UsedAdsInQuestion);
        Solve();
        Assert.True(scene.game.UseAdsButton.activeSelf);
        Press("ad");
        Assert.Equal(1, Advertisement.adsShown);
        Assert.Equal(165, scene.currency.currentMoney);
        Start();
        Press("play", "category 1");
        Assert.False(scene.game.UseAdsButton.activeSelf);
        scene.game.UseShowingAds();
        Assert.Equal(165, scene.currency.currentMoney);
    }

    /// <summary>
    /// Uses 21 one-picture questions, words WAA to WAU. Four solves leave the ad counter at 4 with
    /// no ad shown. The fifth shows one ad, reports Finished through OnAdShowed and resets the
    /// counter to 0. After RemoveADS, five more solves show none.
    /// </summary>
    [Fact]
    public void AdsComeAtTheCategorysIntervalUnlessRemoved()
    {
        Start(Category(21));
        var results = new System.Collections.Generic.List<ShowResult>();
        scene.ads.OnAdShowed += (_, e) => results.Add(e.AdShowedResult);
        Press("play", "category 1");
        for (int i = 0; i < 4; i++) Solve();
        Assert.Equal(0, Advertisement.adsShown);
        Assert.Equal(4, scene.ads.currentGame);
        Solve();
        Assert.Equal(1, Advertisement.adsShown);
        Assert.Equal(0, scene.ads.currentGame);
        Assert.Equal(new[] { ShowResult.Finished }, results);

        scene.ads.RemoveADS();
        for (int i = 0; i < 5; i++) Solve();
        Assert.Equal(1, Advertisement.adsShown);
        Assert.True(scene.game.CheckpointSound.isPlaying);
    }

    /// <summary>
    /// While paused, the five letters are still accepted, but the congratulations appear only after
    /// resume. On the Main Menu, escape opens the quit warning, cancel closes it, and quit sets
    /// Application.quitRequested.
    /// </summary>
    [Fact]
    public void MenusPauseAndQuit()
    {
        Start();
        Press("play", "category 1", "pause");
        Assert.True(Shown(4) && Shown(5));
        Type("APPLE");
        Assert.False(scene.game.CongratsUI.activeSelf);
        Press("resume");
        Assert.False(Shown(5));
        Assert.True(scene.game.CongratsUI.activeSelf);

        Press("menu 0", "escape");
        Assert.True(scene.ui.quitUI.activeSelf);
        Press("cancel");
        Assert.False(scene.ui.quitUI.activeSelf);
        Press("escape", "quit");
        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// The click plays at once, and after a frame soundOn is false with both sprites switched.
    /// After 0.2 seconds the 0.1-second click has ended, and turning music off mutes the source;
    /// both settings survive a restart. Waiting 41 seconds, past a 40-second track, moves the
    /// source to another clip that is playing.
    /// </summary>
    [Fact]
    public void SoundAndMusicToggleAndTracksPlayInTurn()
    {
        Start();
        scene.Press("sound");
        Assert.True(scene.audio.uiClickSound.isPlaying);
        PlayerLoop.Frame();
        Assert.False(scene.audio.soundOn);
        Assert.Equal("off", scene.audio.SoundButton.GetComponent<Image>().sprite.name);
        Assert.Equal("sound off", scene.audio.soundImage.sprite.name);
        scene.Wait(0.2f);
        Press("music");
        Assert.False(scene.audio.uiClickSound.isPlaying);
        Assert.True(scene.audio.musicSource.mute);
        Assert.Equal("off", scene.audio.MusicButton.GetComponent<Image>().sprite.name);
        Start();
        Assert.False(scene.audio.soundOn || scene.audio.musicOn);

        var first = scene.audio.musicSource.clip;
        scene.Wait(41);
        Assert.NotEqual(first, scene.audio.musicSource.clip);
        Assert.True(scene.audio.musicSource.isPlaying);
    }

    /// <summary>
    /// Each coin label shows the starting 100. The counter adds 500 per press, reading 500$ after
    /// one press and 1500 as 1.5k$ after three.
    /// </summary>
    [Fact]
    public void CoinCountersShowTheCoins()
    {
        Start();
        Assert.All(scene.currency.moneyText, t => Assert.Equal("100", t.text));
        Press("add");
        Assert.Equal("500$", scene.counter.CoinsText.text);
        Press("add", "add");
        Assert.Equal("1.5k$", scene.counter.CoinsText.text);
    }

    /// <summary>
    /// Until the test store is set to pay, purchases credit nothing. After that, the five packs add
    /// 100 + 250 + 400 + 600 + 1000 = 2350 to the starting 100, giving 2450, and noads takes
    /// effect. The coins persist through a restart.
    /// </summary>
    [Fact]
    public void TheShopCreditsOnlyPaidPurchases()
    {
        Start();
        Press("buy coins1000", "noads");
        Assert.Equal(100, scene.currency.currentMoney);
        Assert.False(scene.ads.removedADS);

        UnityPurchasing.SetStorePaysForTest(true);
        Press("buy coins100", "buy coins250", "buy coins400", "buy coins600", "buy coins1000");
        Assert.Equal(2450, scene.currency.currentMoney);
        Press("noads");
        Assert.True(scene.ads.removedADS);
        Start();
        Assert.Equal(2450, scene.currency.currentMoney);
    }

    /// <summary>
    /// Rate opens the store link set in Scene, and share starts exactly one Android send intent
    /// whose recorded calls carry Scene's subject and message.
    /// </summary>
    [Fact]
    public void RateOpensTheStoreAndShareSendsTheMessage()
    {
        Start();
        Press("rate", "share");
        Assert.Equal(new[] { "market://details?id=com.example.pictureword" }, Application.openedURLs);
        var intent = Assert.Single(AndroidJavaObject.startedActivities);
        Assert.Equal(new[]
        {
            "setAction(android.intent.action.SEND)",
            "setType(text/plain)",
            "putExtra(android.intent.extra.SUBJECT, Picture Word)",
            "putExtra(android.intent.extra.TEXT, Can you guess the word from the pictures?)",
        }, intent.calls);
    }

    /// <summary>
    /// After the intro, the Main Menu is shown and the animation's clip is cleared. Close hides the
    /// banner, and since the close button sits inside the banner, a second press is refused.
    /// </summary>
    [Fact]
    public void TheIntroOpensTheMenuAndTheBannerCloses()
    {
        Start();
        Assert.True(Shown(0));
        Assert.Null(scene.intro.GetComponent<Animation>().clip);
        Press("close");
        Assert.False(scene.banner.activeInHierarchy);
        Assert.Equal("no close button on the screen", scene.Press("close"));
    }
}
