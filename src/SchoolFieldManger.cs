public class SchoolFieldManger
{
}
