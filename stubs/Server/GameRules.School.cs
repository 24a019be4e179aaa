// Server stand-in, the school field: the level the player trained each row of Data/SchoolField to,
// his military merit (given by the GM command jg) and the merit he spent, which makes the school
// level of Data/SchoolLVInfo and opens its pages. Training a row (SchoolTimes) raises it one level
// for the merit of that level (need_N); the school goes back to the client on entering and after
// each change as SchoolTimes.
using System;
using System.Collections.Generic;
using CardGame.Enums;

namespace Server
{
    public partial class PlayerState
    {
        /// <summary>The level of each SchoolField row trained (by id), the merit held and the merit spent in all.</summary>
        public readonly Dictionary<int, int> SchoolLevels = new Dictionary<int, int>();
        public int SchoolPoint, SchoolUsed;
    }

    public partial class GameRules
    {
        int SchoolLevel(PlayerState p, int id)
        {
            int level;
            p.SchoolLevels.TryGetValue(id, out level);
            return level;
        }

        /// <summary>
        /// Trains a row (key 1 its id) one level: refused for a row not in the table or at its top
        /// level (SchoolTableError), on a page the school level has not opened or for a row whose
        /// openLevel its panel (the rows of its page and type; for the page's row of type 0, the
        /// page's other rows) has not reached in levels (SchoolNoOpen), and for too little merit
        /// (SchoolPointLow).
        /// </summary>
        [Op(OperationCode.SchoolTimes)]
        void SchoolTimes(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null || !d.ContainsKey(1)) return;
            int id = Convert.ToInt32(d[1]);
            Dictionary<string, string> row = Tables.Row("SchoolField", "id", id);
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (p)
            {
                int level = SchoolLevel(p, id), panel = 0, lockPage = 1;
                foreach (Dictionary<string, string> lv in Tables.Rows("SchoolLVInfo"))
                    if (Tables.Num(lv, "need") <= p.SchoolUsed) lockPage = (int)Tables.Num(lv, "lockPage");
                foreach (Dictionary<string, string> other in Tables.Rows("SchoolField"))
                {
                    bool final = Tables.Num(row, "type") == 0;
                    if (Tables.Num(other, "group") == Tables.Num(row, "group") && (final ? Tables.Num(other, "id") != id : Tables.Num(other, "type") == Tables.Num(row, "type")))
                        panel += SchoolLevel(p, (int)Tables.Num(other, "id"));
                }
                int need = (int)Tables.Num(row, "need_" + (level + 1));
                if (row == null || level >= Math.Min(Tables.Num(row, "maxLevel"), SchoolFieldManger.School_Max_Level)) refusal = ErrCodeEnum.SchoolTableError;
                else if (Tables.Num(row, "page") > lockPage || Tables.Num(row, "openLevel") > panel) refusal = ErrCodeEnum.SchoolNoOpen;
                else if (p.SchoolPoint < need) refusal = ErrCodeEnum.SchoolPointLow;
                else
                {
                    p.SchoolPoint -= need;
                    p.SchoolUsed += need;
                    p.SchoolLevels[id] = level + 1;
                }
            }
            if (refusal != ErrCodeEnum.NULL) SendError(s, refusal);
            SendSchool(s, p);
        }

        /// <summary>The school, as SchoolFieldManger.UpdateSchool reads it: 1 the rows' ids, 2 their levels, 3 the merit held, 4 the merit spent.</summary>
        void SendSchool(GameSession s, PlayerState p)
        {
            List<int> ids = new List<int>(), levels = new List<int>();
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            lock (p)
            {
                foreach (Dictionary<string, string> row in Tables.Rows("SchoolField"))
                {
                    ids.Add((int)Tables.Num(row, "id"));
                    levels.Add(SchoolLevel(p, ids[ids.Count - 1]));
                }
                r[1] = ids.ToArray();
                r[2] = levels.ToArray();
                r[3] = p.SchoolPoint;
                r[4] = p.SchoolUsed;
            }
            s.SendEvent((byte)OperationCode.SchoolTimes, r);
        }
    }
}
