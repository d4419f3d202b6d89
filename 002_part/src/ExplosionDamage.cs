/*
 * Applies an explosion's damage once, when the object starts: every object tagged Target within 6
 * units has its SharkScript marked hit and takes 1000 damage, a Player within 6 units loses 20
 * health, and a Sharknado within 60 units loses 10 health.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplosionDamage : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
		GameObject[] Targets = GameObject.FindGameObjectsWithTag ("Target");
		foreach (GameObject Target in Targets) 
		{
			if (Vector3.Distance(transform.position, Target.transform.position) < 6) 
			{
				SharkScript s = Target.transform.GetComponent<SharkScript>();
				s.is_hit = true;
				s.TakeDamage(1000, 0);

			}
		}
		GameObject Player = GameObject.FindGameObjectWithTag ("Player");
		Health_Scr h_scr = Player.GetComponent<Health_Scr> ();
		if (Vector3.Distance (transform.position, Player.transform.position) < 6) 
		{
			h_scr.health -= 20;
		}
		GameObject nado = GameObject.FindGameObjectWithTag ("Sharknado");
		if (nado != null) 
		{
			SharknadoScr n_scr = nado.GetComponent<SharknadoScr>();
			if (Vector3.Distance(transform.position, nado.transform.position) < 60) 
			{
				n_scr.health -= 10;
				// The alert is only shown while the Sharknado still has health left after this
				// hit.
				if (n_scr.health > 0)
				{
					GameObject.FindGameObjectWithTag ("AlertTex").GetComponent<Text> ().text = "SHARKNADO DAMAGED!";
				}
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
