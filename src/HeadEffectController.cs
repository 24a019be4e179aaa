/*
 * Spawns one instance of HeadEffect each time HeadEffectSwitch is set, parents it under
 * HeadEffectParent, and gives it local position N2 and local scale N3. Clearing the switch keeps
 * it to one instance per raise.
 */
using UnityEngine;

public class HeadEffectController : MonoBehaviour
{
	public bool HeadEffectSwitch;
	public GameObject HeadEffect;
	public GameObject HeadEffectParent;
	public GameObject Audio;
	public Vector3 N1 = Vector3.zero;
	public Vector3 N2 = Vector3.zero;
	public Vector3 N3 = Vector3.zero;


	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
		if (HeadEffectSwitch) {

			GameObject HEffect = Instantiate (HeadEffect, transform.position, transform.rotation) as GameObject; 
			HEffect.transform.parent = HeadEffectParent.transform;
			HEffect.transform.localPosition = N2;
			HEffect.transform.localScale = N3;
			HeadEffectSwitch = false; 
		}
	}
}
