/*
 * A plain data record for one hero bag entry, which OBagItem.RefreshData copies into its widgets
 * and card fields.
 */
using System;

public class OHeroBagItemInfo : OGridItemInfoBase
{
    /// <summary>
    /// iStartLevel is stored as StarLevel.
    /// </summary>
    public OHeroBagItemInfo(string name, string image, int iStrengthLevel, int iStartLevel, int iBagIndex, BagItemType type, int cardLevel, long cardExp, int cardID)
    {
        Name = name;
        Image = image;
        StrengthLevel = iStrengthLevel;
        StarLevel = iStartLevel;
        BagIndex = iBagIndex;
        this.Type = type;
        this.CardLevel = cardLevel;
        this.CardExp = cardExp;
        this.CardID = cardID;
    }
    //姓名
    public string Name = string.Empty;
    //图片名称：武将图片，装备图片
    public string Image = string.Empty;
    //强化程度
    //*-1表示强化程度是未知的，显示强化程度的地方都隐藏，在标识武将的时候，当武将吃卡后，马上显示武将名称，但是这时候，吃掉的武将卡还没有真正加入背包
    //内所以无法在背包中查找
    public int StrengthLevel = -1;
    //星级
    public int StarLevel = -1;
    //*对应武将、武器圣地。。。什么的的背包索引
    public int BagIndex = -1;
    //*武将，装备类型
    public BagItemType Type = BagItemType.BIT_Unknown;
    /// <summary>
    /// Card level, experience and ID are passed on to OBagItem, which stores them without
    /// displaying them.
    /// </summary>
    public int CardLevel;
    public long CardExp;
    public int CardID = 0;
}
