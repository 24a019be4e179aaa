namespace Assets.Script.Common
{
    /// <summary>
    /// ID与数量
    /// </summary>
    public class IDNum
    {        
        /// <summary>
        /// ID
        /// </summary>
        public int ID;        
        /// <summary>
        /// 数量
        /// </summary>
        public int Num;

        /// <summary>
        /// Both fields stay 0.
        /// </summary>
        public IDNum()
        { }

        public IDNum(int nid,int nnum)
        {
            ID = nid;
            Num = nnum;
        }
    }
}
