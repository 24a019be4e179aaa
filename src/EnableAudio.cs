/*
 * Plays the audiolPath clip as an overlapping effect each time the object is enabled.
 */
using UnityEngine;

public class EnableAudio : MonoBehaviour {

    public string audiolPath = "Media/Sound/gacha";
	
    void OnEnable()
    {
        AudioPlayer.GetIns().PlayEffectSound(audiolPath);
    }
}
