/*
 * Fills one notice row and shows its jump button only when the button name is not empty. It sizes
 * the content background to the label height plus m_fOffsetModulus and records the row's total
 * height in m_Vec2SelfLocalScale, which NoticeUI uses to stack the rows.
 */
using UnityEngine;
public class NoticeUIItem : MonoBehaviour
{
    public float m_fOffsetModulus;

    public UISprite m_SpriteTitleBg;

    public UISprite m_SpriteContentBg;

    public UILabel m_LabelTitle;

    public UILabel m_LabelTitle1;
    public UILabel m_LabelTime;

    public UILabel m_LabelContent;

    public GameObject m_GObjBtn;

    

    private NoticeInfo currentInfo = new NoticeInfo();
    [HideInInspector]
    public Vector2 m_Vec2SelfLocalScale = Vector2.zero;

    void Start()
    {
        if (null != m_GObjBtn)
        {
            UIEventListener.Get(m_GObjBtn).onClick = BtnToUI;
        }
    }

    public void InitInfo(NoticeInfo info)
    {
        if (info != null)
        {
            this.currentInfo = info;

            // A null button value (a notice with no button element) does not equal string.Empty,
            // so the button is shown in that case.
            if (currentInfo.button == string.Empty)
            {
                CommonToolScript.SetGameObjectActive(m_GObjBtn, false);

            }
            else
            {
                CommonToolScript.SetGameObjectActive(m_GObjBtn, true);
            }
            SetLabelText(m_LabelTitle, info.title);
            SetLabelText(m_LabelTitle1, info.title1);
            SetLabelText(m_LabelTime, info.date);
            SetLabelText(m_LabelContent, info.content);

        }
        // Runs even when info is null, using whatever the labels already hold.
        Vector3 vec3 = m_SpriteContentBg.transform.localScale;
        // For example, a label scale y of 20 with a relativeSize.y of 3 plus an offset of 10 gives
        // 70; with a title background of 40 the row height is 110.
        vec3.y = m_LabelContent.transform.localScale.y * m_LabelContent.relativeSize.y + m_fOffsetModulus;
        m_SpriteContentBg.transform.localScale = vec3;

        m_Vec2SelfLocalScale = new Vector2(vec3.x, vec3.y + m_SpriteTitleBg.transform.localScale.y);
    }

    private void SetLabelText(UILabel label, string text)
    {
        if (null != label)
            label.text = text;
    }
    /// <summary>
    /// 现实指定的公告界面
    /// </summary>
    /// <param name="obj"></param>
    private void BtnToUI(GameObject obj)
    {
        //显示指定的ui
        UIManager.GetIns().ShowUI(currentInfo.button,null);
        //设置新手引导的下一步
        NoticeManager.GetInstance().ContinueLead();
    }
}
