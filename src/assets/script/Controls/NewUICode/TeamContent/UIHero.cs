/*
 * Draws one deputy slot. setEmpty shows the placeholder shadow and hides the portrait, level,
 * value and every country, soldier-type and quality indicator, while setContent fills these from a
 * card. ShowCountry and ShowBingZhong only switch indicators on, so callers clear the slot with
 * setEmpty before calling setContent. mIsPlayEffect is a one-shot flag: the next setContent plays
 * the effect, and PlayEffect clears the flag.
 */
using System.Collections.Generic;
using SanGuo.Common;
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.TeamContent
{
    public class UIHero : MonoBehaviour
    {
        public UISprite mImg;
        public UISprite mShadow;
        public GameObject mLvObj;
        public UILabel mName;
        public UILabel mLevel;
        public UILabel mValue;
        public GameObject mStarBar;
        /// <summary>
        /// Card shown in this slot, or null when empty; UISecondHero checks it before replaying
        /// effects.
        /// </summary>
        public NewCardInstanceInfo mCardInfo = null;
        public GameObject mEffectObject;
        public bool mIsPlayEffect = false;

        public List<GameObject> bingZhongList = new List<GameObject>();
        public List<GameObject> countryList = new List<GameObject>();
        public List<GameObject> qualityList = new List<GameObject>();

        public void setEmpty()
        {
            mName.text = string.Empty;
            mLevel.text = string.Empty;
            mShadow.gameObject.SetActive(true);
            mLvObj.gameObject.SetActive(false);
            mImg.gameObject.SetActive(false);
            mValue.text = string.Empty;
            mCardInfo = null;
            
            for (int i = 0; i < countryList.Count; ++i)
            {
                countryList[i].SetActive(false);
            }
            for (int i = 0; i < bingZhongList.Count; ++i)
            {
                bingZhongList[i].SetActive(false);
            }
            for (int i = 0; i < qualityList.Count; ++i)
            {
                qualityList[i].SetActive(false);
            }
        }
		//副将显示
        public void setContent(NewCardInstanceInfo cardInfo, int index, bool bAdd)
        {
			mCardInfo = cardInfo;
            mName.text = cardInfo.tempelateInfo.mCardName;
            mLevel.text = cardInfo.Level.ToString();
            mShadow.gameObject.SetActive(false);
            mLvObj.gameObject.SetActive(true);
            int nbingzhong = UIHelper.GetCardStar(cardInfo.templateID, false);
			int nvalue = 0;
			// Slot index picks the stat shown: 0 is Hp, 1 is Attack, 2 is Speed; any other index
			// shows +0.
			if (index == 0) {
				nvalue = cardInfo.Hp;
			} else if(index == 1){
				nvalue = cardInfo.Attack;
			} else if(index == 2){
				nvalue = cardInfo.Speed;
			}
			// The value shown is a share of that stat: 70% when bAdd is true, else 50%; Attack 300
			// with bAdd false shows +150, truncated toward zero.
			if (bAdd) {
				nvalue = (int)(nvalue * 0.7f);
			} else {
				nvalue = (int)(nvalue * 0.5f);
			}
			mValue.text = "+" + nvalue;
			mValue.color = Color.green;
            UIHelper.SetHeadIconSprite(mImg.gameObject, cardInfo.tempelateInfo.mHeadID);
            mImg.gameObject.SetActive(true);
            int nStar = UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID, false);
            int nStarMax = UIHelper.GetCardStarMax(cardInfo.tempelateInfo.mCardID);

            this.ShowCountry(cardInfo.tempelateInfo.mNation);
            this.ShowBingZhong(cardInfo.tempelateInfo.mProfession);
            NewCardManager.GetInst().ShowQualityFrame(qualityList, cardInfo.tempelateInfo.mReliveMax);//显示将的品质
            if (mIsPlayEffect)
            {
                PlayEffect();
            }
        }
        void OnEnable()
        {
            // Hides any effect left active from before, so it does not replay when the slot is
            // shown again.
            mEffectObject.SetActive(false);
        }
        public void PlayEffect()
        {
            mIsPlayEffect = false;
            // Turning the object off and then on restarts its effect, even if it was still
            // playing.
            mEffectObject.SetActive(false);
            mEffectObject.SetActive(true);
        }
        //设置图片
        public void setImg(UITexture uiTexture, int nImgId)
        {
            UIHelper.SetRoleTexture(uiTexture, nImgId);
        }

        public void ShowCountry(int country)
        {
            // Country values 1, 2, 3 and 6 light the first four entries; any other value lights
            // none.
            switch (country)
            {
                case 1:
                    countryList[0].SetActive(true);
                    break;
                case 2:
                    countryList[1].SetActive(true);
                    break;
                case 3:
                    countryList[2].SetActive(true);
                    break;
                case 6:
                    countryList[3].SetActive(true);
                    break;
                default:
                    break;
            }
        }

        public void ShowBingZhong(int bingZhong)
        {
            // Values 1, 2, 4 and 5 light entries 0 to 3; a value of 3 or any other lights none.
            switch (bingZhong)
            {
                case 1:
                    bingZhongList[0].SetActive(true);
                    break;
                case 2:
                    bingZhongList[1].SetActive(true);
                    break;
                case 4:
                    bingZhongList[2].SetActive(true);
                    break;
                case 5:
                    bingZhongList[3].SetActive(true);
                    break;
            }
        }
    }
}
