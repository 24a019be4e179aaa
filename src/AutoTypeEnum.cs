/// <summary> Kinds of news-ticker messages the client pushes to OSanGuoBoard. </summary>
public enum AutoTypeEnum
{
    Debris,
    GenealComponent,
    CatchHanLuo,
    CatchHuangZhong,
    JumpLevel,
    LuckyDraw,
    PatrolRobberAppear,
}
