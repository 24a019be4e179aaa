using Player;
using Server;
using UnityEngine;
using Xunit;

public class NewPlayerTests
{
    const string Panel = "SelectCountryAndHero/";

    [Fact]
    public void NewPlayerChoosesCountryHeroAndNicknameThenEntersTheGame()
    {
        Harness.Returning("sunquan001", "Guanyu");
        Harness.LoginSceneWithServer();
        Harness.Register("liubei002", "secret1");
        Assert.True(Harness.RunUntil(() => GameObject.Find("SelectCountryAndHero") != null));
        Assert.NotNull(GameObject.Find("ShowStory"));

        PlayerHost.Click(Panel + "m_countrys1");
        PlayerHost.Click(Panel + "Hero2");
        PlayerHost.Type(Panel + "mNickInputCtrl", "Guanyu");
        PlayerHost.Click(Panel + "Confirm");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("This nickname is taken")));
        PlayerHost.Type(Panel + "mNickInputCtrl", "");
        PlayerHost.Click(Panel + "Confirm");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("A name has 3 to 8 characters")));

        PlayerHost.Type(Panel + "mNickInputCtrl", "Zhuge");
        PlayerHost.Click(Panel + "Confirm");
        Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Level_1", 20f));
        Assert.Equal("Zhuge", SanGuoNick.Nickname);
        Assert.Equal(2, SanGuoNick.CountryID);
        Assert.Equal(1000002, SanGuoNick.PlayerIconID);
    }

    [Fact]
    public void ReturningPlayerGoesStraightIntoTheGameAsBefore()
    {
        Harness.Returning("caocao002", "Mengde");
        Harness.LoginSceneWithServer();
        Harness.LogIn("caocao002", "secret1");
        Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Level_1", 20f));
        Assert.Equal(new object[] { "Mengde", 3, 1000004 }, new object[] { SanGuoNick.Nickname, SanGuoNick.CountryID, SanGuoNick.PlayerIconID });
    }

    [Fact]
    public void GameSceneConnectsLoadsTablesAndShowsThePlayerInfo()
    {
        PlayerState p = Harness.Returning("zhaoyun003", "Zilong");
        p.Gold = 321;
        p.Ap = 42;
        Harness.LoginSceneWithServer();
        Harness.LogIn("zhaoyun003", "secret1");
        Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Level_1", 20f));
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Name") == "Zilong"));
        Assert.Equal("321", Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Gold"));
        Assert.Equal("1", Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Level"));
        Assert.Equal("42/60", Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Ap"));
        Assert.True(SanGuoClient.GetActiveInst().Request(CardGame.Enums.OperationCode.PlayerInfo, new System.Collections.Generic.Dictionary<byte, object>()));
        Assert.NotNull(CTableManage.GetTableMng());
        Assert.NotNull(NewCardManager.GetInst().GetCard(1520080));
    }
}
