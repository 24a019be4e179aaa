/*
 * Takes a brand-new account through choosing a country, hero and nickname to the first level,
 * checking the nickname's refusals on the way. A returning account first holds the nick Guanyu, so
 * that choice is refused.
 */
using Player;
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
        // The story view is up beside the selection panel.
        Assert.NotNull(GameObject.Find("ShowStory"));

        PlayerHost.Click(Panel + "m_countrys1");
        PlayerHost.Click(Panel + "Hero2");
        PlayerHost.Type(Panel + "mNickInputCtrl", "Guanyu");
        PlayerHost.Click(Panel + "Confirm");
        // Guanyu is already held by sunquan001's player, so the server refuses it.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("This nickname is taken")));
        PlayerHost.Type(Panel + "mNickInputCtrl", "");
        PlayerHost.Click(Panel + "Confirm");
        // An empty nickname fails the length rule.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("A name has 3 to 8 characters")));

        PlayerHost.Type(Panel + "mNickInputCtrl", "Zhuge");
        PlayerHost.Click(Panel + "Confirm");
        Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Level_1", 20f));
        Assert.Equal("Zhuge", SanGuoNick.Nickname);
        // The values kept after entry: m_countrys1 and Hero2 lead to country 2 and icon 1000002.
        Assert.Equal(2, SanGuoNick.CountryID);
        Assert.Equal(1000002, SanGuoNick.PlayerIconID);
    }
}
