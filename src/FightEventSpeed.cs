/*
 * Reads a speed event from a binary stream as four 32-bit integers: the red and blue initial
 * positions first, then the red and blue positions.
 */
using System.IO;

public class FightEventSpeed : Assets.Script.Effect.Fight.FightEvent.FightEventData
{
    public int nRedPos;
    public int nBluePos;
    public int nRedInitPos;
    public int nBlueInitPos;

    public FightEventSpeed()
    {

    }
    public override void Deserialize(System.IO.BinaryReader br)
    {
        nRedInitPos = br.ReadInt32();//红方
        nBlueInitPos = br.ReadInt32();//蓝方
        nRedPos = br.ReadInt32();
        nBluePos = br.ReadInt32();
    }
}
