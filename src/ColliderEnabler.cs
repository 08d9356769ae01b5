/*
 * Enables the attached BoxCollider once, when the component starts.
 */
using UnityEngine;

public class ColliderEnabler : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        EnableCollider();
    }
	
	void EnableCollider () 
    {
        GetComponent<BoxCollider>().enabled = true;
	}
}
