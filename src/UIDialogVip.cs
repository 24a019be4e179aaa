/*
 * VIP info popup: SetParam sets the current level sprite from the given VipInfo, and the first
 * call builds one row per VIP level from a prefab under the grid. Cancel just deactivates the
 * dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDialogVip : UIDialogTopBase
{

    public UILabel mLblUpLevelDesc;//显示升级内容的Lable
    public UILabel mLblRateValue;//显示百分比
    public UIFilledSprite mSpriteRate; //显示进度条
    public UISprite mSpriteNowLevel; //当前等级图片

    public GameObject mPanelObject;
    public GameObject mGrilObject;
    private List<GameObject> mObjectList;

    public override void SetParam(object param)
    {
        VipInfo info = param as VipInfo;

        VipInfo Item = info.mVipLevel + 1 <= VipManager.GetInstance().MaxVipLevel ? VipManager.GetInstance().GetVipInfo(info.mVipLevel + 1) : null;

        // The sprite name is the level number as text, e.g. level 3 uses sprite "3".
        mSpriteNowLevel.spriteName = info.mVipLevel.ToString();

        CreateList();
    }

    void CreateList()
    {
        // The list is built only once; later SetParam calls reuse the existing rows.
        if (mObjectList != null)
            return;
        mObjectList = new List<GameObject>();

        int maxVipLevel = VipManager.GetInstance().MaxVipLevel;

        // Inclusive bound: with MaxVipLevel 10 this makes 11 rows, levels 0 through 10.
        for (int i = 0; i <= maxVipLevel; ++i)
        {
            VipInfo info = VipManager.GetInstance().GetVipInfo(i);

            GameObject _o = (GameObject)Instantiate(Resources.Load("NewUIPrefab/VIPInfo"));
            _o.transform.parent = mGrilObject.transform;
            _o.transform.localScale = Vector3.one;

            GameObject _childObject = _o.transform.FindChild("SpriteNextLevel").gameObject;
            _childObject.GetComponent<UISprite>().spriteName = info.mVipLevel.ToString();

            _childObject = _o.transform.FindChild("LbNextLevelDesc").gameObject;
            _childObject.GetComponent<UILabel>().text = info.mPs;


            this.mObjectList.Add(_o);
        }

        // Asks the grid to lay out the newly parented rows.
        mGrilObject.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Base Awake binds this override to the cancel buttons, so they hide the dialog immediately.
    /// </summary>
    protected override void OnClickCancel(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
