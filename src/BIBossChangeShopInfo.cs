/// <summary> Exchange row of Data/BossChangeShop: a card for boss tokens. </summary>
public class BIBossChangeShopInfo
{
    public int mTermID;
    public int mChangeID;
    public int mNeedBossPai;
}
