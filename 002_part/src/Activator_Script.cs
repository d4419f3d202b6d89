/*
 * Each frame, decides whether the PistolScript on this object is active. With key_code -987 it is
 * always enabled. Otherwise it is enabled only while key_code matches GunSel on the
 * WeaponInventory of the Gun_Save-tagged object, and disabled and parked otherwise. When chgtext
 * is set, the AmmoHUD text shows tex while the weapon is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class Activator_Script : MonoBehaviour {

    /// <summary>
    /// Reset to true on every deselection, so the snap to PointRun happens only in the first
    /// selected frame.
    /// </summary>
    private bool justenabled = true;
    public int key_code;
    public Transform drop_Obj;
    public bool chgtext;
    public string tex = "PIPE";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // -987 skips the inventory check, so the weapon stays enabled every frame whatever GunSel
        // holds.
        if (key_code == -987)
        {
            PistolScript selScript = GetComponent<PistolScript>();
            selScript.enabled = true;
            if (chgtext)
            {
                GameObject.FindGameObjectWithTag("AmmoHUD").GetComponent<Text>().text = tex;
            }
        }
        else
        {
            // With no Gun_Save-tagged object, nothing changes this frame.
            GameObject invent_item = GameObject.FindGameObjectWithTag("Gun_Save");
            if (invent_item != null)
            {
                WeaponInventory in_script = invent_item.GetComponent<WeaponInventory>();
                if (key_code == in_script.GunSel)
                {

                    PistolScript selScript = GetComponent<PistolScript>();
                    selScript.enabled = true;
                    if (justenabled)
                    {
                        transform.position = selScript.PointRun.position;
                        justenabled = false;
                    }
                    if (chgtext)
                    {
                        GameObject.FindGameObjectWithTag("AmmoHUD").GetComponent<Text>().text = tex;
                    }
                }
                else
                {
                    PistolScript selScript = GetComponent<PistolScript>();
                    if (selScript.enabled == true)
                    {
                        // Blanks both HUD texts once, in the frame this weapon is deselected.
                        Text ammo_print = GameObject.FindGameObjectWithTag("AmmoHUD").GetComponent<Text>();
                        Text reloadtext = GameObject.FindGameObjectWithTag("ReloadHUD").GetComponent<Text>();
                        reloadtext.text = string.Empty;
                        ammo_print.text = string.Empty;
                    }
                    selScript.enabled = false;
                    justenabled = true;
                    // Repeated every frame while unselected, keeping the object at (0, -100, 0).
                    transform.position = new Vector3(0.0f, -100.0f, 0.0f);
                }
            }
        }
    }
}
