/// <summary>
/// Empty class with no members; it holds no data and defines no behavior.
/// </summary>
public class OGridItemInfoBase
{
}
