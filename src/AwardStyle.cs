/// <summary> How a list of award cells is laid out. </summary>
public enum AwardStyle
{
    None,
    Automatic,
    RepeatCard,
    Left,
    VipWear,
    SpiritShop,
}
