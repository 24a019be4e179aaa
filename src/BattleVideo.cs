using UnityEngine;
using LitJson;
using Assets.Script.Common;
using CardGame.Enums;

/// <summary>
/// Plays battles recorded with the client: a battle reply kept as JSON under Resources, played
/// like one from the server.
/// </summary>
public class BattleVideo
{
    private static BattleVideo instance = null;

    public static BattleVideo getInstance()
    {
        if (instance == null)
        {
            instance = new BattleVideo();
        }
        return instance;
    }

    private const string sInter1Path = "Data/BattleVideo/Inter1";

    /// <summary>
    /// The first introduction battle of a new player.
    /// </summary>
    public void PlayInter1()
    {
        Play(sInter1Path, BattleReason.Battle_ForNewIntro1);
    }

    private void Play(string sPath, BattleReason reason)
    {
        TextAsset asset = Resources.Load(sPath, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            UIDebug.LogError("BattleVideo: no record " + sPath);
            return;
        }
        TaskBattleRequest msg = JsonMapper.ToObject<TaskBattleRequest>(asset.text);
        msg.fightType = (byte)reason;
        BattleManager.GetInst().PlayBattle(msg);
    }
}
