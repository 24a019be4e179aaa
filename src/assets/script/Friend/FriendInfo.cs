/*
 * Holds one friend-list entry as plain fields behind get/set properties, with no checks or logic,
 * so every value is stored exactly as assigned. Apart from isFiend, which starts true, every field
 * starts at its type default: zero, false, or null for playerName.
 */
namespace Assets.Script.Friend
{
    public class FriendInfo
    {
        long playerId;
        string playerName;
        int playerLvl;
        long loginTime;//最后一次登陆的时间【onlinetime】
        long leaderRId;//队长的Rid
        int leaderId;  //队长的Id
        int leadSkillId;//队长的技能
        int leaderLv;//队长的等级
        int friendPoint; //送给好友的点数
        bool isFiend = true;//是否是好友
        bool isGMAcount = false;

        /// <summary>
        /// Leaves every field at its default. Callers fill the entry through the setters after
        /// construction.
        /// </summary>
        public FriendInfo()
        {
            
        }

        #region
        /// <summary>
        /// Backed by isGMAcount, which is false until set.
        /// </summary>
        public bool IsGMAcount
        {
            get { return isGMAcount ; }
            set { isGMAcount = value ; }
        }
        public long PlayerId
        {
            get { return playerId; }
            set { playerId = value; }
        }
        public string PlayerName
        {
            get { return playerName; }
            set { playerName = value; }
        }

        public int PlayerLevel
        {
            get { return playerLvl; }
            set { playerLvl = value; }
        }

        
        public long LoginTime
        {
            get { return loginTime; }
            set { loginTime = value; }
        }
        public int LeadId
        {
            get { return leaderId; }
            set { leaderId = value; }
        }

        public long LeadRId
        {
            get { return leaderRId; }
            set { leaderRId = value; }
        }

        public int LeadSkillId
        {
            get { return leadSkillId; }
            set { leadSkillId = value; }
        }

        public int LeaderLV
        {
            get { return leaderLv; }
            set { leaderLv = value; }
        }

        public int FriendPoint
        {
            get { return friendPoint; }
            set { friendPoint = value; }
        }

        /// <summary>
        /// Backed by isFiend, which defaults to true, so an entry counts as a friend unless a
        /// caller sets this to false.
        /// </summary>
        public bool IsFiend
        {
            get { return isFiend ; }
            set { isFiend = value ; }
        }
        #endregion
    }
}
