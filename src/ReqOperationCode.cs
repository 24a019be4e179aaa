public class ReqOperationCode
{
}
