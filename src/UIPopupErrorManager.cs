/*
 * Drives popup dialogs along two paths. The first is a first-in, first-out queue of message
 * dialogs held in six index-aligned lists, where only the entry at position 0 is on screen. The
 * second is a set of pinned detail panels, created on first request under a shared container and
 * reused after that. ShowClientError and ShowTipError resolve text and feed DialogAddQueue, which
 * shows a dialog only when the queue was empty; each close runs OnDialogClose, which raises the
 * select event and then advances the queue. OpenAwardDetail routes an award to the matching pinned
 * panel, and CloseTopDialog hides everything and empties the queue.
 */
using Assets.Script.Common;
using Assets.Script.Item;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Item.Model;
public class UIPopupErrorManager : MonoBehaviour
{
    //正常弹出面板
    public GameObject backgroundObj; //背景
    /// <summary>
    /// Container for pinned dialogs, made lazily by ShowTopDialog and kept for later calls;
    /// GetTopDialogObject parents new panels under it, so it must exist first.
    /// </summary>
    GameObject mTopObject;

    Hashtable mHtblErrorCode = new Hashtable();

    //存放所有弹框的列表，对应各类型
    public List<GameObject> mDialogList = new List<GameObject>();

    //队列
    List<String> contentList = new List<String>();  //存放文字内容队列
    /// <summary>
    /// The six queue lists are parallel: entry i of each belongs to the same dialog, so every add
    /// and remove must touch all of them together.
    /// </summary>
    List<DialogType> typeList = new List<DialogType>(); //存放弹框种类队列
    /// <summary>
    /// Holds the number returned to the caller, which is the queue length minus one at the time of
    /// adding, so the same number can come back once earlier entries have been removed.
    /// </summary>
    List<int> indexList = new List<int>();              //存放序号队列
    List<String[]> btnTextList = new List<String[]>();   //存放按钮显示文本队列
    List<object> objectList = new List<object>();   //存放参数传递队列
    List<String> titelStrList = new List<String>();   //存放标题队列

    /// <summary>
    /// Subscribers receive the index DialogAddQueue returned for the closed dialog and the choice
    /// it closed with, so they can match a close to their own request.
    /// </summary>
    public delegate void Delegate_OnDialogSelect(int index, SelectType selectType);
    //添加触发事件
    protected event Delegate_OnDialogSelect Evn_OnDialogSelect;

    /// <summary>
    /// Keyed by the DialogType value; entries are only added and never removed, so each pinned type
    /// is instantiated at most once.
    /// </summary>
    Dictionary<int, GameObject> mTopDialogList = new Dictionary<int, GameObject>();

    private static UIPopupErrorManager instance = null;
    /// <summary>
    /// Returns the instance recorded by Start, or null if Start has not run yet, for example when
    /// called from another object's Awake.
    /// </summary>
    public static UIPopupErrorManager GetInst()
    {
        if (instance != null)
        {
            return instance;
        }
        return null;
    }

    // Use this for initialization
    void Start()
    {
        // Set here rather than in Awake, so GetInst stays null until this component has started.
        instance = this;
        backgroundObj.SetActive(false);
    }

    public Hashtable MHtblErrorCode
    {
        get { return mHtblErrorCode; }
        set { mHtblErrorCode = value; }
    }

    void Awake()
    {
        // Every template in mDialogList must carry a UIDialogBase component, otherwise the onClose
        // assignment throws; wiring it here routes closes of the reused templates back into the
        // queue.
        foreach (GameObject dialog in mDialogList)
        {
            UIDialogBase scrpit = dialog.GetComponent<UIDialogBase>();
            scrpit.onClose = OnDialogClose;
        }
    }
    //#1 获取客户端错误代码
    public int ShowClientError(ErrCodeEnum ErrorCode, DialogType dialogType = DialogType.Error, ErrCodeEnum[] btnText = null, ErrCodeEnum titelCode = ErrCodeEnum.NULL, object objectParam =null)
    {
        return ShowClientError((int)ErrorCode, dialogType, btnText, titelCode, objectParam);
    }

    public int ShowClientError(int ErrorCode,DialogType dialogType = DialogType.Error, ErrCodeEnum[] btnText = null, ErrCodeEnum titelCode = ErrCodeEnum.NULL, object objectParam = null)
    {
        // The text, the title and each button label are looked up by code through
        // UIHelper.GetString. A title code of NULL gives an empty title without a lookup. A null
        // button array stays null, and DialogAddQueue then substitutes an empty one.
        String content = UIHelper.GetString((int)ErrorCode);
        String titelStr = titelCode == ErrCodeEnum.NULL ? string.Empty : UIHelper.GetString((int)titelCode);
        String[] btns = null;
        if (btnText != null)
        {
            btns = new String[btnText.Length];
            for(int i=0;i<btnText.Length;i++)
            {
                btns[i] = UIHelper.GetString((int)btnText[i]);
            }
        }
        return DialogAddQueue(content, dialogType, btns, titelStr, objectParam);
    }

    public int ShowClientError(string ErrorCode, DialogType dialogType = DialogType.Error, string[] btnText = null, string titelStr ="", object objectParam =null, byte isRID = 0)
    {
        // The string is queued as given, with no lookup.
        return DialogAddQueue(ErrorCode, dialogType, btnText, titelStr, objectParam);
    }
    public int ShowTipError(string ErrorCode = "")
    {
        // Queues an Error-type dialog, which ShowZeroDialog displays as a moving copy without
        // buttons or title.
        return DialogAddQueue(ErrorCode, DialogType.Error, null, string.Empty, null);
    }


    ///////////////////
    //对话框显示消息队列
    //队列为空显示消息，队列不为空加入消息
    //////////////////
    //注册事件
    public void RegisterOnDialogSelect(Delegate_OnDialogSelect onSelect)
    {
        // Handlers stay attached across dialogs and fire on every close until removed.
        this.Evn_OnDialogSelect += onSelect;
    }

    //取消对某函数的事件注册
    public void RemoveOnDialogSelect(Delegate_OnDialogSelect onSelect)
    {
        this.Evn_OnDialogSelect -= onSelect;
    }
    //取消全部函数的事件注册
    public void RemoveAllOnDialogSelect()
    {
        // Drops every subscriber at once, including those added by other callers.
        this.Evn_OnDialogSelect = null;
    }

    int DialogAddQueue(String ErrorCode, DialogType dialogType ,string[] btnText, string titelStr, object objectParam)
    {
        // Nulls are replaced with an empty string, an empty button array or a fresh object, so the
        // later Set calls never receive null.
        contentList.Add(ErrorCode == null ? string.Empty : ErrorCode);
        
        typeList.Add(dialogType);

        // The index is the new entry's queue position: with two dialogs waiting a new add gets 2,
        // and after the first closes and is removed the next add also gets 2.
        indexList.Add(typeList.Count - 1);

        btnTextList.Add(btnText == null ? new string[0] : btnText);

        objectList.Add(objectParam == null ? new object() : objectParam);

        titelStrList.Add(titelStr == null ? string.Empty : titelStr);

        this.gameObject.SetActive(true);//弹窗时，同时将UIPopupErrorManager也弹出

        //如果这是第一个弹出的对话框，则显示
        if (contentList.Count == 1)
        {
            // A count of one means the queue was empty before this add; otherwise the entry waits
            // until ShowNextDialog reaches it.
            ShowZeroDialog();
        }
        // Reads back the index just stored, the same typeList.Count - 1 computed when adding.
        return indexList[typeList.Count - 1];
    }

    void ShowZeroDialog()
    {
        // Error dialogs go to the overload that clones a moving template and ignores buttons and
        // title; every other type reuses its template in place.
        if (typeList[0] != DialogType.Error)
        {
            ShowDialog(contentList[0], typeList[0], indexList[0], btnTextList[0], titelStrList[0], objectList[0]);
        }
        else
        {
            ShowDialog(contentList[0], typeList[0], indexList[0],  objectList[0]);
        }
    }

    //显示对话框
    void ShowDialog(string ErrorCode, DialogType dialogType, int index, string[] btnText, string titelStr, object objectParam)
    {
        // The background is raised only on this path; the cloned Error path leaves it as it is.
        backgroundObj.SetActive(true);
        // The template is picked by the enum's integer value, so mDialogList must be ordered to
        // match DialogType, and a value past its end throws ArgumentOutOfRangeException.
        GameObject dialog = mDialogList[(int)dialogType];
        UIDialogBase script = dialog.GetComponent<UIDialogBase>();
        //设置其他属性
        script.Type = dialogType;
        script.Index = index;
        script.gameObject.SetActive(true);
        //设置其他信息
        script.SetTittle(titelStr);
        script.SetContent(ErrorCode);
        script.SetBtnText(btnText);
        script.SetParam(objectParam);

        script.StartPlayOpen();
    }

    void ShowDialog(string ErrorCode, DialogType dialogType, int index, object objectParam)
    {
        // Same enum-to-position lookup as the other overload, but the template itself stays
        // untouched and each call creates a new object from it.
        GameObject dialog = mDialogList[(int)dialogType];
        //生成对话框
        //复制对象
        GameObject tmp = (GameObject)GameObject.Instantiate(dialog);
        // The name joins type and queue index, such as inObject_Error_0, so it repeats whenever an
        // index repeats.
        tmp.name = "inObject_" + dialogType.ToString() + "_" + index;
        tmp.transform.parent = dialog.transform.parent;
        tmp.transform.localScale = dialog.transform.localScale;
        tmp.transform.localPosition = dialog.transform.localPosition;
        // The copy keeps the template's parent, scale and position, then is shifted 500 units
        // toward negative z.
        tmp.transform.localPosition += new Vector3(0, 0, -500);
        tmp.SetActive(true);

        // The template must carry a UIDialogMoveBase, a different component from the UIDialogBase
        // wired in Awake.
        UIDialogMoveBase script = tmp.GetComponent<UIDialogMoveBase>();
        //设置其他属性
        script.Type = dialogType;
        script.Index = index;
        //设置其他信息
        script.SetContent(ErrorCode);
        script.SetParam(objectParam);
        
        script.StartMoveEffect();

        // onClose is set on the copy here because Awake only wired the templates, not objects
        // created later.
        script.onClose = OnDialogClose;
    }

    //对话框关闭的回调
    void OnDialogClose(int index, SelectType selectType)
    {

        backgroundObj.SetActive(false);
        // Subscribers run before the queue advances, so a dialog queued from a handler sees the
        // closing entry still at position 0 and waits; ShowNextDialog then removes the closed
        // entry and shows the new one.
        if (this.Evn_OnDialogSelect != null)
        {
            this.Evn_OnDialogSelect(index, selectType);
        }
        ShowNextDialog();
    }

    //对话框关闭后，显示下一个对话框
    void ShowNextDialog()
    {
        // Expects at least one entry, since RemoveAt(0) on an empty list throws
        // ArgumentOutOfRangeException; all six lists shift together so position 0 stays aligned.
        contentList.RemoveAt(0);
        typeList.RemoveAt(0);
        indexList.RemoveAt(0);
        btnTextList.RemoveAt(0);
        objectList.RemoveAt(0);
        titelStrList.RemoveAt(0);
        if (contentList.Count > 0)
        {
            ShowZeroDialog();
        }
    }


    #region 对话框置顶
    //topType：置顶对话框类型，paramObject：置顶对话框传入参数
    public GameObject ShowTopDialog(DialogType topType, object paramObject = null)
    {
        // The container is created once and reused; CloseTopDialog only hides it, never destroys
        // it.
        mTopObject = mTopObject != null ? mTopObject : CreateTopGameObject();
        mTopObject.SetActive(true);
        // Must follow the container line, because new panels are parented to mTopObject.
        GameObject dialog = GetTopDialogObject(topType);
        dialog.SetActive(true);
        // Each pinned panel needs a UIDialogTopBase component; returning the panel lets the caller
        // work with it directly.
        UIDialogTopBase script = dialog.GetComponent<UIDialogTopBase>();
        script.SetParam(paramObject);
        return dialog;
    }

    public void CloseTopDialog()
    {
        if (mTopObject != null)
        {
            // Pinned panels are hidden, not destroyed, so the next ShowTopDialog for the same type
            // reuses the same object and passes it new data through SetParam.
            foreach (var key in this.mTopDialogList.Keys)
			{
				if (this.mTopDialogList.ContainsKey(key) && this.mTopDialogList[key] != null)
				{
                    this.mTopDialogList[key].SetActive(false);
				}			
			}            
            mTopObject.SetActive(false);
        }
        if (mDialogList != null && mDialogList.Count > 0)
        {
            // The queue templates are hidden too, so this closes both pinned and queued dialogs.
            for (int i = 0; i < mDialogList.Count; i++)
            {
                if (mDialogList[i] != null)
                {
                    mDialogList[i].SetActive(false);
                }
            }
        }
        // Pending queue entries are dropped along with the hidden dialogs, so the next queued dialog shows at once.
        contentList.Clear();
        typeList.Clear();
        indexList.Clear();
        btnTextList.Clear();
        objectList.Clear();
        titelStrList.Clear();
        backgroundObj.SetActive(false);
        // The next DialogAddQueue reactivates this object.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开奖励详情弹框
    /// </summary>
    /// <param name="id">奖励ID</param>
    /// <param name="count">掉落数量</param>
    /// <param name="type">奖励类型</param>
    /// <param name="iOnlyID">经过服务器传来的唯一ID</param> 
    public void OpenAwardDetail(long id, long count, AwardType type, int iOnlyID = 0)
    {
        #region 修改系统模板错误
        // These award types are switched to fixed item template ids. None of the branches below
        // matches them, so they end in the item-detail branch with the replaced id.
        if (type == AwardType.Money)
        {
            id = 5100030L;
        }
		if (type == AwardType.Gold)
        {
            id = 5100031L;
        }
		if (type == AwardType.FriendPoint)
        {
            id = 5100032L;
        }
		if (type == AwardType.RwType_RoleSpirit)
        {
            id = 5100033L;
        }
		if (type == AwardType.Ap)
        {
            id = 5100034L;
        }
		if (type == AwardType.Hp)
        {
            id = 5100035L;
        }
		if (type == AwardType.War)
        {
            id = 5100036L;
        }
		if (type == AwardType.Soul)
        {
            id = 5100037L;
        }
        #endregion
        if (type == AwardType.Card)
        {
            // iOnlyID 0 reads the card template by id; 1 treats id as the unique id of an owned
            // card in the bag; any other value shows nothing.
            if (iOnlyID == 0)
            {
                HandBookManager.GetInstance().ShowCardDetail(NewCardManager.GetInst().GetCard((int)id));
            }
            else if (iOnlyID == 1)
            {
                HandBookManager.GetInstance().ShowCardDetail(Assets.Script.Bag.NewBagManager.getInstance().getCard(id).tempelateInfo);
            }
        }
        else if (type == AwardType.Equip)
        {
            if (iOnlyID == 0)
            {
                // If id is not an equip template id, the item template's cardId is tried next;
                // EquipInfo can still be null and is passed on as it is.
                EquipTemplateInfo EquipInfo = EquipManager.GetInst().GetEquipTemplateInfo((int)id);
                //使用'equipID'读阅时，如果找不到，试着从item道具模板里 用 CardID 反向读
                if (EquipInfo == null)
                {
                    BaseItem itemModle = ItemManager.getInstance().getItemTemplate((int)id);
                    if (itemModle != null)
                    {
                        EquipInfo = EquipManager.GetInst().GetEquipTemplateInfo(itemModle.cardId);
                    }
                }
               
                // The first element tells the equip panel which kind of data follows: false for a
                // template, true for an owned bag entry.
                object[] paramobj = new object[] { false, EquipInfo };
                GetInst().ShowTopDialog(DialogType.EquipDetail, paramobj);
            }
            else if (iOnlyID == 1)
            {
                var data = Assets.Script.Bag.NewBagManager.getInstance().getCard(id);
                //展示装备详情面板
                object[] paramobj = new object[] { true, data};
                GetInst().ShowTopDialog(DialogType.EquipDetail, paramobj);
            }
        }
        else if (type == AwardType.CardChip)
        {
            // Card chips are identified by item id, so the item id is turned into a card id before
            // the card lookup.
            HandBookManager.GetInstance().ShowCardDetail(NewCardManager.GetInst().GetCard(OfficersManger.GetInstance().GetCardIDByItemID((int)id)));
        }
        else if (type == AwardType.EquipChip)
        {
            //如果使用Id为 equip模板ID，读取不到则试着以 ItemTemplate 表的ID去反向读取
            if (iOnlyID == 0)
            {
                EquipTemplateInfo EquipInfo = null;
                // Equip chips are looked up only through the item template; if none exists, no
                // panel opens and nothing is logged.
                BaseItem itemModle = ItemManager.getInstance().getItemTemplate((int)id);
                if (itemModle != null)
                {
                    EquipInfo = EquipManager.GetInst().GetEquipTemplateInfo(itemModle.cardId);
                    object[] paramobj = new object[] { false, EquipInfo };
                    GetInst().ShowTopDialog(DialogType.EquipDetail, paramobj);
                }
            }
            else if (iOnlyID == 1)
            {
                var data = Assets.Script.Bag.NewBagManager.getInstance().getCard(id);
                //展示装备详情面板
                object[] paramobj = new object[] { true, data };
                GetInst().ShowTopDialog(DialogType.EquipDetail, paramobj);
            }
        }
        else
        {
            // Covers every other award type, including the remapped ones above; an id without an
            // item template logs an error instead of opening a panel.
            BaseItem itemModel = ItemManager.getInstance().getItemTemplate((int)id);
            if (itemModel != null)
            {
                GetInst().ShowTopDialog(DialogType.ItemDetail, itemModel);
            }
            else
            {
                UIDebug.LogError("该物品没有对应的道具基础类型！");
            }

        }
        
    }

    //////////////////
    //用于创建接收置顶对话框
    //置顶对话框成为此对象的子类，客户端的默认规定
    /////////////////
    GameObject CreateTopGameObject()
    {
        // Created beside this object under the same parent, at z -1000.
        GameObject topObj = new GameObject();
        topObj.transform.parent = this.gameObject.transform.parent;
        topObj.transform.localPosition = new Vector3(0, 0, -1000);
        topObj.transform.localScale = Vector3.one;
        topObj.name = "DialogTopObject";
        return topObj;
    }

    //根据置顶对话框类型获取具体的对话框游戏对象
    //没有时，进行添加
    GameObject GetTopDialogObject(DialogType topType)
    {
        // The panel is loaded from Resources and instantiated only on the first request for a
        // type; later calls return the cached object.
        if (!mTopDialogList.ContainsKey((int)topType))
        {
            GameObject dialog = null;
            switch (topType)
            {
                case DialogType.CardDetail:
                    //创建武将详情
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/武将详情界面"));
                    break;
                case DialogType.ItemDetail:
                    //创建道具详情
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/道具详情界面"));
                    break;
                case DialogType.VipInfo:
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/VIP弹框"));
                    break;
                case DialogType.EquipDetail:
                    //装备详情弹框
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/装备详情界面"));
                    break;
                case DialogType.VipPrivilegePanel:
                    //VIP特权面板 
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/VipPrivilege"));
                    break;
                case DialogType.BuyPanel:
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/BuyPanel"));
                    break;
                case DialogType.VipGiftBoxPanel:
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/VipGiftBoxPanel"));
                    break;
                case DialogType.WuDouBuyPanel:
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/BattleStory/BuyPnel_WD"));
                    break;
                case DialogType.RankBuy:
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/BattleStory/BuyPnel_Rank"));
                    break;

                case DialogType.EnemyCardDetail:
                    dialog = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/listEndMeg"));
                    break;

                // Types without a case leave dialog null, so the transform access below throws
                // NullReferenceException; only the listed types can be shown as pinned dialogs.
                default:
                    break;
            }
            // Unit scale and zero position place every pinned panel at the container's origin.
            dialog.transform.parent = mTopObject.transform;
            dialog.transform.localScale = Vector3.one;
            dialog.transform.localPosition = Vector3.zero;
            mTopDialogList.Add((int)topType, dialog);
        }
        return mTopDialogList[(int)topType];
    }
    #endregion
}
