using System.IO;
using System.Linq;

namespace SoltaRix.Models.Services
{
    public class DiskInfoSvc
    {
        private static readonly DiskInfoSvc instance = new DiskInfoSvc();

        public static DiskInfoSvc Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The name of the ready fixed drive with the most free space, such as "D:\", where the
        /// save folder goes when none is set; empty when there is no such drive.
        /// </summary>
        public string GetHardDiskFreeSpace()
        {
            var drive = DriveInfo.GetDrives()
                                 .Where(d => d.DriveType == DriveType.Fixed && d.IsReady)
                                 .OrderByDescending(d => d.AvailableFreeSpace)
                                 .FirstOrDefault();
            return drive == null ? string.Empty : drive.Name.TrimEnd('\\');
        }
    }
}
