/*
 * Plays sound clips loaded from Resources, either one at a time or overlapping. Start publishes
 * the instance through GetIns and fills soundDic from an XML table. Awake subscribes
 * PlayRandomSound to a message event, and OnDestroy removes it. PlayRandomSound looks up a
 * SoundInfo by ID, picks one file at random from the list for the requested RandomSoundType, and
 * hands it to PlaySoundAlone or PlayEffectSound. Both players attach to the GameObject holding the
 * shared static AudioListener, adding one to a camera if none is found. Overlapping sources are
 * collected in mNowPlayList so Update can destroy the ones that have finished.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// 音乐管理类
/// 可以播放随机音乐/独立音乐
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// One row of the sound table. Each list field collects every matching file name for one event,
    /// relative to szSoundFloder, so PlayRandomSound can choose among them; chiefSelf and
    /// chiefFriend hold a single name each.
    /// </summary>
    public class SoundInfo
    {
        public int nSoundId;
        public string szName;
        public List<string> szHeaveHit = new List<string>();// 重击
        public List<string> szSkillCast = new List<string>();// 施放技能
        public List<string> szSelectHero = new List<string>();// 英雄点击
        public List<string> szClick = new List<string>();// 点击升级、抽取卡牌
        public List<string> szBossIn = new List<string>();// Boss登场
        public List<string> szBossLose = new List<string>();// Boss挑战失败
        public List<string> szBossWin = new List<string>();// Boss挑战成功
        public List<string> szAllHit = new List<string>();// 差点...结束
        public List<string> szSecret = new List<string>();//点击获得秘宝
        public string chiefSelf = string.Empty;// 主将死
        public string chiefFriend = string.Empty;// 友方主将死
    }

    /// <summary>
    /// Selects the SoundInfo list in PlayRandomSound; callers pass it boxed in objParam, so the
    /// numeric values matter.
    /// </summary>
    public enum RandomSoundType
    {
        EmHeaveHit = 0, // 重击
        EmSkillCast,    // 施放技能
        EmSelectHero,   // 英雄点击
        EmClick,        // 点击升级、抽取卡牌
        EmSercret,		//点击获得秘宝       4
        EmBossIn,       // BOSS登场
        EmBossLose,     // BOSS挑战失败
        EmBossWin,      // BOSS挑战成功
        EmAllHit,       // 差点...结束
    } 

    public const string RESOURCES_PATH = "Media/Sound/HeroSound/";
    static string szSoundFloder = "Media/Sound/HeroSound/";

    /// <summary>
    /// Set in Start and returned by GetIns; stays null until an AudioPlayer has started.
    /// </summary>
    private static AudioPlayer ins;
    private float fStartTime = 0.0f;
    /// <summary>
    /// Static and shared by every AudioPlayer: both play methods attach their AudioSource
    /// components to this listener's GameObject.
    /// </summary>
    private static AudioListener mListener = null;

    /// <summary>
    /// 声效数据字典
    /// </summary>
    public Dictionary<int, SoundInfo> soundDic = new Dictionary<int, SoundInfo>();
    /// <summary>
    /// Overlapping sources created by PlayEffectSound, kept so Update can destroy each one after it
    /// stops.
    /// </summary>
    List<AudioSource> mNowPlayList = new List<AudioSource>();

    RandomSoundType curSoundType;

    /// <summary>
    /// Also caches an existing AudioListener if none is cached yet, so later playback can skip the
    /// camera fallback.
    /// </summary>
    public static AudioPlayer GetIns()
    {
        if (mListener == null)
        {
            mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
        }

        return ins;
    }

    public SoundInfo GetSoundInfo(int soundID)
    {
        if(soundDic.ContainsKey( soundID))
        {
            return soundDic[soundID];
        }

        return null;
    }

    /// <summary>
    /// 加载XML数据
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadRandomSoundTable(string strFileName)
    {
        // Clearing first makes a reload replace the table instead of merging with it.
        soundDic.Clear();
        TextAsset asset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        // 读取XML
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(asset.text));

        XmlNode root = xmlDoc.DocumentElement;
        // Each child of the root element is one sound entry; its own children are read in order
        // into a fresh SoundInfo.
        for (XmlNode HousesXNode = root.FirstChild; HousesXNode != null; HousesXNode = HousesXNode.NextSibling)
        {
            XmlNode pill = HousesXNode.FirstChild;

            SoundInfo si = new SoundInfo();
            while (pill != null)
            {
                // ID, Name, ChiefSelf and ChiefFriend must match exactly, while the event tags
                // only need to contain their keyword, so tags such as GetCrit1 and GetCrit2 both
                // land in szHeaveHit. The first matching branch wins, and unmatched tags are
                // ignored.
                if (pill.Name.CompareTo("ID") == 0)
                {
                    si.nSoundId = System.Convert.ToInt32(pill.InnerText);
                }
                else if (pill.Name.CompareTo("Name") == 0)
                {
                    si.szName = System.Convert.ToString(pill.InnerText);
                }
                else if (pill.Name.Contains("GetCrit"))
                {
                    si.szHeaveHit.Add(pill.InnerText);// 添加重击
                }
                else if (pill.Name.Contains("PutSkill"))
                {
                    si.szSkillCast.Add(pill.InnerText);// 添加施放技能
                }
                else if (pill.Name.Contains("Choose"))
                {
                    si.szSelectHero.Add(pill.InnerText);// 添加英雄点击
                }
                else if (pill.Name.Contains("Click"))
                {
                    si.szClick.Add(pill.InnerText);// 添加点击升级、抽取卡牌
                }
                else if (pill.Name.Contains("BossArise"))
                {
                    si.szBossIn.Add(pill.InnerText);// 添加BOSS登场
                }
                else if (pill.Name.Contains("BossLose"))
                {
                    si.szBossLose.Add(pill.InnerText);// 添加BOSS挑战失败
                }
                else if (pill.Name.Contains("BossWin"))
                {
                    si.szBossWin.Add(pill.InnerText);// 添加BOSS挑战成功
                }
                else if (pill.Name.Contains("PutSecret"))
                {
                    si.szSecret.Add(pill.InnerText);// 添加获得秘宝
                }
                else if (pill.Name.Contains("ArmyAssault"))
                {
                    si.szAllHit.Add(pill.InnerText);// 差点...结束
                }
                else if (pill.Name.CompareTo("ChiefSelf") == 0)
                {
                    si.chiefSelf = System.Convert.ToString(pill.InnerText);// 主将死
                }
                else if (pill.Name.CompareTo("ChiefFriend") == 0)
                {
                    si.chiefFriend = System.Convert.ToString(pill.InnerText);// 友方主将死
                }

                pill = pill.NextSibling;
            }

            // Indexer assignment means a later entry with the same ID replaces an earlier one; an
            // entry lacking an ID element is stored under 0.
            soundDic[si.nSoundId] = si;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // 注册随机播放声音消息
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_PlayRandomSound, PlayRandomSound);
    }

    /// <summary>
    /// 开始
    /// </summary>
    void Start()
    {
        ins = this;

        // The table is loaded only here, so any PlayRandomSound request that arrives between Awake
        // and Start finds soundDic empty and only logs a warning.
        LoadRandomSoundTable("Data/HeroSoundInfo");
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    void OnDestroy()
    {
        // 销毁随机播放声音消息
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_PlayRandomSound, PlayRandomSound);
    }

    /// <summary>
    /// 播放随机声效消息处理
    /// </summary>
    /// <param name="param"></param>
    public void PlayRandomSound(MsgEventParam param)
    {
        // 根据id找英雄
        int nSoundId = (int)param.lParam;
        RandomSoundType rst = (RandomSoundType)(int)param.objParam;
        // Unknown IDs are reported and ignored rather than throwing from the dictionary indexer.
        if(!soundDic.ContainsKey( nSoundId))
        {
            UIDebug.LogWarning("不包含指定声效,id-" + nSoundId);
            return;
        }
        SoundInfo si = soundDic[nSoundId];

        if (si != null)
        {
            // alone decides the player: EmHeaveHit and EmSkillCast overlap other sounds, while
            // every other type cuts off the previous single sound. A value with no case leaves
            // soundStrList null, so nothing plays.
            bool alone = false;
            // 获取声效组
            List<string> soundStrList = null;
            switch (rst)
            {
                case RandomSoundType.EmClick:
                    soundStrList = si.szClick;
                    alone = true;
                    break;

                case RandomSoundType.EmSkillCast:
                    soundStrList = si.szSkillCast;
                    // curSoundType is updated only for the two overlapping types.
                    curSoundType = RandomSoundType.EmSkillCast;
                    break;

                case RandomSoundType.EmSelectHero:
                    soundStrList = si.szSelectHero;
                    alone = true;
                    break;

                case RandomSoundType.EmHeaveHit:
                    soundStrList = si.szHeaveHit;
                    alone = false;
                    curSoundType = RandomSoundType.EmHeaveHit;
                    break;
                case RandomSoundType.EmSercret:
                    soundStrList = si.szSecret;     // 获得秘宝
                    alone = true;
                    break;
                case RandomSoundType.EmBossIn:
                    soundStrList = si.szBossIn;
                    alone = true;
                    break;

                case RandomSoundType.EmBossLose:
                    soundStrList = si.szBossLose;
                    alone = true;
                    break;

                case RandomSoundType.EmBossWin:
                    soundStrList = si.szBossWin;
                    alone = true;
                    break;

                case RandomSoundType.EmAllHit:
                    soundStrList = si.szAllHit;
                    alone = true;
                    break;
            }

            // 播放随机音效
            if (soundStrList != null && soundStrList.Count > 0)
            {
                // The int overload excludes the upper bound, so with three files the index is 0, 1
                // or 2; an empty list never reaches here because of the check above.
                int randomIndex = UnityEngine.Random.RandomRange(0, soundStrList.Count);
                string szSoundPath = szSoundFloder + soundStrList[randomIndex];

                if (alone)
                {
                    PlaySoundAlone(szSoundPath);
                }
                else
                {
                    PlayEffectSound(szSoundPath);
                }
            }
        }
    }

    /// <summary>
    /// 播放独立音乐
    /// </summary>
    /// <param name="sPath">路径</param>
    public void PlaySoundAlone(string sPath)
    {
        // Both players return silently when the game-music setting is off.
        if ( !SystemManager.GetInstance().IsPlayGmMusic)
        {
            return;
        }

        var clip = Resources.Load(sPath);
        AudioClip audioClip = clip as AudioClip;
        if (audioClip == null)
        {
            UIDebug.Log("sound 路径没找到:" + sPath, UIDebugLogType.Debug);
            return;
        }

        // Fallback when no listener is cached: try Camera.main first, then any camera, and add a
        // new AudioListener to it.
        if (mListener == null)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                camera = FindObjectOfType(typeof(Camera)) as Camera;
            }

            if (camera != null)
            {
                mListener = camera.gameObject.AddComponent<AudioListener>();
            }
        }

        // Reusing the one AudioSource on the listener's object, and stopping it first, keeps at
        // most one of these sounds playing; the source is created on first use.
        AudioSource audio = mListener.audio;

        if (audio == null)
        {
            audio = mListener.gameObject.AddComponent<AudioSource>();
        }
        else
        {
            audio.Stop();
        }

        audio.clip = audioClip;
        audio.Play();
        UIDebug.Log("唯一音效成功：" + sPath, UIDebugLogType.Debug);
    }

    /// <summary>
    /// 播放重叠音乐(需要注意父对象并不会移除音频节点，所以要此播放器做一个移除处理，已处理)
    /// </summary>
    /// <param name="sPath"></param>
    public void PlayEffectSound(string sPath)
    {
        if (!SystemManager.GetInstance().IsPlayGmMusic)
        {
            return;
        }

        var clip = Resources.Load(sPath);
        AudioClip audioClip = clip as AudioClip;
        if (audioClip == null)
        {
            UIDebug.Log("@@@@@@@@@@@@@@@@@@@@sound 路径没找到:" + sPath, UIDebugLogType.Debug);
            return;
        }

        // Unlike PlaySoundAlone, this searches the scene for an existing listener before adding
        // one to a camera.
        if (mListener == null)
        {
            mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
        }

        if (mListener == null)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                camera = FindObjectOfType(typeof(Camera)) as Camera;
            }

            if (camera != null)
            {
                mListener = camera.gameObject.AddComponent<AudioListener>();
            }
        }

        // A new AudioSource per call lets clips overlap; the component stays on the object after
        // the clip ends, which is why it is tracked below.
        AudioSource audio = mListener.gameObject.AddComponent<AudioSource>();

        audio.clip = audioClip;
        audio.Play();
        UIDebug.Log("重叠音效播放成功：" + sPath, UIDebugLogType.Debug);

        mNowPlayList.Add(audio);
    }

    /// <summary>
    /// OnUpdate
    /// </summary>
    void Update()
    {
        // Skips the sweep until 20 seconds have passed since fStartTime, which is reset each time
        // a sweep runs.
        if (Time.realtimeSinceStartup - fStartTime < 20.0f)
        {
            return;
        }

        fStartTime = Time.time;

        // Walking backwards keeps indices valid while RemoveAt shifts later entries down; only
        // sources that are no longer playing are destroyed.
        for (var i = mNowPlayList.Count - 1; i >= 0; i--)
        {
            if (mNowPlayList[i] != null)
            {
                if (!mNowPlayList[i].isPlaying)
                {
                    // Destroy removes only the AudioSource component, not the GameObject that
                    // carries the listener.
                    Destroy(mNowPlayList[i]);
                    mNowPlayList[i] = null;
                    mNowPlayList.RemoveAt(i);
                }
            }
        }
    }
}
