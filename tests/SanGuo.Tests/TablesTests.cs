using Assets.Script.Item;
using Xunit;

public class TablesTests
{
    [Fact]
    public void GameSceneLoadsEveryTableAndManagersAnswerLookups()
    {
        Harness.Fresh();
        Assert.Empty(Harness.TableLoadErrors);

        Assert.Equal(1510080, NewCardManager.GetInst().GetCard(1510080).mCardID);
        Assert.Null(NewCardManager.GetInst().GetCard(1999999));
        Assert.NotNull(ItemManager.getInstance().getItemTemplate(4200001));
        Assert.Null(ItemManager.getInstance().getItemTemplate(4299999));
        Assert.NotNull(EquipManager.GetInst().GetEquipTemplateInfo(2010001));
        Assert.Null(EquipManager.GetInst().GetEquipTemplateInfo(2019999));
        Assert.NotNull(NewSkillManager.GetInst().GetSkill(10041));
        Assert.Null(NewSkillManager.GetInst().GetSkill(19999));
        Assert.NotNull(CharacterManager.GetInst().GetLevelConfigInfo(20));
        Assert.Null(CharacterManager.GetInst().GetLevelConfigInfo(21));
        Assert.NotNull(TaskManager.GetInst().GetMonsterInfo(1010101));
    }
}
