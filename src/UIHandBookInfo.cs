/*
 * Fills one handbook slot with a card's head icon, name, nation, profession and rarity frame.
 * InitInfo first hides every nation, profession and frame sprite through Reset, then turns on one
 * of each, so a reused slot shows no marks from its previous card. The head icon is dimmed when
 * the card's ID is missing from the owned list passed in.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// FileName:UIHandBookInfo.cs
/// Description:图鉴情报页面
/// </summary>
[AddComponentMenu("UI/UIHandBookInfo")]
public class UIHandBookInfo : UIPopupBase
{
    public UISprite[] spriteBase;
    public UISprite[] spriteCounty;
    public UISprite[] spriteKuang;
    public UISprite[] spriteProfession;
    public UILabel labelName;
    //数据信息
    NewCardInfo currentCardInfo;
    /// <summary>
    /// 用户拥有武将Id
    /// </summary>
    List<int> userCardsIdHaved = new List<int>();
    /// <summary>
    /// 填充信息
    /// </summary>
    /// <param name="info"></param>
    /// <param name="userCardsId"></param>
    public void InitInfo(NewCardInfo info, List<int> userCardsId)
    {
        this.Reset();
        // Keeps the caller's list reference, not a copy.
        userCardsIdHaved = userCardsId;
        currentCardInfo = info;
        UIHelper.SetHeadIconSprite(spriteBase[0].gameObject, currentCardInfo.mHeadID);
        this.SetHeadIcon();
        labelName.text = currentCardInfo.mCardName;

        // Values below 1 fall back to index 0, and there is no upper check: nation 3 shows
        // spriteCounty[2], so the array must hold as many sprites as the highest nation value.
        int cardCounty = UIHelper.GetCardCounty(currentCardInfo);
        if (cardCounty < 1)
        {
            cardCounty = 1;
        }
        spriteCounty[cardCounty - 1].gameObject.SetActive(true);

        int cardProfession = currentCardInfo.mProfession;
        // Same mapping as nation: profession 0 or 1 both show spriteProfession[0].
        if (cardProfession < 1)
        {
            cardProfession = 1;
        }
        spriteProfession[cardProfession - 1].gameObject.SetActive(true);

        spriteKuang[this.SetColor()].gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <returns></returns>
    private int SetColor()
    {
        // Maps C, B, A and S to frames 0 to 3, and any other value to 0, so spriteKuang needs four
        // sprites for an S card.
        switch ((E_CardReliveMax)currentCardInfo.mReliveMax)
        {
            case E_CardReliveMax.C:
                return 0;
            case E_CardReliveMax.B:
                return 1;
            case E_CardReliveMax.A:
                return 2;
            case E_CardReliveMax.S:
                return 3;
            default:
                return 0;
        }
    }
    private void SetHeadIcon()
    {
        ImageInfo tempImage = OldResourcesManger.GetInst().GetImage(currentCardInfo.mHeadID);
        // With no image entry, the atlas, sprite name and tint are left as they were.
        if (tempImage != null)
        {
            string str = UIHelper.szHeadAtlasPath + tempImage.mHeadAtlas;
            UIAtlas atlas = Resources.Load(str, typeof(UIAtlas)) as UIAtlas;
            spriteBase[0].atlas = atlas;
            spriteBase[0].spriteName = tempImage.mImageName;
            //判断图片是否亮
            if (!userCardsIdHaved.Contains(currentCardInfo.mCardID))
            {
                // A 0.4 grey marks an unowned card; white restores full colour when a reused slot
                // gets an owned one.
                spriteBase[0].gameObject.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f);
            }
            else
            {
                spriteBase[0].gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1);
            }
        }
    }
    
    private void Reset()
    { 
        //3个隐藏的精灵
        for (int j = 0; j < spriteCounty.Length; j++)
        {
            spriteCounty[j].gameObject.SetActive(false);
        }
        //3个隐藏的精灵
        for (int k = 0; k < spriteProfession.Length; k++)
        {
            spriteProfession[k].gameObject.SetActive(false);
        }
        //3个隐藏的框
        for (int i = 0; i < spriteKuang.Length; i++)
        {
            spriteKuang[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 图鉴详细
    /// </summary>
    private void ShowPanel()
    {
        HandBookManager.GetInstance().ShowCardDetail(currentCardInfo);
    }
}
