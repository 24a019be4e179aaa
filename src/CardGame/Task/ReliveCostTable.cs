/*
 * Builds a fixed cost table in static memory and answers lookups by card ID and star count. reload
 * fills the table and must run before getCost; until then getCost finds nothing and returns null.
 * The outer key is the last decimal digit of the card ID (1 to 5) and the inner key is the star
 * count (3 to 5). Each value is a list of integers that is returned as-is, with no meaning
 * attached here.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CardGame.Task
{
    public class ReliveCostTable 
    {
        /// <summary>
        /// Shared by all callers. getCost hands out the stored lists themselves, so a caller that
        /// modifies one changes the table until the next reload.
        /// </summary>
        private static Dictionary<int,Dictionary<int,List<int>>> mRvTable = new Dictionary<int,Dictionary<int,List<int>>>();
        public static bool reload()
        {
            // Clearing first lets reload run more than once; without it, the Add calls below would
            // throw on duplicate keys.
            mRvTable.Clear();

            // Under outer keys 1 and 2 the list grows by one entry per extra star (3, 4 and 5
            // items). Under keys 3 to 5, every star count gets the same contents.
            Dictionary<int,List<int>> dicS = new Dictionary<int,List<int>>();
            List<int>  listS3 = new List<int>();
            listS3.Add(100000);
            listS3.Add(4200001);
            listS3.Add(4200002);
            dicS.Add(3, listS3);
            List<int>  listS4 = new List<int>();
            listS4.Add(100000);
            listS4.Add(4200001);
            listS4.Add(4200002);
			listS4.Add(4200003);
			dicS.Add(4, listS4);
			List<int>  listS5 = new List<int>();
			listS5.Add(100000);
			listS5.Add(4200001);
			listS5.Add(4200002);
			listS5.Add(4200003);
			listS5.Add(4200004);
			dicS.Add(5, listS5);
			mRvTable.Add(1, dicS);

			Dictionary<int,List<int>> dicA = new Dictionary<int,List<int>>();
			List<int>  listA3 = new List<int>();
			listA3.Add(200000);
			listA3.Add(4200005); 
			listA3.Add(4200006);
			dicA.Add(3, listA3);
			List<int>  listA4 = new List<int>();
			listA4.Add(200000);
			listA4.Add(4200005); 
			listA4.Add(4200006);
			listA4.Add(4200007);
			dicA.Add(4, listA4);
			List<int>  listA5 = new List<int>();
			listA5.Add(200000);
			listA5.Add(4200005); 
			listA5.Add(4200006);
			listA5.Add(4200007);
			listA5.Add(4200008);
			dicA.Add(5, listA5);
			mRvTable.Add(2, dicA);

			Dictionary<int,List<int>> dicB = new Dictionary<int,List<int>>();
			List<int>  listB3 = new List<int>();
			listB3.Add(400000);
			listB3.Add(3);
			dicB.Add(3, listB3);
			List<int>  listB4 = new List<int>();
			listB4.Add(400000);
			listB4.Add(3);
			dicB.Add(4, listB4);
			List<int>  listB5 = new List<int>();
			listB5.Add(400000);
			listB5.Add(3);
			dicB.Add(5, listB5);
			mRvTable.Add(3, dicB);

			Dictionary<int,List<int>> dicC = new Dictionary<int,List<int>>();
			List<int>  listC3 = new List<int>();
			listC3.Add(800000);
			listC3.Add(3);
			listC3.Add(3);
			dicC.Add(3, listC3);
			List<int>  listC4 = new List<int>();
			listC4.Add(800000);
			listC4.Add(3);
			listC4.Add(3);
			dicC.Add(4, listC4);
			List<int>  listC5 = new List<int>();
			listC5.Add(800000);
			listC5.Add(3);
			listC5.Add(3);
			dicC.Add(5, listC5);
			mRvTable.Add(4, dicC);

			Dictionary<int,List<int>> dicD = new Dictionary<int,List<int>>();
			List<int>  listD3 = new List<int>();
			listD3.Add(1600000);
			listD3.Add(3);
			listD3.Add(3);
			listD3.Add(3);
			dicD.Add(3, listD3);
			List<int>  listD4 = new List<int>();
			listD4.Add(1600000);
			listD4.Add(3);
			listD4.Add(3);
			listD4.Add(3);
			dicD.Add(4, listD4);
			List<int>  listD5 = new List<int>();
			listD5.Add(1600000);
			listD5.Add(3);
			listD5.Add(3);
			listD5.Add(3);
			dicD.Add(5, listD5);
			mRvTable.Add(5, dicD);

            // Always returns true.
            return true;
        }

        public static List<int> getCost(int cardID,int nStar)
        {
            if(cardID <= 0)
            {
                return null;
            }

            // Only the last decimal digit picks the group: card 10234 gives 4, while 10230 gives
            // 0, which has no group and returns null.
            int nEnvelope = cardID % 10;

            if (!mRvTable.ContainsKey(nEnvelope))
            {
                return null;            
            }

            Dictionary<int, List<int>> nRevive = mRvTable[nEnvelope];
            // Star counts outside 3 to 5 return null, for example getCost(10235, 6).
            if (nRevive == null || !nRevive.ContainsKey(nStar))
            {
                return null;
            }
            return nRevive[nStar];
        }
    }
}
