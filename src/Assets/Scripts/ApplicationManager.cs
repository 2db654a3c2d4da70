/*
 * Backs the rate and share buttons: each plays the shared click sound first, then either opens the
 * configured rating URL or hands the share subject and message to Android's share sheet.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationManager : MonoBehaviour
{
    [Header("Variables")]
    public string rateURL;
    public string shareSubject;
    public string shareMessage;

    public void RateUrl()
    {
        AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
        Application.OpenURL(rateURL);
    }

    public void ShareMessage()
    {
        AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);

        // Builds an ACTION_SEND intent through JNI with a plain-text type plus subject and text
        // extras, then starts it from Unity's current activity, so this path only works on
        // Android; each Intent setter returns the Intent, which is why they are called with
        // Call<AndroidJavaObject>.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
}
