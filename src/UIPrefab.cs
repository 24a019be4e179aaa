/*
 * On Awake, fixes prefab settings, records the existing children, then loads each prefab path in
 * mPrefabList from Resources and parents a new instance under this object. The order matters: zero
 * scales are replaced before they are applied, and the child list is cleared before the loaded
 * instances are appended. Existing children therefore come first in the list, so GetPrefab and
 * GetPrefabComponent look at them before any loaded instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIPrefab : MonoBehaviour
{
    // 子预制列表
    public List<PrefabInfo> mPrefabList = new List<PrefabInfo>();
    // 父物体所有预制列表
    private List<GameObject> mPrefabObjList = new List<GameObject>();


    private void Awake()
    {
        CheckPrefabInfo();

        CheckPrefab();

        LoadPrefabPath();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void CheckPrefabInfo()
    {
        foreach (var info in mPrefabList)
        {
            // A distance of zero means every axis is zero. A (0,0,0) scale becomes (1,1,1), but a
            // scale like (0,1,1) is kept.
            if (Vector3.Distance(Vector3.zero, info.mScale) == 0)
            {
                info.mScale = new Vector3(1, 1, 1);
            }
        }
    }

    // 检查子预制
    private void CheckPrefab()
    {
        mPrefabObjList.Clear();

        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            mPrefabObjList.Add(gameObject.transform.GetChild(i).gameObject);
        }
    }


    // 加载预制路径
    private void LoadPrefabPath()
    {
        foreach(var info in mPrefabList)
        {
            LoadPrefabPath(info);
        }
    }

    private void LoadPrefabPath(PrefabInfo mPrefab)
    {
        // An empty path skips the entry. The default "NewUIPrefab/" is not empty, so it is still
        // tried.
        if (mPrefab.sPath.Length == 0)
        {
            return;
        }

        GameObject appendObj = Resources.Load(mPrefab.sPath, typeof(GameObject)) as GameObject;

        // A missing resource is logged and skipped, and the remaining entries still load.
        if (appendObj == null)
        {
            UIDebug.LogUI("缺少预制: " + mPrefab.sPath);
            return;
        }
       
        Object obj = Instantiate(appendObj);

        GameObject gTemp = obj as GameObject;

        if (gTemp == null)
        {
            return;
        }
        // The parent is set before localPosition and localScale, so both are applied in this
        // object's space.
        gTemp.transform.parent = gameObject.transform;
        gTemp.transform.localPosition = mPrefab.mPos;
        gTemp.transform.localScale = mPrefab.mScale;
        gTemp.SetActive(true);

        mPrefabObjList.Add(gTemp);
    }


    /// <summary>
    /// 获得第一个预制体
    /// </summary>
    /// <returns></returns>
    public GameObject GetPrefab()
    {
        if (mPrefabObjList.Count <= 0)
        {
            return null;
        }

        return mPrefabObjList[0];
    }

    /// <summary>
    /// 获得全部预制体对象
    /// </summary>
    public List<GameObject> GetPrefabs()
    {
        // Returns the internal list itself, so a caller's changes affect later lookups.
        return mPrefabObjList;
    }



    /// <summary>
    /// 获得第一个预制体的组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetPrefabComponent<T>() where T : Component
    {
        // Returns the first match in list order, with existing children checked before loaded
        // instances. Returns null if none has the component.
        foreach(var prefabObj in mPrefabObjList)
        {
            T tC = prefabObj.GetComponent<T>();

            if(tC == null)
            {
                continue;
            }

            return tC;
        }

        return null;
    }



    /// <summary>
    /// 获得全部组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public List<T> GetPrefabComponents<T>() where T : Component
    {
        List<T> nPos = new List<T>();

        foreach (var prefabObj in mPrefabObjList)
        {
            // GetComponents returns an empty array when there is no match, so those objects add
            // nothing.
            T[] tC = prefabObj.GetComponents<T>();

            if (tC == null || tC.Length == 0)
            {
                continue;
            }

            nPos.AddRange(tC);
        }

        return nPos;
    }
}

/// <summary>
/// Serializable so each entry can be edited in the inspector. mScale and mPos are local to the
/// parent.
/// </summary>
[Serializable]
public class PrefabInfo
{
    // 相对于父物体的坐标
    public Vector3 mPos = Vector3.zero;
    public Vector3 mScale = new Vector3(1, 1, 1);
    public string sPath = "NewUIPrefab/";
}
