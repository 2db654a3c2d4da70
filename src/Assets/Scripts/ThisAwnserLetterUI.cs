/*
 * One slot of the answer row: it holds a chosen character, with '\0' meaning empty, redraws it in
 * OnGUI, and RemoveInput clears it and re-enables the letter tile it came from.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ThisAwnserLetterUI : MonoBehaviour
{
    [Header("UI")]
    public Image letterBackground;
    public Text letterText;

    [HideInInspector] public int thisAwnserLetter;
    [HideInInspector] public int letterIndex;
    [HideInInspector] public char thisAwnserLetterChar;
    [HideInInspector] public bool hintLetter;

    private void OnGUI()
    {
        letterText.text = thisAwnserLetterChar.ToString();
    }

    public void RemoveInput()
    {
        // Hint letters cannot be removed.
        if (!hintLetter)
        {
            AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
            thisAwnserLetterChar = '\0';
            // letterIndex was set from the tile's thisLetter, so that number must be the tile's
            // position in letterGameObjects.
            FindObjectOfType<GameManager>().letterGameObjects[letterIndex].GetComponent<ThisLetterUI>().canShowLetter = true;
        }
    }
}
