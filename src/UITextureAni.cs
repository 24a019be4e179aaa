/*
 * Animates a UITexture by setting the material's _MainTex to each entry of m_AniTex, and _AlphaTex
 * from m_AniNoAlphaTex when that list has entries, spreading one pass over m_fPlayTime seconds.
 * Fix and Random modes pause after each pass and replay once fOffsetTime has passed, and Random
 * picks a new gap each pass. PlayOnce plays one pass and then raises EvnAnimStop. Awake makes sure
 * a UITexture exists, and Start shows frame 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITextureAni : MonoBehaviour
{
    private int m_nCurFrameIdx = 0;
    public List<Texture2D> m_AniTex = new List<Texture2D>();
    public List<Texture2D> m_AniNoAlphaTex = new List<Texture2D>();
    public float m_fPlayTime = 1.0f;

    public enum ResetType
    {
        Fix,    //固定间隔

        Random,  //随机间隔

        PlayOnce        //播放一次
    }

    public delegate void Delegate_AnimtionStop();
    public event Delegate_AnimtionStop EvnAnimStop;

    public ResetType resetType = ResetType.Random;

    // 固定间隔时间
    public float fOffsetTime = 2f;
    private int mFPS = 0;

    private UITexture nowFrameTex = null;
    private float fLastPlayedTime;
    private float mDelta;
    private bool m_bPlay;
    void Awake()
    {
        nowFrameTex = gameObject.GetComponent<UITexture>();
        if (nowFrameTex == null)
        {
            // Only a newly added UITexture gets a material from the named shader. An existing one
            // keeps its own material.
            nowFrameTex = gameObject.AddComponent<UITexture>();
			nowFrameTex.material = new Material(Shader.Find("Unlit/Transparent Colored SA"));
        }     
    }

    /// <summary>
    /// If the shader is not found, the current material is kept. A new material only gets textures
    /// when the next frame change sets them.
    /// </summary>
    public void SetShader(string sShader)
    {
        Shader shader = Shader.Find(sShader);

        if (shader != null)
        {
            nowFrameTex.material = new Material(shader);
        }   
    }


    // Use this for initialization
    void Start()
    {
        m_bPlay = true;

        if (m_AniTex.Count > 0)
        {
            // mFPS holds the frame count, not a rate. So m_fPlayTime 1 with 10 textures gives 0.1
            // s per frame.
            mFPS = m_AniTex.Count;
            m_nCurFrameIdx = 0;

              nowFrameTex.material.SetTexture("_MainTex", m_AniTex[m_nCurFrameIdx]);

            if (m_AniNoAlphaTex.Count > 0)
            {
                // _AlphaTex uses the same index as _MainTex, so m_AniNoAlphaTex needs at least as
                // many entries as m_AniTex.
                nowFrameTex.material.SetTexture("_AlphaTex", m_AniNoAlphaTex[m_nCurFrameIdx]);
                
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_AniTex.Count > 0)
        {
            if (resetType != ResetType.PlayOnce)
            {
                if (m_bPlay)
                {
                    mDelta += Time.deltaTime;
                    float fFrameTime = mFPS > 0 ? m_fPlayTime / mFPS : 0;
                    if (fFrameTime < mDelta)
                    {
                        mDelta = (fFrameTime > 0) ? mDelta - fFrameTime : 0;
                        if (++m_nCurFrameIdx >= m_AniTex.Count)
                        {
                            // Frame 0 is set on wrap, before the pause, so the first frame stays
                            // visible while paused.
                            m_nCurFrameIdx = 0;
                            m_bPlay = false;

                            if (resetType == ResetType.Random)
                            {
                                // The integer overload returns a whole number from 0 to 9 seconds.
                                fOffsetTime = Random.Range(0, 10);
                            }
                        }

                           nowFrameTex.material.SetTexture("_MainTex", m_AniTex[m_nCurFrameIdx]);
                        if (m_AniNoAlphaTex.Count > 0)
                        {
                            nowFrameTex.material.SetTexture("_AlphaTex", m_AniNoAlphaTex[m_nCurFrameIdx]);
                        }
                    }
                }
                else
                {
                    // fLastPlayedTime is set when playback resumes, so the gap counts from the
                    // last resume. For example, with fOffsetTime 2 and a 1-second pass, the pause
                    // lasts about 1 second.
                    if (Time.time - fLastPlayedTime > fOffsetTime)
                    {
                        m_bPlay = true;
                        fLastPlayedTime = Time.time;
                    }
                }
            }
            else
            {
                if (m_bPlay)
                {
                    mDelta += Time.deltaTime;
                    float fFrameTime = mFPS > 0 ? m_fPlayTime / mFPS : 0;
                    if (fFrameTime < mDelta)
                    {
                        // The texture is set before the index moves, so frame 0, already shown by
                        // Start, holds for one frame time first.
                        nowFrameTex.material.SetTexture("_MainTex", m_AniTex[m_nCurFrameIdx]);

                        if (m_AniNoAlphaTex.Count > 0)
                        {
                            nowFrameTex.material.SetTexture("_AlphaTex", m_AniNoAlphaTex[m_nCurFrameIdx]);
                        }

                        mDelta = (fFrameTime > 0) ? mDelta - fFrameTime : 0;
                        if (++m_nCurFrameIdx >= m_AniTex.Count)
                        {
                            // The index stays at Count. Play is off, so it is never used as a list
                            // index after this.
                            m_nCurFrameIdx = m_AniTex.Count;
                            m_bPlay = false;

                            if (EvnAnimStop != null)
                            {
                                EvnAnimStop();
                            }
                        }
                    }
                }
            }
        }
    }
}
