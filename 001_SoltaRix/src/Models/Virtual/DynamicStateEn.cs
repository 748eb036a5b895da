namespace SoltaRix.Models.Virtual
{
    public enum DynamicStateEn
    {
        IdleState
    }
}
