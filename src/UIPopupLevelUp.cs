/*
 * A level-up popup that shows old and new values in labels and slides between StartPos and EndPos.
 * It uses real-time delta from IgnoreTimeScale, so it moves whatever the game's time scale is.
 * LevelUp fills the labels, snaps the popup to StartPos, starts the slide toward EndPos and spawns
 * the level-up effect. The confirm button, hooked in Awake, slides it back, destroys the effect
 * and raises the static EvnStopLevelUpEffect. Labels are found by name on first use.
 */
using System;
using UnityEngine;

public class UIPopupLevelUp : IgnoreTimeScale
{
    public delegate void Delegate_StopLevelUpEffect();

    /// <summary>
    /// Static, so its subscribers are shared by every instance; it is raised after the popup starts
    /// closing and its effect is removed.
    /// </summary>
    public static event Delegate_StopLevelUpEffect EvnStopLevelUpEffect;

    public UILabel lableLevelOld;
    public UILabel labelLevelNew;
    public UILabel labelApOld;
    public UILabel labelApNew;
    public UILabel labelHpOld;
    public UILabel labelHpNew;
    public UILabel labelGameGold;
    public UILabel labelMoney;

    private UILabel labelOld_Ap;
    private UILabel labelNew_Ap;
    private UILabel labelOldLeaderShip;
    private UILabel labelNewLeaderShip;
    private UILabel labelOld_Level;
    private UILabel labelNew_Level;
    private UILabel labelSilver;
    private UILabel labelRMB;

    private UILabel labelBaseAttack_min;
    private UILabel labelBaseAttack_max;
    private UILabel labelBaseDefend_min;
    private UILabel labelBaseDefend_max;

    /// <summary>
    /// mStart is true while a slide is in progress, mShow picks EndPos or StartPos as the target,
    /// and mInit makes the label search run only once.
    /// </summary>
    private bool mStart = false;
    private bool mShow = false;
    private bool mInit = false;

    public Vector3 StartPos = Vector3.zero;
    public Vector3 EndPos = Vector3.zero;



    /// <summary>
    /// Each string must equal a child label's name exactly for InitCtrl to bind it.
    /// </summary>
    string labelName_BaseAttack_min = "Label_PopupLevelUp_BaseAttack_Old";
    string labelName_BaseAttack_max = "Label_PopupLevelUp_BaseAttack_New";
    string labelName_BaseDefend_min = "Label_PopupLevelUp_BaseDefend_Old";
    string labelName_BaseDefend_max = "Label_PopupLevelUp_BaseDefend_New";

    string labelName_Old_Ap = "Label_PopupLevelUp_Hp_Old";
    string labelName_New_Ap = "Label_PopupLevelUp_Hp_New";

    string labelName_Old_LeaderShip = "Label_PopupLevelUp_Ap_Old";
    string labelName_New_LeaderShip = "Label_PopupLevelUp_Ap_New";

    string labelName_OldLevel = "Label_PopupLevelUp_Level_Old";
    string labelName_NewLevel = "Label_PopupLevelUp_Level_New";

    string labelName_Silver = "";
    string labelName_RMB = "Label_PopupLevelUp_Money";

    void Awake()
    {
        PushButtonEvent.EvnBC_PopupLevelUp_Confirm += new PushButtonEvent.Delegate_ButtonClicked_PopupLevelUp_Confirm(OnConfirmButtonClicked);
    }

    /// <summary>
    /// Binds labels on first call only, so labels added later are never found. An unmatched name
    /// leaves its field null: the SetBase methods tolerate that, but LevelUp writes its labels
    /// without checks.
    /// </summary>
    void InitCtrl()
    {
        if (!mInit)
        {
            UILabel[] listLabel = GetComponentsInChildren<UILabel>();
            foreach (UILabel label in listLabel)
            {
                if (label != null)
                {
                    if (label.name.CompareTo(labelName_BaseAttack_min) == 0)
                    {
                        labelBaseAttack_min = label;
                    }
                    if (label.name.CompareTo(labelName_BaseAttack_max) == 0)
                    {
                        labelBaseAttack_max = label;
                    }
                    if (label.name.CompareTo(labelName_BaseDefend_min) == 0)
                    {
                        labelBaseDefend_min = label;
                    }
                    if (label.name.CompareTo(labelName_BaseDefend_max) == 0)
                    {
                        labelBaseDefend_max = label;
                    }


                    if (label.name.CompareTo(labelName_Old_Ap) == 0)
                    {
                        labelOld_Ap = label;
                    }
                    if (label.name.CompareTo(labelName_New_Ap) == 0)
                    {
                        labelNew_Ap = label;
                    }
                    if (label.name.CompareTo(labelName_Old_LeaderShip) == 0)
                    {
                        labelOldLeaderShip = label;
                    }
                    if (label.name.CompareTo(labelName_New_LeaderShip) == 0)
                    {
                        labelNewLeaderShip = label;
                    }
                    if (label.name.CompareTo(labelName_OldLevel) == 0)
                    {
                        labelOld_Level = label;
                    }
                    if (label.name.CompareTo(labelName_NewLevel) == 0)
                    {
                        labelNew_Level = label;
                    }

                    if (label.name.CompareTo(labelName_Silver) == 0)
                    {
                        labelSilver = label;
                    }
                    if (label.name.CompareTo(labelName_RMB) == 0)
                    {
                        labelRMB = label;
                    }
                }
            }

            mInit = true;
        }
    }

    /// <summary>
    /// Starts the slide back to StartPos, removes the effect and then notifies listeners, so they
    /// run with the close already under way.
    /// </summary>
    void OnConfirmButtonClicked()
    {
        SetVisible(false);

        DelEffect();

        if (EvnStopLevelUpEffect != null)
        {
            EvnStopLevelUpEffect();
        }
    }

    /// <summary>
    /// Resolves labels first, so it can be called before LevelUp, and writes only to labels that
    /// were found.
    /// </summary>
    public void SetBaseAttack(int minOld, int maxOld, int minNew, int maxNew)
    {
        InitCtrl();

        if (labelBaseAttack_min != null)
        {
            labelBaseAttack_min.text = Convert.ToString(minOld);
        }
        if (labelBaseAttack_max != null)
        {
            labelBaseAttack_max.text = Convert.ToString(minNew);
        }
    }
    public void SetBaseDefend(int minOld, int maxOld, int minNew, int maxNew)
    {
        InitCtrl();

        if (labelBaseDefend_min != null)
        {
            labelBaseDefend_min.text = Convert.ToString(minOld);
        }
        if (labelBaseDefend_max != null)
        {
            labelBaseDefend_max.text = Convert.ToString(minNew);
        }
    }

    /// <summary>
    /// The level, leadership and Ap labels must all have been found, since they are written without
    /// null checks.
    /// </summary>
    public void LevelUp(CardGame.Enums.LevelupResult levelUp)
    {
        InitCtrl();

        labelOld_Level.text = Convert.ToString(levelUp.oldLevel);
        labelNew_Level.text = Convert.ToString(levelUp.newLevel);

        labelOldLeaderShip.text = Convert.ToString(levelUp.oldMaxLeadership);
        labelNewLeaderShip.text = Convert.ToString(levelUp.newMaxLeadership);

        labelOld_Ap.text = Convert.ToString(levelUp.oldMaxAP);
        labelNew_Ap.text = Convert.ToString(levelUp.curAP);

        transform.localPosition = StartPos;
        // Uses up the real time that passed while the popup was hidden, so the first spring step
        // in Update starts from a small delta instead of jumping.
        this.UpdateRealTimeDelta();
        SetVisible(true);

        AddEffect();
    }

    public void AddEffect()
    {
        // Loads the prefab from Resources on every call and places it under the object named
        // PanelEffect at its local origin. It is renamed so that DelEffect can find it by name.
        GameObject effectPerb = Resources.Load("TX_SC_LevelUp_V02_2") as GameObject;
        GameObject effect = (GameObject)Instantiate(effectPerb, this.transform.localPosition, this.transform.localRotation);
        effect.transform.parent = GameObject.Find("PanelEffect").transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.name = "TX_LevelUp";


    }

    public void DelEffect()
    {
        // GameObject.Find returns one active object with the name, so each call removes at most
        // one effect instance.
        GameObject effect = GameObject.Find("TX_LevelUp");
        Destroy(effect);
    }

    // Update is called once per frame
    void Update()
    {
        if (mStart)
        {
            Vector3 endPos = EndPos;
            if (!mShow)
            {
                endPos = StartPos;
            }

            // Spring strength 20 moves the popup part of the way to the target each frame. The
            // slide ends when Unity's approximate Vector3 equality counts the position as reaching
            // the target.
            transform.localPosition = NGUIMath.SpringLerp(this.transform.localPosition, endPos, 20, UpdateRealTimeDelta());

            if (transform.localPosition == endPos)
            {
                mStart = false;
            }
        }

    }

    /// <summary>
    /// Only sets the flags; Update does the movement, so calling this again mid-slide just changes
    /// the target.
    /// </summary>
    public void SetVisible(bool bVisible)
    {
        mShow = bVisible;
        mStart = true;
    }
}
