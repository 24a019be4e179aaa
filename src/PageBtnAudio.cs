/*
 * Plays Media/Sound/ plus audioName as an overlapping effect on OnClick.
 */
using UnityEngine;

public class PageBtnAudio : MonoBehaviour {

    public string audioName = "button_tag";

    void OnClick()
    {
        AudioPlayer.GetIns().PlayEffectSound("Media/Sound/" + audioName);
    }
}
