/*
 * Shows a chapter title. Start places the background and label 10 and 30 units in front of the
 * lead script's posZ. OnEnable takes the text from LeadTitle[0] and the typing speed from
 * LeadTitle[1]. ToNextWhenFinish waits LeadTitle[2] seconds, starts the fade and moves the guide
 * to step IdsStart[3]. Update then fades the panel and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每个章节的标题
/// </summary>
public class UINewhandLeadTitle : MonoBehaviour
{

    /// <summary>
    /// 背景
    /// </summary>
    public Transform texureBackground;

    /// <summary>
    /// 标题名称
    /// </summary>
    public UILabel labTitle;


    private bool isFade;

    void Start()
    {
        //设置Z值
        texureBackground.localPosition = new Vector3(texureBackground.localPosition.x, texureBackground.localPosition.y, NewhandLeadManager.GetInstance().GetLeadScript().posZ-10);
        labTitle.transform.localPosition = new Vector3(labTitle.transform.localPosition.x, labTitle.transform.localPosition.y, NewhandLeadManager.GetInstance().GetLeadScript().posZ - 30);
    }

    
    private void OnEnable()
    {
        //初始化标题的内容
        labTitle.text = NewhandLeadManager.GetInstance().LeadTitle[0];
        //设置自动动态显示
        labTitle.GetComponent<TypewriterEffect>().charsPerSecond = int.Parse(NewhandLeadManager.GetInstance().LeadTitle[1]);
        labTitle.GetComponent<TypewriterEffect>().enabled = true;
    }

    void Update()
    {
        if (isFade)
        {
            // At 0.05 per frame, a full panel takes about 20 frames to fade out.
            gameObject.GetComponent<UIPanel>().alpha -= 0.05f;
        }
        if (gameObject.GetComponent<UIPanel>().alpha == 0)
        {
            isFade = false;
            gameObject.SetActive(false);
            // The alpha is restored to 1 after deactivation, so the next enable shows the title
            // fully opaque.
            gameObject.GetComponent<UIPanel>().alpha = 1;
        }
    }


    public void ToNextWhenFinish()
    {
        StartCoroutine(WaitToNextStep());
       
    }

    /// <summary>
    /// 显示完成标题后过一段时间再开始动画过程
    /// </summary>
    IEnumerator WaitToNextStep()
    {
        // int.Parse means the delay must be a whole number of seconds written as an integer
        // string.
        yield return new WaitForSeconds(int.Parse(NewhandLeadManager.GetInstance().LeadTitle[2]));
        isFade = true;
        NewhandLeadManager.GetInstance().SetNextStep(NewhandLeadManager.GetInstance().IdsStart[3],true,false);
    }
}
