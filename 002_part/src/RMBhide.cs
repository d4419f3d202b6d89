/*
 * Hides this object's RawImage each frame while the right mouse button is held, showing it
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class RMBhide : MonoBehaviour
{
    RawImage img;
    void Start()
    {
        // Needs a RawImage on the same GameObject, or Update will fail on null.
        img = GetComponent<RawImage>();
    }

    void Update()
    {
        if(Input.GetMouseButton(1))
        {
            img.enabled = false;
        }
        else
        {
            img.enabled = true;
        }
    }
}
