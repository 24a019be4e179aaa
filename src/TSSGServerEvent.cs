public class TSSGServerEvent
{
}
