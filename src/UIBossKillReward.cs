/*
 * Holds inspector references for a boss-kill reward panel: a close button, a final-blow reward
 * group and a common reward group, each with count labels.
 */
using UnityEngine;

public class UIBossKillReward : MonoBehaviour {


    public GameObject m_GObjBtnClose;

    //最后一击奖励
    public GameObject m_GObjFinalAttackReward;

    public UILabel m_LabelChihunNum;
    public UILabel m_LabelSilverNum;
    public UILabel m_LabelTaofaDianNum;

    //普通奖励
    public GameObject m_GObjCommonAttackReward;

    public UILabel m_LabelTaofaDianNum_1;
    

}
