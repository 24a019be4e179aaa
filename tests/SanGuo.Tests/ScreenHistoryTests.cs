using System.IO;
using SanGuo.Common;
using UnityEngine;
using Xunit;

public class ScreenHistoryTests
{
    [Fact]
    public void UIManagerOpensViewsAndGoesBackThroughTheHistory()
    {
        Harness.Fresh();
        string resources = EnginePaths.ResourcesPath;
        string views = Path.Combine(Path.GetTempPath(), "sanguo-views-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(views, "NewUIPrefab"));
        foreach (GameUIType type in new[] { GameUIType.HomePage, GameUIType.Friend, GameUIType.NormalBag, GameUIType.Reward })
            File.WriteAllText(Path.Combine(views, "NewUIPrefab", type + ".prefab"), "UIPopupBase\n");
        EnginePaths.ResourcesPath = views;
        try
        {
            UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
            ui.ShowUI(GameUIType.Friend);
            ui.ShowUI(GameUIType.NormalBag);
            ui.ShowUI(GameUIType.Reward);
            Assert.Equal(GameUIType.NormalBag, ui.PreUI);
            Assert.False(ui.GetUI(GameUIType.NormalBag).activeSelf);

            ui.BackToPreUI();
            Assert.Equal(GameUIType.NormalBag, ui.CurShowUI);
            Assert.True(ui.GetUI(GameUIType.NormalBag).activeSelf);
            ui.BackToPreUI();
            Assert.Equal(GameUIType.Friend, ui.CurShowUI);

            ui.ShowUI(GameUIType.HomePage);
            Assert.Equal(GameUIType.Unknow, ui.PreUI);
            ui.ShowUI(GameUIType.Reward);
            ui.BackToPreUI();
            Assert.Equal(GameUIType.HomePage, ui.CurShowUI);
        }
        finally
        {
            EnginePaths.ResourcesPath = resources;
        }
    }
}
