/*
 * On Awake, destroys its own object if more than one Player-tagged object exists.
 */
using UnityEngine;

public class DestroyIfDuplicate : MonoBehaviour {
	
	void Awake () 
    {
        if(GameObject.FindGameObjectsWithTag("Player").Length>1)
        {
            Destroy(gameObject);
        }
	}
	
	void Update () 
    {
	}
}
