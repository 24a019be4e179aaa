/// <summary>
/// 武将碎片关系类
/// </summary>
public class OfficersExploreInfo
{
    /// <summary>
    /// Entries are grouped by heroID in OfficersManger.
    /// </summary>
    public int heroID;          //武将id
    public int chipID;          //小碎片对应的id
    public string heroName;     //武将名字
    public string chipName;     //小碎片对应的名字
}
