using UnityEngine;

public class DisableObjectAfterTime : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Hides this object five seconds after its first Start.
        Invoke("DisableObject",5);
    }

    void DisableObject()
    {
        gameObject.SetActive(false);
    }
}
