namespace SoltaRix.Enums
{
    public enum ApiResCodeEnum
    {
        Success
    }
}
