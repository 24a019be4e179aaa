

/// <summary>
/// 装备卡信息
/// </summary>
public class NewEquipmentCardInfo
{
    /// <summary>
    /// 0001-9999卡ID号
    /// </summary>
    public int mCardID = -1;

    /// <summary>
    /// 卡名称
    /// </summary>
    public string mCardName = string.Empty;


    /// <summary>
    /// 卡描述内容
    /// </summary>
    public string mCardContent = string.Empty;


    /// <summary>
    /// 图像ID.
    /// </summary>
    public int mImageID = -1;

    /// <summary>
    /// 头像图标ID
    /// </summary>
    public int mHeadID = -1;


    /// <summary>
    /// 战斗数值
    /// </summary>
    public float mAttack;

    /// <summary>
    /// 生命
    /// </summary>
    public float mHp;

    /// <summary>
    /// 速度
    /// </summary>
    public float mSpeed;

    /// <summary>
    /// 命中
    /// </summary>
    public float mHitRate;

    /// <summary>
    /// 闪避
    /// </summary>
    public float mDodgeRate;

    /// <summary>
    /// 暴击
    /// </summary>
    public float mCriticaleRate;

    /// <summary>
    /// 护甲
    /// </summary>
    public float mArmor;

    /// <summary>
    /// 韧性
    /// </summary>
    public float mToughness;

    /// <summary>
    /// 攻击系数
    /// </summary>
    public float mAtkScale;

    /// <summary>
    /// 生命系数
    /// </summary>
    public float mHpScale;

    /// <summary>
    /// 速度系数
    /// </summary>
    public float mSpeedScale;


    /// <summary>
    /// 战斗阵营
    /// </summary>
    public int mCamp = -1;

    /// <summary>
    /// 武将类型
    /// </summary>
    public int mType = -1;


    /// <summary>
    /// 武将等级
    /// </summary>
    public int mLevel = 1;

    /// <summary>
    /// No initializer, so a new card starts at 0 experience while mLevel starts at 1.
    /// </summary>
    public long mExp;


    /// <summary>
    /// 从另外一个装备卡中拷贝数据
    /// </summary>
    /// <param name="info"></param>
    public void CopyTo(NewEquipmentCardInfo info)
    {
        // Strings are immutable, so sharing the references gives the target independent values in
        // effect. Every other field is a value type, so the target keeps no link to the source.
        info.mCardID = this.mCardID;
        info.mCardName = this.mCardName;
        info.mCardContent = this.mCardContent;
        info.mImageID = this.mImageID;
        info.mHeadID = this.mHeadID;

        // Stats and their scale factors are copied separately and nothing is recomputed. The
        // target ends up with exactly the source's combined values.
        info.mAttack = this.mAttack;
        info.mHp = this.mHp;
        info.mSpeed = this.mSpeed;
        info.mHitRate = this.mHitRate;
        info.mDodgeRate = this.mDodgeRate;
        info.mCriticaleRate = this.mCriticaleRate;
        info.mArmor = this.mArmor;
        info.mToughness = this.mToughness;
        info.mAtkScale = this.mAtkScale;
        info.mHpScale = this.mHpScale;
        info.mSpeedScale = this.mSpeedScale;

        // mCamp and mType default to -1 for unset, unlike mCampTypeID in EquipmentCardInfo, which
        // defaults to 0.
        info.mCamp = this.mCamp;
        info.mType = this.mType;

        info.mLevel = this.mLevel;
        info.mExp = this.mExp;
    }

}


/// <summary>
/// 碎片卡信息类
/// </summary>
public class NewPiecesCardInfo
{
	public int mCardID = -1;

    public int mNameID = -1;


    public int mContentID = -1;


	public int mCardImageID = -1;


    public int mIconID = -1;


    public int mHeadIconID = -1;

	
	/// <param name="info"></param>
	public void CopyTo(PiecesCardInfo info)
	{
        // The target is PiecesCardInfo, not NewPiecesCardInfo. The six matching fields are copied
        // one to one, and the target must not be null.
        info.mCardID = this.mCardID;
        info.mNameID = this.mNameID;
        info.mContentID = this.mContentID;
        info.mCardImageID = this.mCardImageID;
        info.mIconID = this.mIconID;
        info.mHeadIconID = this.mHeadIconID;
	}
}
