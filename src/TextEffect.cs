/*
 * Shows a text popup by copying its text and colour into this object's label and into a reference
 * label, then animating the reference label through FightEffectManager. Init queues two effects on
 * mRefLabel, a scale effect and a wait effect, and chains them so the wait effect starts when the
 * scale effect finishes. StartEffect only raises a flag, and the next Update starts the scale
 * effect. When the manager reports that the wait effect's hash code is done, EvnTextEffectDone
 * fires with EffectName. SetRefLabel has to be called before Init, because Init targets mRefLabel.
 */
using UnityEngine;

using System.Collections.Generic;

public class TextEffect : IgnoreTimeScale
{
    public enum TextEffectType
    {
        TET_NormalText,
        TET_BlockText,

        Unkonwn
    }

    /// <summary>
    /// Init does nothing at all unless this is assigned.
    /// </summary>
    public GameObject parent;

    bool mStart = false;

    string mText = string.Empty;

    TextEffectType mType = TextEffectType.TET_BlockText;

    UILabel label;

    Vector3 mFontSize = Vector3.zero;

    /// <summary>
    /// The scale effect grows the label from 0.3 to full size on every axis.
    /// </summary>
    Vector3 mScaleStart = new Vector3(0.3f, 0.3f, 0.3f);
    Vector3 mScaleEnd = new Vector3(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// -1 means no wait effect was created, and OnEffectDone compares incoming hash codes against
    /// this value.
    /// </summary>
    int mStopEffectHashCode = -1;

    public string EffectName = string.Empty;

    FightEffectBase testEffect;
    GameObject mRefLabel;

    public delegate void Delegate_TextEffectDone(string effectName);

    public event Delegate_TextEffectDone EvnTextEffectDone;

    /// <summary>
    /// Only sets a flag, so the effect starts on the next Update rather than inside this call.
    /// </summary>
    public void StartEffect()
    {
        mStart = true;
    }

    public void SetRefLabel(GameObject label)
    {
        mRefLabel = label;
    }

    /// <summary>
    /// Places the object at pos and sets the text and colour on both labels. It then builds the
    /// effect chain for the Normal and Block types. Calling it again adds new effects and replaces
    /// mStopEffectHashCode and testEffect.
    /// </summary>
    public void Init(Color fontColor, string text, TextEffectType type, Vector3 pos)
    {
        if (parent != null)
        {
            this.transform.localPosition = pos;

            mType = type;

            label = this.GetComponentInChildren<UILabel>();

            if (label != null)
            {
                label.text = text;

                if (mRefLabel != null)
                {
                    UILabel refLabel = mRefLabel.GetComponentInChildren<UILabel>();

                    if (refLabel != null)
                    {
                        refLabel.text = text;
                        refLabel.color = fontColor;
                    }
                }

                

                label.color = fontColor;
            }

            // Both known types take the same path, and any other value queues no effects.
            switch (mType)
            {
                case TextEffectType.TET_NormalText:
                case TextEffectType.TET_BlockText:
                    {
                        int hc = -1;

                        Dictionary<byte, object> dict;

                        dict = new Dictionary<byte, object>();
                        dict[2] = 0.34f;
                        FightEffectBase waitEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mRefLabel, dict, false, true);

                        if(waitEffect != null)
                        {
                            // The hash code identifies this wait effect when the manager later
                            // reports finished effects.
                            hc = waitEffect.HashCode;
                            mStopEffectHashCode = hc;
                        }
                     
                        Dictionary<byte, object> dict1;

                        dict1 = new Dictionary<byte, object>();
                        dict1[2] = mScaleStart;
                        dict1[3] = mScaleEnd;
                        dict1[8] = 1.0f;
                        dict1[5] = 1;
                        dict1[6] = 0.14f;

                        testEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mRefLabel, dict1, false, true);
                        

                        if(testEffect != null)
                        {
                            // The two effects are chained only if the wait effect was actually
                            // created.
                            if(hc != -1)
                            {
                                // The wait effect starts when the scale effect is done (EE_ScaleDone),
                                // so the two run in sequence.
                                testEffect.RegisterEvent((byte)ScaleEffect.EffectEvent.EE_ScaleDone, hc);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // Only one handler is kept registered, however many times Init is called.
            FightEffectManager.GetInst().EvnEffectDone -= OnEffectDone;
            FightEffectManager.GetInst().EvnEffectDone += OnEffectDone;

        }
    }


    
    // Update is called once per frame
    void Update()
    {
        // The flag is cleared straight away, so each StartEffect call makes at most one start
        // attempt, and an effect that is already active is not restarted.
        if(mStart)
        {
            mStart = false;

            if(testEffect != null && !testEffect.Active)
            {           
                testEffect.StartEffect();
            }
        }
     }

    void OnDestroy()
    {
        // Removes the handler from the manager's event so that no further callbacks reach this
        // object after it is destroyed.
        FightEffectManager.GetInst().EvnEffectDone -= OnEffectDone;
    }

    /// <summary>
    /// The manager raises this for every effect it finishes, and only the wait effect queued by
    /// Init passes the check.
    /// </summary>
    void OnEffectDone(int hc)
    {
        if(hc == mStopEffectHashCode)
        {
            if(EvnTextEffectDone != null)
            {
                 EvnTextEffectDone(EffectName);
            }
        }
    }
}
