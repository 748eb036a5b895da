namespace SoltaRix.Enums.VP
{
    public enum WBPanelStateEnum
    {
        Start
    }
}
