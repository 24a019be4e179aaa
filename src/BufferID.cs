public class BufferID
{
}
