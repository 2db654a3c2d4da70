/*
 * Displays a float coin total with a "$" suffix, switching to a thousands form with "k" above the
 * Spanne01 threshold, and adds CoinsToAdd on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsManager : MonoBehaviour
{

    [Header("UI")]
    public Text CoinsText;

    [Header("Variable")]
    public float Coins;
    public float CoinsToAdd;
    public int Spanne01;
    private string tausend = "k";
	

	// Use this for initialization
	void Start ()
    {
        CoinsText.text = Coins.ToString() + "$";
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Only a strictly greater total switches format: with Spanne01 at 9999, 12500 shows
        // "12.5k$" while 9999 shows "9999$".
        if (Coins > Spanne01)
        {
            CoinsText.text = ((Coins / 1000f)).ToString() + tausend + "$";
        }
        else
        {
            CoinsText.text = Coins.ToString() + "$";
        }                           
    }

    public void AddCoins()
    {
        Coins = Coins + CoinsToAdd;
    }

}
