using UnityEngine;

public class LableEffect : MonoBehaviour
{
	public UILabel U1;
	public bool TestSwitch;
	// Use this for initialization
	void Start ()
	{
		UILabel [] Lbls=GetComponentsInChildren<UILabel>(); 
		foreach (UILabel Lbl in Lbls) {
			if(Lbl!=null)
			{
				// Picks the child label whose name matches exactly. If none matches, U1 keeps its
				// Inspector value.
				if(Lbl.name.CompareTo("Label（公告）")==0)
				{
					U1=Lbl;
				}
		
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (TestSwitch) {
			U1.text = "123123";
		}
	}
}
