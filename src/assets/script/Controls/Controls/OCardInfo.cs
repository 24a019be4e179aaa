/*
 * Displays a unit's battle status: name, hit points and mana, shown as labels over several layered
 * sliders. On damage, the red HP layer is handed to UIHelper.AddRollDigital with old and new
 * percentages while blue and yellow jump straight to the new value. On healing, yellow is animated
 * that way and red and blue jump. Mana follows the same pattern with mMpRed and mMpSlider, and
 * mana updates call MpChanged, which shows the mana effect panel when current mana covers the
 * skill cost. A low-HP effect is shown whenever current HP falls below 30% of max.
 */
using System;
using UnityEngine;
using Assets.Script.Controls.NewUICode.UICoumon;

namespace Assets.Script.Controls.Controls
{
    using UnityEngine;

    public class OCardInfo : MonoBehaviour
    {
        public UILabel fuhao;
        public UILabel mName;
        public UISliderMove mYellowHp;
        public UISliderMove mBlueHp;
        public UISliderMove mRedHp;
        public UILabel mHpCur;
        public UILabel mHpMax;
        public bool m_bNewHandLead;

        private int maxHp;
        private int curHp;
        private int speed;

        public UISliderMove mMpRed;
        private int maxMp;
        private int curMp;
        public UISliderMove mMpSlider;
        public UILabel mMpCur;
        public UILabel mMpMax;
        public UICardTypeInfo mCardTypeInfo;

        public UIAddAni mAddAni;

        public GameObject mEffectPos;

        public UIFilledSprite mMpWhite;
        /// <summary>
        /// The threshold MpChanged compares against. It stays 0 until SetSkillMpCost is called.
        /// </summary>
        private int nSkillMpCost;

        public GameObject mMpEffectPanel;

        public GameObject mHpLowEffect;

        public int HpCur
        {
            get { return curHp; }
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Max is set first because SetCurHp reads maxHp for the sliders and the 30% test. The
        /// division is done in float, so a max of 0 gives infinity or NaN and the effect stays
        /// hidden; 29 of 100 gives 0.29 and shows it.
        /// </summary>
        public void initHp(int nCurHp, int nMaxHp, string szDebug = "")
        {
            SetMaxHp(nMaxHp);
            SetCurHp(nCurHp, szDebug);
            if ((curHp * 1.0f / maxHp * 1.0f) < 0.3f)
            {
                mHpLowEffect.SetActive(true);
            }
            else
            {
                mHpLowEffect.SetActive(false);
            }
        }

        public void SetMaxHp(int nMaxHp)
        {
            this.maxHp = nMaxHp;
        }

        /// <summary>
        /// The stored field and the label are clamped at 0. The slider fraction and the 30% test
        /// below use the parameter, which shadows the field. This method also re-enables the
        /// separator and max label that ChangeCurHp hides.
        /// </summary>
        public bool SetCurHp(int curHp, string szDebug)
        {
            fuhao.enabled = true;
            mHpMax.enabled = true;

            this.curHp = curHp;
            this.curHp = Math.Max(0, this.curHp);
            mHpCur.text = UIHelper.BigNumChangeToW(this.curHp);
            mHpMax.text = UIHelper.BigNumChangeToW(maxHp);
            if (maxHp <= 0)
            {
                ClearHp();
            }
            else
            {
                // Example: 300 of 1200 gives 0.25 on all three sliders.
                float slideValue = (float) curHp/maxHp;
                mYellowHp.setSliderValue(slideValue);
                mBlueHp.setSliderValue(slideValue);
                mRedHp.setSliderValue(slideValue);
            }
            if ((curHp * 1.0f / maxHp * 1.0f) < 0.3f)
            {
                mHpLowEffect.SetActive(true);
                return CheckPlayNewHand();
            }
            else
            {
                mHpLowEffect.SetActive(false);
            }

            return false;
        }

        protected bool CheckPlayNewHand()
        {
            return false;
        }

        /// <summary>
        /// Float values keep fractions until the percentages are truncated. For example, 1000 of
        /// 2000 with -300 hands 50 and 35 to AddRollDigital, and the result is clamped at 0.
        /// </summary>
        public void ChangeCurHp(int changeHp)
        {
            float fCur = curHp;
            float fChange = curHp + changeHp;
            fChange = System.Math.Max(0, fChange);
            this.curHp = (int)fChange;

            if (changeHp < 0)
            {
                if (maxHp <= 0)
                {
                    ClearHp();
                }
                else
                {
                    //超过10W就不要显示最大hp和%了
                    if (fCur >= 100000)
                    {
                        // Once hidden, these stay off until SetCurHp turns them back on.
                        mHpMax.enabled = false;
                        fuhao.enabled = false;
                    }
                    UIHelper.AddRollDigital(mHpCur.gameObject, (int) fCur, (int) fChange, 0.5f, null, string.Empty, null, true);
                    UIHelper.AddRollDigital(mRedHp.gameObject, (int) (fCur/maxHp*100.0f), (int) (fChange/maxHp*100.0f), 0.5f, null, string.Empty, null, true);
                    mBlueHp.setSliderValue(fChange/maxHp);
                    mYellowHp.setSliderValue(fChange/maxHp);
                }
            }
            //加血
            else
            {
                // Reached for a change of 0 as well, so healing-style updates run with equal old
                // and new values.
                if (maxHp <= 0)
                {
                    ClearHp();
                }
                else
                {
                    UIHelper.AddRollDigital(mHpCur.gameObject, (int) fCur, (int) fChange, 0.5f, null, string.Empty, null, true);
                    UIHelper.AddRollDigital(mYellowHp.gameObject, (int) (fCur/maxHp*100.0f), (int) (fChange/maxHp*100.0f), 0.5f, null, string.Empty, null, true);
                    mRedHp.setSliderValue(fChange/maxHp);
                    mBlueHp.setSliderValue(fChange/maxHp);
                }
            }
            if ((curHp * 1.0f / maxHp * 1.0f) < 0.3f)
            {
                mHpLowEffect.SetActive(true);
            }
            else
            {
                mHpLowEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Only the sliders and the low-HP effect are reset; the labels keep their text.
        /// </summary>
        protected void ClearHp()
        {
            mYellowHp.setSliderValue(0);
            mBlueHp.setSliderValue(0);
            mRedHp.setSliderValue(0);
            mHpLowEffect.SetActive(false);
        }

        /// <summary>
        /// Takes max first and current second, the reverse of initHp's argument order.
        /// </summary>
        public void initMp(int nMaxMp, int nCurMap)
        {
            setMaxMp(nMaxMp);
            setCurMp(nCurMap);
        }

        /// <summary>
        /// With no slider, or with maxMp 0, only the stored value changes. Nothing on screen
        /// updates and MpChanged is not called, so the effect panel keeps its previous state.
        /// </summary>
        public void ChangeCurMp(int changeMp)
        {
            float fCur = curMp;
            float fChange = curMp + changeMp;
            fChange = System.Math.Max(0, fChange);
            this.curMp = (int)fChange;

            if (mMpSlider != null && maxMp != 0)
            {
                if (changeMp < 0)
                {
                    UIHelper.AddRollDigital(mMpRed.gameObject, (int)(fCur / maxMp * 100.0f), (int)(fChange / maxMp * 100.0f), 0.5f, null, string.Empty, null, true);
                    mMpSlider.setSliderValue(fChange / maxMp);
                }
                else
                {
                    UIHelper.AddRollDigital(mMpSlider.gameObject, (int)(fCur / maxMp * 100.0f), (int)(fChange / maxMp * 100.0f), 0.5f, null, string.Empty, null, true);
                    mMpRed.setSliderValue(fChange / maxMp);
                }
                UIHelper.AddRollDigital(mMpCur.gameObject, (int)fCur, (int)fChange, 0.5f, null, string.Empty, null, true);
                // The white layer is animated in both directions, alongside whichever coloured
                // layer was animated above.
                UIHelper.AddRollDigital(mMpWhite.gameObject, (int)(fCur / maxMp * 100.0f), (int)(fChange / maxMp * 100.0f), 0.5f, null, string.Empty, null, true);

                MpChanged();
            }
            
        }

        public void setMaxMp(int nMaxMp)
        {
            this.maxMp = nMaxMp;
            mMpMax.text = nMaxMp.ToString();
            
        }

        /// <summary>
        /// fCur keeps the previous mana, so the roll starts from the old value. Unlike ChangeCurMp,
        /// this does not clamp negative input. When maxMp is 0, every mana layer is set to empty.
        /// </summary>
        public void setCurMp(int nCurMp)
        {
            float fCur = curMp;
            float fChange = nCurMp;
            this.curMp = nCurMp;
            mMpCur.text = nCurMp.ToString();
            if (mMpSlider != null)
            {
                if (maxMp == 0)
                {
                    mMpSlider.setSliderValue(0);
                    mMpRed.setSliderValue(0);
                    mMpWhite.fillAmount = 0;
                }
                else
                {
                    mMpRed.setSliderValue(curMp * 1.0f/maxMp* 1.0f);
                    UIHelper.AddRollDigital(mMpSlider.gameObject, (int)(fCur / maxMp * 100.0f), (int)(fChange / maxMp * 100.0f), 0.5f, null, string.Empty, null, true);
                    // Example: 30 of 120 sets a fill of 0.25.
                    mMpWhite.fillAmount = curMp * 1.0f / maxMp * 1.0f;
                }
                
            }

            MpChanged();
        }

        public int getCurMp()
        {
            return curMp;
        }

        public void SetSkillMpCost(int nCost)
        {
            nSkillMpCost = nCost;

            MpChanged();
        }

        /// <summary>
        /// Equal counts as enough: 50 mana against a cost of 50 shows the panel. Without a panel,
        /// nothing happens, and the hook's result is not used.
        /// </summary>
        public void MpChanged()
        {
            bool bCanUseSkill = curMp >= nSkillMpCost;

            if (mMpEffectPanel != null)
            {
                CheckMPChangedHand();

                mMpEffectPanel.SetActive(bCanUseSkill);
            }
        }

        protected bool CheckMPChangedHand()
        {
            return false;
        }

        public void addAni(string sAniName, float fSpeed)
        {
            mAddAni.addAnimation(sAniName, fSpeed);
        }

        public void SetSpeed(int nSpeed)
        {
            this.speed = nSpeed;
        }

        public int GetSpeed()
        {
            return this.speed;
        }

        public void SetName(string name)
        {
            mName.text = name;
        }

        public void setCardInfo(int nCounty, int nBingZhong)
        {
            mCardTypeInfo.setInfo(nCounty, nBingZhong);
        }

        /// <summary>
        /// SetCurHp runs while maxHp still holds the old max, so the max label keeps the old
        /// number. SetMaxHp then changes only the field.
        /// </summary>
        public void ResetCardInfo()
        {
            SetCurHp(0, string.Empty);
            SetMaxHp(0);
            SetName(string.Empty);
        }
        
        public GameObject GetEffectPos()
        {
            return mEffectPos;
        }

        /// <summary>
        /// Stays hidden only until the next MpChanged call decides its state again.
        /// </summary>
        public void StopMpEffectPlay()
        {
            if (mMpEffectPanel != null)
            {
                mMpEffectPanel.SetActive(false);
            }
        }
    }
}
