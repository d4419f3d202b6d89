using UnityEngine;
using UnityEngine.UI;

public class ClearOutScr : MonoBehaviour {

    public float place = 0.0f;
    public Text my_tex;
    public float time = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // The timer runs only while text is showing. After more than `time` seconds it clears the
        // text and restarts.
        if(my_tex.text!=string.Empty)
        {
            place += Time.deltaTime;
        }
        if(place>time)
        {
            my_tex.text = string.Empty;
            place = 0.0f;
        }

    }
}
