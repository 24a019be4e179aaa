using UnityEngine;
using Assets.Script.Friend;
using Assets.Script.Item.Model;

namespace Assets.Script.Controls.NewUICode.Head
{
    /// <summary>
    /// A card, equipment or item icon: picture, quality frame, stars, country and troop marks,
    /// count, piece mark and the add/delete buttons; clicks go to the registered handlers.
    /// </summary>
    public class UIHead : MonoBehaviour
    {
        public delegate void Delegate_OnClickHead(long index, AwardType awardType, long count, int onlyId);
        public delegate void Delegate_OnClickAdd(long index);

        const string CHIP_NAME = "Chip Parent";

        /// <summary>The picture; its UISprite shows the icon.</summary>
        public GameObject mHead;
        public UISprite mQuality;
        public UISprite mCountry;
        public UISprite mBingZhong;
        /// <summary>Star bar (StarUI).</summary>
        public GameObject mStar;
        public UILabel mCount;
        /// <summary>The plus sign shown on an empty head.</summary>
        public UILabel mAddCardLabel;
        public GameObject mAddBtn;
        public GameObject mDelBtn;

        [HideInInspector]
        public HeadInfo mHeadInfo;
        /// <summary>What the icon stands for, handed to the click handlers.</summary>
        [HideInInspector]
        public long index;
        [HideInInspector]
        public AwardType m_AwardType;
        [HideInInspector]
        public int m_iIsOnlyId;

        private long m_lCount = 0;
        private BaseItem m_ItemInfo;
        private UIUserData m_UserData;
        private event Delegate_OnClickHead EvnClickHead;
        private event Delegate_OnClickAdd EvnClickAdd;

        /// <summary>Free data of this head; bData set means a click shows the item from GetItemInfo.</summary>
        public UIUserData UserData
        {
            get
            {
                if (m_UserData == null)
                {
                    m_UserData = GetComponent<UIUserData>();
                    if (m_UserData == null)
                    {
                        m_UserData = gameObject.AddComponent<UIUserData>();
                    }
                }
                return m_UserData;
            }
        }

        void Awake()
        {
            if (mHead != null && mHead != gameObject)
            {
                UIEventListener.Get(mHead).onClick += OnClickChild;
            }
            if (mDelBtn != null)
            {
                UIEventListener.Get(mDelBtn).onClick += OnClickChild;
            }
            if (mAddBtn != null)
            {
                UIEventListener.Get(mAddBtn).onClick += OnClickAddBtn;
            }
        }

        void OnClick()
        {
            OnClickHead();
        }

        void OnClickChild(GameObject go)
        {
            OnClickHead();
        }

        void OnClickHead()
        {
            if (EvnClickHead != null)
            {
                EvnClickHead(index, m_AwardType, m_lCount, m_iIsOnlyId);
            }
            else if (m_ItemInfo != null && UserData.bData)
            {
                UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.ItemDetail, m_ItemInfo);
            }
        }

        void OnClickAddBtn(GameObject go)
        {
            if (EvnClickAdd != null)
            {
                EvnClickAdd(index);
            }
        }

        public void RegisterClickHeadDelegate(Delegate_OnClickHead onClickHead)
        {
            EvnClickHead += onClickHead;
        }

        public void RemoveClickHeadDelegate(Delegate_OnClickHead onClickHead)
        {
            EvnClickHead -= onClickHead;
        }

        public void RegisterAddClickDelegate(Delegate_OnClickAdd onClickAdd)
        {
            EvnClickAdd += onClickAdd;
        }

        /// <summary>A card head: picture, quality, stars, country and troop type.</summary>
        public void SetShowHead(HeadInfo info)
        {
            mHeadInfo = info;
            if (info == null)
            {
                SetShowDefault();
                return;
            }
            UIHelper.SetHeadIconSprite(mHead, info.IconId);
            ShowQuality(info.ICardQuality);
            SetMark(mCountry, UIHelper.GetGuoJiaSpriteNameById(info.Country));
            SetMark(mBingZhong, UIHelper.GetBingZhonSpriteNameById(info.BingZhong));
            if (mStar != null)
            {
                mStar.SetActive(true);
                UIHelper.SetStarBar(mStar, info.Star, info.ICardQuality);
            }
        }

        /// <summary>Only the picture of a head id (equipment, warcraft, or a card without its marks).</summary>
        public void SetShowHead(int nHeadId)
        {
            UIHelper.SetHeadIconSprite(mHead, nHeadId);
        }

        /// <summary>An item picture in the plain item frame.</summary>
        public void SetShowItem(int nImage)
        {
            HideMarks();
            UIHelper.SetHeadIconSprite(mHead, nImage);
            if (mQuality != null)
            {
                mQuality.spriteName = UIHelper.SetHeadFrameSprite(E_CardReliveMax.Count);
            }
        }

        /// <summary>The empty head: no picture, no marks, no item.</summary>
        public void SetShowDefault()
        {
            mHeadInfo = null;
            SetHeadAtlasNull();
            HideMarks();
            if (mQuality != null)
            {
                mQuality.spriteName = UIHelper.SetHeadFrameSprite(E_CardReliveMax.Count);
            }
            SetIconCount(0);
        }

        public void ShowQuality(int nQuality)
        {
            if (mQuality != null)
            {
                mQuality.spriteName = UIHelper.SetHeadFrameSprite((E_CardReliveMax)nQuality);
            }
        }

        /// <summary>Keeps the item; with UserData.bData a click shows its details.</summary>
        public void GetItemInfo(BaseItem item)
        {
            m_ItemInfo = item;
            if (item != null)
            {
                index = item.tableId;
                m_AwardType = UIHelper.GetAwardTypeByID(item.tableId);
            }
        }

        /// <summary>The count in the corner, hidden below 1; it also goes to the click handlers.</summary>
        public void SetIconCount(int nCount)
        {
            m_lCount = nCount;
            if (mCount != null)
            {
                mCount.gameObject.SetActive(nCount > 0);
                mCount.text = nCount.ToString();
            }
        }

        /// <summary>Shows or removes the piece mark of item.</summary>
        public void SetClipCardIcon(bool bShow, BaseItem item)
        {
            Transform old = transform.Find(CHIP_NAME);
            if (old != null)
            {
                Destroy(old.gameObject);
                old.parent = null;
            }
            if (bShow && item != null)
            {
                UIHelper.GetChipType(transform, item);
            }
        }

        public void SetHeadAtlasNull()
        {
            if (mHead == null)
            {
                return;
            }
            UISprite sprite = mHead.GetComponent<UISprite>();
            if (sprite == null)
            {
                sprite = mHead.GetComponentInChildren<UISprite>();
            }
            if (sprite != null)
            {
                sprite.atlas = null;
            }
        }

        public void ShowAdd(bool bShow)
        {
            if (mAddBtn != null)
            {
                mAddBtn.SetActive(bShow);
            }
        }

        public void ShowDelBtn(bool bShow)
        {
            if (mDelBtn != null)
            {
                mDelBtn.SetActive(bShow);
            }
        }

        /// <summary>Forgets what the head showed before it is reused: item, piece mark, count, data and marks.</summary>
        public void Clear()
        {
            m_ItemInfo = null;
            mHeadInfo = null;
            index = 0;
            m_iIsOnlyId = 0;
            SetClipCardIcon(false, null);
            SetIconCount(0);
            HideMarks();
            UserData.bData = false;
        }

        void HideMarks()
        {
            SetMark(mCountry, null);
            SetMark(mBingZhong, null);
            if (mStar != null)
            {
                mStar.SetActive(false);
            }
        }

        static void SetMark(UISprite sprite, string szName)
        {
            if (sprite == null)
            {
                return;
            }
            sprite.gameObject.SetActive(!string.IsNullOrEmpty(szName));
            if (!string.IsNullOrEmpty(szName))
            {
                sprite.spriteName = szName;
            }
        }
    }
}
