/*
 * Plain data holders for shop entries. Goods wraps one GoodsInfo, created with the instance and
 * exposed read-only. PropInfo describes one item inside a bundle, and GoodsInfo describes a
 * purchasable product. All ID fields start at -1 and amounts at 0, and none of the setters
 * validate their values.
 */
using UnityEngine;

public class Goods
{
    /// <summary>
    /// Created together with the Goods and never replaced, because Info has no setter; callers
    /// change fields on the returned object in place.
    /// </summary>
    private GoodsInfo mGoodsInfo = new GoodsInfo();
    public GoodsInfo Info
    {
        get { return mGoodsInfo; }
    }
}


public class PropInfo
{
    //道具信息
    private int propID = -1;//道具ID
    /// <summary>
    /// Paired by name with GoodsInfo.GoodsID, but neither class keeps the two values in step.
    /// </summary>
    private int goodsID = -1;//对应的ID
    private int propImageID = -1;//道具图片ID
    private int propIconID = -1;//道具icon图片D
    /// <summary>
    /// Has no initializer, so it starts at 0 rather than -1 like the ID fields.
    /// </summary>
    private int count;//每个组合中该道具的数量
    private int propPrice = 0;
    private string propName = string.Empty;//道具名
    private string propDesc = string.Empty;//道具描述
    public int PropID
    {
        get { return propID; }
        set { propID = value; }
    }
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    public int GoodsID
    {
        get { return goodsID; }
        set { goodsID = value; }
    }
    public int PropImageID
    {
        get { return propImageID; }
        set { propImageID = value; }
    }
    public int PropIconID
    {
        get { return propIconID; }
        set { propIconID = value; }
    }
    public int PropPrice
    {
        get { return propPrice; }
        set { propPrice = value; }
    }
    public string PropName
    {
        get { return propName; }
        set { propName = value; }
    }
    public string PropDesc
    {
        get { return propDesc; }
        set { propDesc = value; }
    }
}

public class GoodsInfo
{
   //商品信息
    private int mGoodsID = -1;
    private int mGoodsImageID = -1;//背景图片ID
    private int mGoodsIconID = -1;//商品icon 图片ID
    /// <summary>
    /// Starts at -1 like the other IDs until a prop is assigned.
    /// </summary>
    private int mPropID = -1; 
    /// <summary>
    /// Price and CDTime have no initializers, so a new GoodsInfo reports 0 for both; neither class
    /// fixes a unit for these values.
    /// </summary>
    private int mGoodsPrice; //商品价格
    private string mGoodsDesc = string.Empty;//商品描述
    private string mGoodsName = string.Empty;//商品名字
    private int mCDTime;// 每次购买的时间间隔
    /// <summary>
    /// 商品ID
    /// </summary>
    public int GoodsID
    {
        get { return mGoodsID; }
        set { mGoodsID = value; }
    }
    /// <summary>
    /// 商品图片ID
    /// </summary>
    public int GoodsImageID
    {
        get { return mGoodsImageID; }
        set { mGoodsImageID = value; }
    }
    /// <summary>
    /// 商品Icon图片ID
    /// </summary>
    public int GoodsIconID
    {
        get { return mGoodsIconID;}
        set { mGoodsIconID = value;}
    }
    /// <summary>
    /// 关联的PropID
    /// </summary>
    public int PropID
    {
        get { return mPropID;}
        set { mPropID = value;}
    }
    /// <summary>
    /// 商品价格
    /// </summary>
    public int Price
    {
        get { return mGoodsPrice; }
        set { mGoodsPrice = value; }
    }
    /// <summary>
    /// 商品描述
    /// </summary>
    public string GoodsDesc
    {
        get { return mGoodsDesc;}
        set { mGoodsDesc = value;}
    }
    /// <summary>
    /// 商品名字
    /// </summary>
    public string GoodsName
    {
        get { return mGoodsName;}
        set { mGoodsName = value;}
    }
    /// <summary>
    /// 购买商品时的时间间隔
    /// </summary>
    public int CDTime
    {
        get { return mCDTime; }
        set { mCDTime = value; }
    }
}
