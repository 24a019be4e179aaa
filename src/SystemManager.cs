/*
 * Singleton that turns the PlayerPrefs keys into background and game music on/off states and
 * applies them to the current scene.
 */
using System;
using UnityEngine;

public class SystemManager
{
    public const string tagBgMusic = "BgMusic";
    public const string tagGmMusic = "GameMusic";

    private bool isPlayGmMusic = false;
    private bool isPlayBgMusic = true;

    private SystemManager()
    {

    }

    private static SystemManager instance = new SystemManager();
    public static SystemManager GetInstance()
    {
        return instance;
    }
    public bool IsPlayBgMusic
    {
        get
        {
            GetMusciState();
            return isPlayBgMusic;
        }
    }

    public bool IsPlayGmMusic
    {
        get
        {
            GetMusciState();
            return isPlayGmMusic;
        }
    }
    public void RefreshMusic(AudioSource source = null)
    {
        GetMusciState();
        SetMusciPlay(source);
    }
    private void GetMusciState()
    {
        // A missing key reads as 0, so music counts as on by default and any other value means
        // off.
        int keyBgIunt = PlayerPrefs.GetInt(tagBgMusic);
        int keyGmlunt = PlayerPrefs.GetInt(tagGmMusic);
        if (keyBgIunt == 0)
            isPlayBgMusic = true;
        else
            isPlayBgMusic = false;

        if (keyGmlunt == 0)
            isPlayGmMusic = true;
        else
            isPlayGmMusic = false;
    }

    private void SetMusciPlay(AudioSource source = null)
    {
        try
        {
            // In Level_0 only the passed source is switched, and a null source throws an exception
            // that the catch below logs.
            if (Application.loadedLevelName == "Level_0")
            {
                // IsPlayBgMusic rereads PlayerPrefs before it returns.
                source.enabled = IsPlayBgMusic;
            }
            else if (Application.loadedLevelName == "Level_1")
            {
                AudioManger.GetIns().IsPlayMusicByType(true, isPlayBgMusic, true);
                AudioManger.GetIns().IsPlayMusicByType(false, isPlayGmMusic, true);
            }
        }
        catch (Exception e)
        {
            UIDebug.LogError("没有声音组件：" + e.ToString());
        }
    }
}
