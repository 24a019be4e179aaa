/// <summary>Where a broadcast message shows (BroadCastResult.UIPos): 0 the scrolling board, 1 full screen.</summary>
public enum PopInfoUIPos : byte
{
    Board = 0,
}
