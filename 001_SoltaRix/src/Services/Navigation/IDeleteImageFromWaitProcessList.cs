/*
 * Contract that takes a list of image paths to delete.
 */
using System.Collections.Generic;

namespace SoltaRix.Services.Navigation
{
    public interface IDeleteImageFromWaitProcessList
    {
        void DeleteImage(List<string> pathList);
    }
}
