using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Second-hero head on the second-hero popup: the hero in the selected slot (attack, HP or speed),
/// its stat for that slot and, when it is the recommended partner, the relation bonus.
/// </summary>
public class CUIHeroHead : MonoBehaviour
{
    public UISprite mImg;
    public GameObject mEmpty;
    public UILabel mName;
    public UILabel mLevel;
    public UILabel mValue;
    public UILabel mAddPercent;
    public GameObject mBestFlag;
    // One icon per slot type, in ESecondHeroType order: attack, HP, speed.
    public List<GameObject> mTypeList = new List<GameObject>();

    public void SetSecondHero(NewCardInstanceInfo mainHero, NewCardInstanceInfo secondHero, RelationInfo[] relationList, int nType, bool bBest)
    {
        ShowType(nType);
        CommonToolScript.SetGameObjectActive(mEmpty, false);
        mImg.gameObject.SetActive(true);
        UIHelper.SetHeadIconSprite(mImg.gameObject, secondHero.tempelateInfo.mHeadID);
        mName.text = secondHero.tempelateInfo.mCardName;
        mLevel.text = secondHero.Level.ToString();
        if (nType == 0)
        {
            mValue.text = secondHero.Attack.ToString();
        }
        else if (nType == 1)
        {
            mValue.text = secondHero.Hp.ToString();
        }
        else
        {
            mValue.text = secondHero.Speed.ToString();
        }

        CommonToolScript.SetGameObjectActive(mBestFlag, bBest);
        RelationInfo relation = (relationList != null && nType >= 0 && nType < relationList.Length) ? relationList[nType] : null;
        mAddPercent.text = (bBest && relation != null) ? "+" + relation.mAddProperty + "%" : string.Empty;
    }

    public void setEmpty(int nType)
    {
        ShowType(nType);
        CommonToolScript.SetGameObjectActive(mEmpty, true);
        mImg.gameObject.SetActive(false);
        mName.text = string.Empty;
        mLevel.text = string.Empty;
        mValue.text = string.Empty;
        mAddPercent.text = string.Empty;
        CommonToolScript.SetGameObjectActive(mBestFlag, false);
    }

    private void ShowType(int nType)
    {
        for (int i = 0; i < mTypeList.Count; i++)
        {
            CommonToolScript.SetGameObjectActive(mTypeList[i], i == nType);
        }
    }
}
