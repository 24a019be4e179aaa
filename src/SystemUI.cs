using UnityEngine;
using Assets.Script.Friend;
using Assets.Script.Item;

public class SystemUI : UIPopupBase
{
    public GameObject[] checkBoxs;
    public GameObject btnHome;

    public GameObject btnGM;
    void Start()
    {
        Even_LeaveGame = new Dele_LeaveGame(LeaveGame);

        for (int i = 0; i < checkBoxs.Length; i++)
        {
            UIEventListener.Get(checkBoxs[i]).onClick += SetMusic;
        }
        UIEventListener.Get(btnHome).onClick += ReturnToLogin;
        UIEventListener.Get(btnGM).onClick += OpenUI;
        SystemManager.GetInstance().RefreshMusic(null);
        // checkBoxs[0] must be the music switch and checkBoxs[1] the sound switch.
        SetUI(checkBoxs[0], SystemManager.GetInstance().IsPlayBgMusic);
        SetUI(checkBoxs[1], SystemManager.GetInstance().IsPlayGmMusic);
    }
    /// <summary>
    /// 点击按钮，音效音乐开关
    /// </summary>
    /// <param name="obj"></param>
    private void SetMusic(GameObject obj)
    {
        
        // The current state is read from the label text, so it must stay exactly "ON" or "OFF".
        bool isOn = obj.transform.FindChild("Label").GetComponent<UILabel>().text == "ON" ;
        // Buttons whose name holds "Bg" control music; all others control sound effects.
        bool isBg = obj.name.Contains("Bg");

        isOn = !isOn;

        //设置ui
        SetUI(obj, isOn);
        //根据类型暂停或者开启声音
        AudioManger.GetIns().IsPlayMusicByType(isBg, isOn, true);
    }

    /// <summary>
    /// 设置ui
    /// </summary>
    /// <param name="btn"></param>
    private void SetUI(GameObject btn,bool isOn)
    {
        UILabel label = btn.transform.FindChild("Label").GetComponent<UILabel>();
        UISprite sprite = btn.transform.FindChild("Background").GetComponent<UISprite>();
        if (!isOn)
        {
            label.text = "OFF";
            sprite.spriteName = "按钮标题样式3";
        }
        else
        {
            label.text = "ON";
            sprite.spriteName = "按钮标题样式1";
        }
    }

    /// <summary>
    /// 返回至登录界面
    /// </summary>
    /// <param name="obj"></param>
    private void ReturnToLogin(GameObject obj)
    {
        SanGuoClient.GetActiveInst().LevelGame();
    }

    private void OpenUI(GameObject obj)
    {
        GameObject gm = GameObject.Find("Anchor");
        GMUI ui = gm.GetComponent<GMUI>();
        ui.OpenGM("SystemUI open");
    }

    public delegate void Dele_LeaveGame();
    public static Dele_LeaveGame Even_LeaveGame;


    /// <summary>
    /// 离开游戏 (SanGuoClient.LevelGame): what the managers keep of the player goes, so that the next
    /// entering, of the same player or another, works as the first of a run: the new-hand lead and
    /// the notices of entering, the levels' stars, the items, the treasure piece last shown, the mail,
    /// chat and friends.
    /// </summary>
    private void LeaveGame()
    {
        NewhandLeadManager.LeaveGame();
        NoticeManager.GetInstance().IsFirstShowNoticePanel = true;
        NoticeManager.GetInstance().SetState(true);
        TaskManager.GetInst().mTaskStarList.Clear();
        ItemManager.getInstance().LeaveGame();
        TreasureManager.GetInst().ITreasurePieceID = 0;
        MailManager.LeaveGame();
        ChatManager.LeaveGame();
        FriendMgr.GetInst().FirendDictionary.Clear();
        FriendMgr.GetInst().FightFriendList.Clear();
    }

}
