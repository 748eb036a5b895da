/*
 * EducationModel is 0 and the default; OfficeModel is 1, BookScan 2.
 */
namespace SoltaRix.Enums
{
    public enum NavigationGroupType
    {
        EducationModel,
        OfficeModel,
        BookScan
    }
}
