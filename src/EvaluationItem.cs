/// <summary>
/// Holds one table row: an ID, a type, a min–max value range, a description and a colour value.
/// </summary>
public class EvaluationItem
{
    public int m_iTableId;
    public int m_iType;
    public int m_iMinValue;
    public int m_iMaxValue;
    public string m_sDescription = string.Empty;
    public int m_iColorValue;
}
