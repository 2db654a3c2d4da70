using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A play of the game through example/'s scene, in a save folder of its own.
public abstract class Play : IDisposable
{
    /// <summary>
    /// Each test gets its own save folder, which Dispose deletes again.
    /// </summary>
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
    protected Scene scene;

    protected string SavePath => Path.Combine(folder, "sv.dat");

    // A fresh start of the game (or a later one, on the same folder).
    protected Scene Start(List<CategoryObject> content = null)
    {
        // The data folder is static, so every start sets it again, and tests run one at a time so
        // they never share it.
        Application.dataFolder = folder;
        scene = new Scene(content ?? Scene.LoadCategories("categories.json"));
        scene.PlayIntro();
        return scene;
    }

    protected void Press(params string[] commands)
    {
        foreach (var command in commands)
        {
            Assert.Null(scene.Press(command));
            // One frame after each command lets its effects take hold before the next one.
            PlayerLoop.Frame();
        }
    }

    /// <summary>
    /// Spaces are dropped, so "A B" becomes "letter A", "letter B".
    /// </summary>
    protected void Type(string word) => Press(word.Replace(" ", "").Select(c => "letter " + c).ToArray());

    protected void Solve()
    {
        Type(scene.game.correctAwnser);
        Press("continue");
    }

    protected bool Shown(int menu) => scene.ui.uiObjects[menu].uiGameObject.activeSelf;

    protected List<ThisAwnserLetterUI> Slots => scene.game.letterAnswerGameObjects.Select(s => s.GetComponent<ThisAwnserLetterUI>()).ToList();

    // One category of the given number of one-picture questions.
    protected static List<CategoryObject> Category(int questions) => new List<CategoryObject>
    {
        new CategoryObject
        {
            // Question words are "W" plus two letters from the index, so question 27 is "WBB";
            // they stay distinct up to 676 questions.
            categoryName = "Many",
            questions = Enumerable.Range(0, questions).Select(i => new Question
            {
                questionWord = "W" + (char)('A' + i / 26) + (char)('A' + i % 26),
                questionImage1 = new Sprite { name = "picture" },
            }).ToList(),
        },
    };

    public void Dispose() => Directory.Delete(folder, true);
}
