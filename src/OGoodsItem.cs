/*
 * Presents one goods entry and turns child button codes into events that carry the goods id.
 * InitCtrls finds the labels, sprite, dynamic images and package buttons among its children by
 * name once, and every public setter calls it first, so setters work even before Unity runs Start.
 * SetTag stores the id that each event later sends. Setting CDTime starts a countdown that Update
 * writes to the reward time label as hours, minutes and seconds, and SetRewardMode switches the
 * item between the buy layout and the three reward buttons.
 */
using UnityEngine;
using Assets.Script.Common;


public class OGoodsItem : IgnoreTimeScale
{
	/// <summary>
	/// Goods id passed to every event and returned by GoodsId; -1 until SetTag is called.
	/// </summary>
	private int mTag = -1;
	private int mIndex = -1;
	/// <summary>
	/// Child object names that InitCtrls compares against each child's name to find the matching
	/// control.
	/// </summary>
	private string mLabelName_GoodsName = "LabelGoodsName";
	private string mLabelName_GoodsDesc = "LabelGoodsDesc";
	private string mLabelName_GoodsCount = "Label_GoodsCounts";
	private string mLabelName_Price = "Label_Price_Normal_Price";
	private string mLabelName_OriPrice = "Label_Price_Discount_OriPrice";
	private string mLabelName_CurrPrice = "Label_Price_Discount_CurrPrice";
	private string mLabelName_Descript = "LabelGoodsDescript";
	
	private string mSpriteName_NewCard = "Sprite_GoodsState_New";

	private string mLabelName_RewardLeftTime = "Label_Price_Reward_Free_LeftTime";
	private string mLabelName_RewardPriceMiddle = "Label_Price_Reward_Price_Middle";
	private string mLabelName_RewardPriceHighest = "Label_Price_Reward_Price_High";
	
	private UILabel mLabelGoodsName;
	private UILabel mLabelGoodsDesc;
	private UILabel mLabelGoodsCount;
	private UILabel mLabelPrice;
	private UILabel mLabelOriPrice;
	private UILabel mLabelCurrPrice;
    private UILabel mLabelRewardLeftTime;
    private UILabel mLabelRewardPrice_Middle;
    private UILabel mLabelRewardPrice_High;
	private UILabel mLabel_Descritp;
	private UISprite mSpriteNewCard;
	
	/// <summary>
	/// These groups and buttons are not looked up by InitCtrls; they must be assigned on the
	/// component, and each setter skips them when null.
	/// </summary>
	public GameObject mGroup_PriceDiscount;
	public GameObject mGroup_PriceNormal;
    public GameObject mGroup_PriceReward;
	
	public GameObject mButton_Buy;

    public GameObject mButton_Reward_Free;

    public GameObject mButton_Reward_Middle;

    public GameObject mButton_Reward_Highest;

    private GameObject mButton_PackageUse;

    private GameObject mButton_PackageOpen;
    
	private string mGroupName_PriceDiscount = "Price_Discount";
	private string mGroupName_PriceNormal = "Price_Normal";
    private string mGroupName_PriceReward = "Price_Reward";
    private string mButtonName_Reward_Buy = "ButtonBuy";
    private string mButtonName_Reward_Free = "ButtonRewardFree";
    private string mButtonName_Reward_Middle = "ButtonRewardMiddle";
    private string mButtonName_Reward_Highest = "ButtonRewardHighest";
    private string mButtonName_PackageUse = "Button_PackageUse";
    private string mButtonName_PackageOpen = "Button_Open";

    private string mDynImgName_Status = "DynImg_GoodsFreshStatus";
    private string mDynImgName_GoodsItemIcon = "DynImg_GoodsItemIcon";

    private ODynamicImage mDynImg_Status;
    private ODynamicImage mDynImg_GoodsItemIcon;

    public delegate void DelegateBuy(int id, int count);
    /// <summary>
    /// Raised with the goods id and a fixed count of 1 when ChildButtonClicked receives code 15001.
    /// </summary>
    public event DelegateBuy EvnBuyGoods;

    public delegate void DelegateButtonClicked_RewardFree(int id);
    public event DelegateButtonClicked_RewardFree EvnRewardFree;

    public delegate void DelegateButtonClicked_RewardMiddle(int id);
    public event DelegateButtonClicked_RewardMiddle EvnRewardMiddle;

    public delegate void DelegateButtonClicked_RewardHighest(int id);
    public event DelegateButtonClicked_RewardHighest EvnRewardHighest;


    public delegate void DelegateButtonClickEd_open(int id);
    /// <summary>
    /// Static, unlike the buy and reward events: a subscriber hears open and use clicks from every
    /// OGoodsItem and has to tell them apart by the id argument.
    /// </summary>
    public static event DelegateButtonClickEd_open EvnPagOpen;

    public delegate void DelegateButtonClickEd_use(int id);

    public static event DelegateButtonClickEd_use EnvPackageUse;

    /// <summary>
    /// Countdown length that Update compares against mTimer, in the units Update splits at 3600 per
    /// hour and 60 per minute; the countdown runs only while this is above zero.
    /// </summary>
    private int mCDTime;
    private float mTimer;

    public int CDTime
    {
        get { return mCDTime; }
        set
        {
            // Resolves controls first so the reward time label is found before Update writes to
            // it; the value returned by UpdateRealTimeDelta is discarded here, and mTimer restarts
            // at zero so each assignment begins a full countdown.
            InitCtrls();
            mCDTime = value;
            UpdateRealTimeDelta();
            mTimer = 0;
        }
    }

    public int GoodsId
    {
        get { return mTag; }
    }

    /// <summary>
    /// Guards InitCtrls so the child searches run only once; children added after that are not
    /// picked up.
    /// </summary>
    private bool mInit = false;

    public void InitCtrls()
    { 
		if( !mInit )
		{
            // Passing true includes inactive children, so controls inside a group that is
            // currently off are still found; if two children share a name, the later one in search
            // order wins.
            UILabel[] mLabels = this.GetComponentsInChildren<UILabel>(true);

            foreach (UILabel label in mLabels)
            {
                if (label != null )
                {
                    if (label.name.CompareTo(mLabelName_GoodsName) == 0)
                    {
                        mLabelGoodsName = label;
                    }
                    if (label.name.CompareTo(mLabelName_GoodsDesc) == 0)
                    {
                        mLabelGoodsDesc = label;
                    }
                    if (label.name.CompareTo(mLabelName_GoodsCount) == 0)
                    {
                        mLabelGoodsCount = label;
                    }
                    if (label.name.CompareTo(mLabelName_Price) == 0)
                    {
                        mLabelPrice = label;
                    }
                    if (label.name.CompareTo(mLabelName_OriPrice) == 0)
                    {
                        mLabelOriPrice = label;
                    }
                    if (label.name.CompareTo(mLabelName_CurrPrice) == 0)
                    {
                        mLabelCurrPrice = label;
                    }
                    if (label.name.CompareTo(mLabelName_RewardLeftTime) == 0)
                    {
                        mLabelRewardLeftTime = label;
                    }
                    if (label.name.CompareTo(mLabelName_RewardPriceMiddle) == 0)
                    {
                        mLabelRewardPrice_Middle = label;
                    }
                    if (label.name.CompareTo(mLabelName_RewardPriceHighest) == 0)
                    {
                        mLabelRewardPrice_High = label;
                    }
                    if (label.name.CompareTo(mLabelName_Descript) == 0)
                    {
                        mLabel_Descritp = label;
                    }
                }
            }

            UISprite[] mSprites = this.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite sprite in mSprites)
			{
				if( sprite != null )
				{
					if( sprite.name.CompareTo( mSpriteName_NewCard ) == 0 )
					{
						mSpriteNewCard = sprite;
					}
				}
			}
           
            ODynamicImage[] mDynImgs = this.GetComponentsInChildren<ODynamicImage>(true);
            foreach (ODynamicImage image in mDynImgs)
            {
               
				if( image != null )
				{
					if( image.name.CompareTo( mDynImgName_Status ) == 0 )
					{
						mDynImg_Status = image;
					}
                    if (image.name.CompareTo(mDynImgName_GoodsItemIcon) == 0)
                    {
                        mDynImg_GoodsItemIcon = image;
                    }
				}

            }

            // Every component of every child is visited, so a button object with several
            // components matches several times, and each match just reassigns the same GameObject.
            Component[] mButtons = this.gameObject.GetComponentsInChildren<Component>(true);
            foreach (Component button in mButtons)
            {
                if (button != null)
                {
                    if (button.gameObject.name.CompareTo(mButtonName_PackageUse) == 0)
                    {
                        mButton_PackageUse = button.gameObject;
                    }
                    if (button.gameObject.name.CompareTo(mButtonName_PackageOpen) == 0)
                    {
                        mButton_PackageOpen = button.gameObject;
                    }
                }
            }
            mInit = true;
		}
    }

	public void SetTag( int id )
	{
		mTag = id;
	}
	public void setIndex( int index )
	{
		mIndex = index;
	}
	public void SetGoodsName( string goodsName )
	{
        InitCtrls();

        if ((mLabelGoodsName != null))
        {
            mLabelGoodsName.text = goodsName;
        }
	}

    public void SetButtonType(bool type)
    {
        InitCtrls();

        // true shows the use button and hides the open button; false does the reverse, so exactly
        // one of the two is visible when both exist.
        if (type)
        {

            if (mButton_PackageUse != null)
            {
                mButton_PackageUse.SetActive(true);
            }

            if (mButton_PackageOpen != null)
            {
                mButton_PackageOpen.SetActive(false);
            }
        }
        else 
        {

            if (mButton_PackageUse != null)
            {
                mButton_PackageUse.SetActive(false);
            }

            if (mButton_PackageOpen != null)
            {
                mButton_PackageOpen.SetActive(true);
            }
        
        }
    }

    public void SetGoodDescript(string text)
    {
        InitCtrls();

        if ((mLabel_Descritp != null))
        {
            mLabel_Descritp.text = text;
        }
    }

    public void SetRewordPrice_Middle( int price )
    { 
        InitCtrls();

        if ( mLabelRewardPrice_Middle != null )
        {
            mLabelRewardPrice_Middle.text = System.Convert.ToString(price);
        }
    }

    public void SetRewordPrice_High(int price)
    {
        InitCtrls();

        if (mLabelRewardPrice_High != null)
        {
            mLabelRewardPrice_High.text = System.Convert.ToString(price);
        }
    }

	public void SetGoodsDesc( string desc )
	{
		InitCtrls();

		if( mLabelGoodsDesc != null )
		{
			mLabelGoodsDesc.text = desc;
		}
	}
	public void SetGoodsCount( int count )
	{
		InitCtrls();
		if( mLabelGoodsCount != null )
		{
			mLabelGoodsCount.text = System.Convert.ToString(count);
		}
	}

	public void SetNewStatus( bool bNew )
	{
		InitCtrls();
		
		if( mSpriteNewCard != null )
		{
			// Toggles the sprite component, not its GameObject, so the object stays active and
			// only its drawing changes.
			mSpriteNewCard.enabled = bNew;
		}
	}
	public void SetSaleStatus( bool bSale )
	{
        InitCtrls();
        
		if( mDynImg_Status != null )
		{
			mDynImg_Status.SetVisible(bSale);
		}
	}


    public void SetGoodsIconName(string iconName)
    {
        InitCtrls();

        if (mDynImg_GoodsItemIcon != null)
        {
            mDynImg_GoodsItemIcon.SetTexture(iconName);
        }
    }

    public void SetIconNumber( int number )
    {
        InitCtrls();
        // Takes the first UILabel under the item icon and writes the number as plain decimal text.
        UILabel baoliNum = mDynImg_GoodsItemIcon.GetComponentInChildren<UILabel>();
        baoliNum.text = number.ToString();
    }


	public void SetGoodsPrice( int price )
	{
		InitCtrls();
		
		if( mLabelPrice != null )
		{
			mLabelPrice.text = System.Convert.ToString(price);
		}
	}

    public void SetGoodsOriPrice(int oriPrice, int currPrice)
    {
        InitCtrls();

        if( mLabelOriPrice != null )
        {
            mLabelOriPrice.text = System.Convert.ToString(oriPrice);
        }
        if (mLabelCurrPrice != null)
        {
            mLabelCurrPrice.text = System.Convert.ToString(currPrice);
        }
    }

	/// <summary>
	/// Only the normal price group is touched; SetDiscountGroupEnable handles the discount group
	/// separately, so callers set both to pick a price layout.
	/// </summary>
	public void SetNormalGroupEnable( bool bEnable )
	{
		InitCtrls();
		if( mGroup_PriceNormal != null )
		{
			mGroup_PriceNormal.SetActive( bEnable );
		}
	}

	public void SetDiscountGroupEnable( bool bEnable )
	{
		InitCtrls();
		if( mGroup_PriceDiscount != null )
		{
            
			mGroup_PriceDiscount.SetActive( bEnable );
		}
	}

    /// <summary>
    /// Reward mode turns on the reward group and the free, middle and highest buttons and turns off
    /// the buy button, the normal price group and the description label; the discount group is left
    /// as it is, and passing false reverses each of these.
    /// </summary>
    public void SetRewardMode(bool isRewardMode)
    {
        // 使能界面
        InitCtrls();
        if (mGroup_PriceReward != null)
        {


            mGroup_PriceReward.SetActive( isRewardMode );
        }

        // 限制描述
        if (mLabelGoodsDesc != null)
        {
            // Disables the label component rather than deactivating its GameObject.
            mLabelGoodsDesc.enabled = !isRewardMode;
        }

        
        // 购买按钮
        if (mButton_Buy != null)
        {
            mButton_Buy.SetActive(!isRewardMode);
        }

        // 领取按钮
        if ( mButton_Reward_Free  != null )
        {
            mButton_Reward_Free.SetActive(isRewardMode);
        }

        if ( mButton_Reward_Middle != null )
        {
            mButton_Reward_Middle.SetActive(isRewardMode);
        }

        if ( mButton_Reward_Highest != null )
        {
            mButton_Reward_Highest.SetActive(isRewardMode);
        }

        // 原价显示
        if (mGroup_PriceNormal != null)
        {
            mGroup_PriceNormal.SetActive(!isRewardMode);
        }
    }

    /// <summary>
    /// Maps a button code to an event with mTag as the goods id: 15001 buy, 15002 free reward,
    /// 15003 middle reward, 15004 highest reward, 15005 open, 15006 use. Code 15000 and unknown
    /// codes do nothing, and an event with no subscribers is skipped.
    /// </summary>
    private void ChildButtonClicked(int index)
    {
        switch (index)
        {
            case 15000:
                break;
            case 15001:
                if (EvnBuyGoods != null)
                {
                    EvnBuyGoods(mTag, 1);
                }
                break;
            case 15002:
                if (EvnRewardFree != null)
                {
                    EvnRewardFree(mTag);
                }
                break;
            case 15003:
                if (EvnRewardMiddle != null)
                {
                    EvnRewardMiddle(mTag);
                }
                break;
            case 15004:
                if (EvnRewardHighest != null)
                {
                    EvnRewardHighest(mTag);
                }
                break;
            case 15005:
                if (EvnPagOpen != null)
                {
                    EvnPagOpen(mTag);
                }
                break;
            case 15006:
                if (EnvPackageUse != null)
                {
                    EnvPackageUse(mTag);
                }
                break;
            default:
                break;
        }
    }


    public void SetRewardLeftTime()
    { 
    
    }

	// Use this for initialization
	void Start ()
	{
	}
    void Update()
    {
        // Advances mTimer until it reaches mCDTime; after that the label keeps the last text
        // written.
        if (mCDTime > 0 && mTimer < mCDTime)
        {
              
            mTimer += UpdateRealTimeDelta();
            int hours = 0;
            int min = 0;
            int sec = 0;

            // Example: leftTime 3725.5 gives hours 1 with 125.5 left, then min 2 with 5.5 left,
            // then sec 5, shown as 1:2:5 with no zero padding.
            float leftTime = mCDTime - mTimer;

            // The strict greater-than splits off hours or minutes only when more than a full hour
            // or minute remains.
            if (leftTime - 3600 > 0)
            {
                hours = (int)(leftTime / 3600);
                leftTime -= (hours * 3600);
            }
            if (leftTime - 60 > 0)
            {
                min = (int)(leftTime / 60);
                leftTime -= (min * 60);
            }

            // The cast truncates, so fractions of a second are dropped rather than rounded.
            sec = (int)leftTime;

            mLabelRewardLeftTime.text = System.Convert.ToString(hours) + ":" + System.Convert.ToString(min) + ":" + System.Convert.ToString(sec); 

        }
    }

}
