/*
 * Every flingrate seconds, throws a random prefab from objs toward the player with lift and spin.
 */
using UnityEngine;

public class ObjectFling : MonoBehaviour {
	public Transform[] objs;
	public float flingplace;
	public float flingrate = 2f;
	public Transform player;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		flingplace += Time.deltaTime;
		if (flingplace > flingrate) 
		{
			print ("surpise");
			flingplace = 0;
			// Flooring a float in [0, Length - 0.1] gives an index from 0 to Length - 1; with 3
			// objects, 2.9 floors to 2.
			int r = System.Convert.ToInt16 (Mathf.Floor(Random.Range(0f, objs.Length - 0.1f)));
			Transform o = Instantiate(objs[r], transform.position, Quaternion.identity);
			o.GetComponent<Rigidbody>().velocity = ((player.position - transform.position).normalized*30) +  new Vector3(Random.Range(-5,5),15,Random.Range(-5,5));
			o.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-40,40),Random.Range(-40,40),Random.Range(-40,40));
		}
	}
}
