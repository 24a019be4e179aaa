/*
 * Plays the opening CG sequence. Awake builds materials from up to nine textures for each of the
 * two name prefixes and sizes the still pictures to their texture pixels. Every OnEnable resets
 * positions and alphas, then tweens the three stills in, fades them out after 3 s, and from 3.5 s
 * repeatedly calls PlayAnimByTime. That method walks allFrameIds, using each entry as an index
 * into materialAnim. It either cross-fades two frame textures every 0.4 s or swaps one texture
 * every 0.05 s, and ends with a final fade and a log message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 片头动画
/// </summary>
public class UINewhandLeadStart : MonoBehaviour
{
    /// <summary>
    /// CG图片资源
    /// </summary>
    public UITexture[] beginStorys;
    /// <summary>
    /// CG动画资源1
    /// </summary>
    public UITexture currFrame1;
    /// <summary>
    /// CG动画资源2
    /// </summary>
    public UITexture currFrame2;
    /// <summary>
    /// 动画播放的顺序列表
    /// </summary>
    private int[] allFrameIds = new int[] { 0, 1, 2, 3, 2, 1, 0, 1, 2, 3, 4, 5, 4, 3, 2, 1, 0, 1, 2, 3, 4, 5, 6, 7, 8 };
    /// <summary>
    /// 当前播放的帧Id
    /// </summary>
    private int currFrameId;

    /// <summary>
    /// 动画过程是否是淡入淡出
    /// </summary>
    public bool isAnimAlpha = true;

    /// <summary>
    /// CG图片材质
    /// </summary>
    private List<Material> materialPict = new List<Material>();
    /// <summary>
    /// CG动画材质
    /// </summary>
    private List<Material> materialAnim = new List<Material>();

    void Awake()
    {
        // Pictures load before the loop because beginStorys[i] takes materialPict[i], so at least
        // as many picture textures as beginStorys entries must load.
        LoadAnim(materialPict, "CG");
        LoadAnim(materialAnim, "CG4-");

        for (int i = 0; i < beginStorys.Length; i++)
        {
            beginStorys[i].material = materialPict[i];
            // The scale matches texture pixels; for example, a 1024x512 texture gives scale (1024,
            // 512, 1).
            beginStorys[i].transform.localScale = new Vector3(beginStorys[i].material.mainTexture.width, beginStorys[i].material.mainTexture.height, 1);
        }
    }

    private void OnEnable()
    {
        // Resetting before playing lets each re-enable restart the sequence from frame 0.
        ClearData();
        PlayPict();
    }

    /// <summary>
    ///  加载所有ＣＧ背景材质
    /// </summary>
    private void LoadAnim(List<Material> material, string preName)
    {
        // The loop requests names prefix+1 to prefix+9. Missing textures are skipped, so the list
        // stays dense and index 0 is the first texture found, not necessarily number 1.
        for (int i = 1; i < 10; i++)
        {
            Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));

            Texture2D textur = null;
            // An exception from the load or the cast leaves the texture null, so that number is
            // skipped like a missing file.
            try
            {
                textur = (Texture2D)Resources.Load("NewUI/NewhandLead/LeadStart/" + preName + i, typeof(Texture2D));
            }
            catch (Exception e)
            {
            }
            if (textur != null)
            {
                textur.filterMode = FilterMode.Trilinear;
                mat.mainTexture = textur;
                material.Add(mat);
            }
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void ClearData()
    {
        // This stops any repeating call left from an earlier enable before the frame index is
        // reset.
        CancelInvoke("PlayAnimByTime");
        currFrameId = 0;

        currFrame1.alpha = 0;
        currFrame2.alpha = 0;

        // Indexes 0 to 2 are used directly, so beginStorys needs at least three entries.
        beginStorys[0].alpha = 0;
        beginStorys[0].transform.localPosition = new Vector3(0, 190f, -20);

        beginStorys[1].alpha = 1;
        // Pictures 1 and 2 start off-screen at x -2000 and x 4000 and are slid in by PlayPict.
        beginStorys[1].transform.localPosition = new Vector3(-2000, -280f, -20);

        beginStorys[2].alpha = 1;
        beginStorys[2].transform.localPosition = new Vector3(4000, -280, -20);
    }

    /// <summary>
    /// CG图片播放
    /// </summary>
    private void PlayPict()
    {
        // Picture 0 fades from alpha 0 to 1 in 1 s; picture 1 slides from x -2000 to -190 in 1 s;
        // picture 2 slides from x 4000 to 120 in 2 s.
        TweenColor.Begin(beginStorys[0].gameObject, 1, new Color(1, 1, 1, 1));
        TweenPosition.Begin(beginStorys[1].gameObject, 1, new Vector3(-190, -280, -20));
        TweenPosition.Begin(beginStorys[2].gameObject, 2, new Vector3(120, -280, -20));
        // Both coroutines start together: the stills fade out from 3 s to 4 s, and the frames
        // begin at 3.5 s, halfway through that fade.
        StartCoroutine(HidePict());
        StartCoroutine(PlayAnim());
    }


    /// <summary>
    /// CG图片隐藏
    /// </summary>
    private IEnumerator HidePict()
    {
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < beginStorys.Length; i++)
        {
            TweenColor.Begin(beginStorys[i].gameObject, 1, new Color(1, 1, 1, 0));
        }
    }

    /// <summary>
    /// This flag picks which frame texture gets the next material. ClearData does not reset it, so
    /// a later enable can start on currFrame2.
    /// </summary>
    private bool isSHowAnim = true;

    /// <summary>
    /// 动画播放开始
    /// </summary>
    private IEnumerator PlayAnim()
    {
        yield return new WaitForSeconds(3.5f);
        if (isAnimAlpha)
        {
            // allFrameIds has 25 entries, so the frames run for about 10 s at 0.4 s per step or
            // about 1.25 s at 0.05 s; the 26th call takes the end branch.
            InvokeRepeating("PlayAnimByTime", 0.4f, 0.4f);
        }
        else
        {
            InvokeRepeating("PlayAnimByTime", 0.05f, 0.05f);
        }
    }


    /// <summary>
    /// 每帧播放动画
    /// </summary>
    private void PlayAnimByTime()
    {
        if (currFrameId >= allFrameIds.Length)
        {
            // Whichever frame texture holds the last loaded material ends fully visible and the
            // other fades to 0.
            if (currFrame1.material == materialAnim[materialAnim.Count - 1])
            {
                TweenColor.Begin(currFrame1.gameObject, 0.3f, new Color(1, 1, 1, 1));
                TweenColor.Begin(currFrame2.gameObject, 0.3f, new Color(1, 1, 1, 0));
            }
            else
            {
                TweenColor.Begin(currFrame1.gameObject, 0.3f, new Color(1, 1, 1, 0));
                TweenColor.Begin(currFrame2.gameObject, 0.3f, new Color(1, 1, 1, 1));
            }
            StartCoroutine(PlayAnimEnd());
            CancelInvoke("PlayAnimByTime");
        }
        else
        {
            if (isAnimAlpha)
            {
                // The frame receiving the new material goes to full alpha and the other to half,
                // both over 0.3 s, which is within the 0.4 s step. For example, call 1 puts
                // material 0 on frame 1 and call 2 puts material 1 on frame 2.
                if (isSHowAnim)
                {
                    currFrame1.material = materialAnim[allFrameIds[currFrameId++]];
                    TweenColor.Begin(currFrame1.gameObject, 0.3f, new Color(1, 1, 1, 1));
                    TweenColor.Begin(currFrame2.gameObject, 0.3f, new Color(1, 1, 1, 0.5f));
                }
                else
                {
                    currFrame2.material = materialAnim[allFrameIds[currFrameId++]];
                    TweenColor.Begin(currFrame1.gameObject, 0.3f, new Color(1, 1, 1, 0.5f));
                    TweenColor.Begin(currFrame2.gameObject, 0.3f, new Color(1, 1, 1, 1));
                }
                isSHowAnim = !isSHowAnim;
            }
            else
            {
                // In this mode only currFrame1 is used, and its alpha is forced to 1 on every
                // step.
                currFrame1.alpha = 1;
                currFrame1.material = materialAnim[allFrameIds[currFrameId++]];
            }
        }
    }

    /// <summary>
    /// 播放完成
    /// </summary>
    private IEnumerator PlayAnimEnd()
    {
        // After the final fade there is only a 2 s wait and a log line; nothing else is triggered.
        yield return new WaitForSeconds(2f);
        UIDebug.LogWarning("新手片头结束");
    }

}
