/*
 * Plays Media/Sound/ plus audioName as an overlapping effect on OnClick.
 */
using UnityEngine;

public class OKBtnAudio : MonoBehaviour {

    public string audioName = "button_normal";

    void OnClick()
    {
        AudioPlayer.GetIns().PlayEffectSound("Media/Sound/"+audioName);
    }
}
