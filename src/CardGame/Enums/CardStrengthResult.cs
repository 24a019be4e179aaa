/*
 * Plain holder for a strengthening result; it has no constructors or dictionary conversion, so
 * callers fill its public fields directly.
 */
namespace CardGame.Enums
{
    public class CardStrengthResult
    {
        public int   errorCode;
        public bool  involvedTroop;     //是否影响甲带
        public int   newLevel;          //英雄新的等级
        public int   newExp;            //英雄新的经验值
        public int   srcRID;            //强化的装备
        public int   costSilver;        //消耗的银币
        public int   curSilver;         //拥有的银币   
    }

}
