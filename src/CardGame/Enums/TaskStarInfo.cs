/*
 * Packs a variable number of task star entries into a byte-keyed dictionary and back. ToDictionary
 * gives each non-null entry three consecutive keys, for task type, chapter and values, starting at
 * ATTRIBUTE_PARM1. It stores the number of entries it wrote under ATTRIBUTE_TYPE. The dictionary
 * constructor reads that count and walks keys from 1, three per entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CardGame.Enums
{
    public class TempTaskStar
    {
        public int nTaskType;
        public int nChapter;
        public int[] nValue;

        public TempTaskStar()
        {

        }
    }
    public class TaskStarInfo : BaseMsg
    {
        public int nCount;
        public List<TempTaskStar> vData;
        public TaskStarInfo(int ntype, int chapter, int[] value, string sKey) :
            base(sKey)
        {
            TempTaskStar ttstar = new TempTaskStar();
            if (ttstar != null)
            { 
                ttstar.nTaskType = ntype;
                ttstar.nChapter = chapter;
                ttstar.nValue = value;
            }
            vData = new List<TempTaskStar>();
            if (vData != null)
            {
                vData.Add(ttstar);
            }
        }

        public TaskStarInfo(List<TempTaskStar> vlist, string sKey)
            : base(sKey)
        {
            vData = vlist;
        }
        
        public TaskStarInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            byte bstart = 0;
            if (vData != null)
                vData.Clear();

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE))
                nCount = (int)dict[(byte)PARMS.ATTRIBUTE_TYPE];
            // With nCount 2 the loop reads keys 1, 2 and 3 for the first entry and 4, 5 and 6 for
            // the second. A missing key leaves that field at 0 or null, but the entry is still
            // added.
            for (int i = 0; i < nCount; ++i)
            {
                TempTaskStar tttstar = new TempTaskStar();
                if (dict.ContainsKey(++bstart))
                    tttstar.nTaskType = (int)dict[bstart];
                if (dict.ContainsKey(++bstart))
                    tttstar.nChapter = (int)dict[bstart];
                if (dict.ContainsKey(++bstart))
                    tttstar.nValue = (int[])dict[bstart];

                if (vData == null)
                    vData = new List<TempTaskStar>();
                vData.Add(tttstar);
            }
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            // A null or empty list writes nothing, not even the count or the secret key.
            if (vData == null || vData.Count <= 0)
                return;
            // nCount is recomputed here, so null entries are skipped and not counted. With entries
            // [a, null, b] it becomes 2, and b takes the three keys right after a's.
            nCount = 0;
            byte startAttr = (byte)PARMS.ATTRIBUTE_PARM1;
            foreach (TempTaskStar cdinfo in vData)
            {
                if (null == cdinfo)
                    continue;
                dict[startAttr++] = cdinfo.nTaskType;
                dict[startAttr++] = cdinfo.nChapter;
                dict[startAttr++] = cdinfo.nValue;
                ++nCount;
            }
            dict[(byte)PARMS.ATTRIBUTE_TYPE] = nCount;
            dict[(byte)PARMS.ATTRIBUTE_KEY] = secretKey;
        }
    }
}
