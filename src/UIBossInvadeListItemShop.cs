using Assets.Script.Controls.NewUICode.Head;
using UnityEngine;

/// <summary>
/// Row of the boss exchange shop: a hero card and its price in boss tokens, with an exchange
/// button enabled while the player has enough tokens.
/// </summary>
public class UIBossInvadeListItemShop : MonoBehaviour
{
    public BIBossChangeShopInfo mShopInfo;

    public UILabel mLblCardName;
    public UILabel mLblNeedBossPai;
    public GameObject mCardHead;
    public GameObject mBtnChange;

    public void InitControls(BIBossChangeShopInfo shopInfo)
    {
        mShopInfo = shopInfo;
        if (mShopInfo == null)
        {
            return;
        }
        UIEventListener.Get(mBtnChange).onClick = OnClickChange;

        mLblNeedBossPai.text = mShopInfo.mNeedBossPai.ToString();
        NewCardInfo card = NewCardManager.GetInst().GetCard(mShopInfo.mChangeID);
        if (card != null)
        {
            mLblCardName.text = card.mCardName;
            mCardHead.GetComponent<UIHead>().SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(card));
        }
        UIHelper.SetBtnEnable(mBtnChange, CharacterManager.GetInst().GetCharacterInfo().mBossPaiPoint >= mShopInfo.mNeedBossPai);
    }

    // The server answers with the exchanged hero, which the list shows in a reward dialog.
    private void OnClickChange(GameObject go)
    {
        if (CharacterManager.GetInst().GetCharacterInfo().mBossPaiPoint < mShopInfo.mNeedBossPai)
        {
            return;
        }
        BossInvadeManager.GetInstance().RequestChangeCard(mShopInfo.mChangeID);
    }
}
