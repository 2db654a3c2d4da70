/*
 * Switches between menu panels held in uiObjects by index and tracks the current one. ChangeUI
 * hides every panel, then shows the requested one, keeping the previous panel visible too when its
 * deactivateOtherMenu is false. Update shows the quit prompt when Escape is pressed on menu 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{

    /*
    0: Main Menu
    1: Alpha Menu (Coming Soon)
    2: Selection Menu
    3: Category Menu
    4: Game
 */

    
    public GameObject quitUI;

    public static UIManager instance;

    public List<UIObject> uiObjects;

    private int currentMenu;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Update()
    {
        // Unity reports the Android back button as Escape, so back on the main menu also opens the
        // quit prompt.
        if (currentMenu == 0 && Input.GetKeyDown(KeyCode.Escape))
        {
            ShowQuitWarning();
        }
    }

    /// <summary>
    /// value must be a valid index into uiObjects.
    /// </summary>
    public void ChangeUI(int value)
    {
        AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
        foreach (var item in uiObjects)
        {
            item.uiGameObject.SetActive(false);
        }
        // currentMenu starts at 0; on menu 0 with deactivateOtherMenu false, ChangeUI(2) leaves
        // both panels 0 and 2 active, while with true only panel 2 is shown.
        if (uiObjects[currentMenu].deactivateOtherMenu == false)
        {
            uiObjects[currentMenu].uiGameObject.SetActive(true);
            currentMenu = value;
            uiObjects[currentMenu].uiGameObject.SetActive(true);
        }
        else
        {
            currentMenu = value;
            uiObjects[currentMenu].uiGameObject.SetActive(true);
        }
    }

    public void ShowQuitWarning()
    {
        AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
        quitUI.SetActive(true);
    }

    public void CancelQuitWarning()
    {
        AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
        quitUI.SetActive(false);
    }

    public void Quit()
    {
        AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
        Application.Quit();

    }
   


}

[System.Serializable]
public class UIObject
{
    public GameObject uiGameObject;
    /// <summary>
    /// When false, this panel stays visible behind the next panel chosen through ChangeUI.
    /// </summary>
    public bool deactivateOtherMenu = false;
}
