/*
 * Normal is 0 and the default; Book, StateModel, ListModel and HD are 1 to 4.
 */
namespace SoltaRix.Enums.VideoManager
{
    public enum DeviceListModelEnum
    {
        Normal,
        Book,
        StateModel,
        ListModel,
        HD
    }
}
