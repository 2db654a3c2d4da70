using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Reads and writes sv.dat in persistentDataPath with BinaryFormatter, pushing the values into the
/// other manager singletons.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    public static SaveLoadManager instance;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }
    
    /// <summary>
    /// Runs in Start, after every Awake, so the other managers' instances are already assigned when
    /// Load uses them.
    /// </summary>
    void Start()
    {
        CreateSave();
    }

    //Called in StartMenu
    public void CreateSave()
    {
        CheckFileExisting();        //CheckFileExisting needs to be earlier then load 
        // because if file is not existing, the entries are not set and they are crucial to load a save
        
        Load();                    
    }

    //Checks if a save exists and if it does not, calls a will call another funciton to create a save
    void CheckFileExisting()
    {
        // sv.dat is the current save; when it exists, nothing is created or migrated.
        if (File.Exists(Application.persistentDataPath + "/sv.dat"))    //if true  
        {
            return;
        }
        
        // save.dat is migrated only when sv.dat is missing, and save.dat itself is left in place.
        if (File.Exists(Application.persistentDataPath + "/save.dat"))
        {
            OverwriteOldSaveFile();
        }
        else if (!File.Exists(Application.persistentDataPath + "/sv.dat"))
        {
            CreateNewSaveFile();
        }
    }

    //Initializes clean save file, writes it in a directory and then saves values that are important
    private void CreateNewSaveFile()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(Application.persistentDataPath + "/sv.dat", FileMode.Create);
        
        // Must run before SaveData is built, because savedCateogories takes the same list object
        // that this call fills.
        InitializeCategories();                           
        
        SaveData data = new SaveData()
        {
            savedCurrentGame = 0,                                                           
            savedSoundOn = true,                                                           
            savedMusicOn = true,                                                           
            savedCateogories = CategoryManager.instance.categoriesSaveData,                
            savedMoney = 100f,                                                               
            savedUsedAdsInQuestion = GameManager.instance.UsedAdsInQuestion                 
        };

        bf.Serialize(file, data);          
        file.Close();      
    }

    //Initializes an old save file with new values 
    private static void OverwriteOldSaveFile()
    {
        //Deserialize the existing file 
        BinaryFormatter bf = new BinaryFormatter();                                             
        FileStream file = File.Open(Application.persistentDataPath + "/save.dat", FileMode.Open);
        SaveData data = (SaveData)bf.Deserialize (file);
        
        Console.WriteLine("Veralteter Speicherstand. Speicherdatei wird überarbeitet...");
        
        FileStream newFile = File.Open(Application.persistentDataPath + "/sv.dat", FileMode.Create);
        // Every field except savedUsedAdsInQuestion is carried over from the old save; that list
        // starts empty.
        SaveData newData = new SaveData()
        {
            savedCurrentGame = data.savedCurrentGame,
            savedSoundOn = data.savedSoundOn,
            savedMusicOn = data.savedMusicOn,
            savedCateogories = data.savedCateogories,
            savedMoney = data.savedMoney,
            savedUsedAdsInQuestion = new List<string>(),
        };
        
        bf.Serialize(newFile, newData);
        newFile.Close();
    }

    public void Load()
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/sv.dat", FileMode.Open);
            SaveData data = (SaveData)bf.Deserialize(file);
            
            ADManager.instance.currentGame = data.savedCurrentGame;                         //int
            AudioManager.instance.soundOn = data.savedSoundOn;                              //bool
            AudioManager.instance.musicOn = data.savedMusicOn;                              //bool
            CategoryManager.instance.categoriesSaveData = data.savedCateogories;            //class
            CurrencyManager.instance.currentMoney = data.savedMoney;                        //float
            // CheckAudio is called only after soundOn and musicOn hold the loaded values.
            AudioManager.instance.CheckAudio();                                             //functionCall
            GameManager.instance.UsedAdsInQuestion = data.savedUsedAdsInQuestion;           //list
            
            file.Close();
        }
        catch (SerializationException e)
        {
            //If for some unknown reason our save file does not work or corrupted 
            //delete save file and create a new one
            Debug.Log(e);
            // Recursively deletes the whole persistent data directory, not just sv.dat, so
            // CreateSave then takes the no-file path.
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
            dir.Delete(true);
            CreateSave();
        }
    }

    //When pressing the home button or changing the music/playing a song, final values are saved 
    //Furthermore when quitting game the game saves automatically
    public void Save()
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.OpenWrite(Application.persistentDataPath + "/sv.dat");
            SaveData data = new SaveData()
            {
                savedCurrentGame = ADManager.instance.currentGame,        //int  
                savedCateogories = CategoryManager.instance.categoriesSaveData,    //class
                savedSoundOn = AudioManager.instance.soundOn,                      //bool
                savedMusicOn = AudioManager.instance.musicOn,                      //bool
                savedMoney = CurrencyManager.instance.currentMoney,                //float
                savedUsedAdsInQuestion = GameManager.instance.UsedAdsInQuestion    //List
            };
            
            bf.Serialize(file, data);
            file.Close();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    //If no save data was found, because of decompatibility or missing file, save is created
    //and initialized the way it does
    public void InitializeCategories()
    {
        //if no save data has been found for the categories, this code is executed
        CategoryManager.instance.categoriesSaveData.Clear();
        // One entry per default category, matched by index, so categoriesSaveData[i] belongs to
        // defaultCategories[i].
        for (int i = 0; i < CategoryManager.instance.defaultCategories.Count; i++)              //going through all categories
        {
            CategorySaveData catSav = new CategorySaveData();                                   //Setting up the boolean values of the new save

            if (i == 0)                                                                         //the first category is unlocked, all the other categories are locked
            {
                catSav.categoryUnlocked = true;
            }
            else
            {
                catSav.categoryUnlocked = false;
            }

            CategoryManager.instance.categoriesSaveData.Add(catSav);                                //Adding every file to the categorysavedata class in the Category Manager
        }

        //Ordering wordings alphabetically: those that are completed will not be ordered
        for (int i = 0; i < CategoryManager.instance.defaultCategories.Count; i++)              //going through all categories
        {
            // categoryCompleted is still false for every fresh entry here, so every category's
            // questions get sorted by questionWord.
            if (!CategoryManager.instance.categoriesSaveData[i].categoryCompleted)
                CategoryManager.instance.defaultCategories[i].questions =
                    CategoryManager.instance.defaultCategories[i].questions.OrderBy(p => p.questionWord)
                        .ToList();
        }
    }

    /// <summary>
    /// Only grows the save list. With 5 entries saved and 7 categories defined, entries 5 and 6 are
    /// added and then saved; extra saved entries are left untouched.
    /// </summary>
    public void CheckNewCategories()
    {
        List<CategoryObject> currentCategories = CategoryManager.instance.defaultCategories;
        List<CategorySaveData> currentCategoriesData = CategoryManager.instance.categoriesSaveData;

        if (currentCategoriesData.Count < currentCategories.Count)
        {
            SynchronizeNewCategories(currentCategories, currentCategoriesData);
            instance.Save();
        }
    }
    
    private static void SynchronizeNewCategories(List<CategoryObject> cats, List<CategorySaveData> saves)
    {
        for (var i = 0; i < cats.Count; i++)
        {
            // The list grows by at most one per step, so saves.Count <= i means saves.Count == i,
            // and the new entry lands at index i.
            if (saves.Count <= i)
            {
                var newSave = new CategorySaveData();
                
                saves.Add(newSave); // Add new save data for new categories
            }
            
            // Applies to every special category, existing entries included, but only when a sync
            // runs at all.
            if (cats[i].isSpecial) // Unlock special categories
            {
                saves[i].categoryUnlocked = true;
            }
        }
    }
}

[Serializable]
class SaveData
{
    public int savedCurrentGame;                                 //this value iterates the currentgame value within the next game script
    //this script is used to determine which scene gets loaded when       
    //starting a new game
    public bool savedSoundOn;
    public bool savedMusicOn;

    public List<CategorySaveData> savedCateogories;

    public float savedMoney;

    public List<string> savedUsedAdsInQuestion;
}
