/*
 * Fills a strip of the task map: boss icon slots, the lines joining them, and the monster-point
 * markers for each slot. SetBossInfo dresses one icon slot from a TaskLevelMonsterInfo and returns
 * it. SetLintMonsterCount opens or closes each marker of a slot and moves the shared goEffect onto
 * the marker matching the last cleared level. It also stores the slot's first level id in a
 * UIUserData on the matching line. SetLineState later reads that value back to pick Open or Close
 * art, so SetLintMonsterCount must run first; lines with no UIUserData are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Controls.NewUICode.UICoumon;

public class UITaskBottom : MonoBehaviour
{
    /// <summary>
    /// Indexed by nIdx in SetBossInfo; each slot is searched for children named "country",
    /// "head_h", "lock", "sp_lv", "sp_lan", "sp_zi" and "taskname".
    /// </summary>
    public GameObject[]  mBossIcons;
    public GameObject[]  mLines;
    /// <summary>
    /// One marker root per slot; each root has a child named after a marker count, and under that
    /// one child per marker.
    /// </summary>
    public GameObject[]  mMonsterPoint;
    List<GameObject>     mLevMonsterPointAll;

    /// <summary>
    /// One effect object shared by all slots; it is re-parented onto whichever marker matches the
    /// last cleared level.
    /// </summary>
    public GameObject    goEffect;

    void OnEnable()
    {
        mLevMonsterPointAll = new List<GameObject>();
    }

    /// <summary>
    /// Sets country and army, the head sprite from the icon's atlas, the lock, the anchor sprite
    /// and the level name, then returns the slot object carrying the team id.
    /// </summary>
    public GameObject SetBossInfo(int nIdx, TaskLevelMonsterInfo info)
    {
        GameObject go = UIHelper.GetChildByName( mBossIcons[ nIdx ], "country" );

        if (go != null)
        {
            UICardTypeInfo uiCardTypeInfo = go.GetComponent<UICardTypeInfo>();
            uiCardTypeInfo.setInfo(info.byCountry, info.byArmy);
        }

        ImageInfo icon = OldResourcesManger.GetInst().GetImage(info.nIconId);

        if ( icon != null )
        {
            GameObject    goChild = UIHelper.GetChildByName( mBossIcons[nIdx], "head_h" );

            if ( goChild != null )
            {
                UISprite    iconImg = goChild.GetComponent<UISprite>();

                string path = UIHelper.szHeadAtlasPath+ icon.mHeadAtlas;
                UIAtlas atlas = (UIAtlas)Resources.Load(path, typeof(UIAtlas));

                if (iconImg != null)
                {
                    iconImg.atlas = atlas;
                    iconImg.spriteName = icon.mImageName;
                }
            }
        }

        // The lock is only ever hidden here: when the slot's team id is at or below the current
        // team id, the lock is switched off, and otherwise it is left as it was.
        if (info.nTeamId <= TaskManager.GetInst().GetCurrentDoingTeamId(1))
        {
            GameObject goLock = UIHelper.GetChildByName( mBossIcons[nIdx], "lock" );

            if (goLock != null)
            {
                goLock.SetActive( false );
            }
        }

        // Only byAnchor values 3, 4 and 5 each switch on one sprite; any other value leaves all
        // three as they were.
        if (info.byAnchor == 3)
        {
            go = UIHelper.GetChildByName(mBossIcons[nIdx], "sp_lv");
            go.SetActive(true);
        }
        else if (info.byAnchor == 4)
        {
            go = UIHelper.GetChildByName(mBossIcons[nIdx], "sp_lan");
            go.SetActive(true);
        }
        else if (info.byAnchor == 5)
        {
            go = UIHelper.GetChildByName(mBossIcons[nIdx], "sp_zi");
            go.SetActive(true);
        }

        GameObject goName = UIHelper.GetChildByName(mBossIcons[nIdx], "taskname");

        UILabel uilb = goName.GetComponent<UILabel>();

        uilb.text = info.szLevelName;

        // The team id rides on the returned object, so a caller can read it from UIUserData.nData.
        UIUserData ud = mBossIcons[ nIdx ].AddComponent<UIUserData>();
        ud.nData    = info.nTeamId;
        
        return mBossIcons[ nIdx ];
    }

    /// <summary>
    /// A line opens when its stored id is at or below nLastLevIdx, otherwise it closes; Open and
    /// Close are always set to opposite states.
    /// </summary>
    public void SetLineState( int nLastLevIdx )
    {
        //与最后打破的那个关卡关联的线需要
        for( int i = 0; i < mLines.Length; i++ )
        {                
            // GetComponentInChildren also checks the line object itself, so it finds the
            // UIUserData that SetLintMonsterCount adds to mLines[nIdx].
            UIUserData ud = mLines[ i ].GetComponentInChildren<UIUserData>();

            if ( ud != null )
            {
                int nBossId = ud.nData;

                // For example, with nLastLevIdx 5, a line storing 5 shows Open and one storing 6
                // shows Close.
                if ( nLastLevIdx >= nBossId )
                {
                    GameObject goImage = UIHelper.GetChildByName( mLines[ i ], "Open" );

                    if ( goImage != null )
                    {
                        goImage.SetActive( true );
                    }

                    GameObject goImage2 = UIHelper.GetChildByName( mLines[ i ], "Close" );

                    if ( goImage2 != null )
                    {
                        goImage2.SetActive( false );
                    }
                }
                else
                {
                    GameObject goImage = UIHelper.GetChildByName( mLines[ i ], "Open" );

                    if ( goImage != null )
                    {
                        goImage.SetActive( false );
                    }

                    GameObject goImage2 = UIHelper.GetChildByName( mLines[ i ], "Close" );

                    if ( goImage2 != null )
                    {
                        goImage2.SetActive( true );
                    }
                }
            }
        }

    }

    /// <summary>
    /// list holds one level id per marker, in marker order; its Count picks which layout child is
    /// shown, so 3 entries select child "3" with markers "1" to "3".
    /// </summary>
    public void SetLintMonsterCount(int nIdx, ref List<int> list, int nLastLevIdx)
    {
        GameObject go = mMonsterPoint[nIdx];

        // 第一步，关掉所有的节点
        UIHelper.HideAllChild(go);

        // 第二步，找到对应的怪物数量
        String szKey = list.Count+"";
        GameObject goChild = UIHelper.GetChildByName(go, szKey);

        // 第三步，让怪物数量的父节点显示
        if (goChild != null)
        {
            goChild.SetActive(true);

            //遍历goChild所有子节点

            UIHelper.HideAllChild(goChild);

            for (int i = 1; i <= list.Count; i++)
            {
                szKey = i + "";
                GameObject goName = UIHelper.GetChildByName(goChild, szKey);

                if (goName != null)
                {
                    goName.SetActive(true);
                }

                // Example: list {4, 6, 9} with nLastLevIdx 6 opens markers 1 and 2, closes marker
                // 3, and places goEffect on "Open2".
                if (list[i-1] <= nLastLevIdx)
                {
                    // open图片显示
                    szKey = "Open" + i;
                    go = UIHelper.GetChildByName(goName, szKey);
                    if (go != null)
                    {
                        go.SetActive(true);
                        if (list[i - 1] == nLastLevIdx)
                        {
                            // The effect is switched off while it is moved and positioned, then
                            // switched on again at the new marker.
                            goEffect.SetActive(false);
                            // Taking the marker's parent and local position places the effect
                            // exactly over the Open image.
                            goEffect.transform.parent = go.transform.parent;
                            goEffect.transform.localPosition = go.transform.localPosition;
                            goEffect.SetActive(true);
                        }
                    }

                    //close图片隐藏
                    szKey = "Close" + i;
                    go = UIHelper.GetChildByName(goName, szKey);
                    if (go != null)
                    {
                        go.SetActive(false);
                    }
                }
                else
                {
                    // close图片显示
                    szKey = "Close" + i;
                    go = UIHelper.GetChildByName(goName, szKey);
                    if (go != null)
                    {
                        go.SetActive(true);
                    }

                    //open图片隐藏
                    szKey = "Open" + i;
                    go = UIHelper.GetChildByName(goName, szKey);
                    if (go != null)
                    {
                        go.SetActive(false);
                    }
                }
            }
        }

        // list[0] is read here, so the list must hold at least one entry; the id goes onto the
        // slot's line for SetLineState.
        go = mLines[nIdx];
        if (go != null)
        {
            UIUserData uiData = go.GetComponent<UIUserData>();
            if (uiData == null)
            {
                uiData = go.AddComponent<UIUserData>();
            }
            uiData.nData = list[0];
        }
    }
}
