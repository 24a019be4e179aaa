/*
 * Checks how CardFormula reads one formula XML record. Read parses the snippet through Load; the
 * test then checks the formula's kind, which follows from the card id, and the list of piece ids.
 */
using System.IO;
using System.Xml;
using Xunit;

public class CombineRecipeTests
{
    static CardFormula Read(string xml)
    {
        CardFormula formula = new CardFormula();
        formula.Load(new XmlTextReader(new StringReader(xml)));
        return formula;
    }

    [Fact]
    public void RecipeTakesItsKindFromTheCardIdAndListsItsPieces()
    {
        CardFormula weapon = Read("<FormulaInfo><cardID>2010005</cardID><piecesCardID>1001,1002</piecesCardID></FormulaInfo>");
        Assert.Equal(CardFormula.CardFormulaType.CFT_Weapon, weapon.FormulaType);
        // The pieces come from a comma-separated list and keep their order.
        Assert.Equal(new[] { 1001, 1002 }, weapon.GetSourceCards());

        Assert.Equal(CardFormula.CardFormulaType.CFT_Character, Read("<FormulaInfo><cardID>1000007</cardID></FormulaInfo>").FormulaType);
        Assert.Equal(CardFormula.CardFormulaType.Unknown, Read("<FormulaInfo><cardID>2090001</cardID></FormulaInfo>").FormulaType);
    }
}
