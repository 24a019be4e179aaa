using UnityEngine;

/// <summary>
/// 武将抽卡界面 (GameUIType.AskCard): one draw and ten draws of heroes for gold at the prices of the
/// draw table (gacha); NewCardManager checks the gold and sends the draw, whose cards the result
/// screen (AskCardResult) shows.
/// </summary>
public class UIAskCard : UIPopupBase
{
    public GameObject mBtnGoldOne;
    public GameObject mBtnGoldTen;
    public UILabel mLblGoldOne;
    public UILabel mLblGoldTen;

    void Start()
    {
        UIEventListener.Get(mBtnGoldOne).onClick = OnClickGoldOne;
        UIEventListener.Get(mBtnGoldTen).onClick = OnClickGoldTen;
    }

    public override void ShowControls()
    {
        base.ShowControls();
        mLblGoldOne.text = RewardManager.getInstance().GetJiangPrice(RewardManager.EJiangType.TypeGold, RewardManager.EJiangNum.Type_1).ToString();
        mLblGoldTen.text = RewardManager.getInstance().GetJiangPrice(RewardManager.EJiangType.TypeGold, RewardManager.EJiangNum.Type_10).ToString();
    }

    void OnClickGoldOne(GameObject go)
    {
        NewCardManager.GetInst().GoldAskCard(1);
    }

    void OnClickGoldTen(GameObject go)
    {
        NewCardManager.GetInst().GoldAskCard(10);
    }
}
