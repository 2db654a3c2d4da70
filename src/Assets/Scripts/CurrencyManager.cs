/*
 * Keeps the player's money as a float on a first-wins static instance and mirrors it into every
 * listed Text during OnGUI; AddMoney plays the click sound, adds the amount and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyManager : MonoBehaviour
{
    [Header("Money UI")]
    public List<Text> moneyText;

    [HideInInspector] public float currentMoney;

    public static CurrencyManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
  
    void OnGUI()
    {
        foreach (var item in moneyText)
        {
            item.text = currentMoney.ToString();
        }
    }

    public void AddMoney(int amount)
    {
        AudioManager.instance.PlayAudioClip(AudioManager.instance.uiClickSound);
        currentMoney += amount;
        SaveLoadManager.instance.Save();
    }
}
