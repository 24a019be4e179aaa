/*
 * Drives a six-digit rolling number display. Start finds the digit sprites and Number_Roll
 * components among the children by name, hooks the ones and hundred-thousands rolls' stop events,
 * and preloads 3456. SetNumber gives each decimal digit to its roll, right to left, and enables
 * that digit's sprite. StartEffect restarts the rolls. A stop event with flag 6 ends the roll
 * phase, and after delayTime plus 0.1 s of real time an animation prefab is spawned under
 * SanGuoClient's active Parent.
 */
using UnityEngine;
using System;

public class NumberController : IgnoreTimeScale
{
	private Number_Roll N1, N2, N3, N4, N5, N6;
	private UISprite nG1, nG2, nG3, nG4, nG5, nG6;
	public bool StartEffect;
	public float delayTime;
	float mElapseTime;
	bool Anmplayer;
	string mAnimPlayerName = "AnimPlayer___Firght";
	// Use this for initialization
	void Start ()
	{
		UISprite[] Sprs=GetComponentsInChildren<UISprite> ();
		foreach (UISprite Spr in Sprs) {
			if(Spr!=null)
			{
				if(Spr.name.CompareTo("Sprite (One)")==0)
				{
					nG1=Spr;
				}
				if(Spr.name.CompareTo("Sprite (Ten)")==0)
				{
					nG2=Spr;
				}
				if(Spr.name.CompareTo("Sprite (Hundred)")==0)
				{
					nG3=Spr;
				}
				if(Spr.name.CompareTo("Sprite (thousand)")==0)
				{
					nG4=Spr;
				}
				if(Spr.name.CompareTo("Sprite (ThenThousand)")==0)
				{
					nG5=Spr;
				}
				if(Spr.name.CompareTo("Sprite (HundredThousand)")==0)
				{
					nG6=Spr;
				}

			}
		}

		Number_Roll[] nRolls=GetComponentsInChildren<Number_Roll> ();
		foreach (Number_Roll nRoll in nRolls) {
			if(nRoll!=null)
			{
				if(nRoll.name.CompareTo("Sprite (One)")==0)
				{
					N1=nRoll;
					N1.EvnAnimStop += NumberEffectStop;
				}
				if(nRoll.name.CompareTo("Sprite (Ten)")==0)
				{
					N2=nRoll;
				}
				if(nRoll.name.CompareTo("Sprite (Hundred)")==0)
				{
					N3=nRoll;
				}
				if(nRoll.name.CompareTo("Sprite (thousand)")==0)
				{
					N4=nRoll;
				}
				if(nRoll.name.CompareTo("Sprite (ThenThousand)")==0)
				{
					N5=nRoll;
				}
				if(nRoll.name.CompareTo("Sprite (HundredThousand)")==0)
				{
					N6=nRoll;
					N6.EvnAnimStop += NumberEffectStop;
				}

			}
		}
		SetNumber (3456);
	}

	/// <summary>
	/// Stop events with any other flag are ignored. Flag 6 clears StartEffect and arms the spawn in
	/// Update.
	/// </summary>
	void NumberEffectStop (int iFlag)
	{
		if(iFlag == 6)
		{
			Anmplayer = true;
			StartEffect=false;

		}
	}

	/// <summary>
	/// Returns the digit at position bit, counted from the right with 1 as the ones place, by
	/// slicing the decimal string. GetBit(3456, 2) takes s.Substring(4 - 2, 1) = "5" and returns 5.
	/// A bit outside 1 to the string length makes Substring throw.
	/// </summary>
	public static int GetBit (int num, int bit)
	{ 
		
		string s = Convert.ToString (num);
		
		string ns = s.Substring (s.Length - bit, 1);
		
		return Convert.ToInt32 (ns);
		
	}

	/// <summary>
	/// Only as many places as num has are written. SetNumber(3456) runs i = 1 to 4, sets N1 to N4
	/// StopNumber to 6, 5, 4, 3 and enables nG1 to nG4. Higher places keep their previous state.
	/// </summary>
	public void SetNumber (int num)
	{
		string ss = Convert.ToString (num);
		
		for (int i = 1; i <= ss.Length; i++) {
			int nf = GetBit (num, i);
			if (i == 1) {
				N1.StopNumber = nf;
				nG1.enabled = true;
			}
			if (i == 2) {
				N2.StopNumber = nf;
				nG2.enabled = true;
			}
			if (i == 3) {
				N3.StopNumber = nf;
				nG3.enabled = true;
			}
			if (i == 4) {
				N4.StopNumber = nf;
				nG4.enabled = true;
			}
			if (i == 5) {
				N5.StopNumber = nf;
				nG5.enabled = true;
			}
			if (i == 6) {
				N6.StopNumber = nf;
				nG6.enabled = true;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
		// Rolls restart only while the ones roll is at rest, so a StartEffect left on does not
		// restart them mid-roll.
		if (StartEffect && N1 != null && N1.IsStop) {
			N1.IsStop = false;
			N2.IsStop = false;
			N3.IsStop = false;
			N4.IsStop = false;
			N5.IsStop = false;
			N6.IsStop = false;
		}	
		if(Anmplayer)
		{
			float delta     = UpdateRealTimeDelta();
			mElapseTime		+= delta;
			if (mElapseTime - delayTime > 0.1f)
			{
				Transform airUpPre = (Transform)Instantiate(SanGuoClient.GetActiveInst().AnimtionPlayer);
				if(airUpPre!=null)
				{
					airUpPre.name = mAnimPlayerName;
					airUpPre.parent = SanGuoClient.GetActiveInst().Parent.transform;
					
					airUpPre.transform.localScale = new Vector3(480.0f, 480.0f, 480.0f);
					airUpPre.transform.localPosition = new Vector3(0.0f, 0.0f,-50.0f);
					DestroyWarPre AutoPre=airUpPre.GetComponent<DestroyWarPre>();
					Anmplayer = false;
				
				}
			}
		}
	}
}
