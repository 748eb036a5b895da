namespace SoltaRix.Models.Scanner
{
    /// <summary>
    /// Marks a navigation that sends its pictures on (the email navigation); no caller reaches a
    /// member through it.
    /// </summary>
    public interface ISend
    {
    }
}
