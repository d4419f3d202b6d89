/*
 * Ammo pickup: when the player is within 1.5 units and presses E, it adds ammo to totalammo on the
 * PistolScript of the object tagged go_tag. It then writes an alert and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoScr : MonoBehaviour {

    public int my_index;
    public int ammo = 100;
    private GameObject player;
    public string name;
    public string go_tag = "44";
    private GameObject inventory;
    private WeaponInventory in_scr;

    // Use this for initialization
    void Start () {

        player = GameObject.FindGameObjectWithTag("Player");
        inventory = GameObject.FindGameObjectWithTag("Gun_Save");
        in_scr = inventory.GetComponent<WeaponInventory>();

    }
	
	// Update is called once per frame
	void Update () {

        // Looked up again each frame while no Player has been found.
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        if (Vector3.Distance(transform.position, player.transform.position) < 1.5f && Input.GetKeyDown("e"))
        {
            GameObject selgun = GameObject.FindGameObjectWithTag(go_tag);
            PistolScript gun_scr = selgun.GetComponent<PistolScript>();
            // With ammo 100 and totalammo 20, totalammo becomes 120, and the alert below reads
            // name followed by " AMMO +100".
            gun_scr.totalammo += ammo;
            GameObject alert_tex = GameObject.FindGameObjectWithTag("AlertTex");
            Text realerttex = alert_tex.GetComponent<Text>();
            realerttex.text = name+" AMMO +" + System.Convert.ToString(ammo);
            // Removing the pickup means each one can be collected only once.
            Destroy(gameObject);
        }
    }
}
