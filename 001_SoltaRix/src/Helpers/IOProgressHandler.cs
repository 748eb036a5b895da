namespace SoltaRix.Helpers
{
    /// <summary>
    /// Progress callback of XmlHelper's Write, WriteOld and Read. The sender is null; the
    /// arguments carry the percentage done.
    /// </summary>
    public delegate void IOProgressHandler(object sender, ProgressEventArgs e);
}
