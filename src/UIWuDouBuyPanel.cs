using UnityEngine;

/// <summary>
/// The buy dialog of the battle story shop (DialogType.WuDouBuyPanel): the count chooser of a shop
/// buy, paid with the PVP points the player holds; the buy goes to the server through
/// PVPManager.RequestBuy.
/// </summary>
public class UIWuDouBuyPanel : UIBuyPanel
{
    /// <summary>param is int[] { shop row id, its image id, its price in points }, as UIBattleStory opens it: as many as the points pay for.</summary>
    public override void SetParam(object param)
    {
        int[] values = (int[])param;
        int itemId = values[0], price = Mathf.Max(1, values[2]);
        base.SetParam(new int[] { price, 0, (int)(Held() / price), itemId });
        BattleShopItem item = BattleStoryShopManager.GetIns().GetShopItem(itemId);
        mLblTitle.text = item == null ? string.Empty : item.szName;
        mLblContent.text = item == null ? string.Empty : item.szDesc;
        RegisterEventBuy(count => PVPManager.GetIns().RequestBuy(itemId, count));
    }

    protected override long Held()
    {
        return CharacterManager.GetInst().GetCharacterInfo().mPVPoint;
    }

    protected override void TooLittle()
    {
        UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.PVPPointLow);
    }
}
