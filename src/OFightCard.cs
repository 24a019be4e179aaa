/*
 * Drives a card object that shows or hides buff, debuff and combined buff-and-debuff nodes, swaps
 * the role texture and its UV corners on an ODynamicImage, scales the card uniformly and keeps a
 * speed value. Start hides all three status nodes and picks up the first ONumbers found under the
 * card, which GetNumberControl then hands to callers.
 */
using UnityEngine;
using Assets.Script.Common;

public class OFightCard : IgnoreTimeScale
{
    private string mDynImageName_Role = "DynImage_Role";
	public GameObject parent;
	public GameObject parentContainer;
    public ODynamicImage mDynImage_Role;
    public GameObject FightInfoContainer;
    public GameObject BuffNode;
    public GameObject DebuffNode;
    public GameObject BuffAndDebuffNode;
    public GameObject mNumber;
    public ONumbers mNumberCtrl;
    public GameObject mBuffEffect;
    private int mCurrentSpeedValue = 0;
    private string mCurrentFirstSkillNameValue = string.Empty;
    private string mCurrentSecondSkillNameValue = string.Empty;
    /// <summary>
    /// Stays -1 until the first SetSpeedValue call, which records that speed as the initial value;
    /// later calls change only mCurrentSpeedValue.
    /// </summary>
    private int mSpeedInitValue = -1;
    // Use this for initialization
    void Start()
    {
        SetBuffVisible(false);
        SetDebuffVisible(false);
        SetBuffAndDebuffVisible(false);

		// Only active children are searched because includeInactive is not passed; if none is
		// found, mNumberCtrl keeps whatever was assigned in the Inspector.
		ONumbers[] numberCtrlers = this.GetComponentsInChildren<ONumbers>();
		foreach( ONumbers ctrler in numberCtrlers )
		{
			if( ctrler != null )
			{
				mNumberCtrl = ctrler;
				break;
			}
		}
    }
	public void SetBuffVisible( bool bVisible )
	{
		if( BuffNode != null )
		{
			BuffNode.SetActive( bVisible );
		}
	}
	
    public void SetDebuffVisible( bool bVisible )
	{
		if( DebuffNode != null )
		{
			DebuffNode.SetActive( bVisible );
		}
	}

    public void SetBuffAndDebuffVisible(bool bVisible)
	{
		if( BuffAndDebuffNode != null )
		{
			BuffAndDebuffNode.SetActive(bVisible);
		}
	}
    public GameObject GetFightInfoContainer()
    {
        return FightInfoContainer;
    }
    public ONumbers GetNumberControl()
    {
        return mNumberCtrl;
    }
	public void SetBuffActive( bool bActive )
	{
		if(mBuffEffect)
		{
			mBuffEffect.SetActive( bActive );
		}
	}
	public void SetSpeedValue( int iSpeed )
	{
        if (mSpeedInitValue == -1)
        {
            mSpeedInitValue = iSpeed;
        }
        mCurrentSpeedValue = iSpeed;
	}
    public void SetSpeedAddValue(int iSpeedAdd)
    {
        // Relative change: with a current speed of 10, SetSpeedAddValue(-3) stores 7 through
        // SetSpeedValue.
        SetSpeedValue(mCurrentSpeedValue + iSpeedAdd);
    }
    public void SetRoleImage(string textureName)
	{
        if (mDynImage_Role != null)
        {
            mDynImage_Role.SetTexture(textureName);
            mDynImage_Role.MakePixelPerfect();
        }
	}
    public void SetUVS(Vector2 rightTop, Vector2 rightBottom, Vector2 leftBottom, Vector2 leftTop)
    {
        if (mDynImage_Role != null)
        {
            mDynImage_Role.SetUVS(rightTop, rightBottom, leftBottom, leftTop);
        }
    }
	// Update is called once per frame
	void Update()
	{
	}
    /// <summary>
    /// Replaces rather than multiplies the local scale, so SetCardScale(0.5f) yields (0.5, 0.5,
    /// 0.5) whatever the earlier scale was.
    /// </summary>
    public void SetCardScale(float scale)
    {
        this.transform.localScale = new Vector3(scale, scale, scale);
    }
}
