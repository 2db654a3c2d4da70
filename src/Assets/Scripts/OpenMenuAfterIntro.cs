using UnityEngine;
using UnityEngine.SceneManagement;

public class OpenMenuAfterIntro : MonoBehaviour
{
    public GameObject MenuUI;
	// Use this for initialization
	void Start ()
    {
	
	}

    /// <summary>
    /// Only activates the menu; nothing here hides it again.
    /// </summary>
    public void ChangeUI()
    {
        MenuUI.SetActive(true);
    }


        // Update is called once per frame
        void Update ()
    {
		
	}
}
