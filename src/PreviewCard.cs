/*
 * Preview card panel that is dismissed through the card-preview confirm event. The handler fades
 * the panel out via the attached AlphaEffect. When that fade ends at zero alpha, the panel returns
 * to the local position captured in Awake and its colour is reset. Separately, Update counts
 * unscaled time while mStart is set and clears mStart once more than lastTime has elapsed.
 */
using UnityEngine;
using SanGuo.Common;

// 通用的预览卡牌界面
public class PreviewCard : IgnoreTimeScale
{
	private UILabel mLabelCharName;
	private UILabel mLabelCardType;
	private UILabel mLabelCardLevel;
	private UILabel mLabelCardExp;
	private UILabel mLabelCardAttack;
	private UILabel mLabelCardDefend;
	private UILabel mLabelCardCarDesc;
	private UISlider mSliderCardExp;
	private UISprite mSpriteCampType;
	private UISprite mSpriteChar;
	private UISprite mSpriteBackground;
	private VariableNameManager mVarNameMgr;
	
	private UILabel mLabelSkillDesc1;
	private UILabel mLabelSkillDesc2;
	private UILabel mLabelSkillDesc3;
	private UILabel mLabelSkillDesc4;
	private UILabel mLabelSkillDesc5;
	private UILabel mLabelSkillDesc6;
	
	private OStarLevel mStarLevel;
	
	private CardInfo mCardInfo = new CardInfo();
	// 隐藏、显示坐标
	public Vector3 VisiblePos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 HidePos = Vector3.zero;
	private Vector3 mInitPos = Vector3.zero;
	public float lastTime = 0.0f;
	private ODynamicImage mDynamicImage;
	public bool TestEnable = false;
	private bool mInit = false;
	
	private float mTimer = 0.0f;
	private float mTimerOld = 0.0f;
	private bool mStart = false;
	
	private AlphaEffect alphaEffect;	
	void Awake()
	{
		// The event is static, so OnDestroy must remove this handler; otherwise the event keeps a
		// reference to a destroyed component.
		PushButtonEvent.EvnBC_CardPreview_Confirm += new PushButtonEvent.Delegate_ButtonClicked_CardPreview_Confirm( OnCardViewConfirmClicked );
		alphaEffect = GetComponent<AlphaEffect>() as AlphaEffect;
		if( alphaEffect != null )
		{
			alphaEffect.EvnAlphaEffectStop += new AlphaEffect.Delegate_AlphaEffectStop( AlphaEffectStop );
		}
		mInitPos = this.transform.localPosition;
	}
	
	void OnCardViewConfirmClicked()
	{
		alphaEffect.Visible = false;
	}
	
	void OnDestroy()
	{
		PushButtonEvent.EvnBC_CardPreview_Confirm -= new PushButtonEvent.Delegate_ButtonClicked_CardPreview_Confirm( OnCardViewConfirmClicked );
	}
	
	void AlphaEffectStop( float fTargetAlpha )
	{
		// Fades toward any other alpha leave the position alone; only a finished fade-out moves
		// the panel back.
		if( fTargetAlpha == 0.0f )
		{
			this.transform.localPosition = mInitPos;
			alphaEffect.ForceResetColor();
		}
	}
	
	void Update()
	{
		if( mStart )
		{
			// The check runs before this frame's delta is added. With lastTime 1 and 0.4 per
			// frame, mStart clears on the fourth update, the first one to see a total of 1.2.
			if ( ( mTimer - mTimerOld ) > lastTime )
			{
				mStart = false;
			} 
			mTimer += UpdateRealTimeDelta();
		}
	}
}
