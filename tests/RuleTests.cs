/*
 * Exercises the game through the Play base class by starting the scene, pressing buttons by name
 * and solving the current question, then asserting on coins, category save entries, answer slots
 * and UI objects. Each test chains several scenarios in one run, so later steps depend on the
 * state earlier ones leave behind, including the save file on disk.
 */
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Play
{
    [Fact]
    public void OldSavesAreCarriedOverUnreadableOnesReplacedAndFailedWritesKeepProgress()
    {
        Start();
        Press("play", "category 1");
        Solve();
        // Moving the save to save.dat in the same folder and restarting checks that its progress
        // (115 coins, one question done) is carried back into SavePath.
        File.Move(SavePath, Path.Combine(folder, "save.dat"));
        Start();
        Assert.True(File.Exists(SavePath));
        Assert.Equal(115, scene.currency.currentMoney);
        Assert.Equal(1, scene.categories.categoriesSaveData[0].quesitonsCompleted);

        // An unreadable save resets to defaults: 100 coins, only the first category unlocked, and
        // the older save.dat no longer exists.
        File.WriteAllText(SavePath, "not a save");
        Start();
        Assert.Equal(100, scene.currency.currentMoney);
        Assert.Equal(new[] { true, false, false }, scene.categories.categoriesSaveData.Select(c => c.categoryUnlocked));
        Assert.False(File.Exists(Path.Combine(folder, "save.dat")));

        Press("play", "category 1");
        Solve();
        Press("menu 0");
        // The save file is held open with no sharing while "sound" is pressed, so that write
        // cannot succeed; the 115 coins and three entries must still hold in memory and after the
        // next Start.
        using (File.Open(SavePath, FileMode.Open, FileAccess.Read, FileShare.None)) Press("sound");
        Assert.Equal(115, scene.currency.currentMoney);
        Assert.Equal(3, scene.categories.categoriesSaveData.Count);
        Start();
        Assert.Equal(115, scene.currency.currentMoney);

        Press("play");
        // The save is made unreadable while the category list is open, and choosing a category
        // must still keep three entries.
        File.WriteAllText(SavePath, "not a save");
        Press("category 1");
        Assert.Equal(3, scene.categories.categoriesSaveData.Count);
    }

    [Fact]
    public void NewCategoriesGetSaveEntriesAndSpecialOnesAreUnlocked()
    {
        // Starting with a single category leaves one entry; only pressing "play" with the full set
        // adds entries, unlocking the third.
        Start(Category(1));
        Start();
        Assert.Single(scene.categories.categoriesSaveData);
        Press("play");
        Assert.Equal(new[] { true, false, true }, scene.categories.categoriesSaveData.Select(c => c.categoryUnlocked));
        Start();
        Assert.Equal(3, scene.categories.categoriesSaveData.Count);
    }

    [Fact]
    public void AWrongAnswerIsClearedAfterAMomentButHintLettersStay()
    {
        Start();
        Press("play", "category 1", "hint");
        var hinted = Slots.Single(s => s.hintLetter);
        // Board letters that are not in APPLE, so the four pressed next fill every non-hint slot
        // with a wrong answer.
        var wrong = scene.game.letterGameObjects.Select(l => l.GetComponent<Text>().text).Where(l => l != "" && !"APPLE".Contains(l));
        Press(wrong.Take(4).Select(l => "letter " + l).ToArray());
        Assert.All(Slots, s => Assert.Equal(s.hintLetter ? scene.game.hintColor : scene.game.wrongColor, s.letterBackground.color));

        // Input stays blocked at 0.5 seconds and is released by 0.7, when the wrong letters are
        // cleared.
        scene.Wait(0.5f);
        Assert.True(scene.game.preventActionsUI.activeSelf);
        scene.Wait(0.2f);
        Assert.False(scene.game.preventActionsUI.activeSelf);
        Assert.All(Slots.Where(s => s != hinted), s => Assert.Equal('\0', s.thisAwnserLetterChar));
        Assert.NotEqual('\0', hinted.thisAwnserLetterChar);
        Assert.Equal(scene.game.hintColor, hinted.letterBackground.color);
        Assert.Equal(17, scene.game.letterGameObjects.Count(l => l.GetComponent<ThisLetterUI>().canShowLetter));
    }

    [Fact]
    public void HintsAreRefusedWithoutCoinsAndTheInterpretationIsPaidOnce()
    {
        Start();
        Press("play", "category 1");
        scene.currency.currentMoney = 45;
        // Two presses from 45 coins leave 25, so only the first interpretation is charged.
        Press("interpret", "interpret");
        Assert.Equal(25, scene.currency.currentMoney);
        scene.currency.currentMoney = 5;
        // With 5 coins, hint and delete change nothing: no charge, no hint slot, and every letter
        // can still show.
        Press("hint", "delete");
        Assert.Equal(5, scene.currency.currentMoney);
        Assert.DoesNotContain(Slots, s => s.hintLetter);
        Assert.All(scene.game.letterGameObjects, l => Assert.True(l.GetComponent<ThisLetterUI>().canShowLetter));
        Solve();
        scene.currency.currentMoney = 5;
        Press("interpret");
        Assert.False(scene.game.Interpret.activeSelf);
        Assert.Equal(5, scene.currency.currentMoney);
    }

    [Fact]
    public void TheLastCategoryCompletesTheGameAndReplaysRewardNothing()
    {
        Start(Category(1));
        Press("play", "category 1");
        Solve();
        // Finishing the only category shows the completion text and pays 15 coins (100 to 115).
        Assert.Equal("You have completed the game.", scene.game.questionsUnlockedText.text);
        Assert.Equal(115, scene.currency.currentMoney);
        Press("menu 0", "play", "category 1");
        Assert.Equal("1/1", scene.game.categoryLevel.text);
        // Replaying an already solved question must not raise coins or the completed count.
        Solve();
        Assert.Equal(115, scene.currency.currentMoney);
        Assert.Equal(1, scene.categories.categoriesSaveData[0].quesitonsCompleted);
        Assert.True(Shown(7));
    }
}
