using System.Collections.Generic;

/// <summary> Keeps the rows of the task boss table (Data/103BossInfo), each as column name to text. </summary>
public class BossManager
{
    private static BossManager instance = new BossManager();
    private List<Dictionary<string, string>> mBossList = new List<Dictionary<string, string>>();

    public static BossManager GetInst()
    {
        return instance;
    }

    public void LoadBoss(string strFileName)
    {
        mBossList = ActivitiesManager.ReadRows("BossManager", strFileName);
    }
}
