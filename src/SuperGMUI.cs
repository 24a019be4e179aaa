/*
 * Drives the GM panel: a search box whose matches are written into a command box, and a command
 * box whose text is parsed and sent to the server. ClickGMSubmit splits the command on spaces,
 * checks its arguments and fills a GmCommandInfo whose int parameter 0 is a numeric command code.
 * It then sends that through SanGuoClient. Enter submits whichever box has focus and Tab moves
 * focus between them. Extra buttons skip a fight, go to the home page or toggle the newcomer lock.
 * A checkbox, saved in PlayerPrefs, decides whether each action broadcasts UIMsg_OperationGM.
 */
using UnityEngine;
using System.Collections;
using CardGame.Enums;
using SanGuo.Common;
using System.Collections.Generic;
using Assets.Script.Item;

/// <summary>
/// The public fields are expected to be assigned in the inspector; Start and Update use them
/// without null checks.
/// </summary>
public class SuperGMUI : MonoBehaviour
{
    public GameObject btnGMSubmit;
    public UILabel labGM;
    public UIInput scrInputGM;
    
    public GameObject btnSearch;
    public UILabel labSearch;
    public UIInput scrInputSearch;

    public GameObject objWarn;
    
    public GameObject btnSkipFight;
    public GameObject btnToHomePage;
    public GameObject btnOperationLock;

    public UICheckbox scrCheck;

    /// <summary>
    /// PlayerPrefs key for the checkbox; 1 means checked, and a missing key reads as 0, so the
    /// default is unchecked.
    /// </summary>
    string SAVE_CHECK = "GM_CHECK_STATE";
    /// <summary>
    /// Restores the checkbox and its label style before wiring handlers. It then builds the
    /// manager's search lists, which must exist before any name search.
    /// </summary>
    void Start()
    {
        //检查玩家之前的取值
        isCloseAfter = PlayerPrefs.GetInt(SAVE_CHECK) == 1 ? true : false;
        // The label's colour tween runs only while the box is unchecked; alpha is reset to 1 so a
        // stopped tween does not leave the label faded.
        scrCheck.transform.FindChild("Label").GetComponent<TweenColor>().enabled=!isCloseAfter;
        scrCheck.transform.FindChild("Label").GetComponent<UILabel>().alpha=1;
        scrCheck.isChecked = isCloseAfter;

        UIEventListener.Get(btnGMSubmit).onClick += ClickGMSubmit;
        UIEventListener.Get(btnSearch).onClick += ClickSearch;

        UIEventListener.Get(btnSkipFight).onClick += ClickSkipFight;
        UIEventListener.Get(btnToHomePage).onClick += ClickToHomePage;
        UIEventListener.Get(btnOperationLock).onClick += ClickOperationLock;
        UIEventListener.Get(scrCheck.gameObject).onClick += ClickCloseGM;
        SuperGMManager.Instance.InitList();
    }
    /// <summary>
    /// Runs on every enable: the search box takes focus, the length warning hides, and both text
    /// labels are cleared.
    /// </summary>
    void OnEnable()
    {
        scrInputSearch.selected = true;
        objWarn.SetActive(false);

        StartCoroutine(WaitForClearLab());

    }
    void Update()
    {
        // Enter acts on the focused box only; with neither focused it does nothing.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (scrInputGM.selected)
            {
                ClickGMSubmit(null);
            }
            else if (scrInputSearch.selected)
            {
                ClickSearch(null);
            }
        }
        // Tab alternates the two boxes and picks the command box when neither is focused.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (scrInputGM.selected)
            {
                scrInputSearch.selected = true;
            }
            else if (scrInputSearch.selected)
            {
                scrInputGM.selected = true;
            }
            else
            {
                scrInputGM.selected = true;
            }
        }
        // Re-tinted every frame so the green highlight follows focus changes from clicks as well
        // as Tab.
        scrInputGM.transform.FindChild("Background").GetComponent<UISlicedSprite>().color = scrInputGM.selected ? Color.green : Color.white;
        scrInputSearch.transform.FindChild("Background").GetComponent<UISlicedSprite>().color = scrInputSearch.selected ? Color.green : Color.white;
    }
    #region 界面控制
    /// <summary>
    /// Parses "command arg arg…" and sends a GM request. Empty text only refocuses the box. Unknown
    /// commands, wrong argument counts, out-of-range values or a missing user name return without
    /// sending. A non-numeric argument makes Convert.ToInt32 throw FormatException, so no request
    /// is sent either.
    /// </summary>
    public void ClickGMSubmit(GameObject obj)
    {
        if (labGM.text == string.Empty)
        {
            StartCoroutine(WaitForSelected(scrInputGM)); return;
        }

        // Runs before any validation, so with the checkbox set the close event fires even when the
        // command is then rejected.
        ClickGlobal(null);
        string strInput = SuperGMManager.Instance.FormatInput(labGM.text);
        // Splitting on single spaces means two spaces produce an empty token, which fails
        // Convert.ToInt32 where a number is expected.
        var arrSplit = strInput.Split(new char[1] { ' ' });

        string name = SanGuoLogin.UserName;
        if (name == null || name.Length <= 0) return;

        GmCommandInfo info = new GmCommandInfo();
        info.SetUserName(SanGuoLogin.UserName);

        // Matches the "card <id> 1 1" form that SearchByName returns.
        if (arrSplit[0] == GMType.card.ToString())
        {
            if (arrSplit.Length < 2) return;
            int iID = System.Convert.ToInt32(arrSplit[1]);
            if (iID < 1) return;
            //cardNum cardId [命格] [领号] [领悟等级]
            //cardNum 卡牌等级 cardId length
            info.SetIntParam(0, 0);
            // Code 0 with up to three optional values defaulting to 0: "card 1001 2" gives int
            // params 0, 1001, 2, 0, 0.
            info.SetIntParam(1, iID);

            if (arrSplit.Length > 2)
            {
                iID = System.Convert.ToInt32(arrSplit[2]);
                info.SetIntParam(2, iID);
            }
            else
            {
                info.SetIntParam(2, 0);
            }
            if (arrSplit.Length > 3)
            {
                iID = System.Convert.ToInt32(arrSplit[3]);
                info.SetIntParam(3, iID);
            }
            else
            {
                info.SetIntParam(3, 0);
            }
            if (arrSplit.Length > 4)
            {
                iID = System.Convert.ToInt32(arrSplit[4]);
                info.SetIntParam(4, iID);
            }
            else
            {
                info.SetIntParam(4, 0);
            }
        }
        else if (arrSplit[0] == GMType.pos.ToString())
        {
            if (arrSplit.Length < 3) return;
            int i = System.Convert.ToInt32(arrSplit[1]);
            int j = System.Convert.ToInt32(arrSplit[2]);
            // Both commands need the first value in 1..6 and the second at least 1, so "pos 7 1"
            // or "sk 1 0" is dropped.
            if (i < 1 || i > 6 || j < 1) return;
            //pos [i] [j]
            //pos 强化位置 卡牌位置 length
            info.SetIntParam(0, 1);
            info.SetIntParam(1, i);
            info.SetIntParam(2, j);
        }
        else if (arrSplit[0] == GMType.sk.ToString())
        {
            if (arrSplit.Length < 3) return;
            int i = System.Convert.ToInt32(arrSplit[1]);
            int j = System.Convert.ToInt32(arrSplit[2]);
            if (i < 1 || i > 6 || j < 1) return;
            //sk [i] [j]
            //sk 技能等级 卡牌位置 length
            info.SetIntParam(0, 2);
            info.SetIntParam(1, i);
            info.SetIntParam(2, j);
        }
        else if (arrSplit[0] == GMType.ft.ToString())
        {
            if (arrSplit.Length < 2) return;
            // Only the first word after the command is sent, because the text was split on spaces:
            // "ft hello world" sends "hello".
            string strText = arrSplit[1];
            if (strText.Length <= 0) return;
            //ft [text]
            //ft 飘字
            info.SetIntParam(0, 3);
            info.SetStingParam(0, strText);
        }
        else if (arrSplit[0] == GMType.money.ToString())
        {
            if (arrSplit.Length < 2) return;
            int i = System.Convert.ToInt32(arrSplit[1]);
            // Only zero is rejected here; negative amounts pass through to the request.
            if (i == 0) return;
            //money [i]
            //money 银币数量
            info.SetIntParam(0, 4);
            info.SetIntParam(1, i);
        }
        else if (arrSplit[0] == GMType.exp.ToString())
        {
            if (arrSplit.Length < 2) return;
            int i = System.Convert.ToInt32(arrSplit[1]);
            if (i == 0) return;
            //exp [i]
            //exp 经验值数量
            info.SetIntParam(0, 9);
            info.SetIntParam(1, i);
        }
        else if (arrSplit[0] == GMType.daytime.ToString())
        {
            if (arrSplit.Length < 2) return;
            int i = System.Convert.ToInt32(arrSplit[1]);
            if (i == 0) return;
            //daytime [i]
            //daytime 修改天数
            info.SetIntParam(0, 5);
            info.SetIntParam(1, i);
        }
        else if (arrSplit[0] == GMType.item.ToString())
        {
            // Two tokens mean a count of 1, three tokens use the given count; any other token
            // count leaves id at 0 and the command is dropped.
            int id = 0;
            int n = 0;
            if (arrSplit.Length == 2)
            {
                id = System.Convert.ToInt32(arrSplit[1]); n = 1;
            }
            else if (arrSplit.Length == 3)
            {
                id = System.Convert.ToInt32(arrSplit[1]);
                n = System.Convert.ToInt32(arrSplit[2]);
            }
            if (id == 0) return;
            //item [num] [n]
            //item 道具编号 数量
            info.SetIntParam(0, 6);
            info.SetIntParam(1, id);
            info.SetIntParam(2, n);
        }
        else if (arrSplit[0] == GMType.task.ToString())
        {
            int id = 0;
            // Extra tokens after the id are ignored; a missing id stays 0 and returns.
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            //task [num]
            //task  通关副本
            info.SetIntParam(0, 7);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.jg.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            //jg [num]
            //jg 军功数量
            info.SetIntParam(0, 10);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.mail.ToString())
        {
            // Needs exactly the five listed arguments or more; the three numbers become int params
            // 1–3 and the two words string params 0–1.
            if (arrSplit.Length < 6) return;
            //mail [n] [type] [type2] [str] [str]
            info.SetIntParam(0, 13);
            info.SetIntParam(1, System.Convert.ToInt32(arrSplit[1]));
            info.SetIntParam(2, System.Convert.ToInt32(arrSplit[2]));
            info.SetIntParam(3, System.Convert.ToInt32(arrSplit[3]));
            info.SetStingParam(0, arrSplit[4]);
            info.SetStingParam(1, arrSplit[5]);
        }
        else if (arrSplit[0] == GMType.soul.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            info.SetIntParam(0, 15);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.fpt.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            info.SetIntParam(0, 11);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.role.ToString())
        {
            // Same token rules as item: a count of 1 when omitted, and dropped for any other token
            // count.
            int id = 0, n = 0;
            if (arrSplit.Length == 2)
            {
                id = System.Convert.ToInt32(arrSplit[1]);
                n = 1;
            }
            else if (arrSplit.Length == 3)
            {
                id = System.Convert.ToInt32(arrSplit[1]);
                n = System.Convert.ToInt32(arrSplit[2]);
            }
            if (id == 0) return;
            info.SetIntParam(0, 12);
            info.SetIntParam(1, id);
            info.SetIntParam(2, n);
        }
        else if (arrSplit[0] == GMType.school.ToString())
        {
            int id = 0, n = 0;
            if (arrSplit.Length == 2)
            {
                id = System.Convert.ToInt32(arrSplit[1]);
                n = 1;
            }
            else if (arrSplit.Length == 3)
            {
                id = System.Convert.ToInt32(arrSplit[1]);
                n = System.Convert.ToInt32(arrSplit[2]);
            }
            if (id == 0) return;
            info.SetIntParam(0, 14);
            info.SetIntParam(1, id);
            info.SetIntParam(2, n);
        }
        else if (arrSplit[0] == GMType.cqy.ToString())
        {
            // Takes no arguments; any extra tokens are ignored.
            info.SetIntParam(0, 16);
        }
        else if (arrSplit[0] == GMType.tfd.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            info.SetIntParam(0, 17);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.gp.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            info.SetIntParam(0, 18);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.gold.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            info.SetIntParam(0, 19);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.wxd.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            info.SetIntParam(0, 20);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.ywd.ToString())
        {
            int id = 0;
            if (arrSplit.Length >= 2)
                id = System.Convert.ToInt32(arrSplit[1]);
            if (id == 0) return;
            info.SetIntParam(0, 23);
            info.SetIntParam(1, id);
        }
        else if (arrSplit[0] == GMType.table.ToString())
        {
            // Like ft, only one word of text reaches the server.
            if (arrSplit.Length < 2) return;
            string strText = arrSplit[1];
            if (strText.Length <= 0) return;
            info.SetIntParam(0, 21);
            info.SetStingParam(0, strText);
        }
        else if (arrSplit[0] == GMType.broadcast.ToString())
        {
            if (arrSplit.Length < 2) return;
            string strText = arrSplit[1];
            if (strText.Length <= 0) return;
            info.SetIntParam(0, 22);
            info.SetStingParam(0, strText);
        }
        else
        {
            // Unrecognised first words send nothing.
            return;
        }
        // The command object is flattened into a byte-keyed dictionary and sent under
        // GmCommandInfo.Code.
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        info.ToDictionary(ref dict);
        bool bRes = SanGuoClient.GetActiveInst().Request(GmCommandInfo.Code, dict,
            true, 0, false, false);
    }
    /// <summary>
    /// Requires at least two characters of search text; shorter input shows the warning and
    /// refocuses the search box.
    /// </summary>
    void ClickSearch(GameObject obj)
    {
        UIDebug.Log("搜索字符数：" + labSearch.text.Length, UIDebugLogType.Debug);
        if (labSearch.text.Length < 2)
        {
            StartCoroutine(WaitForSelected(scrInputSearch));
            objWarn.SetActive(true); return;
        }
        objWarn.SetActive(false);
        // Both the shortcut match and the name match come back as a full command line, so the
        // command box can be submitted directly; strGm receives the matched name.
        labGM.text = SuperGMManager.Instance.SearchByName(SuperGMManager.Instance.FormatInput(labSearch.text), ref strGm);
        StartCoroutine(WaitForSelected(scrInputGM));
    }
    /// <summary>
    /// Last name set by SearchByName; WaitForSelected copies it into the search label, so a miss
    /// clears the search text.
    /// </summary>
    string strGm = string.Empty;
    /// <summary>
    /// After 0.1 s it focuses the given box and copies strGm into the search label. Every caller,
    /// including the empty-submit and short-search paths, therefore also resets the search text to
    /// the last matched name.
    /// </summary>
    IEnumerator WaitForSelected(UIInput input)
    {
        yield return new WaitForSeconds(0.1f);

        UIDebug.Log("当前焦点：" + input.transform.parent.name, UIDebugLogType.Debug);
        input.selected = true;
        labSearch.text = strGm;
    }
    private void ClickSkipFight(GameObject obj)
    {
        ClickGlobal(null);
        // Time scale is restored to 1 before skipping, so a slowed or paused fight resumes at
        // normal speed.
        Time.timeScale = 1;
        FightSimulator.GetInstance().OnSkip();
    }
    void ClickToHomePage(GameObject obj)
    {
        ClickGlobal(null);
        Time.timeScale = 1;
        UIManager.GetIns().ShowUI(GameUIType.HomePage, null);
    }

    void ClickOperationLock(GameObject obj)
    {
        ClickGlobal(null);
        // The lock flag is flipped first and RecoverLock receives the negated new value, so
        // turning the lock on passes false.
        NewhandLeadManager.GetInstance().isInstallLock = !NewhandLeadManager.GetInstance().isInstallLock;
        NewhandLeadManager.GetInstance().RecoverLock(!NewhandLeadManager.GetInstance().isInstallLock, true);
        ClickNewUser();
    }

    /// <summary>
    /// 跳过新手操作
    /// </summary>
    void ClickNewUser()
    {
        NewhandLeadManager.GetInstance().isInstallLead = false;
        NewhandLeadManager.GetInstance().FindBtnFromHero(false, false);
        NewhandLeadManager.GetInstance().StopNewhandLead();
        // The panel is found by its instantiated name, so only a clone spawned from that prefab is
        // destroyed; if none exists nothing happens.
        GameObject go = GameObject.Find("CgPanel(Clone)");

        if(go!=null)
            Destroy(go);
    }
    bool isCloseAfter; //是否执行后关闭GM
    /// <summary>
    /// Reads the checkbox after the click and saves it at once, so the choice survives restarts and
    /// is restored in Start.
    /// </summary>
    void ClickCloseGM(GameObject obj)
    {
        //更新玩家点击标记
        isCloseAfter = scrCheck.isChecked;
        //保存信息到本地
        PlayerPrefs.SetInt(SAVE_CHECK, isCloseAfter ? 1 : 0);
        //控制打钩的样式
        scrCheck.transform.FindChild("Label").GetComponent<TweenColor>().enabled = !isCloseAfter;
        scrCheck.transform.FindChild("Label").GetComponent<UILabel>().alpha = 1;
    }

    /// <summary>
    /// Every action handler calls this first; nothing is broadcast while the checkbox is off.
    /// </summary>
    void ClickGlobal(GameObject obj)
    {
        if(isCloseAfter)
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_OperationGM, null);
    }
    /// <summary>
    /// Clears both labels now and again after 0.1 s, so text written between the two moments is
    /// also removed.
    /// </summary>
    IEnumerator WaitForClearLab()
    {
        labGM.text = string.Empty;
        labSearch.text = string.Empty;
        yield return new WaitForSeconds(0.1f);
        labGM.text = string.Empty;
        labSearch.text = string.Empty;
    }
    #endregion
}
