using UnityEngine;

public class Chunk_Scr : MonoBehaviour {

    private float explosion_force = 150.0f;

    // Use this for initialization
    void Start () {

        // Detached so the chunk moves on its own.
        transform.parent = null;
        // Integer Random.Range excludes the max, so x and z are -1 or 0, and y is always 1.
        GetComponent<Rigidbody>().AddForce((new Vector3((float)Random.Range(-1, 1), (float)Random.Range(1, 2), (float)Random.Range(-1, 1))) * 2.0f * explosion_force / Time.timeScale);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
