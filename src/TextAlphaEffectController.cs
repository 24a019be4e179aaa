/*
 * Switches an object between a text fade and a sprite fade. Start caches the first TextAlphaEffect
 * and SpriteAlphaEffect among the children, and the label and sprite whose names equal mUILabeName
 * and mSpriteName. ChangeAlphaEffect and ChangeAlphaEffectStart enable one effect, disable the
 * other, and hide or show the label. Both methods depend on Start having found each component and
 * a label with the matching name.
 */
using UnityEngine;


public class TextAlphaEffectController : MonoBehaviour
{


    TextAlphaEffect TAE;
    SpriteAlphaEffect SAE;

    UILabel mUILabe;
    UISprite mSprite;

    public string mUILabeName = string.Empty;
    public string mSpriteName = string.Empty;

    // Use this for initialization
    void Start()
    {
        TAE = GetComponentInChildren<TextAlphaEffect>();
        SAE = GetComponentInChildren<SpriteAlphaEffect>();

        UILabel[] mUILabelArray =  GetComponentsInChildren<UILabel>();

        // An exact name match is required; if several children share the name, the last one wins,
        // and if none matches, mUILabe stays null.
        foreach (UILabel labe in mUILabelArray)
        {
            if (labe != null && labe.name.CompareTo(mUILabeName) == 0)
            {
                mUILabe = labe;
            }
        }

        UISprite[] mSpriteArray = GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in mSpriteArray)
        {
            if (sprite != null && sprite.name.CompareTo(mSpriteName) == 0)
            {
                mSprite = sprite;
            }
        }

    }

    void ChangeAlphaEffect()
    {
        TAE.enabled = false;
        SAE.enabled = true;

        // Alpha is set to 0 so that only the sprite fade is visible while the text fade is off.
        mUILabe.alpha = 0;
    }

    void ChangeAlphaEffectStart()
    {
        TAE.enabled = true;
        SAE.enabled = false;

        mUILabe.alpha = 1;
    }


	// Update is called once per frame
	void Update () {
	
	}
}
