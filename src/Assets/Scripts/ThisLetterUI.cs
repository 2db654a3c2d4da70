/*
 * A selectable letter tile. OnGUI shows its character, or a blank with the disabled overlay,
 * depending on canShowLetter. AddInput copies the character into the first empty answer slot and
 * disables the tile until ThisAwnserLetterUI.RemoveInput re-enables it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ThisLetterUI : MonoBehaviour
{
    [Header("UI")]
    public Text letterText;
    public GameObject disabledBackground;

    [HideInInspector] public char thisLetterChar;
    [HideInInspector] public bool canShowLetter;
    public int thisLetter;

    private void OnGUI()
    {
        if (canShowLetter)
        {

            letterText.text = thisLetterChar.ToString();
            disabledBackground.SetActive(false);
        }
        else
        {
            letterText.text = string.Empty;
            disabledBackground.SetActive(true);
        }
    }

    public void AddInput()
    {
        if (canShowLetter)
        {
            for (int i = 0; i < GameManager.instance.letterAnswerGameObjects.Count; i++)
            {
                // '\0' marks an empty slot, so letters fill the answer in list order; if every
                // slot is full nothing happens and the tile stays enabled.
                if (GameManager.instance.letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().thisAwnserLetterChar == '\0')
                {
                    AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
                    canShowLetter = false;
                    GameManager.instance.letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().thisAwnserLetterChar = thisLetterChar;
                    // Records which tile filled the slot so removing the letter can re-enable this
                    // tile by index.
                    GameManager.instance.letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().letterIndex = thisLetter;
                    // Stops after one slot, so a single tap fills only one.
                    break;
                }
            }
        }    
    }
}
