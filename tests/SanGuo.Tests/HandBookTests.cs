/*
 * Opens the handbook from the main menu and checks its three tabs. The hero tab is paged and
 * sorted, greys unowned cards, and opens a detail dialog from a card slot; the equipment and
 * treasure tabs show their grids. Every check reads labels, sprites and the shown UI type from the
 * live scene after a click, so the slot paths follow the handbook's layout.
 */
using Player;
using SanGuo.Common;
using UnityEngine;
using Xunit;

public class HandBookTests
{
    const string Book = "UIManager/m_gbAllUIParent/HandBookMain(Clone)/";
    const string Cards = Book + "objPanels0/panelObj/gridObj/";
    /// <summary>
    /// The card detail opens under DialogTopObject rather than the all-UI parent, so it has its own
    /// path.
    /// </summary>
    const string Detail = "DialogTopObject/武将详情界面(Clone)/m_CardBaseInfo/";

    [Fact]
    public void HandbookPagesTheCardsByCountryAndStarsGreysTheUnownedAndItsTabsListTheEquipment()
    {
        Harness.Returning("xuhuang241", "Gongming");
        Harness.EnterGame("xuhuang241");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click("UIManager/m_gbAllUIParent/Menu(Clone)/m_Table/Btn_HandBook");
        Assert.Equal(GameUIType.HandBookMain, UIManager.GetIns().CurShowUI);

        // S heroes first, Wei before Shu, one star before two: page 1 of 4 of the 70 hero cards.
        Assert.Equal("CaoCao", Harness.Label(Cards + "itemsObj0/labelName"));
        // CaoCao fills both the first slot and the tenth, and LiuBei begins at the eleventh.
        Assert.Equal("CaoCao", Harness.Label(Cards + "itemsObj9/labelName"));
        Assert.Equal("LiuBei", Harness.Label(Cards + "itemsObj10/labelName"));
        Assert.Equal("1/4", GameObject.Find(Book + "objPanels0/labelPage").GetComponent<UINumber>().GetNumberInput());
        Assert.EndsWith("/70", GameObject.Find(Book + "objPanels0/labelItem").GetComponent<UINumber>().GetNumberInput());
        // LiuBei's slot shows country sprite 1 and frame sprite 3, and no country-0 sprite.
        Assert.NotNull(GameObject.Find(Cards + "itemsObj10/spriteCounty1"));
        Assert.NotNull(GameObject.Find(Cards + "itemsObj10/spriteKuang3"));
        Assert.Null(GameObject.Find(Cards + "itemsObj10/spriteCounty0"));
        // A card the player never owned is grey (CaoCao of two stars: no player starts with him).
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), GameObject.Find(Cards + "itemsObj1/spriteBase0").GetComponent<UISprite>().color);

        // A slot's click opens the card's detail with every formation and strategist skill of its line.
        PlayerHost.Click(Cards + "itemsObj0");
        // The labels at the end of each list show the third formation skill and the fifth secret
        // skill.
        Assert.Equal("CaoCao Halo 3", Harness.Label(Detail + "m_ListTransform2/m_GObjZhenfaComponent_2/m_ListGObjZhenFaItems2/m_LabelZFName2"));
        Assert.Equal("CaoCao Secret 5", Harness.Label(Detail + "m_ListTransform4/m_GObjMijiComponent_2/m_ListGObjMiJiItems4/m_LabelJSSkillName4"));
        PlayerHost.Click("DialogTopObject/武将详情界面(Clone)/mBtnCancel");

        PlayerHost.Click(Book + "objBtns1");
        Assert.Equal(GameUIType.HandBookEquip, UIManager.GetIns().CurShowUI);
        // Switching tabs removes the hero panel from the scene.
        Assert.Null(GameObject.Find(Book + "objPanels0"));
        Transform equipment = GameObject.Find(Book + "objPanels1/gridObj").transform;
        // Nine equipment entries; the first one shows its name and its icon sprite.
        Assert.Equal(9, equipment.childCount);
        Assert.Equal("Dragon Blade", equipment.GetChild(0).Find("labName").GetComponent<UILabel>().text);
        Assert.Equal("item_01", equipment.GetChild(0).Find("traFather/EquipKuang(Clone)/sprIcon").GetComponent<UISprite>().spriteName);

        PlayerHost.Click(Book + "objBtns2");
        Assert.Equal(GameUIType.HandBookTreasure, UIManager.GetIns().CurShowUI);
        Transform treasures = GameObject.Find(Book + "objPanels2/gridObj").transform;
        // The treasure tab lists three entries, led by the Jade Seal.
        Assert.Equal(3, treasures.childCount);
        Assert.Equal("Jade Seal", treasures.GetChild(0).Find("labName").GetComponent<UILabel>().text);
    }
}
