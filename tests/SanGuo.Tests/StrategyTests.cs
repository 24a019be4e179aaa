/*
 * Opens the strategy guide from the main menu and checks that its text starts with the heroes
 * section and holds a daily section on a later line.
 */
using Player;
using SanGuo.Common;
using Xunit;

public class StrategyTests
{
    [Fact]
    public void TheMenuShowsTheStrategyGuide()
    {
        Harness.Returning("chengyu241", "Zhongde");
        Harness.EnterGame("chengyu241");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click("UIManager/m_gbAllUIParent/Menu(Clone)/m_Table/Btn_Strategy");
        Assert.Equal(GameUIType.Strategy, UIManager.GetIns().CurShowUI);
        // Polled, because the guide's text is filled in after the window opens.
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbAllUIParent/Strategy(Clone)/dragCamera/labelContent").StartsWith("Heroes: level your heroes")));
        Assert.Contains("\nDaily: ", Harness.Label("UIManager/m_gbAllUIParent/Strategy(Clone)/dragCamera/labelContent"));
    }
}
