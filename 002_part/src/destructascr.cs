using UnityEngine;

public class destructascr : MonoBehaviour {
	
	public bool destrig;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player")
        {
        	Application.LoadLevel(Application.loadedLevel);
        }
        if(other.GetComponent<Rigidbody>()!=null&&destrig)
        {
        	Destroy(other.gameObject);
        }
    }
}
