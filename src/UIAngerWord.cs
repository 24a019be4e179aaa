/*
 * Holds editor-filled lists of word objects and their parents, with getters that return null for
 * out-of-range indexes; showWordParent activates this object and shows only the chosen parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAngerWord : MonoBehaviour
{
    public List<GameObject> mWordParentList = new List<GameObject>();
    public List<GameObject> mWordList = new List<GameObject>();
    void Start()
    {

    }

    void Update()
    {

    }

    public GameObject getWord(int index)
    {
        if (index < 0 || index >= mWordList.Count)
        {
            return null;
        }
        return mWordList[index];
    }

    public GameObject getWordParent(int index)
    {
        if (index < 0 || index >= mWordParentList.Count)
        {
            return null;
        }
        return mWordParentList[index];
    }
    public void hideAllWordParent()
    {
        foreach (var item in mWordParentList)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Every parent is hidden first, so an invalid index leaves all of them hidden while this
    /// object stays active.
    /// </summary>
    public void showWordParent(int index)
    {
        this.gameObject.SetActive(true);
        hideAllWordParent();
        GameObject parent = getWordParent(index);
        if (parent != null)
        {
            parent.SetActive(true);
        }
    }
}
