/*
 * Item model with table fields, copying of goods settings, and a lazy parse of the use-cost string
 * into currency type and amount pairs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Script.Item.Model
{
    public class BaseItem
    {
        public int tableId;
        public string name;
        public int nImage;
        public int price;
        public int cardId;
        public int nUseType;         
        public string sDes;         
        public ItemType itemType;
        public WarcraftType warcraftType;
        public GoodsType goodsType;

        public string sGetDesc = string.Empty;
	
        public string sUseCost = string.Empty;
        public int randomRange;
        private int m_iNeedPieceNum;
        public int NeedPieceNum{
            get{
                return m_iNeedPieceNum;
            }
            set{
                m_iNeedPieceNum = value;
            }
        }
			
        private List<int[]> mUseCostList;
	
        /// <summary>
        /// Copies only the four use-related fields. A cost list already parsed on this object is
        /// kept, so the copied sUseCost is not parsed again.
        /// </summary>
        public void CopyGoods(BaseItem o)
        {
            this.nUseType  = o.nUseType;
            this.goodsType = o.goodsType;
            this.sUseCost  = o.sUseCost;
            this.randomRange = o.randomRange;
        }
		
        /// <summary>
        /// 解析使用道具消耗
        /// </summary>
        /// <returns>道具消耗数组: 0-货币类型 1-消耗数量</returns>
        public List<int[]> UseCostList
        {
            get
            {
                // Parsed once on the first read and then cached; later changes to sUseCost do not
                // change the result.
                if (mUseCostList == null)
                {
                    mUseCostList = new List<int[]>();
                    // The format is pairs joined by '|', each pair being a type and an amount
                    // joined by ','. Example: 1,100|2,50 gives {1,100} and {2,50}. An empty string
                    // or a trailing '|' only produces empty segments, which are skipped.
                    string[] arrUse = sUseCost.Split('|');
                    for (int j = 0, max = arrUse.Length; j < max; j++)
                    {
                        if (arrUse[j] != string.Empty)
                        {
                            string[] arrCost = arrUse[j].Split(',');
                            // A segment without a comma throws IndexOutOfRangeException and a
                            // non-number throws FormatException; values after the second are
                            // ignored.
                            mUseCostList.Add(new int[] { System.Convert.ToInt32(arrCost[0]), System.Convert.ToInt32(arrCost[1]) });
                        }
                    }
                }
                return mUseCostList;
            }
        }
    }
}
