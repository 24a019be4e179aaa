/*
 * Names the reply slots for a ladder battle record: 0 holds the error code and 1 the record id.
 */
namespace CardGame.Enums
{
    public enum LadderRecordRequestEnum : byte
    {
        errorCode = 0,
        //战报Id
        RecordID,
    };
}
