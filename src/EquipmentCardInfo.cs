

/// <summary>
/// 队列武将卡
/// </summary>
public class QueueCardInfo
{
    /// <summary>
    /// maxLeadship
    /// </summary>
    public int maxLeadship;

    /// <summary>
    /// currentLeadship
    /// </summary>
    public int currentLeadship;

    /// <summary>
    /// currentAttack
    /// </summary>
    public int currentAttack;

    /// <summary>
    /// maxGridNumber
    /// </summary>
    public byte maxGridNumber;

    /// <summary>
    /// 战队格子数量
    /// </summary>
    public byte currentGridNumber;

    /// <summary>
    /// 若该值为-1，说明是自主格子，否则说明为附属武将卡占据，这个ID指向附属的武将卡
    /// </summary>
    public int gridRoleID = -1;
}



/// <summary>
/// 装备卡类，记载所有装备卡的信息
/// </summary>
public class EquipmentCardInfo
{
	/// <summary>
	/// 卡ID
	/// </summary>
	public int mCardID = -1;

    /// <summary>
    /// 卡名称
    /// </summary>
    public int mNameID = -1;

    /// <summary>
    /// 卡描述ID
    /// </summary>
    public int mContentID = -1;

    /// <summary>
    /// 卡图片Id
    /// </summary>
    public int mCardImageID = -1;

    /// <summary>
    /// 图标Id
    /// </summary>
    public int mIconID = -1;


    /// <summary>
    /// 最小攻击力
    /// </summary>
    public int mMinAttack = 0;

    /// <summary>
    /// 最大攻击力
    /// </summary>
    public int mMaxAttack = 0;

    /// <summary>
    /// 最小防御力
    /// </summary>
    public int mMinDefend = 0;

    /// <summary>
    /// 最大防御力
    /// </summary>
    public int mMaxDefend = 0;

    /// <summary>
    /// 攻击力加成
    /// </summary>
    public float mEnAtkScale = 1.0f;

    /// <summary>
    /// 防御力加成
    /// </summary>
    public float mEnDefScale = 1.0f;

    /// <summary>
    /// 附加技能ID
    /// </summary>
    public int mSkillID = -1;

    /// <summary>
    /// 技能对自身的加成
    /// </summary>
    public float mEnSkillScale = 1.0f;


    /// <summary>
    /// 等级
    /// </summary>
    public int mLevel = 1;

    /// <summary>
    /// 经验
    /// </summary>
    public long mExp = 0;


    /// <summary>
    ///	阵营类型
    /// </summary>
    public int mCampTypeID = 0;

    /// <summary>
    /// copy
    /// </summary>
    /// <param name="info"></param>
	public void CopyTo(EquipmentCardInfo info)
	{
		// Overwrites every field of the target in place, and the target must not be null. The
		// order of assignments does not matter because no field is derived from another. A new
		// field added to the class stays at the target's old value unless a line is added here.
		info.mCardID = this.mCardID;
        info.mNameID = this.mNameID;
        info.mContentID = this.mContentID;
        info.mCardImageID = this.mCardImageID;
        info.mIconID = this.mIconID;

        // Min and max are copied as a pair without checking, so a source with min greater than max
        // passes that state on unchanged.
        info.mMinAttack = this.mMinAttack;
        info.mMaxAttack = this.mMaxAttack;

        info.mMinDefend = this.mMinDefend;
        info.mMaxDefend = this.mMaxDefend;

        // The scales are copied as stored. Their defaults of 1.0 mean an untouched card applies no
        // bonus.
        info.mEnAtkScale = this.mEnAtkScale;
        info.mEnDefScale = this.mEnDefScale;

        info.mSkillID = this.mSkillID;
        info.mEnSkillScale = this.mEnSkillScale;
        info.mLevel = this.mLevel;

        // mExp is long while mLevel is int. Both are copied together so that level and experience
        // stay consistent on the target.
        info.mExp = this.mExp;
        info.mCampTypeID = this.mCampTypeID;
	}


}



/// <summary>
/// 碎片卡信息类
/// </summary>
public class PiecesCardInfo
{
	/// <summary>
	/// A value of -1 marks an ID that has not been set, matching the defaults on EquipmentCardInfo.
	/// </summary>
	public int mCardID = -1;

    public int mNameID = -1;


    public int mContentID = -1;


	public int mCardImageID = -1;


    public int mIconID = -1;


    public int mHeadIconID = -1;

	
	/// <param name="info"></param>
	public void CopyTo(PiecesCardInfo info)
	{
        // Only the six ID fields exist, so this copy is complete. A field added later must also be
        // added here.
        info.mCardID = this.mCardID;
        info.mNameID = this.mNameID;
        info.mContentID = this.mContentID;
        info.mCardImageID = this.mCardImageID;
        info.mIconID = this.mIconID;
        info.mHeadIconID = this.mHeadIconID;
	}
}
