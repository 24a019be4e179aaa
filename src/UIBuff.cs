/*
 * Shows a row of buff icons with an optional background frame. refBuffIcon fills slots in order
 * from a list of buff ids. Each shown slot gets a fresh material with a bright texture and a
 * matching "_no" dark texture, and the remaining slots are hidden. resetBuff and removeBuffIcon
 * hide every icon.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Effect.Fight;

public class UIBuff : MonoBehaviour
{
    
    public List<UITexture> mBuffList = new List<UITexture>();

    public GameObject m_objectBackground = null;        //背景框

    void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void addBuffIcon(int index, string sBuffIcon)
    {
        // Out-of-range indices are ignored, and a texture that fails to load leaves the slot's
        // material untouched.
        if (index < 0 || index >= mBuffList.Count)
        {
            return;
        }

        Texture2D mHeadTex = UIHelper.LoadTextureByName(sBuffIcon, ResUse.EmNormal);
        if (mHeadTex != null)
        {
            mBuffList[index].material.mainTexture = mHeadTex;
        }
    }

    private void SetBGState(bool bState)
    {
        if (null != m_objectBackground)
        {
            m_objectBackground.SetActive(bState);
        }
    }

    public void resetBuff()
    {
        SetBGState(false);
        
        foreach (UITexture mUITexture in mBuffList)
        {
            mUITexture.gameObject.SetActive(false);
        }
    }

    public void removeBuffIcon(List<int> buffIdList)
    {
        // Any non-empty list clears the texture and hides every slot; the ids themselves are not
        // read, and the background is left as it is.
        if (buffIdList == null || buffIdList.Count == 0)
        {
            return;
        }

        //清空所有
        for (int i = 0; i < mBuffList.Count; i++)
        {
            mBuffList[i].material.mainTexture = null;
            mBuffList[i].gameObject.SetActive(false);
        }
    }

    public GameObject getBuffIconObj(int index)
    {
        if (index < 0 || index >= mBuffList.Count)
        {
            return null;
        }

        return mBuffList[index].gameObject;
    }

    public void refBuffIcon(List<int> buffIdList)
    {
        // The background is shown whenever at least one id is given.
        if (buffIdList == null || buffIdList.Count == 0)
        {
            SetBGState(false);
        }
        else
        {
            SetBGState(true);
        }
        // With 2 ids and 5 slots, slots 0 and 1 show icons and slots 2 to 4 are hidden; ids beyond
        // the slot count are dropped.
        for (int i = 0; i < mBuffList.Count; ++i)
        {
            if (buffIdList != null && i < buffIdList.Count)
            {
                //append new icon
                string sBuffIcon = BuffManager.getInstance().GetBuffIcon(buffIdList[i]);

                Texture2D buffHeadTexture = UIHelper.LoadTextureByName(sBuffIcon, ResUse.EmNormal);           //亮图.
                Texture2D buffHeadTexture2 = UIHelper.LoadTextureByName(sBuffIcon + "_no", ResUse.EmNormal);    //暗图.

                // A copy of the slot's current material is made for each shown slot on every call,
                // so textures set here stay off the material it was copied from.
                Material buffHeadMaterial = new Material(mBuffList[i].material);
                if (buffHeadTexture != null)
                {
                    buffHeadMaterial.SetTexture("_MainTex", buffHeadTexture);
                }

                if (buffHeadTexture2 != null)
                {
                    // The "_no" texture goes into _AlphaTex; if either load fails, that property
                    // keeps its copied value.
                    buffHeadMaterial.SetTexture("_AlphaTex", buffHeadTexture2);
                }
                mBuffList[i].material = buffHeadMaterial;

                mBuffList[i].gameObject.SetActive(true);
            }
            else
            {
                mBuffList[i].gameObject.SetActive(false);
            }
        }
    }

}
