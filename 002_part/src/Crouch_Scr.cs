/*
 * Pressing C toggles crouching. It swaps the FirstPersonCharacter speeds and the capsule height
 * between standing and crouched values. It stands up again only if nothing is hit within ray_len
 * above. Each frame it also adds the movevect of a RelativeMove-tagged surface below to the
 * position.
 */
using UnityEngine;

public class Crouch_Scr : MonoBehaviour {

    public float init_ht;
    public float crouch_ht;

    /// <summary>
    /// The standing speeds are overwritten in Start from FirstPersonCharacter. The c_ values apply
    /// while crouched.
    /// </summary>
    public float s_run;
    public float s_walk;
    public float c_run;
    public float c_walk;

    public CapsuleCollider controller;
    public FirstPersonCharacter c_scr;

    private RaycastHit hit;
    public float ray_len = 2.0f;

	// Use this for initialization
	void Start () {

        init_ht = controller.height;
        s_run = c_scr.runSpeed;
        s_walk = c_scr.walkSpeed;

	}
	
	// Update is called once per frame
	void Update () {

        if(Input.GetKeyDown("c"))
        {
            // Exact float comparison: the player counts as standing only while the height equals
            // the value captured in Start.
            if(controller.height==init_ht)
            {
                c_scr.runSpeed = c_run;
                c_scr.walkSpeed = c_walk;

                controller.height = crouch_ht;
            }
            else
            {
                // If anything lies within ray_len above, the key press is ignored and the player
                // stays crouched.
                if (!Physics.Raycast(transform.position, Vector3.up, ray_len))
                {
                    c_scr.runSpeed = s_run;
                    c_scr.walkSpeed = s_walk;

                    transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
                    controller.height = init_ht;
                }
            }
        }

        // The ray reaches 2 units down, so a moving surface carries the player by its movevect
        // once per frame.
        if(Physics.Raycast(transform.position,Vector3.down,out hit, 2.0f) && hit.transform.tag == "RelativeMove")
        {
            transform.position = transform.position + hit.transform.GetComponent<MoveScr>().movevect;
        }

    }
}
