/*
 * Handles the client side of combining pieces into a card, as one instance held in a static field.
 * Its constructor subscribes to static UI events: choosing a category tab, confirming a combine,
 * clicking a piece item, and clicking a combine item. Server data comes in through OnGetFormula,
 * which rebuilds one category's list of formulas (generated card ID to source card IDs);
 * OnGetPiecesCardList; and OnGetCombineResult, which reports through the static events. Clicking a
 * piece item records the target card and calls RefreshCombines, which finds its formula across all
 * categories and sets the popup's combine mode. The popup control is fetched from SanGuoClient on
 * demand whenever no control has been set.
 */
using System.Collections;
using System.Collections.Generic;
using CardGame.Enums;
using CardGame;


//-------------------------------------------------------------------
// 排列组合信息
//-------------------------------------------------------------------
public class CombineInfo
{
    /// <summary>
    /// Cleared after each successful combine in OnGetCombineResult.
    /// </summary>
    public List<int>   deathCards = new List<int>();

    public CombineInfo()
    {

    }

    public void     Clear()
    {
        deathCards.Clear();
    }
}

public class CombineManager
{
    // Delegates
    public delegate void Delegate_CombineError(int ErrorID);
    /// <summary>
    /// Receives the generated card ID after a successful combine, once the popup has been hidden.
    /// </summary>
    public delegate void Delegate_CombineResultCardPreview(int iCardID);

    // Events
    public static event Delegate_CombineError EvnCombineError;
    public static event Delegate_CombineResultCardPreview EvnCombineResultCardPreview;


    private SanGuoPeer SGPeer = null;
    private SanGuo.Common.VariableNameManager mVarNameMgr;

    private UIPopupCombine mPopupCombineCtrl = null;

    private int mCurrentRequestType = -1;   // 当前请求的类型
    /// <summary>
    /// Set by OnPiecesItemClicked. -1 means no target has been chosen yet, and FillPiecesCards then
    /// skips the refresh.
    /// </summary>
    private int mCurrentGenerateCardID = -1;//当前请求的合成卡ID
    /// <summary>
    /// Always set to the same value as mCurrentGenerateCardID.
    /// </summary>
    private int mCurrentSelTreasureID = -1; //当前选中的宝物ID


    private CombineInfo mCombineInfo = new CombineInfo();

    /// <summary>
    /// One formula list per category. GetCardFormula searches them in the order hero, weapon,
    /// armor, mount, treasure, so if a generated ID appears in two lists, the earlier list wins.
    /// </summary>
    private List<CardFormula>   mArrayFormula_Hero =     new List<CardFormula>();
    private List<CardFormula>   mArrayFormula_Weapon =   new List<CardFormula>();
    private List<CardFormula>   mArrayFormula_Aromor =   new List<CardFormula>();
    private List<CardFormula>   mArrayFormula_Mount =    new List<CardFormula>();
    private List<CardFormula>   mArrayFormula_Treasure = new List<CardFormula>();


    /// <summary>
    /// Each entry counts as one piece: GetPiecesCardCount adds one per entry whose ID matches, so
    /// repeated entries raise the count.
    /// </summary>
    private List<PiecesCardInfo>    mArrayPiecesCard_Hero =     new List<PiecesCardInfo>();
    private List<PiecesCardInfo>    mArrayPiecesCard_Weapon =   new List<PiecesCardInfo>();
    private List<PiecesCardInfo>    mArrayPiecesCard_Aromor =   new List<PiecesCardInfo>();
    private List<PiecesCardInfo>    mArrayPiecesCard_Mount =    new List<PiecesCardInfo>();
    private List<PiecesCardInfo>    mArrayPiecesCard_Treasure = new List<PiecesCardInfo>();


    // 构造函数
    private CombineManager()
    {
        mVarNameMgr = SanGuo.Common.VariableNameManager.GetInst();

        // These handlers stay attached for the life of the singleton; nothing in this class
        // removes them.
        UIPopupCombine.EvnChooseType += OnGetCardFormulaClicked;
        PushButtonEvent.EvnBC_CombinePiecesCard_Confirm += OnCombinePiecesCardComfirm;

        OPiecesItem.EvnPiecesItemClicked         += OnPiecesItemClicked;
        OCombineItem.EvnOnItemClicked            += OnCombineItemClicked;
    }

    // singlton
    static CombineManager   instance = new CombineManager();
    /// <summary>
    /// The field initializer runs the constructor, and with it the event subscriptions, no later
    /// than the first use of CombineManager. UI events raised before that point are not handled
    /// here.
    /// </summary>
    public static CombineManager    GetInst()
    {
        return instance;
    }

    // 当前选中的宝物ID
    public int CurrentSelectedTreasureID
    {
        // Returns -1 until a piece item has been clicked.
        get { return mCurrentSelTreasureID; }
    }


    public UIPopupCombine GetUIPopupCombine
    {
        // Lets the popup register itself; otherwise the handlers fetch it from SanGuoClient when
        // they need it.
        set { this.mPopupCombineCtrl = value;    }
        get { return this.mPopupCombineCtrl;     }
    }

    // 设置Peer
    public void SetPeer(SanGuoPeer peer)
    {
        this.SGPeer     = peer;
    }

    // 请求合成物品
    public void     RequestCardFormula(int type)
    {
    }


    // 合成 碎片卡片 请求
    public void     RequestCombinePiecesCard(int type, int targetCardID)
    {
        if(SGPeer == null)
        { 
            return ;
        }
    }


    // 处理客户端事件
    private void    OnGetCardFormulaClicked(int type)
    {
        // Type 0 (hero) hides the item borders and arrow button 3 and shows the combine button;
        // types 1 to 4 do the opposite. Each stores its type as the popup's combine flag, which
        // OnCombinePiecesCardComfirm reads later. Other values change no UI.
        switch(type)
        {
            case 0:                 // 英雄
                {
                    if(this.mPopupCombineCtrl != null)
                    {
                        this.mPopupCombineCtrl.SetItemBorderVisible(false);
                        this.mPopupCombineCtrl.SetArrowButtonVisible(3, false);

                        this.mPopupCombineCtrl.SetButtonCombineVisible(true);

                        this.mPopupCombineCtrl.SetCombineFlag(0);
                    }
                }
                break;

            case 1:                 // 武器
                {
                    if(this.mPopupCombineCtrl != null)
                    {
                        this.mPopupCombineCtrl.SetItemBorderVisible(true);
                        this.mPopupCombineCtrl.SetArrowButtonVisible(3, true);

                        this.mPopupCombineCtrl.SetButtonCombineVisible(false);

                        this.mPopupCombineCtrl.SetCombineFlag(1);
                    }
                }
                break;

            case 2:                 // 防具
                {
                    if(this.mPopupCombineCtrl != null)
                    {
                        this.mPopupCombineCtrl.SetItemBorderVisible(true);
                        this.mPopupCombineCtrl.SetArrowButtonVisible(3, true);

                        this.mPopupCombineCtrl.SetButtonCombineVisible(false);

                        this.mPopupCombineCtrl.SetCombineFlag(2);
                    }
                }
                break;

            case 3:                 // 坐骑
                {
                    if(this.mPopupCombineCtrl != null)
                    {
                        this.mPopupCombineCtrl.SetItemBorderVisible(true);
                        this.mPopupCombineCtrl.SetArrowButtonVisible(3, true);

                        this.mPopupCombineCtrl.SetButtonCombineVisible(false);

                        this.mPopupCombineCtrl.SetCombineFlag(3);
                    }
                }
                break;

            case 4:                 // 宝物
                {
                    if(this.mPopupCombineCtrl != null)
                    {
                        this.mPopupCombineCtrl.SetItemBorderVisible(true);
                        this.mPopupCombineCtrl.SetArrowButtonVisible(3, true);

                        this.mPopupCombineCtrl.SetButtonCombineVisible(false);

                        this.mPopupCombineCtrl.SetCombineFlag(4);
                    }
                }
                break;

            default:
                {

                }
                break;
        };

        // Runs for every type, including ones the switch ignores.
        RequestCardFormula(type);
    }


    // 点击合成按钮 处理客户端事件
    private void    OnCombinePiecesCardComfirm()
    {
        if(this.mPopupCombineCtrl == null)
        {
            this.mPopupCombineCtrl = SanGuoClient.GetActiveInst().GetCombineControl();
        }

        // The combine flag set by the last tab choice serves as the type, and the target is the
        // last clicked piece item, or -1 if none was clicked.
        RequestCombinePiecesCard(mPopupCombineCtrl.CombineFlag, mCurrentGenerateCardID);
    }



    public void OnPiecesItemClicked(int genCardID)
    {
        if (this.mPopupCombineCtrl == null)
        {
            this.mPopupCombineCtrl = SanGuoClient.GetActiveInst().GetCombineControl();
        }

        this.mPopupCombineCtrl.mCombinButton.enabled = true;
        this.mCurrentSelTreasureID = genCardID;
        this.mCurrentGenerateCardID = genCardID;

        // bShow is always true from this handler.
        this.RefreshCombines(genCardID, true);
    }

    private void OnCombineItemClicked(int id, int count)
    {
    }



    // 获取配方(所有类型)的处理函数
    public void OnGetFormula(Dictionary<int, object> dict, int type)
    {
        // The dictionary replaces the chosen category's list. Type 0 and unknown types leave every
        // list unchanged.
        switch (type)
        {
            case 0: // 英雄
                {
                }
                break;

            case 1: // 武器
                {
                    FillWeaponFormula(dict); 
                }
                break;

            case 2: // 防具
                {
                    FillAromorFormula(dict);
                }
                break;

            case 3: // 坐骑
                {
                    FillMountFormula(dict);
                }
                break;

            case 4: // 宝物
                {
                    FillTreasureFormula(dict);
                }
                break;

            default:
                {

                }
                break;
        };
    }


    // 获取碎片卡片列表
    public void OnGetPiecesCardList(int type, int[] ids)
    {
        FillPiecesCards(type, ids);
    }




    // 合成返回处理
    public void     OnGetCombineResult(int type, bool result, int genCardID)
    {
        // On failure, the popup stays open and mCombineInfo is kept, so the current selection
        // survives for another try.
        if(!result)
        {
            if(EvnCombineError != null)
            {
                EvnCombineError(3104);
            }

            return ;
        }


        if(mPopupCombineCtrl != null)
        {
            // The popup is hidden before the preview event fires.
            mPopupCombineCtrl.SetVisible(false);
        }

        if (EvnCombineResultCardPreview != null)
        {
            EvnCombineResultCardPreview(genCardID);
        }

        // 清空当前选中信息
        mCombineInfo.Clear();
    }






    // 检查是否可以合成（判断碎片是否够用）
    bool    IsCombineValid(int idTargetCard)
    {
        // Only treasure formulas are searched, and a formula counts as met when each source ID has
        // at least one piece. For example, a source list {5, 5} passes with a single piece 5. An
        // empty source list gives true, and an unknown target gives false.
        foreach(CardFormula cardFormula in this.mArrayFormula_Treasure)
        {
            if(cardFormula != null && cardFormula.mGenerateCardID == idTargetCard)
            {
                foreach(int piecesCardID in cardFormula.mArraySourceCards)
                {
                    if(GetPiecesCardCount(piecesCardID) <= 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        return false;
    }


    // 填充配方
    public void FillFormula(ref List<CardFormula> array, Dictionary<int, object> dict)
    {
        // Existing entries are dropped first, so the list mirrors the latest server dictionary, in
        // its enumeration order.
        array.Clear();

        // The generic enumerator is boxed as IDictionaryEnumerator, so Key and Value arrive as
        // object and need the casts below.
        IDictionaryEnumerator it = (IDictionaryEnumerator)dict.GetEnumerator();
        while (it.MoveNext())
        {
            CardFormula cardFormula = new CardFormula();
            cardFormula.mGenerateCardID = (int)it.Key;
            // A value that is not an int[] becomes null through as, and the Length access then
            // throws NullReferenceException.
            int[] arraySourceCards = (it.Value) as int[];
            for (int k = 0; k < arraySourceCards.Length; k++)
            {
                cardFormula.mArraySourceCards.Add(arraySourceCards[k]);
            }

            array.Add(cardFormula);
        }
    }


    // 填充武器配方
    public void FillWeaponFormula(Dictionary<int, object> dict)
    {
        FillFormula(ref this.mArrayFormula_Weapon, dict);
    }


    // 填充防具配方
    public void FillAromorFormula(Dictionary<int, object> dict)
    {
        FillFormula(ref this.mArrayFormula_Aromor, dict);
    }


    // 填充坐骑配方
    public void FillMountFormula(Dictionary<int, object> dict)
    {
        FillFormula(ref this.mArrayFormula_Mount, dict);
    }


    // 填充宝物配方
    public void FillTreasureFormula(Dictionary<int, object> dict)
    {
        FillFormula(ref this.mArrayFormula_Treasure, dict);
    }


    // 填充当前碎片卡片
    public void     FillPiecesCards(int type, int[] ids)
    {
        // All five lists are cleared whatever type is passed.
        this.mArrayPiecesCard_Hero.Clear();
        this.mArrayPiecesCard_Weapon.Clear();
        this.mArrayPiecesCard_Aromor.Clear();
        this.mArrayPiecesCard_Mount.Clear();
        this.mArrayPiecesCard_Treasure.Clear();


        // 刷新碎片选择界面
        if(this.mCurrentGenerateCardID != -1)
        {
            RefreshCombines(mCurrentGenerateCardID, true);
        }
    }


    // 增加碎片卡片的数量
    public void AddPiecesCardCount(int id)
    {
        PiecesCardInfo info = new PiecesCardInfo();
    }


    // 得到碎片卡片数量
    public int GetPiecesCardCount(int id)
    {
        // The category is the ten-thousands digit. For example, 23045 / 10000 = 2, and 2 % 10 = 2,
        // so the armor list is used. 1234 gives 0 and -23045 gives -2; both fall to the default
        // case, and the count is 0.
        int     iCardType  = (int)((id / 10000) % 10);
        int     iCardCount = 0;

        switch(iCardType)
        {
            case 1: // 武器
                {
                    foreach(PiecesCardInfo info in mArrayPiecesCard_Weapon)
                    {
                        if(info != null && info.mCardID == id)
                        {
                            iCardCount += 1;
                        }
                    }
                }
                break;

            case 2: // 防具
                {
                    foreach(PiecesCardInfo info in mArrayPiecesCard_Aromor)
                    {
                        if(info != null && info.mCardID == id)
                        {
                            iCardCount += 1;
                        }
                    }
                }
                break;

            case 3: // 坐骑
                {
                    foreach(PiecesCardInfo info in mArrayPiecesCard_Mount)
                    {
                        if(info != null && info.mCardID == id)
                        {
                            iCardCount += 1;
                        }
                    }
                }
                break;

            case 4: // 宝物
                {
                    foreach(PiecesCardInfo info in mArrayPiecesCard_Treasure)
                    {
                        if(info != null && info.mCardID == id)
                        {
                            iCardCount += 1;
                        }
                    }
                }
                break;

            default:
                {
                    // nothing to do
                }
                break;
        }

        return iCardCount;
    }


    public string   GetPiecesCardName(int id)
    {
        // Only the treasure pieces are searched; any other ID gives null.
        foreach(PiecesCardInfo info in mArrayPiecesCard_Treasure)
        {
            if(info != null && info.mCardID == id)
            {
                return StringManager.GetInst().GetPiecesCardString(info.mNameID);
            }
        }

        return null;
    }



    // 通过ID得到配方
    public CardFormula  GetCardFormula(int genID)
    {
        // Returns the first non-null formula whose generated ID matches, or null.
        foreach (CardFormula cardFormula in mArrayFormula_Hero)
        {
            if (cardFormula != null && cardFormula.mGenerateCardID == genID)
            {
                return cardFormula;
            }
        }

        foreach (CardFormula cardFormula in mArrayFormula_Weapon)
        {
            if (cardFormula != null && cardFormula.mGenerateCardID == genID)
            {
                return cardFormula;
            }
        }

        foreach (CardFormula cardFormula in mArrayFormula_Aromor)
        {
            if (cardFormula != null && cardFormula.mGenerateCardID == genID)
            {
                return cardFormula;
            }
        }

        foreach (CardFormula cardFormula in mArrayFormula_Mount)
        {
            if (cardFormula != null && cardFormula.mGenerateCardID == genID)
            {
                return cardFormula;
            }
        }

        foreach (CardFormula cardFormula in mArrayFormula_Treasure)
        {
            if (cardFormula != null && cardFormula.mGenerateCardID == genID)
            {
                return cardFormula;
            }
        }

        return null;
    }



    // input	要合成哪个卡，生成参考的碎片卡信息（每个碎片卡需要多少）
    public void RefreshCombines(int genCardID, bool bShow)
    {
        CardFormula cardFormula = GetCardFormula(genCardID);
        // No matching formula leaves the popup untouched.
        if(cardFormula != null)
        {
            // The number of source entries is the number of slots that SetCombineMode lays out.
            int     num = cardFormula.mArraySourceCards.Count;
            if (mPopupCombineCtrl == null)
            {
                mPopupCombineCtrl = SanGuoClient.GetActiveInst().GetCombineControl();
            }

            if (mPopupCombineCtrl != null)
            {
                mPopupCombineCtrl.SetCombineMode(num, bShow);
                int ii = 0;
                for (int i = 0; i < cardFormula.mArraySourceCards.Count; ++i)
                {
                    int cardCount = cardFormula.mArraySourceCards[ii];          // 需要的卡片数  
                }
            }
        }
    }
}
