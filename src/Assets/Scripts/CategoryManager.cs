using System.Collections.Generic;
using UnityEngine;

public class CategoryManager : MonoBehaviour
{
    //Singleton that collects all the necessary informations about all categories in the game 
    public static CategoryManager instance; 

    public List<CategoryObject> defaultCategories;                       //all the categories 
    public List<CategorySaveData> categoriesSaveData;                    //saved state of every category

   
    //Awake is always called before any Start function
    void Awake()
    {
        // Only the first instance becomes the singleton; later copies stay alive but are never
        // registered.
        if (instance == null)
            instance = this;
    }
}
