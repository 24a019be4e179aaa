/*
 * Records OldTaskManager's card and level-up events as flags; on the next frame, Update spawns the
 * matching audio prefab at this object's position and rotation, then clears the flag.
 */
using UnityEngine;

public class AudioEvent : MonoBehaviour {
    public GameObject CardAudio;
    public GameObject LevelUpAudio;
    public bool CardAudioSwitch = false;
    public bool LevelUpAudioSwitch = false;

    void Start() {
        OldTaskManager.EvnPlayCardAudio += ChangeCardAudio;
        OldTaskManager.EvnPlayLevelUpAudio += ChangeLevelUpAudio;
    }
    void ChangeCardAudio() {
        CardAudioSwitch = true;
    }
    void ChangeLevelUpAudio() {
        LevelUpAudioSwitch = true;
    }
    void Update() {
        // Several events before one Update still spawn only one instance, because the flag is a
        // bool, not a count.
        if (CardAudioSwitch) {
            Instantiate(CardAudio, transform.position, transform.rotation);
            CardAudioSwitch = false;
        }
        if (LevelUpAudioSwitch) {
            Instantiate(LevelUpAudio, transform.position, transform.rotation);
            LevelUpAudioSwitch = false;
        }
    }
}
