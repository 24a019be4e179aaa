/*
 * Controls a board with two role slots, first and second, each with a head icon sprite, a card
 * type info widget, an optional back sprite and an effect node. The set*RoleImg methods draw a
 * head and remember its id, which the matching grey method reuses to redraw the same head in grey,
 * so an image must be set before it is greyed. initContent and ClearCard return the board to its
 * starting look, and the alpha setters fade one slot or both.
 */
using UnityEngine;
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.UICoumon;

namespace Assets.Script.Controls.Controls
{
    public class OFightPositionBoard : IgnoreTimeScale
    {
        public UISprite mFirstCard;
        public GameObject mFirstRole;
        public UICardTypeInfo mFirstCardType;
        /// <summary>
        /// Head id from the last setFirstRoleImg call; setFirstRoleGreyImg reads it, and it is 0 if
        /// no image has been set.
        /// </summary>
        private int nFirstHead;
        private int nFirstCountry;
        public UISprite mSecondCard;
        public GameObject mSecondRole;
        public GameObject mFirstEffectNode;
        public GameObject mSecondEffectNode;
        public GameObject mEffectNode;
        public UICardTypeInfo mSecondCardType;

        private int nSecondHead;
        private int nSecondCountry;

        public UISprite mFirstBack;
        public UISprite mSecondBack;

        /// <summary>
        /// Local x that initContent moves both role objects back to.
        /// </summary>
        private float fStartPos = -120;

        public UIJunShiIcon mJunShiIcon;

        public UIJunShiIcon mBingFaIcon;

        // Use this for initialization

        void Start()
        {

        }

        public GameObject getFirstEffectNode()
        {
            return mFirstEffectNode;
        }

        public GameObject getSecondEffectNode()
        {
            return mSecondEffectNode;
        }

        public GameObject getEffectNode()
        {
            return mEffectNode;
        }

        public UIJunShiIcon getJunShiIcon()
        {
            return mJunShiIcon;
        }

        public UIJunShiIcon getBingFaIcon()
        {
            return mBingFaIcon;
        }
        
       public void setFirstRoleImg( int sRoleImg )
        {
            nFirstHead = sRoleImg;
            setRoleImg( mFirstCard, sRoleImg );
        }
       public void setFirstRoleInfo(int nCounty, int nBingZhong)
       {
           nFirstCountry = nCounty;
           // mFirstCardType must be assigned, since it is called without a null check.
           mFirstCardType.setInfo(nCounty,nBingZhong);
       }

       public void setSecondRoleImg(int sRoleImg)
        {
            nSecondHead = sRoleImg;
            setRoleImg(mSecondCard, sRoleImg);
        }

       public void setSecondRoleInfo(int nCounty, int nBingZhong)
       {
           nSecondCountry = nCounty;
           mSecondCardType.setInfo(nCounty, nBingZhong);
       }

       private void setRoleImg(UISprite uiTexture, int sRoleImg)
       {
         UIHelper.SetHeadIconSprite( uiTexture.gameObject, sRoleImg);
       }

       private void setRoleGreyImg(UISprite uiTexture, int sRoleImg)
       {
           UIHelper.SetHeadIconGreySprite(uiTexture.gameObject, sRoleImg);
       }

       public void setFirstRoleGreyImg()
       {
           setRoleGreyImg(mFirstCard, nFirstHead);
           mFirstCardType.setBingZhongGrey();
       }

       public void setSecondRoleGreyImg()
        {
           setRoleGreyImg(mSecondCard, nSecondHead);
           mSecondCardType.setBingZhongGrey();
        }

        public void initContent()
        {
            UIHelper.FadeAllChild(this.gameObject, 1);

            mFirstRole.transform.localScale = new Vector3(1, 1, 1);
            mSecondRole.transform.localScale = new Vector3(1, 1, 1);
            Vector3 mFirstPos = mFirstRole.transform.localPosition;
            // Only x is reset; y and z keep their values, so a role at (35, 10, 0) moves to (-120,
            // 10, 0).
            mFirstRole.transform.localPosition = new Vector3(fStartPos, mFirstPos.y, mFirstPos.z);
            Vector3 mSecondPos = mSecondRole.transform.localPosition;
            mSecondRole.transform.localPosition = new Vector3(fStartPos, mSecondPos.y, mSecondPos.z);
        }

        public void setFirstColorA(float fColorA)
        {
            // The card sprite and card type must be assigned; only the back sprite is optional and
            // is skipped when null.
            mFirstCard.alpha = fColorA;
            mFirstCardType.setColorA(fColorA);
            if (mFirstBack != null)
            {
                mFirstBack.alpha = fColorA;
            }
            
        }

        public void setSecondColorA(float fColorA)
        {
            mSecondCard.alpha = fColorA;
            mSecondCardType.setColorA(fColorA);
            if (mSecondBack != null)
            {
                mSecondBack.alpha = fColorA;
            }
        }

        public void setAllColorA(float fColorA)
        {
            setFirstColorA(fColorA);
            setSecondColorA(fColorA);
        }

        /// <summary>
        /// Resets role positions and scales through initContent, removes any AlphaTestEffect left
        /// on the board, restores full alpha on both slots and resets the board's own scale, which
        /// initContent does not touch.
        /// </summary>
        public void ClearCard()
        {
            initContent();
            if (this.gameObject.GetComponent<AlphaTestEffect>() != null)
            {
                // Unity defers Destroy to the end of the frame, so the component still exists for
                // the rest of this call.
                Destroy(this.gameObject.GetComponent<AlphaTestEffect>());
            }
            
            setAllColorA(1);
            this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
