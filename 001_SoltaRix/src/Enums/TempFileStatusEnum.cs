/*
 * Normal is 0, the default value, and Book is 1.
 */
namespace SoltaRix.Enums
{
    public enum TempFileStatusEnum
    {
        Normal,
        Book
    }
}
