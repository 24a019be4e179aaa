using UnityEngine;

/// <summary>
/// Chapter row of the task chapter list: name and stars of one chapter; UserData carries the
/// chapter id (nData) and whether it is open (bData) for the list's click handler.
/// </summary>
public class CharpterItem : MonoBehaviour
{
    public UILabel mLblName;
    public UILabel mLblStar;
    // Marks the newest opened chapter.
    public GameObject mNewFlag;

    public UIUserData UserData
    {
        get
        {
            UIUserData data = gameObject.GetComponent<UIUserData>();
            if (data == null)
            {
                data = gameObject.AddComponent<UIUserData>();
            }
            return data;
        }
    }

    public void InitCharpterItem(int nCharpterID, int nOpenCharpterCount)
    {
        UserData.nData = nCharpterID;
        UserData.bData = TaskManager.GetInst().IsChapterCanOpen(nCharpterID);

        TaskChapter info = TaskManager.GetInst().GetCharpterInfo(nCharpterID);
        mLblName.text = info != null ? info.szName : string.Empty;
        mLblStar.text = TaskManager.GetInst().GetCharpterStartAmont(nCharpterID).ToString();
        // Chapter ids read 1CCxxxx: the chapter number sits in the 10000s.
        CommonToolScript.SetGameObjectActive(mNewFlag, nCharpterID % 1000000 / 10000 == nOpenCharpterCount);
    }
}
