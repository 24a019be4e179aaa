/*
 * Popup with two tabs: the explore button shows the FindHero child and the piece button shows the
 * Piece child, and each switch also highlights its own button. Every enable returns to the explore
 * tab, and SetParam can set UIOfficersExplore.MIsEffectBack.
 */
using UnityEngine;
/// <summary>
/// 武将
/// </summary>
public class UIOfficers : UIPopupBase
{
    public static UIOfficers Instance;
    public GameObject mBtnExplore;
    public GameObject mBtnPiece;
    #region 类型
    public enum ESelectType
    {
        None,
        Piece,      //碎片类型
        Explore,    //武将挖掘

    }

    #endregion
    /// <summary>
    /// Starts as None, so the first OnEnable passes the guard in OnClickExplore; clicking the tab
    /// that is already active returns early.
    /// </summary>
    ESelectType type;
    object[] mParamList;

    #region Mono

    void Awake()
    {
        Instance = this;
        AddEventListener();
    }

    void OnEnable()
    {
        OnClickExplore(null);
    }
    
    public override void SetParam(object param)
    {
        if (param != null)
        {
            // param must be an object array whose first element is a bool; a false value leaves
            // the flag unchanged.
            mParamList = (object[])param;
            if (mParamList.Length > 0)
            {
                if ((bool) mParamList[0])
                {
                    UIOfficersExplore.MIsEffectBack = true;
                }
            }
        }
    }
    #endregion

    #region Other
    private void AddEventListener()
    {
        UIEventListener.Get(mBtnExplore).onClick = OnClickExplore;
        UIEventListener.Get(mBtnPiece).onClick = OnClickPiece;
    }

    private void OnClickExplore(GameObject go)
    {
        if (type == ESelectType.Explore)
        {
            return;
        }
        type = ESelectType.Explore;
        transform.FindChild("FindHero").gameObject.SetActive(true);
        transform.FindChild("Piece").gameObject.SetActive(false);
         UIHelper.ShowPanel(mBtnExplore, true, false);
         UIHelper.ShowPanel(mBtnPiece, false, false);
    }

    private void OnClickPiece(GameObject go)
    {
        if (type == ESelectType.Piece)
        {
            return;
        }
        type = ESelectType.Piece;
        transform.FindChild("FindHero").gameObject.SetActive(false);
        transform.FindChild("Piece").gameObject.SetActive(true);

         UIHelper.ShowPanel(mBtnExplore, false, false);
         UIHelper.ShowPanel(mBtnPiece, true, false);
  
    }
    #endregion
}
