/// <summary>Type of a broadcast message (BroadCastResult.Type): 0 normal, 1 notice, 2 GM.</summary>
public enum PopInfoType : byte
{
    Notice = 1,
}
