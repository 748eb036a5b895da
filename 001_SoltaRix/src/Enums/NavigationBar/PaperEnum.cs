/*
 * Its single member BlackAndWhite is 0, which is also the default value.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum PaperEnum
    {
        BlackAndWhite
    }
}
