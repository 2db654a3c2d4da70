/*
 * A category button that sets GameManager's current category to its stored index, starts the game
 * and switches to menu 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThisCategoryUI : MonoBehaviour
{
    [Header("Category UI")]
    public Image categoryImage;
    public Text categoryText;
    public Text categoryCompletionText;

    [Header("Category Locked UI")]
    public Image categoryLockedImage;
    public Text categoryLockedText;


    [HideInInspector] public int thisCategory;

    public void ChangeCategory()
    {

        // Assigned before StartGame so the game starts with this category already selected.
        GameManager.instance.currentCategory = thisCategory;
        GameManager.instance.StartGame();
        UIManager.instance.ChangeUI(4);
    }
}
