/*
 * Runs the login scene's jobs against the test server. It covers the splash start with a
 * remembered name, registration with its entry checks, login with a wrong then a right password,
 * and a pick from the server list connecting to that game server. Most tests start from
 * Harness.LoginScene; the start test uses a fresh data folder and loads the Splash scene itself.
 */
using System.IO;
using Player;
using UnityEngine;
using Xunit;

public class LoginJobsTests
{
    const string Form = "LoginUI/m_ComplateLoginUI/";

    [Fact]
    public void StartShowsTheLoginPartWithTheRememberedName()
    {
        string data = Harness.Fresh();
        // Written before the Splash scene loads, so the login form reads the remembered name from
        // this config.
        File.WriteAllText(Path.Combine(data, "SanGuoLoginConfig.xml"),
            "<SanGuoLoginConfig><LoginConfig UserName_Rem=\"liubei01\" PassWord_Rem=\"secret1\" IPAddress=\"\" DeviceID=\"\" IsNewUser=\"0\" /></SanGuoLoginConfig>");
        Harness.Load("Splash");
        Assert.True(Harness.RunUntil(() => GameObject.Find("LoginUI/mLoginPart") != null, 4f));
        // A condition that never holds, so this only lets the short limit pass before the name
        // field is read.
        Harness.RunUntil(() => false, 0.05f);
        Assert.Equal("liubei01", Harness.Label("LoginUI/mLoginPart/mLoginPanel/mInputCtrl_UserName_First"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RegisterChecksTheEntryThenGetsAnIdAndRemembersIt()
    {
        string data = Harness.LoginScene();

        Harness.Register("abc", "secret1");
        // Checked without waiting: a three-letter name is refused before any round trip to the
        // server.
        Assert.True(Harness.ErrorShown("A name has 6 to 18 letters or digits"));

        Harness.Register("zhangfei01", "secret1");
        Assert.True(Harness.RunUntil(() => SanGuoLogin.UserID > 0));
        Assert.Equal(Harness.Server.Accounts.Find("zhangfei01").UserId, SanGuoLogin.UserID);
        // A successful registration writes the name into the same config file the start test
        // reads.
        Assert.Contains("UserName_Rem=\"zhangfei01\"", File.ReadAllText(Path.Combine(data, "SanGuoLoginConfig.xml")));

        // Registering a name that is already taken is refused by the server after a wait.
        Harness.Register("zhangfei01", "other11");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("This name is taken")));
    }

    [Fact]
    public void LoginRefusesAWrongPasswordAndAcceptsTheRightOne()
    {
        Harness.Server.Accounts.Register("guanyu001", "secret1");
        Harness.LoginScene();
        Harness.LogIn("guanyu001", "wrong11");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Wrong password")));

        // The name field keeps guanyu001, so only the password is typed again.
        PlayerHost.Type(Form + "mInputCtrl_PassWord", "secret1");
        PlayerHost.Click(Form + "m_btnLogin");
        Assert.True(Harness.RunUntil(() => SanGuoLogin.UserID == Harness.Server.Accounts.Find("guanyu001").UserId));
    }

    [Fact]
    public void ServerListShowsEveryServerAndChoosingOneConnectsToIt()
    {
        Harness.LoginScene();
        PlayerHost.Click("LoginUI/mLoginPart/mLoginPanel/Area/mInputCtrl_Area");
        // A second entry being present means the list has filled with more than one server.
        Assert.True(Harness.RunUntil(() => GameObject.Find("UIGrid/Login_ServerInfo2") != null));
        Assert.Equal("Chengdu", Harness.Label("UIGrid/Login_ServerInfo1/mServerName"));
        Assert.Equal("[Full]", Harness.Label("UIGrid/Login_ServerInfo1/mServerState"));

        PlayerHost.Click("UIGrid/Login_ServerInfo1");
        // Choosing an entry sets the address to the local test server's game port before
        // connecting.
        Assert.Equal("127.0.0.1:" + Harness.Server.Game.Port, SanGuoLogin.IPAddress);
        Assert.True(Harness.RunUntil(() => UIPopupLogin.GetActiveInst().GetPeer().PeerState == ExitGames.Client.Photon.PeerStateValue.Connected));
    }
}
