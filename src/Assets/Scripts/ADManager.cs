/*
 * Shows Unity Ads on a counter: ShowAD counts finished games and shows an ad only when the count
 * hits an interval derived from GameManager's current question count, then resets the counter and
 * saves. ShowAdvertisment waits for an ad to be ready and hands off to ShowAD with a result
 * callback, which is forwarded through OnAdShowed. ShowAdByButton skips the counter entirely.
 */
using System;
using UnityEngine;

using System.Collections;
using UnityEngine.Advertisements;

public class ADManager : MonoBehaviour
{
    [Header("Variables")]
    public bool enableADS;

    int PlayUnityAdAfter;
    int PlayUnityAdEnd;

    public int currentGame;

    public bool TestMode;

    [HideInInspector] public bool removedADS;

    [Header("GameIDs")]
    public string GooglePlayStore;
    public string GoogleAdsAppId;
    public string AppleAppStore;

    /// <summary>
    /// Raised with the ad result, only for shows started by ShowAdvertisment, because only that
    /// path passes the callback.
    /// </summary>
    public EventHandler<AdShowedEventArgs> OnAdShowed;
    public static ADManager instance;
    void Awake()
    {
        if (instance == null) instance = this;
    }

    IEnumerator ShowAdvertisment()
    {
        Advertisement.debugMode = TestMode;
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(GooglePlayStore, TestMode);
        }
        PlacementState state = Advertisement.GetPlacementState();
        Debug.Log("PlacementState: " + state);
        ShowOptions options = new ShowOptions
        {
            resultCallback = HandleShowResult
        };

        // Polls every 0.1 seconds until an ad is ready; ShowAD may still skip showing it if the
        // counter does not match.
        while (!Advertisement.IsReady())
        {
            yield return new WaitForSeconds(0.1f);
        }
        ShowAD("", options);
    }

    public void ShowRewardedAd(bool isSharing)
    {
        if (!isSharing)
        {
            StartCoroutine(ShowAdvertisment());
        }
        else
        {
            StartCoroutine(ShowAdvertisment());
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        if (OnAdShowed != null)
        {
            OnAdShowed(this, new AdShowedEventArgs(result));
        }
    }

    public void ShowAD(string zone = "", ShowOptions options = null)
    {
        GetAdIntervall();
        if (enableADS && !removedADS)
        {
            currentGame++;
            // Example: with 35 questions the interval is 7, so the seventh call shows an ad and
            // resets the counter to 0.
            if (currentGame == PlayUnityAdAfter || currentGame == PlayUnityAdEnd)
            {
                if (Advertisement.IsReady() && Advertisement.isInitialized)
                {
                    Advertisement.Show(options);
                    currentGame = 0;
                    SaveLoadManager.instance.Save();
                }
                else
                {
                    // With no ad ready, initialization is requested and the counter still resets.
                    Advertisement.Initialize(GooglePlayStore, false);
                    currentGame = 0;
                    SaveLoadManager.instance.Save();
                }
            }
        }
    }

    /// <summary>
    /// The last threshold passed wins: 45 questions passes 20, 30 and 40 and gives 9. At 20 or
    /// fewer the interval keeps its previous value.
    /// </summary>
    void GetAdIntervall()
    {
        int questionsInCategoryCount = GameManager.instance.questions.Count;
        if (questionsInCategoryCount > 20)
        {
            PlayUnityAdAfter = 5;
        }
        if (questionsInCategoryCount > 30)
        {
            PlayUnityAdAfter = 7;
        }
        if (questionsInCategoryCount > 40)
        {
            PlayUnityAdAfter = 9;
        }
        if (questionsInCategoryCount > 50)
        {
            PlayUnityAdAfter = 11;
        }
        PlayUnityAdEnd = questionsInCategoryCount;
    }

    public void ShowAdByButton(string zone = "")
    {

        if (Advertisement.IsReady() && Advertisement.isInitialized)
        {
            Advertisement.Show();
        }
        else
        {
            Advertisement.Initialize(GooglePlayStore, false);
        }


    }

    public void RemoveADS()
    {
        removedADS = true;
        SaveLoadManager.instance.Save();
    }
}
