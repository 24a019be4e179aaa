/*
 * Switches which of four music GameObjects is active according to the UI screen being shown, and
 * records music on/off choices in PlayerPrefs. Awake registers one shared instance, which GetIns
 * returns. Start silences everything. CheckMusic then maps the current UI type to an EAudioType,
 * and PlayMusicbyType activates the matching object. mCurType remembers the last request, so
 * repeated requests do nothing. The fight screen's audio is handled separately, by removing its
 * AudioSource and FightAudioController and, when turning it on, adding a fresh controller.
 */
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Common;


public class AudioManger : IgnoreTimeScale
{
    #region 声音列表

    public enum EAudioType
    {
        No,
        NormalBMG,
        Ghost,
        Battle,
        BossBattle,
        Task
    }

    public GameObject mMusicBackGround;
    public GameObject mTaskAudio;

    public GameObject mBossFightMusic;

    public GameObject mGhostMusic;

    /// <summary>
    /// Last requested music type. PlayMusicbyType compares against it to skip repeats, CheckMusic
    /// reads it, and StopAllMusic resets it to No.
    /// </summary>
    EAudioType mCurType;

    #endregion
    /// <summary>
    /// Set in Awake, so GetIns returns null until an instance has woken, and the last instance to
    /// wake replaces any earlier one.
    /// </summary>
    static AudioManger ins = null;
    public static AudioManger GetIns()
    {
        return ins;
    }

    void Awake()
    {
        ins = this;
    }

    void Start()
    {
        // Runs after Awake, so every music object starts inactive and mCurType starts as No.
        StopAllMusic();
    }


    public void StopAllMusic()
    {
        mMusicBackGround.SetActive(false);
        mTaskAudio.SetActive(false);
        mGhostMusic.SetActive(false);
        mBossFightMusic.SetActive(false);
        mCurType = EAudioType.No;

    }

    public void PlayMusicbyType(EAudioType type, bool bTurnOffOthers = true)
    {
        // A repeated request returns before anything is stopped, so calling CheckMusic again on
        // the same screen leaves the current track untouched.
        if (type == mCurType)
            return;
        // With bTurnOffOthers false, objects that are already active stay on, so two tracks can
        // sound together while mCurType records only the newest.
        if (bTurnOffOthers)
            StopAllMusic();

        mCurType = type;

        switch (type)
        {
            case EAudioType.NormalBMG:
                mMusicBackGround.SetActive(true);
                break;
            case EAudioType.Ghost:
                mGhostMusic.SetActive(true);
                break;
            case EAudioType.Task:
                mTaskAudio.SetActive(true);
                break;
            // Battle activates no object, but mCurType still becomes Battle, which CheckMusic
            // later reads on the friend-select and start screens.
            case EAudioType.Battle:
                break;
            case EAudioType.BossBattle:
                {
                    mBossFightMusic.SetActive(true);
                }
                break;
            default:
                // Of the declared values, only No reaches here, so mCurType ends as No.
                mCurType = EAudioType.No;
                break;
        }
    }

    /// <summary>
    /// 是否播放背景音乐
    /// </summary>
    /// <param name="isBgMusic">true背景音乐 false声效</param>
    /// <param name="isPlay">true播放 false 停止</param>
    /// <param name="isRecard">是否记录true记录 false不记录</param>
    public void IsPlayMusicByType(bool isBgMusic, bool isPlay,bool isRecard= true)
    {
       
        UIDebug.LogWarning(isBgMusic + "<>" + isPlay);

        if (isBgMusic)//背景音乐
        {

            // Only the AudioSource components are toggled, so which GameObject is active stays as
            // PlayMusicbyType left it.
            mMusicBackGround.audio.enabled = isPlay;
            mTaskAudio.audio.enabled = isPlay;
            mGhostMusic.audio.enabled = isPlay;
            mBossFightMusic.audio.enabled = isPlay;
            if (isRecard)
            {
                if (isPlay)
                {
                    // The stored flag is inverted: 0 means music on and 1 means off.
                    PlayerPrefs.SetInt("BgMusic", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("BgMusic", 1);
                }

            }
        }
        else
        {
            // For sound effects, only the preference is written; no component is changed here.
            if (isRecard)
            {
                if (isPlay)
                {
                    PlayerPrefs.SetInt("GameMusic", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("GameMusic", 1);
                }
            }
        }
    }
    public void CheckMusic()
    {
        if (UIManager.GetIns().CurShowUI == GameUIType.Task
           || UIManager.GetIns().CurShowUI == GameUIType.Task_ChooseLev
           || UIManager.GetIns().CurShowUI == GameUIType.TaskAmla
           || UIManager.GetIns().CurShowUI == GameUIType.TaskMain)
        {
            AudioManger.GetIns().PlayMusicbyType(AudioManger.EAudioType.Task);
        }
        else if (UIManager.GetIns().CurShowUI == GameUIType.FightScene)
        {
            if (BattleManager.GetInst().GetBattleReason() == BattleReason.Battle_ForBoss)
            {
                AudioManger.GetIns().PlayMusicbyType(AudioManger.EAudioType.BossBattle);
            }
            else
            {
                AudioManger.GetIns().PlayMusicbyType(AudioManger.EAudioType.Battle);
            }
        }
        else if (UIManager.GetIns().CurShowUI == GameUIType.BossInvade)
        {
            AudioManger.GetIns().PlayMusicbyType(AudioManger.EAudioType.Ghost);
        }
        else if (UIManager.GetIns().CurShowUI == GameUIType.Fight_SelectFriend
            || UIManager.GetIns().CurShowUI == GameUIType.Fight_StartOK)
        {
            // Coming from a battle, these screens switch to Task music; otherwise the current
            // track keeps playing.
            if (mCurType == AudioManger.EAudioType.Battle)
            {
                AudioManger.GetIns().PlayMusicbyType(AudioManger.EAudioType.Task);
            }
        }
        else
        {
            AudioManger.GetIns().PlayMusicbyType(AudioManger.EAudioType.NormalBMG);
        }

    }



    public void TurnOffFightAudio()
    {
        GameObject go = UIManager.GetIns().GetUI(GameUIType.FightScene);

        if (go != null)
        {



            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null)
            {
                // Destroy is deferred to the end of the frame, so the component still exists for
                // the rest of this frame.
                GameObject.Destroy(audio);
            }

            FightAudioController controller = go.GetComponent<FightAudioController>();
            if (controller != null)
            {
                GameObject.Destroy(controller);
            }
        }
    }

    public void TurnOnFightAudio()
    {
        GameObject go = UIManager.GetIns().GetUI(GameUIType.FightScene);

        if (go != null)
        {



            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null)
            {
                GameObject.Destroy(audio);
            }

            FightAudioController controller = go.GetComponent<FightAudioController>();
            if (controller != null)
            {
                GameObject.Destroy(controller);
            }
            // The old controller is removed only at frame end while the new one is added at once,
            // so both sit on the object until then.
            controller = go.AddComponent<FightAudioController>();
        }
    }
}
