/*
 * A weapon pickup. When the player is within 1.5 units and presses E, it shows a grabbed alert,
 * adds ammo to the PistolScript on the object tagged go_tag, records the weapon in the Gun_Save
 * WeaponInventory with my_index, ammo and name, and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickUP_Scr : MonoBehaviour {
	
	private GameObject player;

	private GameObject inventory;
	private WeaponInventory in_scr;
	public string go_tag = "44";
	public int my_index;
	public int ammo = 100;
	public string name = "NULL";
	
	// Use this for initialization
	void Start () {
	
		player = GameObject.FindGameObjectWithTag ("Player");
		inventory = GameObject.FindGameObjectWithTag ("Gun_Save");
		in_scr = inventory.GetComponent<WeaponInventory> ();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (player == null)
		{
			// The player is looked up again whenever the stored reference reads as null, as it
			// does after that object is destroyed.
			player = GameObject.FindGameObjectWithTag ("Player");
		}
		if (Vector3.Distance (transform.position, player.transform.position) < 1.5f) 
		{
			if (Input.GetKeyDown("e"))
			{
				GameObject.FindGameObjectWithTag("AlertTex").GetComponent<Text>().text = "GRABBED " + name;
				GameObject gun = GameObject.FindGameObjectWithTag(go_tag);
				gun.GetComponent<PistolScript>().totalammo += ammo;
				GameObject in_put = GameObject.FindGameObjectWithTag("Gun_Save");
				in_put.GetComponent<WeaponInventory>().AddWep(my_index, ammo, name);
				Destroy(gameObject);
			}
		}
	}
}
