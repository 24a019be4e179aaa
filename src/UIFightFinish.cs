using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Controls.NewUICode.UICoumon;

/// <summary>
/// End-of-fight panel: both lineups' heads, the three formation results revealed one by one, and
/// the final win or loss mark.
/// </summary>
public class UIFightFinish : MonoBehaviour
{
    private const string sSucName = "特效字胜";
    private const string sLoseName = "特效字败";

    public GameObject mSucObj;
    public GameObject mFaildObj;

    // Blue lineup and formation results; hidden in boss fights.
    public GameObject mZhenObjects;

    public List<GameObject> mRedRoleList = new List<GameObject>();
    public List<GameObject> mBlueRoleList = new List<GameObject>();
    public List<UICardTypeInfo> mRedCardTypeList = new List<UICardTypeInfo>();
    public List<UICardTypeInfo> mBlueCardTypeList = new List<UICardTypeInfo>();
    public List<UISprite> mZhenResultList = new List<UISprite>();

    /// <summary>
    /// Clears the previous fight's marks; the result itself is shown later by setResult.
    /// </summary>
    public void initContent(bool bWin)
    {
        CommonToolScript.SetGameObjectActive(mSucObj, false);
        CommonToolScript.SetGameObjectActive(mFaildObj, false);
        foreach (UISprite sprite in mZhenResultList)
        {
            if (sprite != null)
            {
                sprite.gameObject.SetActive(false);
            }
        }
    }

    public void ShowObjects(bool bShow)
    {
        CommonToolScript.SetGameObjectActive(mZhenObjects, bShow);
    }

    public void setRedRoleTexture(int index, int nIconId)
    {
        SetRoleTexture(mRedRoleList, index, nIconId);
    }

    public void setBlueRoleTexture(int index, int nIconId)
    {
        SetRoleTexture(mBlueRoleList, index, nIconId);
    }

    public void setRedRoleCardInfo(int index, int nCountry, int nProfession)
    {
        SetCardInfo(mRedCardTypeList, index, nCountry, nProfession);
    }

    public void setBlueRoleCardInfo(int index, int nCountry, int nProfession)
    {
        SetCardInfo(mBlueCardTypeList, index, nCountry, nProfession);
    }

    /// <summary>
    /// Prepares formation index (0-based) with its result (1: red won) and keeps it hidden until
    /// the animation's key frame reveals it.
    /// </summary>
    public void setZhenAniResult(int index, int nResult)
    {
        UISprite sprite = GetResultSprite(index);
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = nResult == 1 ? sSucName : sLoseName;
        sprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reveals formation nKey (1-based, as the animation's key frames count) with its result.
    /// </summary>
    public void setZhenResult(int nKey, int nResult)
    {
        UISprite sprite = GetResultSprite(nKey - 1);
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = nResult == 1 ? sSucName : sLoseName;
        sprite.gameObject.SetActive(true);
    }

    public void setResult(bool bWin)
    {
        CommonToolScript.SetGameObjectActive(mSucObj, bWin);
        CommonToolScript.SetGameObjectActive(mFaildObj, !bWin);
    }

    private UISprite GetResultSprite(int index)
    {
        return (index >= 0 && index < mZhenResultList.Count) ? mZhenResultList[index] : null;
    }

    // A slot with no card (icon id 0 or less) is hidden.
    private void SetRoleTexture(List<GameObject> roleList, int index, int nIconId)
    {
        if (index < 0 || index >= roleList.Count || roleList[index] == null)
        {
            return;
        }
        roleList[index].SetActive(nIconId > 0);
        if (nIconId > 0)
        {
            UIHelper.SetHeadIconSprite(roleList[index], nIconId);
        }
    }

    private void SetCardInfo(List<UICardTypeInfo> typeList, int index, int nCountry, int nProfession)
    {
        if (index < 0 || index >= typeList.Count || typeList[index] == null)
        {
            return;
        }
        typeList[index].setInfo(nCountry, nProfession);
    }
}
