/*
 * Holds the scene references for the red and blue lineups of a fight: one role object per slot,
 * effect anchors and block effects, plus a boss image. Callers fetch slots by index, switch the
 * blue side against the boss image, and clear the spawned children of every slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Common;
using UnityEngine;


public class UILineupDisplay : MonoBehaviour
{
    public GameObject mBlueEffectPos;
    public GameObject mRedEffectPos;
    public UITexture mBossImage;
    public List<GameObject> mRedRoleList = new List<GameObject>();
    public List<GameObject> mBlueRoleList = new List<GameObject>();
    public List<GameObject> mBlueBlockEffect = new List<GameObject>();
    public List<GameObject> mRedBlockEffect = new List<GameObject>();
  
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    public GameObject getRedRole(int nIndex)
    {
        // Out-of-range indices, negatives included, return null instead of throwing.
        if (nIndex < 0 || nIndex >= mRedRoleList.Count)
        {
            return null;
        }
        return mRedRoleList[nIndex];
    }

    public GameObject getBlueRole(int nIndex)
    {
        if (nIndex < 0 || nIndex >= mBlueRoleList.Count)
        {
            return null;
        }
        return mBlueRoleList[nIndex];
    }

    public GameObject getBlueEffectPos()
    {
        return mBlueEffectPos;
    }

    public GameObject getRedEffectPos()
    {
        return mRedEffectPos;
    }

    public void ShowBlue(bool bVisible, int nImageId = 0)
    {
        foreach (GameObject mRole in mBlueRoleList)
        {
            mRole.SetActive(bVisible);
        }
        mBlueEffectPos.SetActive(bVisible);

        foreach (GameObject mPinDao in mBlueBlockEffect)
        {
            mPinDao.SetActive(bVisible);
        }

        // 反效果
        if (mBossImage != null)
        {
            // The boss image is always set to the inverse of the blue side. Its texture is loaded
            // from nImageId only when blue is hidden, so nImageId has no effect when bVisible is
            // true.
            mBossImage.gameObject.SetActive(!bVisible);
            if (!bVisible)
            {
                UIHelper.SetRoleTexture(mBossImage, nImageId, ResUse.EmNormal);
            }
        }
    }

    public void Clear()
    {
        foreach (GameObject mItemPos in mRedRoleList)
        {
            // Only the children of each slot are destroyed. The slot objects stay in the lists and
            // can be filled again.
            UIHelper.DestroyChildren(mItemPos, "");
        }

        foreach (GameObject mItemPos in mBlueRoleList)
        {
            UIHelper.DestroyChildren(mItemPos, "");
        }
    }
}
