/*
 * Floating dialog that, once StartMoveEffect is called, drifts upward each frame with falling
 * speed, pauses, fades its children through UpdateAlpha messages and then destroys itself. Its
 * OnClose reports to onClose at once with no shrink animation or hiding, and StartMoveEffect
 * triggers that report as Cancel after 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class UIDialogMoveBase : UIDialogBase
{

    int stopFrameCount = 0;
    bool isStart = false;
    float speendUpNum = 1f;
    float alphaf = 1f;


    void Update()
    {
        if (!isStart)
            return;
        bool isEnd = false;
        // Trace: speed drops 0.08 per frame from 1, so num goes 20, 18.4, … 2.4 over 12 frames,
        // about 134 units total; then 31 still frames, then about 20 frames of alpha falling 0.05.
        float num = 20 * speendUpNum;
        if (num < 1)
        {
            isEnd = true;
        }
        else
        {
            speendUpNum = speendUpNum - 0.08f;
        }
        if (isEnd)
        {
            if (stopFrameCount > 30)
            {
                alphaf -= 0.05f;
                gameObject.BroadcastMessage("UpdateAlpha", alphaf, SendMessageOptions.DontRequireReceiver);
                if (alphaf <= 0)
                {
                    isStart = false;
                    Dps();
                }
            }
            else
            {
                stopFrameCount++;
            }
            return;
        }
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + num, gameObject.transform.localPosition.z);
    }

    public virtual void StartMoveEffect()
    {
        speendUpNum = 1f;
        stopFrameCount = 0;
        alphaf = 1f;
        isStart = true;
        StartCoroutine(OnCancel());
    }

    IEnumerator OnCancel()
    {
        yield return new WaitForSeconds(0.1f);
        OnClose(SelectType.Cancel);
    }

    protected override void OnClose(SelectType selectType)
    {
        if (onClose != null)
        {
            onClose(Index, selectType);
        }
    }

    void Dps()
    {
        // onClose is cleared before destruction so no later call can reach the old listener.
        onClose = null;
        Destroy(gameObject);
    }

}
