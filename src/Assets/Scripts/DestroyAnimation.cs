using System.Collections.Generic;
using UnityEngine;

public class DestroyAnimation : MonoBehaviour
{

    public List<GameObject> NonStaticAnimationObjects;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
			
	}

    public void DestroyComponents()
    {
        // Removes only the default clip from this object's Animation; any other clips remain.
        gameObject.GetComponent<Animation>().RemoveClip(gameObject.GetComponent<Animation>().clip);
    }
}
