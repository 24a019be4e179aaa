/*
 * Fills one row of a school-point upgrade list from a GameSchoolFieldInfo and sends upgrade
 * requests for it. InitContent must be called first: it binds the upgrade button, stores the info,
 * then SetInfoValue writes the current and next bonus, the cost and the lock state, and
 * SetStarLevel tints the level stars. OnClickUp compares the player's mSchoolPoint with the
 * current level's cost before asking SchoolFieldManger to upgrade by m_id.
 */
using Assets.Script.Common;

using UnityEngine;

public class UISchoolGroupItem : MonoBehaviour {


    public UILabel m_Now_Add_Value;     //当前的加成数
    public UILabel m_Next_Add_Value;    //下一级的加成数
    public UILabel m_Open_Need;         //开启所需等级（可能没有，所以要隐藏）
    public UILabel m_Up_Need;           //升级所需的军功值
    public UILabel m_Desc;              //军功描述

    public GameObject m_BtnUp;          //当前的升级按钮
        
    /// <summary>
    /// Set only by InitContent. OnClickUp and both setters read it, and OnClickUp is bound only
    /// inside InitContent.
    /// </summary>
    GameSchoolFieldInfo schoolInfo;

	bool isTrueButton;



	public void InitContent(GameSchoolFieldInfo info)
	{

        // Assigns the handler rather than adding it, so calling InitContent again on a reused row
        // does not stack clicks.
        UIEventListener.Get(m_BtnUp).onClick = OnClickUp;


        schoolInfo = info;

        SetInfoValue();
        SetStarLevel();

        

	}

    private void OnClickUp(GameObject go)
    {
        // The check runs on the client. When points fall short, an error popup is shown and no
        // request is sent; for example, 40 points against a need of 50 stops here.
        int point = CharacterManager.GetInst().mCharacterInfo.mSchoolPoint;
        int need = schoolInfo.GetNeedValue(schoolInfo.m_now_Level);
        if (point < need)
        {
            UIPopupErrorManager.GetInst().ShowClientError(
                ErrCodeEnum.JunGongNotEnough,
                DialogType.Error
                );
            return;
        }

        SchoolFieldManger.GetInstance().RequestUpSchool(schoolInfo.m_id);
    }

    private void SetInfoValue()
	{

		// The button object may have no UISprite of its own. In that case the sprite is taken from
		// its child named "Sprite (添加按钮)", and isTrueButton is set.
		UISprite sprite = m_BtnUp.GetComponent<UISprite>();

		if (sprite == null)
		{
			isTrueButton = true;
			GameObject tempBtn = UIHelper.GetChildByName(m_BtnUp, "Sprite (添加按钮)");
			sprite = tempBtn.GetComponent<UISprite>();
		}

        int point = CharacterManager.GetInst().mCharacterInfo.mSchoolPoint;
        int need = schoolInfo.GetNeedValue(schoolInfo.m_now_Level);

        m_Now_Add_Value.text = SchoolFieldManger.GetInstance().GetAddValue(schoolInfo, schoolInfo.m_now_Level).ToString();
        
        int level_curr = 0;        
        // A row object named Final takes its level from GetPageLevel, and any other row takes it
        // from GetCountryLevel. The result is compared with m_openLevel below.
        if (this.gameObject.name == "Final")        //游戏结束
        {
            level_curr = SchoolFieldManger.GetInstance().GetPageLevel(schoolInfo);
        }
        else {
            level_curr = SchoolFieldManger.GetInstance().GetCountryLevel(schoolInfo);
        }

        var flag1_1 = schoolInfo.m_now_Level < SchoolFieldManger.School_Max_Level;       //等级未满
        var flag1_2 = schoolInfo.m_now_Level > 0;               //等级已经开启
        var flag1_3 = schoolInfo.m_openLevel > level_curr;      //等级处于开启中
        // flag1 means unlocked: the row is either past level 0 or its required level has been
        // reached. For example, m_now_Level 0, m_openLevel 10 and level_curr 8 give false, so the
        // row stays locked; with level_curr 10 the result is true.
        var flag1 = flag1_2 || ( !flag1_3 );       //处于可开启与可升级的中间状态

        if (flag1_1)        //未加到最高等级
        {
            m_Next_Add_Value.text = SchoolFieldManger.GetInstance().GetAddValue(schoolInfo, schoolInfo.m_now_Level + 1).ToString();
            m_Up_Need.text = need.ToString();
        }
        else
        {
            // At School_Max_Level there is no next bonus, so the row shows 0 and a fixed
            // full-level text instead of a cost.
            m_Next_Add_Value.text = "0";
            m_Up_Need.text = "已加满";
        }        

        // Rows with m_openLevel 0 skip this block, so their requirement label keeps its prefab
        // state.
        if (schoolInfo.m_openLevel > 0)
        {
            if (flag1)
            {
                // An unlocked row hides the requirement's parent and shows its LabUpgrade child. A
                // locked row instead fills the requirement with the country sprite name and the
                // open level, in red.
                m_Open_Need.transform.parent.gameObject.SetActive(false);
                this.transform.FindChild("LabUpgrade").gameObject.SetActive(true);
            }
            else
            {
                m_Open_Need.text = UIHelper.GetString( ErrCodeEnum.OpenedWei,
                    new string[] { UIHelper.GetCountrySpriteName(schoolInfo.m_country), schoolInfo.m_openLevel.ToString() } );

                m_Open_Need.color = Color.red;
            }
            
        }

        // The button is clickable only while the row is unlocked and below School_Max_Level.
        // Otherwise it is greyed and its collider is disabled, so clicks never reach OnClickUp.
        if (flag1)      //可开启与可升级中
        {
            if (flag1_1)    //未加满可升级
            {
                sprite.color = Color.white;
                sprite.gameObject.collider.enabled = true;
            }
            else            //已加满
            {
                //小图标变为灰色
                sprite.color = Color.grey;

                //取消碰撞检测
                sprite.gameObject.collider.enabled = false;
            }
            
        }
        else        //锁定状态,按钮变暗
        {
            sprite.color = Color.grey;
            sprite.gameObject.collider.enabled = false;
        }
        
        
			// The cost turns red whenever the player cannot afford it, even while the button stays
			// enabled; OnClickUp repeats the same check.
			if(point < need)
			{
				m_Up_Need.color = Color.red;
			}
			else
			{
				m_Up_Need.color = Color.white;
			}

        m_Desc.text = schoolInfo.m_info;
    }

    //设置星星
    private void SetStarLevel()
    {
        // Expects a Bean/Bight child with at least School_Max_Level children. Star i is white when
        // i is below m_now_Level, so at level 3 stars 0 to 2 are white and the rest are grey.
        GameObject game = this.transform.FindChild("Bean").gameObject.transform.FindChild("Bight").gameObject;
        if (game==null)
        {
            return ;
        }
        UISprite sprite = null;
        for (int i = 0; i < SchoolFieldManger.School_Max_Level; i++)
        {
            sprite=game.transform.GetChild(i).gameObject.GetComponent<UISprite>();
            if (sprite==null)
            {
                continue;
            }
            if (i >= schoolInfo.m_now_Level)        //大于等于等级的设置为灰色
            {
                sprite.color = Color.grey;
            }
            else
            {
                sprite.color = Color.white;
            }
        }
    }

}
