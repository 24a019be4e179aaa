/*
 * Queue-stats popup that holds six label references and the child names they go with. Start
 * returns at once, and ChildButtonClicked has cases for codes 100, 1 and 2 without acting on any
 * of them. So nothing in this class finds the labels or writes to them.
 */
using System;
using UnityEngine;

public class UIPopupCombineDlg : UIPopupBase
{
    UILabel mLabelCamp;
    UILabel mLabelStrengthLevel;
    UILabel mLabelQueueAttack;
    UILabel mLabelQueueDefend;
    UILabel mLabelHerosAttack;
    UILabel mLabelHerosDefend;

    String mLabelNameCamp = "LabelQueueCamp";
    String mLabelNameStrengthLevel = "LabelQueueStrengthLevel";
    String mLabelNameQueueAttack = "LabelQueueAttack";
    String mLabelNameQueueDefend = "LabelQueueDefend";
    String mLabelNameHerosAttack = "LabelQueueHerosAttack";
    String mLabelNameHerosDefend = "LabelQueueHerosDefend";

    // Use this for initialization
    void Start()
    {
        return;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void ChildButtonClicked(int index)
    {
        switch (index)
        {
            case 100:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
}
