/*
 * A slot icon that shows an equipment's quality frame, head image and level, or an empty slot with
 * a plus sign. It is filled through InitEquipIcon, for a bare template, or InitEquipIconLv, for an
 * instance, and emptied by ClearData; ShowUI and ShowAdd switch between the filled and empty
 * looks. A click goes to ClickBtnOK when one is set. Otherwise a filled slot opens the detail
 * dialog, and an empty slot, or any slot with isOnlySkipToBag set, opens the equipment bag and
 * then calls the registered callback. ShowDelBtn swaps the plus for a close button that destroys
 * the icon.
 */
using UnityEngine;
using SanGuo.Common;

/// <summary>
/// 装备图标
/// </summary>
public class UIEquipment : MonoBehaviour
{
    //点击
    public delegate void Deleg_ClickToBag(GameObject obj);
    public delegate void EventHandleClickToBag(GameObject obj, bool bState = false);

    /// <summary>
    /// When true, a filled slot opens the bag like an empty one instead of showing details.
    /// </summary>
    public bool isOnlySkipToBag = false;

    public UISprite sprAdd;             //添加符号
    public UISprite sprIcon;            //图标
    public UISprite sprQuality;         //图标品质
    public UISprite sprType;            //类型
    public UILabel labLv;               //等级
    public GameObject objChip;          //是否是碎片
    public GameObject btnClose;         //关闭按钮
    public GameObject m_GObjBg;			//背景
	public GameObject objSelected;      //选中标记


    /// <summary>
    /// None means the slot type is taken from the current equipment in IsTreasureKuang; any other
    /// value fixes it.
    /// </summary>
    public EquipPosition kuangType = EquipPosition.None;
    public E_CardReliveMax kuangQuality = E_CardReliveMax.A;
    /// <summary>
    /// Copied from currInfo.rid when filled and reset to 0 by ClearData.
    /// </summary>
    public long rID =0;
    
    /// <summary>
    /// Set by RegisterClickToBag and called only after the bag opens. ClickBtnOK, if set, replaces
    /// all default click handling instead.
    /// </summary>
    protected Deleg_ClickToBag Event_ClickBtnOK;
    public EventHandleClickToBag ClickBtnOK;

    /// <summary>
    /// Starts as an empty instance but is null after ClearData, which the null checks in
    /// IsTreasureKuang cover.
    /// </summary>
    private NewCardInstanceInfo currInfo = new NewCardInstanceInfo();

    //是否是已实例化的装备
    private bool m_BIsInstanceCard = true;

    /// <summary>
    /// 得到当前装备框 是否是宝物框
    /// </summary>
    public bool IsTreasureKuang
    {
        // A fixed slot type wins. With None, an equipment in the Treasure position gives true, and
        // no equipment or no template gives false.
        get
        {
            if (kuangType == EquipPosition.None)
            {
                if (currInfo != null && currInfo.equipTemplate != null)
                {
                    return CurrInfo.equipTemplate.pos == EquipPosition.Treasure;
                }
                return false;
            }
            else
            {
                return kuangType == EquipPosition.Treasure;
            }
        }
    }

    public NewCardInstanceInfo CurrInfo
    {
        get
        {
            return currInfo;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Starts with the close button hidden and the slot in its empty, fading-plus look.
        CommonToolScript.SetGameObjectActive(btnClose, false);
        ShowUI(false, true);
    }

    void Start()
    {
        // Uses += so a handler already on the object is kept.
        UIEventListener.Get(this.gameObject).onClick += this.ClickEquip;
    }

    /// <summary>
    /// 是装备图标  // 如果是已实例化的装备，走  InitEquipIconLv接口
    /// </summary>
    /// <param name="info">装备信息</param>
    public void InitEquipIcon(EquipTemplateInfo info, bool isChip = false)
    {
        // Wraps the template in a fresh instance, so the rest of the setup is shared with instance
        // icons.
        m_BIsInstanceCard = false;
        NewCardInstanceInfo temp = new NewCardInstanceInfo();
        temp.equipTemplate = info;
        InitEquipIconLv(temp, isChip, true);
    }

    /// <summary>
    /// 是装备图标 等级 显示
    /// </summary>
    /// <param name="info"></param>
    /// <param name="isChip"></param>
    public void InitEquipIconLv(NewCardInstanceInfo info, bool isChip = false, bool isFade = true)
    {
        // A null info shows the empty slot instead.
        if (info != null)
        {
            ShowUI(true, isFade);
            currInfo = info;
            rID = currInfo.rid;

            if (objChip)
            {
                objChip.SetActive(isChip);
            }

            // Assumes equipTemplate is set; InitEquipIcon always sets it, callers of this method
            // must too.
            sprQuality.spriteName = currInfo.equipTemplate.GetIconNameQuality();
            string spName = currInfo.equipTemplate.GetIconNamePosition();
            if (null != sprType)
            {
                // The type sprite's name is updated, but the sprite stays hidden in both branches.
                if (spName != string.Empty)
                {
                    sprType.spriteName = spName;
                    sprType.gameObject.SetActive(false);
                }
                else
                {
                    sprType.gameObject.SetActive(false);
                }
            }

            if(null != labLv)
            {
                // A level of 0 hides the whole level badge, the label's parent.
                if (0 != currInfo.Level)
                {
                    labLv.text = "LV." + currInfo.Level.ToString();
                    labLv.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    labLv.transform.parent.gameObject.SetActive(false);
                }
            }            

            //显示头部信息
            bool bState = UIHelper.SetHeadIconSprite(sprIcon.gameObject, currInfo.equipTemplate.imageHeadId);
            // If the head image cannot be set, the icon is hidden and a grey, non-fading plus is
            // shown in its place.
            sprIcon.gameObject.SetActive(bState);
            ShowAdd(!bState, false);
            SetEquipState(false);
        }
        else
        {
            ShowUI(false, isFade);
        }
    }

    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="bState"></param>
    public void SetEquipState(bool bState)
    {
        if (objSelected != null)
        {
            objSelected.SetActive(bState);
        }
    }

    /// <summary>
    /// 显示或隐藏UI  装备
    /// </summary>
    /// <param name="isShow">Whether show false dismiss</param>
    private void ShowUI(bool isShow, bool isFade = true)
    {
        // The empty look is plus and background shown, with icon, type and level hidden, and the
        // quality frame reset to its default sprite.
        ShowAdd(!isShow, isFade);
        sprIcon.gameObject.SetActive(isShow);

        if (null != sprType)
        {
            sprType.gameObject.SetActive(isShow);
        }

        if(null != labLv)
        {
            labLv.transform.parent.gameObject.SetActive(isShow);
        }

        if (!isShow)
        {
            sprQuality.spriteName = "道具框";
        }
    }

    /// <summary>
    /// A fading green plus appears only when the plus is shown with fading on. Every other case
    /// removes the fade, uses the grey plus and resets its colour to white. The background follows
    /// the plus.
    /// </summary>
    private void ShowAdd(bool isShow, bool isFade)
    {
        if (null != sprAdd)
        {
            sprAdd.gameObject.SetActive(isShow);
			if(null != m_GObjBg)
			{
				m_GObjBg.SetActive(isShow);
			}
            if (isShow && isFade)
            {
                Assets.Script.Controls.NewUICode.UICoumon.UIEffectHelper.getInstance().FadeOut(sprAdd);
                sprAdd.spriteName = "绿色加号";
            }
            else
            {
                Assets.Script.Controls.NewUICode.UICoumon.UIEffectHelper.getInstance().DelFadeOut(sprAdd);
                sprAdd.spriteName = "灰色加号";
                sprAdd.color = Color.white;
            }
        }
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public void ClearData(bool isFade = true)
    {
        // isFade chooses whether the emptied slot's plus fades.
        currInfo = null;
        rID = 0;
        ShowUI(false, isFade);
    }

    /// <summary>
    /// Replaces any earlier callback rather than adding to it.
    /// </summary>
    public void RegisterClickToBag(Deleg_ClickToBag deleg_ClickBtnOK)
    {
        Event_ClickBtnOK = deleg_ClickBtnOK;
    }

    /// <summary>
    /// Runs the same handling as a tap, from code.
    /// </summary>
    public void sysclick()
    {
        ClickEquip(this.gameObject);
    }

    private void ClickEquip(GameObject obj)
    {
        if (ClickBtnOK != null)
        {
            ClickBtnOK(obj);
            return;
        }
        // Whether the icon sprite is active decides filled versus empty, so an instance whose head
        // image failed counts as empty.
        if (sprIcon.gameObject.activeSelf)
        {
            if (isOnlySkipToBag)
            {
                EquipManager.GetInst().isSelectBag = true;
                EquipManager.GetInst().isSelectTreasure = IsTreasureKuang;
                UIManager.GetIns().ShowUI(GameUIType.EquipBag, null);
                if (Event_ClickBtnOK != null)
                {
                    Event_ClickBtnOK(this.gameObject);
                }
            }
            else
            {
                // Stores this icon in UITeamFormation.gob before the dialog opens.
                UITeamFormation.gob = this.gameObject;
                object[] param = null;
                if (m_BIsInstanceCard)
                {
                    // The dialog gets a flag plus data: true with the instance, or false with only
                    // the template.
                    param = new object[] { true, currInfo };
                }
                else
                {
                    param = new object[] { false, currInfo.equipTemplate };
                }
                UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.EquipDetail, param);
            }
        }
        else
        {
            EquipManager.GetInst().isSelectBag = true;
            EquipManager.GetInst().isSelectTreasure = IsTreasureKuang;
            UIManager.GetIns().ShowUI(GameUIType.EquipBag, null);
            if (Event_ClickBtnOK != null)
            {
                Event_ClickBtnOK(this.gameObject);
            }
        }
    }

    #region 显示关闭按钮
    /// <summary>
    /// 显示关闭按钮
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="isRegisterClickEvent"></param>
    public void ShowDelBtn(bool isShow, bool isRegisterClickEvent)
    {
        //添加符号的显示状态和 显示关闭按钮的状态 是相反
        sprAdd.gameObject.SetActive(!isShow);
		if(null != m_GObjBg)
		{
			m_GObjBg.SetActive(!isShow);
		}
        CommonToolScript.SetGameObjectActive(btnClose, isShow);
        if (isShow && isRegisterClickEvent)
        {
            UIEventListener.Get(btnClose).onClick = ClickClose;
            BoxCollider activeCollider = btnClose.GetComponent<BoxCollider>();
            if (null != activeCollider)
            {
                activeCollider.enabled = true;
            }
        }
        else
        {
            BoxCollider collider = btnClose.GetComponent<BoxCollider>();
            if (null != collider)
            {
                collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Destroys the whole icon object, not just the close button.
    /// </summary>
    private void ClickClose(GameObject obj)
    {
        Destroy(this.gameObject);
    }
    #endregion

}
