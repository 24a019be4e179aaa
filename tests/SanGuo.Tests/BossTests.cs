using System.Collections.Generic;
using Assets.Script.CombatSystem;
using Assets.Script.Item;
using CardGame.Enums;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class BossTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Dialogs = "UIPopupErrorManager/";
    const string List = Views + "BossInvadeList(Clone)/";
    const string Ready = Views + "BossInvade(Clone)/";
    const string Start = Views + "Fight_StartBoss(Clone)/";
    const string End = Views + "BossInvadeEnd(Clone)/";
    const string Wars = Views + "Warcraft(Clone)/";
    const int BossOrder = 5400006;

    static void OpenFromMenu(string button)
    {
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/" + button);
    }

    static bool Active(string path) { return GameObject.Find(path) != null; }

    static T Row<T>(string panel, System.Func<T, bool> which) where T : Component
    {
        GameObject grid = GameObject.Find(List + panel + "/UIGrid");
        if (grid != null)
            foreach (T row in grid.GetComponentsInChildren<T>())
                if (which(row)) return row;
        return null;
    }

    static void PressPageUp()
    {
        Input.SimulateKeyDown(KeyCode.PageUp);
        EngineHost.Step(PlayerHost.FrameTime);
        Input.SimulateKeyUp(KeyCode.PageUp);
        EngineHost.Step(PlayerHost.FrameTime);
    }

    [Fact]
    public void ABossOrderUsedFromTheItemBagCallsABossWhoseScreenShowsItsHp()
    {
        PlayerState p = Harness.Returning("boss01", "boss01");
        p.Items[BossOrder] = 1;
        Harness.EnterGame("boss01");
        // The order waits for the task lock, lifted by the lock key (GlobalUI).
        PressPageUp();
        OpenFromMenu("Btn_ItemBag");
        UIBagItem order = null;
        Assert.True(Harness.RunUntil(() => (order = System.Array.Find(GameObject.Find(Views + "ItemBag(Clone)/mUIPanel/mUIGrid").GetComponentsInChildren<UIBagItem>(), i => i.mLblName.text == "Boss Order")) != null));
        PlayerHost.Click(order.mBtnUse);
        Assert.True(Harness.RunUntil(() => Active(Dialogs + "mDialogList1/mBtnEnter")));
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.GetNewGuiCard), Harness.Label(Dialogs + "mDialogList1/mLblContent"));
        Assert.Equal(0, p.Items[BossOrder]);
        PlayerHost.Click(Dialogs + "mDialogList1/mBtnEnter");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.BossInvade));

        BIBossInfo boss = BossInvadeManager.GetInstance().BossInfoList[0];
        Dictionary<string, string> row = Tables.Row("103BossInfo", "ID", boss.m_InitId);
        Assert.Equal(Tables.Text(row, "CardID"), boss.m_ExcelId.ToString());
        Assert.Equal(NewCardManager.GetInst().GetCard(boss.m_ExcelId).mCardName, Harness.Label(Ready + "mLblBossName"));
        Assert.Equal(Tables.Text(row, "Hp") + "/" + Tables.Text(Tables.Row("BossInvadeInitInfo", "id", boss.m_InitId), "maxHp"), Harness.Label(Ready + "mLblHp"));
        Assert.Equal(Tables.Text(row, "Level"), Harness.Label(Ready + "mLblLevel"));
        Assert.InRange(boss.SurplusTime, 7000, 7200);

        PlayerHost.Click(Ready + "mBtnCancel");
        Assert.Equal(GameUIType.ItemBag, UIManager.GetIns().CurShowUI);
    }
}
