/*
 * Keeps weapon ids in an array, with len as its count and index as the selected slot, and GunSel
 * mirrors the selected id. Tab cycles the selection and wraps to 0 after the last slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponInventory : MonoBehaviour {
	public int GunSel;
	public int len;
	public int index;
	
	public int[] inventory;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	if(Input.GetKeyDown(KeyCode.Tab))
	{
		if(index<len-1)
		{
			index+=1;
			GunSel=inventory[index];
		}
		else
		{
			index=0;
			if(len!=0)
			{
				GunSel=inventory[index];
			}
		}
	}
	
	}
	
	/// <summary>
	/// An id already held only shows an ammo alert; a new id grows the array by one and becomes
	/// selected.
	/// </summary>
	public void AddWep(int id,int addammo,string addname)
	{
		foreach(int i in inventory)
		{
			if(i==id)
			{
				GameObject.FindGameObjectWithTag("AlertTex").GetComponent<Text>().text=addname+" AMMO +"+System.Convert.ToString(addammo);
				return;
			}
		}
		// A 0 in slot 0 marks the starting empty inventory, which is replaced rather than
		// extended.
		if(inventory[0]==0)
		{
			inventory=new int[1];
			len=1;
			inventory[0]=id;
			GunSel=inventory[index];
		}
		else
		{
			int[] tlist=inventory;
			inventory=new int[len+1];
			for(int r=0;r<len;r++)
			{
				inventory[r]=tlist[r];
			}
			inventory[len]=id;
			len+=1;
			index=len-1;
			GunSel=inventory[index];
			return;
		}
	}
}
