/*
 * Shows one role in an aura panel: a half-body portrait, a name stacked one character per line, a
 * county and troop-type badge, and an anchor object for effects. setRoleImage turns its zero-based
 * index into the one-based part number and passes it to setHalfRoleImage. That method loads the
 * portrait through the resource cache. It builds a blend-shader material with a part-specific clip
 * mask only when the UITexture has no material yet. Once a material exists, later calls only
 * replace _MainTex, and the first mask stays.
 */
using UnityEngine;
using System;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.UICoumon;

public class UIAuraRelRole : MonoBehaviour
{
    public UITexture mRoleImage;
    public GameObject mWhiteMask;

    public UILabel mName;
    public UICardTypeInfo mCounty;

    public GameObject mEffectPos;

    /// <summary>
    /// The white mask starts hidden; nothing else in this class shows it.
    /// </summary>
    void Start()
    {
        if(mWhiteMask != null)
            mWhiteMask.SetActive(false);
    }

    /// <summary>
    /// Index is zero-based here, so Index 0 selects the mask "Part_1_RoleClip".
    /// </summary>
    public void setRoleImage(int nImageId, int Index, bool bChange = false)
    {
        setHalfRoleImage(mRoleImage, nImageId, Index+1, bChange);
    }

    public void setName(string sName)
    {
        if( mName == null )
            return;

        // Each character goes on its own line, and a two-character name gets an extra blank line
        // between its characters. "AB" becomes "A\n\nB" and "ABC" becomes "A\nB\nC". An empty name
        // gives empty text.
        string newname = string.Empty;
        for (int i = 0; i < sName.Length; i++)
        {
            string str = sName.Substring(i, 1);
            if (i != sName.Length - 1)
            {
                str += "\n";
            }
            if (sName.Length == 2 && i == 0)
            {
                str += "\n";
            }
            newname += str;
        }
        mName.text = newname;
    }

    public void setCountyAndBingZhong(int nCounty, int nBingZhong) 
    {
        if( mCounty == null )
            return;

        mCounty.setInfo(nCounty, nBingZhong);
    }

    public GameObject getEffectPos()
    {
        return mEffectPos;
    }

    public void setHalfRoleImage(UITexture mRoleImage, int nImageId, int nIdx, bool bRevert = false)
    {
        string strResPath = OldResourcesManger.GetInst().GetImageName(nImageId, true);


        Texture2D tex = null;
        Texture2D texMask = null;

        tex = (UnityEngine.Texture2D)ResourceManager.GetIns().LoadCacheRes(strResPath, ResUse.EmFight_Aura, ResType.EmTexture);


        // If the portrait fails to load, the texture keeps whatever material and image it already
        // had.
        if (tex != null)
        {
            Material material = null;

            // A reused material keeps its existing shader and _BlendTex, so bRevert and nIdx only
            // take effect the first time the texture gets a material.
            if (mRoleImage.material)
            {
                material = mRoleImage.material;
            }
            else
            {
                if (!bRevert)
                {
                    material = new Material(Shader.Find("Custom/Blended Texture SA"));
                }
                else//镜像
                {
                    material = new Material(Shader.Find("Custom/Blended Texture Revert SA"));
                }
                string sMaskTexturePath = "image/AuraRel/Part_" + nIdx + "_RoleClip";
                texMask = (UnityEngine.Texture2D)ResourceManager.GetIns().LoadCacheRes(sMaskTexturePath, ResUse.EmFight_Aura, ResType.EmTexture);
            }


            material.SetTexture("_MainTex", tex);
            if (texMask != null)
            {
                material.SetTexture("_BlendTex", texMask);
            }
            mRoleImage.material = material;
        }
    }
}
