/*
 * Adds no members to EventArgs, so handlers get nothing but the event itself.
 */
using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class OCRFolderRefresh : EventArgs
    {
    }
}
