/*
 * Ordered list of buff ids for one card. Duplicates are allowed, and removal and index lookups act
 * on the first matching id.
 */
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight
{
    public class BuffQueue
    {
        private List<int> buffList = new List<int>();

        public BuffQueue()
        {
        }

        public void clearBuff()
        {
            buffList.Clear();
        }

        public void addBuff(int nBuffId)
        {
            buffList.Add(nBuffId);
        }

        public void delBuff(int nBuffId)
        {
            if (hasBuff(nBuffId))
            {
                buffList.Remove(nBuffId);
            }
        }

        public bool hasBuff(int nBuffId)
        {
            return buffList.Contains(nBuffId);
        }

        public int getBuffIndex(int nBuffId)
        {
            if (!hasBuff(nBuffId))
            {
                return -1;
            }

            return buffList.IndexOf(nBuffId);
        }

        public List<int> getBuffList()
        {
            // Returns the live internal list rather than a copy, so callers see later changes and
            // their edits change this queue.
            return buffList;
        }
    }
}
