/*
 * Plays battle music in two stages. Start picks one of two tracks at random and plays its
 * non-looping intro at half volume. Update then waits 14 seconds for track 0, or 12 for track 1,
 * before PlayFightAudio switches the same AudioSource to the looping main track. Both steps check
 * the background-music setting and disable the source when it is off.
 */
using UnityEngine;

public class FightAudioController : MonoBehaviour {

    //预备战斗音乐
    private string[] szPreFightAudioPath = new string[2];
    //战斗音乐
    private string[] szFightAudioPath = new string[2];
    int nPlayIdx = 0;
    float fStartTime = 0.0f;
    bool bPlayAlreay = false;

    // Use this for initialization
    void Start () {
        szPreFightAudioPath[0] = "Media/Music/bgm_battle1_intro";
        szPreFightAudioPath[1] = "Media/Music/bgm_battle2_intro";
        szFightAudioPath[0] = "Media/Music/bgm_battle1";
        szFightAudioPath[1] = "Media/Music/bgm_battle2";

        // The int overload excludes 2, so the index is 0 or 1.
        nPlayIdx = Random.RandomRange(0, 2);
        AudioSource audio = gameObject.AddComponent<AudioSource>();
        var clip = Resources.Load(szPreFightAudioPath[nPlayIdx]);
        AudioClip audioClip = clip as AudioClip;
        // Timing starts here even when the intro clip is missing, so the main track still follows
        // after the delay.
        fStartTime = Time.time;
        if (audioClip == null)
        {
            return;
        }
        
        if (!SystemManager.GetInstance().IsPlayBgMusic)
        {
            audio.Stop();
            audio.enabled = false;
            return;
        } 
            
        audio.enabled = true;

        audio.clip = audioClip;
        audio.volume = 0.5f;
        audio.loop = false;
        audio.Play();      
    }
	
	// Update is called once per frame
	void Update () {

        if (bPlayAlreay)
        {
            return;
        }

        if (nPlayIdx == 0 && (Time.time - fStartTime) >= 14.0f)
        {
            PlayFightAudio();
        }
        else if (nPlayIdx == 1 && (Time.time - fStartTime) >= 12.0f)
        {
            PlayFightAudio();
        }
	}

    private void PlayFightAudio()
    {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        var clip = Resources.Load(szFightAudioPath[nPlayIdx]);
        AudioClip audioClip = clip as AudioClip;
        if (audioClip == null)
        {
            return;
        }

        if (!SystemManager.GetInstance().IsPlayBgMusic)
        {
            audio.Stop();
            audio.enabled = false;
            return;
        } 

        audio.enabled = true;

        audio.clip = audioClip;
        audio.volume = 0.5f;
        audio.loop = true;
        audio.Play();

        // Set only after a successful play, so a missing clip or disabled music makes Update call
        // this again every frame once the delay has passed.
        bPlayAlreay = true;
    }
}
