/*
 * Groups one player's values: player id, icon id, star, card quality, card name, and the values
 * named ZhuanSheng, Country and BingZhong. Each property reads or writes its private field
 * directly with no checks, so any int, zero or negative included, is stored and returned as given.
 */
using UnityEngine;

namespace Assets.Script.Friend
{
    public class HeadInfo
    {
        int playerId;
        int iconId;
        int star;
        int zhuanSheng;
        int country;
        int bingZhong;
        int m_iCardQuality;

        /// <summary>
        /// Starts as null, so SCardName returns null until something sets it.
        /// </summary>
        string m_sCardName;

        public int PlayerId
        {
            get { return playerId; }
            set { playerId = value; }
        }

        public int IconId
        {
            get { return iconId; }
            set { iconId = value; }
        }

        public int Star
        {
            get { return star; }
            set { star = value; }
        }

        public int ZhuanSheng
        {
            get { return zhuanSheng; }
            set { zhuanSheng = value; }
        }

        public int Country
        {
            get { return country; }
            set { country = value; }
        }

        public int BingZhong
        {
            get { return bingZhong; }
            set { bingZhong = value; }
        }

        public int ICardQuality
        {
            get { return m_iCardQuality; }
            set { m_iCardQuality = value; }
        }
        public string SCardName
        {
            get { return m_sCardName; }
            set { m_sCardName = value; }
        }
    }
}
