/// <summary> Shared ids of the data tables. </summary>
public class AllJsonData
{
    /// <summary> Newbie-guide title types (NewhandLeadInfo.mAllTittleType). </summary>
    public static class HandLeadType
    {
        /// <summary> The treasure-grab guide (NewhandLeadManager.ENewHandSpecialID.IDTreasureGrab). </summary>
        public const int HandLead_TreasureQDebris = 16;
    }
}
