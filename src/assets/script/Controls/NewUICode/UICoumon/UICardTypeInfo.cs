/*
 * Shows one country icon and one troop-type icon from two inspector lists, each chosen by a
 * 1-based number, plus a mask whose alpha darkens the card. Choosing an icon hides the whole list
 * before activating the chosen entry, so each call leaves only that one icon turned on by these
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.UICoumon
{
    //通用界面 - 卡牌国家与兵种
    public class UICardTypeInfo : MonoBehaviour
    {
        //遮罩
        public GameObject mMask;
        //国家图标列表
        public List<GameObject> mCountyList = new List<GameObject>();
        //兵种图标列表
        public List<GameObject> mBingZhongList = new List<GameObject>();

        public void setInfo(int nCounty, int nBingZhong)
        {
            setCounty(nCounty);
            setBingZhong(nBingZhong);
        }

        private void hideAllCounty()
        {
            foreach (GameObject county in mCountyList)
            {
                if (county != null)
                {
                    county.SetActive(false);
                }
            }
        }

        private void hideAllBingZhong()
        {
            foreach (GameObject bingZhong in mBingZhongList)
            {
                if (bingZhong != null)
                {
                    bingZhong.SetActive(false);
                }
            }
        }

        public void setCounty(int nCounty)
        {
            // Out-of-range numbers return before anything is hidden, so the icon already shown
            // stays. For example, 2 activates mCountyList[1].
            if (nCounty <= 0 || nCounty > mCountyList.Count)
            {
                return;
            }
            hideAllCounty();
            if (mCountyList[nCounty - 1] != null)
            {
                mCountyList[nCounty - 1].SetActive(true);
            }
        }

        public void setBingZhong(int nBingZhong)
        {
            // Follows the same 1-based rule as setCounty.
            if (nBingZhong <= 0 || nBingZhong > mBingZhongList.Count)
            {
                return;
            }
            hideAllBingZhong();
            if (mBingZhongList[nBingZhong - 1] != null)
            {
                mBingZhongList[nBingZhong - 1].SetActive(true);
            }
        }

        public void setColorA(float fColorA)
        {
            // The mask is shown for any value other than exactly 1, with alpha 1 - fColorA; for
            // example, 0.3 gives 0.7.
            mMask.SetActive(fColorA != 1);
            mMask.GetComponent<UISprite>().alpha = 1 - fColorA;
        }

        public void setBingZhongGrey()
        {
            // Hides the country icons, not the troop icons, then activates the child named
            // SpriteGrey if it is found.
            hideAllCounty();
            GameObject grey = UIHelper.GetChildByName(gameObject, "SpriteGrey", false, false);
            if (grey != null)
            {
                grey.SetActive(true);
            }
        }
    }
}
