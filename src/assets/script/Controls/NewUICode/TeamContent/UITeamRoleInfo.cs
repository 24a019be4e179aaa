/*
 * Fills a popup with one card's data. initContent copies the template's name and leadership and
 * the instance's level, HP, attack and speed into labels, then sets the star bar, the head image
 * and the drag item. The card's rid is stored on the drag item, so a drag started here carries
 * that card's id. showLock and showArrow turn their overlays on and off separately from the card
 * data.
 */
using UnityEngine;

using Assets.Script.Friend;
using Assets.Script.Controls.NewUICode.Head;
namespace Assets.Script.Controls.NewUICode.TeamContent
{
    public class UITeamRoleInfo :UIPopupBase
    {
        public UILabel  mName;
        public UILabel  mLeaderShip ;
        public UILabel  mSkillName ;
        public UILabel  mLevel ;
        public UILabel  mHP ;
        public UILabel  mAttack ;
        public UILabel  mSpeed ;

        public GameObject mLock;
        public GameObject mArrow;

        public GameObject mRoleStar;
        public UIHead uiHead;
        public NewDragItem dragItem;
        public void initContent(NewCardInstanceInfo cardInfo)
        {
            mName.text = cardInfo.tempelateInfo.mCardName;
            mLeaderShip.text = cardInfo.tempelateInfo.mLeaderShip.ToString();
            mLevel.text = cardInfo.Level.ToString();
            mHP.text = cardInfo.Hp.ToString();
            mAttack.text = cardInfo.Attack.ToString();
            mSpeed.text = cardInfo.Speed.ToString();

            // The head image is looked up by the card template, not by this card instance.
            HeadInfo headInfo = NewCardManager.GetInst().GetCardHeadInfo(cardInfo.tempelateInfo);
            setStarLevel(cardInfo);
            uiHead.SetShowHead(headInfo);
            setDragItem(cardInfo.rid);        
        }

        public void setDragItem(long cardId)
        {
            // lData holds the card's instance id (rid), not its template id.
            dragItem.UserData.lData = cardId;
        }

        private void setStarLevel(NewCardInstanceInfo cardInfo)
        {
            int starLevel = UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID, false);
            int maxStarLevel = UIHelper.GetCardStarMax(cardInfo.tempelateInfo.mCardID);
            // The star bar shows the current stars out of the card template's maximum.
            UIHelper.SetStarBar(mRoleStar, starLevel, maxStarLevel);
        }
        public void showLock(bool bShow)
        {
            mLock.SetActive(bShow);
        }
        public void showArrow(bool bShow)
        {
            mArrow.SetActive(bShow);
        }
    }
}
