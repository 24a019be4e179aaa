/*
 * Shows one card portrait variant, selected by idx 0 to 3, and reports a click on it.
 * ShowCardHeadInfo loads the head sprite and derives this variant's image ID. It also sets a star
 * unlock label when the card's star level is below that variant's threshold, and greys the icon
 * while it is locked. OnClick passes the stored image ID and unlock level to EventChangeImage.
 * Each reinitialization clears that event, so listeners must subscribe after ShowCardHeadInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICardPinzhiTouxiang : MonoBehaviour {

    //假描述属性
    public UILabel m_LabelUnlockValue;
    public UISprite mSpriteStar;
    public UISprite m_SpriteIcon;
    public List<GameObject> m_GObjList = new List<GameObject>();

    //改变假图片的委托事件
    public delegate void ChangeDeadImageDelegate(int imageId, int unlockLevel);
    public event ChangeDeadImageDelegate EventChangeImage = null;

    //头像ID和可解锁星级
    private int m_iImageID = 0;
    private int m_iUnlockLevel = 0;

    private NewCardInfo m_OriginCardInfo = null;

    //单击改变图片
    void OnClick()
    {
        if (null != EventChangeImage)
        {   
            EventChangeImage(m_iImageID, m_iUnlockLevel);
        }
    }

    //武将换颜色卡册初始化
    public void ShowCardHeadInfo(NewCardInfo newCardInfo, int starLevel, int idx, bool isOnlyShowOne = false)
    {
        //是同一个卡牌，且点击的是普通形象
        if (m_OriginCardInfo == newCardInfo && 0 == idx)
        {
            return;
        }
        m_iImageID = 0;
        m_iUnlockLevel = 0;
        m_OriginCardInfo = newCardInfo;
        // Drops handlers left from the previous card, so a click cannot report to an old listener.
        EventChangeImage = null;

        int headId = newCardInfo.mHeadID;

        if (null != m_SpriteIcon && null != m_LabelUnlockValue && null != mSpriteStar)
        {
            UIAtlas atlas = OldResourcesManger.GetInst().GetSpriteHeadAtlas(headId);
            if (null != atlas)
            {
                m_SpriteIcon.atlas = atlas;
                m_SpriteIcon.spriteName = OldResourcesManger.GetInst().GetImageName(headId, false);
            }

            if (isOnlyShowOne && 0 == idx)
            {
                // Returns before the image ID is derived, so a click in this mode reports 0 and 0.
                OnlyShowOneHead(newCardInfo.mReliveMax);
                return;
            }
            else
                HideAllHeadFrame();

            m_LabelUnlockValue.text = string.Empty;
			switch (idx)
			{
	        case 0:
		        // Replaces the last digit of the image ID with the variant index; for example,
		        // 1234 gives 1230 here and 1231 for idx 1.
		        m_iImageID = (newCardInfo.mImageID / 10) * 10;
                // Only the base variant shows a frame, and it needs m_GObjList to hold at least
                // one entry.
                m_GObjList[0].SetActive(true);
		        break;
	        case 1:
                m_iImageID = (newCardInfo.mImageID / 10) * 10 + 1;
                if (starLevel < 1)
                {
		            // The label holds the unlock star count, shown only while starLevel is below
		            // it minus one.
		            m_LabelUnlockValue.text = 2.ToString();
		        }
		        break;
	        case 2:
                m_iImageID = (newCardInfo.mImageID / 10) * 10 + 2;
                if (starLevel < 4)
                {
                    m_LabelUnlockValue.text = 5.ToString();
		        }
		        break;
	        case 3:
                m_iImageID = (newCardInfo.mImageID / 10) * 10 + 3;
                if (starLevel < 7)
                {
                    m_LabelUnlockValue.text = 8.ToString();
		        }
		        break;
			}

            // An empty label means the variant is unlocked: the star is hidden and the icon keeps
            // full colour.
            if (string.Empty == m_LabelUnlockValue.text)
            {
                m_iUnlockLevel = 0;
                mSpriteStar.gameObject.SetActive(false);
                m_SpriteIcon.color = Color.white;
            }
            else
            {
                // Reads the unlock level back from the label, so a label of "5" stores 5 for
                // OnClick.
                m_iUnlockLevel = int.Parse(m_LabelUnlockValue.text);
                mSpriteStar.gameObject.SetActive(true);
                m_SpriteIcon.color = Color.gray;
            }
        }
    }


    //仅显示一个武将绝色之下
    private void OnlyShowOneHead(int reliveMax)
    {
        HideAllHeadFrame();

        m_iUnlockLevel = 0;
        m_LabelUnlockValue.text = string.Empty;
        mSpriteStar.gameObject.SetActive(false);
        NewCardManager.GetInst().ShowQualityFrame(m_GObjList, reliveMax);
    }

    //隐藏武将框
    private void HideAllHeadFrame()
    {
        foreach (GameObject frame in m_GObjList)
        {
            frame.SetActive(false);
        }
    }
}
