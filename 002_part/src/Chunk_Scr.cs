using UnityEngine;

public class Chunk_Scr : MonoBehaviour {

    private float explosion_force = 150.0f;

    // Use this for initialization
    void Start () {

        // Detached so the chunk moves on its own.
        transform.parent = null;
        // x and z run from -1 to 1; integer Random.Range excludes the max, so y is always 1.
        GetComponent<Rigidbody>().AddForce((new Vector3(Random.Range(-1f, 1f), Random.Range(1, 2), Random.Range(-1f, 1f))) * 2.0f * explosion_force / Time.timeScale);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
