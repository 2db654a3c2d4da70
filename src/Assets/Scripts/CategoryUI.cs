/*
 * Rebuilds the category menu from CategoryManager's default categories and their save data, which
 * are matched by list index. LoadCategory refreshes the save list, clears the layout holder, then
 * for each category forces special ones unlocked and instantiates either a locked or an unlocked
 * button prefab under the holder. Unlocked buttons show progress and remember their index so
 * ThisCategoryUI can start that category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CategoryUI : MonoBehaviour
{
    [Header("Category UI")]
    public GameObject categoryLayoutHolder;
    public GameObject categoryPrefab;
    public GameObject categoryLockedPrefab;
    public Sprite CategoryButton;
    public Sprite LockedSprite;

    public void LoadCategory()
    {
        // Runs before the lists are read because the loop indexes saveData with each default
        // category index, so saveData needs at least as many entries as defaultCategories.
        SaveLoadManager.instance.CheckNewCategories();

        List<CategoryObject> defaultCategories = CategoryManager.instance.defaultCategories;
        List<CategorySaveData> saveData = CategoryManager.instance.categoriesSaveData;

        //Destroy current entries
        foreach (Transform child in categoryLayoutHolder.transform)
        {
            // Destroy is deferred to the end of the frame, so the old entries are still children
            // while the new ones are being added.
            Destroy(child.gameObject);
        }

        for (int i = 0; i < defaultCategories.Count; i++)
        {
            if (defaultCategories[i].isSpecial == true)
            {
                // Written into the shared save data, so special categories count as unlocked for
                // every later reader, not just this menu.
                saveData[i].categoryUnlocked = true;

            }

            if (saveData[i].categoryUnlocked)
            {
                
                UnlockCategories(i);
            }
            else
            {
                LockCategories(i);
            }

            // Sits inside the loop, so it runs once per category and plays the click sound each
            // time when sound is on; with no categories the menu is not switched at all.
            UIManager.instance.ChangeUI(3);
        }
    }

    void LockCategories(int indexOfCategory)
    {
        List<CategoryObject> defaultCategories = CategoryManager.instance.defaultCategories;

        //load temp prefab and set the parent
        GameObject tempObject = Instantiate(categoryLockedPrefab);
        // Passing false keeps the prefab's local size and position instead of its world ones, so
        // it fits the layout holder.
        tempObject.transform.SetParent(categoryLayoutHolder.transform, false);

        //determine button color
        tempObject.transform.GetComponent<Image>().color = defaultCategories[indexOfCategory].categoryColor;

        // Determines Sprite Category

        tempObject.transform.GetComponent<Image>().sprite = CategoryButton;
        // This fixed colour replaces the category colour assigned above, so every locked button
        // shares one colour.
        tempObject.transform.GetComponent<Image>().color = new Color32(190, 50, 44, 255);

        //Configure UI
        tempObject.GetComponent<ThisCategoryUI>().categoryLockedImage.sprite = defaultCategories[indexOfCategory].categoryImage;
        // The locked button shows both the category image, through ThisCategoryUI, and the lock
        // sprite on its named child.
        tempObject.transform.Find("Category Locked_Image").GetComponent<Image>().sprite = LockedSprite;
        tempObject.GetComponent<ThisCategoryUI>().categoryLockedText.text = defaultCategories[indexOfCategory].categoryName;


    }

    void UnlockCategories(int indexOfCategory)
    {

        List<CategoryObject> defaultCategories = CategoryManager.instance.defaultCategories;
        List<CategorySaveData> saveData = CategoryManager.instance.categoriesSaveData;

        //load temp prefab and set the parent
        GameObject tempObject = Instantiate(categoryPrefab);
        tempObject.transform.SetParent(categoryLayoutHolder.transform, false);

        //determine button color
        tempObject.transform.GetComponent<Image>().color = defaultCategories[indexOfCategory].categoryColor;
        
        // Determines Sprite Category

        tempObject.transform.GetComponent<Image>().sprite = CategoryButton;

        //Configure UI
        tempObject.transform.Find("Category_Image").GetComponent<Image>().sprite = defaultCategories[indexOfCategory].categoryImage;
        tempObject.transform.Find("Category Name_Text").GetComponent<Text>().text = defaultCategories[indexOfCategory].categoryName;
        // Shows completed over total, for example 3 completed of 10 questions gives "3/10".
        tempObject.transform.Find("Category Completion_Text").GetComponent<Text>().text = saveData[indexOfCategory].quesitonsCompleted.ToString() + "/" + defaultCategories[indexOfCategory].questions.Count;
        // Stored so ThisCategoryUI.ChangeCategory starts the category at this index.
        tempObject.GetComponent<ThisCategoryUI>().thisCategory = indexOfCategory;
    }
}
