/*
 * Receipt is 0 and the default; NewTemplate is 2 here, but 7 in TicketTypeEnum.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum TicketGategoryEnum
    {
        Receipt,
        Indentification,
        NewTemplate
    }
}
