using UnityEngine;


public class StrengthHeroAddCardEffect : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}

	void ChangeAddCardReadyImage (int cards)
	{
		
		// A positive count shows the first child sprite and zero hides it. Negative counts leave
		// it unchanged.
		if (cards > 0) {
			UISprite thisAddCardSprite = GetComponentInChildren<UISprite> ();
			thisAddCardSprite.enabled = true;
		}
		if (cards == 0) {
			UISprite thisAddCardSprite = GetComponentInChildren<UISprite> ();
			thisAddCardSprite.enabled = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
		
	}
}
