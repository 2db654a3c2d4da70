using System;
using UnityEngine;
using ZallaDex;
using Object = System.Object;

[Serializable]
public class CategorySaveData
{
    public bool categoryUnlocked;                   //that bool shows if I already unlocked a category or not
    public int quesitonsCompleted;                 //number of completed questions of a category
    public bool categoryCompleted;                 //boolean that becomes true when you finish a category

    /// <summary>
    /// Every category starts locked; InitializeCategories and SynchronizeNewCategories decide
    /// afterwards which ones get unlocked.
    /// </summary>
    public CategorySaveData()
    {
        categoryUnlocked = false;
    }
}

[Serializable]
public class Question
{
    //The word you wish to find in the puzzle
    public string questionWord;
    
    //The interpretation of the word
    public string interpret;                         
    
    /// <summary>
    /// Hidden from the Inspector, so this value is set from code rather than in the editor.
    /// </summary>
    [HideInInspector]public int seed;

    [HideInInspector]public int index;
    
    [HideInInspector]public bool isInterpretUsed;
    
    //Images2Guess
    public Sprite questionImage1;
    public Sprite questionImage2;
    public Sprite questionImage3;
    public Sprite questionImage4;
}

[Serializable]
public class QuestionsList : ReorderableArray<Question> {}
