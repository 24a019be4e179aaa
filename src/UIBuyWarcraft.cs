/*
 * Drives a quantity picker for buying an item at a flat 10 gold each. The plus and minus buttons
 * change mCurBuyCount, and RefreshInfo redraws the count, the current gold and the total cost. The
 * buy button sends one purchase request for the chosen id and count. OnEnable restores count 1 and
 * id 0 every time the panel is enabled, so mBuyId must be set to a nonzero value while the panel
 * is active, or buying returns without sending anything. The cost is drawn inside an NGUI color
 * tag whenever the character's gold falls short of it.
 */
using System.Collections.Generic;
using CardGame.Enums;
using UnityEngine;

public class UIBuyWarcraft : MonoBehaviour {

    public GameObject btnBuy;
    public GameObject btnSubOne;
    public GameObject btnSubTen;
    public GameObject btnAddOne;
    public GameObject btnAddTen;

    public UILabel lbUsedMoney;
    public UILabel lbCurMoney;

    public UILabel lbNum;
    public GameObject btnClose;

    /// <summary>
    /// Number of items to buy; the minus buttons keep it at 1 or more, while the plus buttons have
    /// no cap.
    /// </summary>
    private int mCurBuyCount = 1;

    /// <summary>
    /// Item id sent with the purchase; 0 means none chosen, and OnClickBuy then returns without
    /// sending.
    /// </summary>
    public int mBuyId = 0;    

	// Use this for initialization
	void Start () {

        UIEventListener.Get(btnBuy).onClick += OnClickBuy;
        UIEventListener.Get(btnSubOne).onClick += OnClickSubOne;
        UIEventListener.Get(btnSubTen).onClick += OnClickSubTen;
        UIEventListener.Get(btnAddOne).onClick += OnClickAddOne;
        UIEventListener.Get(btnAddTen).onClick += OnClickAddTen;
        UIEventListener.Get(btnClose).onClick += OnClickClose;
	}

    void OnEnable()
    {
        this.lbNum.text = "1";
        this.lbCurMoney.text = CharacterManager.GetInst().GetCharacterInfo().mGold+"";
        mBuyId = 0;
        mCurBuyCount = 1;
        // Same colouring rule as RefreshInfo, applied to the default count of 1, so the cost shown
        // is 10.
        if(CharacterManager.GetInst().GetCharacterInfo().mGold < 10)
        {
            lbUsedMoney.text = "[ff00ff]10[-]";
        }
        else
        {
            lbUsedMoney.text = "10";
        }
    }

    void OnClickBuyRandomWarcraftItem(MsgEventParam parma)
    {
        mBuyId = (int)parma.lParam;
        gameObject.SetActive(true);
    }

    void OnClickBuy(GameObject sender)
    {
        // Total cost is 10 per item: buying 3 with 25 gold fails because 25 < 30, and the dialog
        // is shown instead.
        if (CharacterManager.GetInst().GetCharacterInfo().mGold < 10 * mCurBuyCount)
        {
            UIHelper.ShowDialogSelect();
        }
        else    //可以访问
        {
            if (mBuyId == 0)
            {
                return;
            }

            Dictionary<byte, object> sendParams = new Dictionary<byte, object>();
            BuyRequestInfo buyRequestInfo = new BuyRequestInfo(mBuyId, mCurBuyCount, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
            buyRequestInfo.ToDictionary(ref sendParams);
            // The panel closes only after a request is sent; the short-gold branch and the zero-id
            // return both leave it open.
            SanGuoClient.GetActiveInst().Request(27, sendParams);
            gameObject.SetActive(false);
        }
    }

    void OnClickClose(GameObject sender)
    {
        gameObject.SetActive(false);
    }

    void OnClickAddOne(GameObject sender)
    {
        mCurBuyCount += 1;
        RefreshInfo();
    }

    void OnClickAddTen(GameObject sender)
    {
        mCurBuyCount += 10;
        RefreshInfo();
    }

    void OnClickSubOne(GameObject sender)
    {
        mCurBuyCount -= 1;
        if(mCurBuyCount < 1)
        {
            mCurBuyCount = 1;
        }

        RefreshInfo();
    } 

    void OnClickSubTen(GameObject sender)
    {
        mCurBuyCount -= 10;
        // Clamps to 1: from 5, minus ten gives -5, which becomes 1.
        if (mCurBuyCount < 1)
        {
            mCurBuyCount = 1;
        }

        RefreshInfo();
    } 


    //更新 界面信息
    private void RefreshInfo()
    {
        // Reads gold afresh on each call; with 4 items and 35 gold the cost of 40 exceeds it, so
        // the label shows 40 inside the color tag.
        this.lbNum.text = mCurBuyCount+"";
        this.lbCurMoney.text = CharacterManager.GetInst().GetCharacterInfo().mGold + "";
        if(CharacterManager.GetInst().GetCharacterInfo().mGold < 10 * mCurBuyCount)
        {
            lbUsedMoney.text = "[ff00ff]" + 10 * mCurBuyCount + "[-]";
        }
        else
        {
            lbUsedMoney.text = (10 * mCurBuyCount) + "";
        }
    }


	// Update is called once per frame
	void Update () {
	
	}
}
