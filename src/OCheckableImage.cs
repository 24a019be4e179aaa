/*
 * A toggle image that flips its checked state when a press is released, swaps its sprite between
 * two names and raises a static event shared by all instances. It will not become checked while
 * the linked OMoney has CurrentAP below APCost, but it can always be unchecked.
 */
using UnityEngine;

public class OCheckableImage : MonoBehaviour
{
    /// <summary>
    /// Static, so every subscriber hears changes from every instance; the sender argument tells
    /// them apart.
    /// </summary>
    public static event Delegate_CheckChanged EvnCheckChanged;

    public delegate void Delegate_CheckChanged(OCheckableImage sender);

    bool mChecked = false;

    public OMoney moneyCtrl = null;

    public UIFilledSprite sprite;

    public string UnCheckedImage = string.Empty;
    public string CheckedImage = string.Empty;

    public int flag = -1;

    public bool IsChecked()
    {
        return mChecked;
    }

    public void SetParent(OMoney om)
    {
        moneyCtrl = om;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnPress(bool bPress)
    {
        if (!bPress)
        {
            if ((!mChecked) && moneyCtrl != null && moneyCtrl.CurrentAP < moneyCtrl.APCost)
            {
                return;
            }

            mChecked = !mChecked;            
            if (EvnCheckChanged != null)
            {
                EvnCheckChanged(this);
            }
        }
        // A refused check returns before this point, so the sprite is left as it was.
        if (sprite != null)
        {
            sprite.spriteName = mChecked ? CheckedImage : UnCheckedImage;
        }
    }
}
