/*
 * Names five message block kinds with fixed int codes 1 through 5.
 */
namespace Bralalor.Net
{
    public enum MessageBlockType : int
    {
        Handshake = 0x01,       
        AppData = 0x02,
        Alert = 0x03,
        CloseNotify = 0x04,
        HeartBeat = 0x05
    }
}
