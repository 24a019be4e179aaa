using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side's formation results in a fight: a slot per formation (1 to 3) that is dimmed, breathes
/// while its formation fights, and shows a win or loss mark when it ends.
/// </summary>
public class UIFightResult : MonoBehaviour
{
    private const float fDimAlpha = 0.5f;
    private const float fBreatheTime = 0.8f;
    private const string sEffectSuc = "Effect/TX_Fight_Result_Suc";
    private const string sEffectFaild = "Effect/TX_Fight_Result_Fail";

    public List<UISprite> mZhenList = new List<UISprite>();
    public List<GameObject> mSucList = new List<GameObject>();
    public List<GameObject> mFaildList = new List<GameObject>();
    public List<GameObject> mEffectPosList = new List<GameObject>();

    public void ClearAllResult()
    {
        for (int i = 0; i < mZhenList.Count; i++)
        {
            StopBreathe(i);
            SetSlotAlpha(i, 1f);
            CommonToolScript.SetGameObjectActive(GetAt(mSucList, i), false);
            CommonToolScript.SetGameObjectActive(GetAt(mFaildList, i), false);
        }
    }

    /// <summary>
    /// Lights (alpha 1) or dims formation nZhen's slot, or every slot when bAll is set.
    /// </summary>
    public void SetAlpha(int nZhen, bool bLight, bool bAll)
    {
        float fAlpha = bLight ? 1f : fDimAlpha;
        if (bAll)
        {
            for (int i = 0; i < mZhenList.Count; i++)
            {
                SetSlotAlpha(i, fAlpha);
            }
        }
        else
        {
            SetSlotAlpha(nZhen - 1, fAlpha);
        }
    }

    /// <summary>
    /// Starts or stops the pulsing of formation nZhen's slot; only one slot breathes at a time.
    /// </summary>
    public void SetBreathe(int nZhen, bool bBreathe)
    {
        for (int i = 0; i < mZhenList.Count; i++)
        {
            StopBreathe(i);
        }
        UISprite slot = GetAt(mZhenList, nZhen - 1);
        if (!bBreathe || slot == null)
        {
            return;
        }
        TweenAlpha tween = slot.gameObject.AddComponent<TweenAlpha>();
        tween.MIsMessage = false;
        tween.from = 1f;
        tween.to = 1f - fDimAlpha;
        tween.duration = fBreatheTime;
        tween.style = UITweener.Style.PingPong;
    }

    public GameObject GetEffectPos(int nZhen)
    {
        return GetAt(mEffectPosList, nZhen - 1);
    }

    /// <summary>
    /// Plays the win or loss effect on formation nZhen's effect node.
    /// </summary>
    public void SetResultAni(int nZhen, bool bWin)
    {
        GameObject effectPos = GetEffectPos(nZhen);
        if (effectPos == null)
        {
            return;
        }
        HandleMgr.getInstance().OnlyEffect(effectPos, bWin ? sEffectSuc : sEffectFaild, 1f);
    }

    /// <summary>
    /// Ends formation nZhen: its slot stops breathing and keeps the win or loss mark.
    /// </summary>
    public void SetResult(int nZhen, bool bWin)
    {
        StopBreathe(nZhen - 1);
        SetSlotAlpha(nZhen - 1, 1f);
        CommonToolScript.SetGameObjectActive(GetAt(mSucList, nZhen - 1), bWin);
        CommonToolScript.SetGameObjectActive(GetAt(mFaildList, nZhen - 1), !bWin);
    }

    private void StopBreathe(int index)
    {
        UISprite slot = GetAt(mZhenList, index);
        if (slot == null)
        {
            return;
        }
        TweenAlpha tween = slot.GetComponent<TweenAlpha>();
        if (tween != null)
        {
            // Disabled at once: Destroy only takes effect at the end of the frame.
            tween.enabled = false;
            Destroy(tween);
        }
    }

    private void SetSlotAlpha(int index, float fAlpha)
    {
        UISprite slot = GetAt(mZhenList, index);
        if (slot != null)
        {
            slot.alpha = fAlpha;
        }
    }

    private static T GetAt<T>(List<T> list, int index) where T : class
    {
        return (index >= 0 && index < list.Count) ? list[index] : null;
    }
}
