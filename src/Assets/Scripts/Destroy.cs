using UnityEngine;

public class Destroy : MonoBehaviour
{
    public GameObject ElementToDestroy;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Destroys the assigned ElementToDestroy, not this component's own GameObject unless that is
    /// the one assigned.
    /// </summary>
    public void DestroyElement()
    {
        Destroy(ElementToDestroy);
    }
}
