/*
 * Saves and restores player state through PlayerPrefs: the level index, the player's position and
 * rotation, the weapon inventory with its selected index, and the ammo of each weapon found
 * through the tags array. Start finds the Player-tagged object and writes a first save when no
 * "posx" key exists, so that LoadGame then reads stored values. Both methods look up the Gun_Save
 * object and each tagged weapon by tag on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveScr : MonoBehaviour {
    public Transform player_prefab;
    public Transform player;
    public string[] tags;
	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        if (!PlayerPrefs.HasKey("posx"))
        {
            print("shouldn't happen");
            SaveGame();
        }
        LoadGame();
	}
	
	// Update is called once per frame
	void Update () {

	}
	public void SaveGame()
    {
        PlayerPrefs.SetInt("curlevel", Application.loadedLevel);
        PlayerPrefs.SetFloat("posx", player.position.x);
        PlayerPrefs.SetFloat("posy", player.position.y);
        PlayerPrefs.SetFloat("posz", player.position.z);
        PlayerPrefs.SetFloat("rotx", player.rotation.x);
        PlayerPrefs.SetFloat("roty", player.rotation.y);
        PlayerPrefs.SetFloat("rotz", player.rotation.z);
        PlayerPrefs.SetFloat("rotw", player.rotation.w);
        GameObject gun_save = GameObject.FindGameObjectWithTag("Gun_Save");
        WeaponInventory sav = gun_save.GetComponent<WeaponInventory>();
        // Each inventory entry is appended as its decimal text with no separator, so {1,3} becomes
        // "13".
        string inventory_str = System.String.Empty;
        foreach (int i in sav.inventory) {
            inventory_str += System.Convert.ToString(i);
        }
        PlayerPrefs.SetString("inventory", inventory_str);
        PlayerPrefs.SetInt("w_index", sav.index);
        foreach (string t in tags)
        {
            GameObject g = GameObject.FindGameObjectWithTag(t);
            PistolScript ps = g.GetComponent<PistolScript>();
            print(t);
            // Per weapon, the key is the tag plus "1" for total ammo and the tag plus "2" for the
            // loaded ammo.
            PlayerPrefs.SetInt(t+"1",ps.totalammo);
            PlayerPrefs.SetInt(t + "2", ps.ammo);
        }
    }

	public void LoadGame()
    {
        // The position is restored only in the level it was saved in.
        if (PlayerPrefs.GetInt("curlevel") == Application.loadedLevel)
            player.transform.position = new Vector3(PlayerPrefs.GetFloat("posx"), PlayerPrefs.GetFloat("posy"), PlayerPrefs.GetFloat("posz"));
        // Unlike position, rotation is restored whatever the level.
        player.transform.rotation = new Quaternion(PlayerPrefs.GetFloat("rotx"), PlayerPrefs.GetFloat("roty"),
            PlayerPrefs.GetFloat("rotz"), PlayerPrefs.GetFloat("rotw"));
        foreach (string t in tags)
        {
            GameObject g = GameObject.FindGameObjectWithTag(t);
            PistolScript ps = g.GetComponent<PistolScript>();
            ps.totalammo = PlayerPrefs.GetInt(t + "1");
            ps.ammo = PlayerPrefs.GetInt(t + "2");
            ps.reloading = false;
        }

        GameObject gun_save = GameObject.FindGameObjectWithTag("Gun_Save");
        WeaponInventory sav = gun_save.GetComponent<WeaponInventory>();
        string str = PlayerPrefs.GetString("inventory");
        sav.inventory = new int[str.Length];
        int ind = 0;
        for (ind=0; ind < str.Length; ind++)
        {
            print(str[ind]);
            // Each character minus 48 (the code of '0') gives back one digit, so '3' (51) gives 3;
            // only entries from 0 to 9 come back as saved.
            sav.inventory[ind] = System.Convert.ToInt16(str[ind])-48;
            sav.len = str.Length;
            // These run on every pass, and the last pass sees the whole array; with an empty
            // string the loop never runs and len, index and GunSel keep their values.
            sav.index = PlayerPrefs.GetInt("w_index");
            sav.GunSel = sav.inventory[sav.index];
        }
    }
}
