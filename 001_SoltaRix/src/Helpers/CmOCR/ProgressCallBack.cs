namespace SoltaRix.Helpers.CmOCR
{
    /// <summary>
    /// Progress of an OCR export: position, page and state, per worker thread. Return false to
    /// stop the export.
    /// </summary>
    public delegate bool ProgressCallBack(int pos, int page, int state, int nThreadIndex);

    /// <summary>
    /// Progress of an OCR export in the old single-thread form.
    /// </summary>
    public delegate bool OldProgressCallBack(int pos, int page, int state);
}
