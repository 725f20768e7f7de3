// Stand-in for SimpleDiskUtils: the free, used and total space, in MB, of the disk that holds the
// data folder (Application.persistentDataPath), read from System.IO.DriveInfo.
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
	public static class DiskUtils
	{
		const long MB = 1024 * 1024;

		// isExternalStorage picks the SD card on a phone; here there is one disk, the data folder's.
		static DriveInfo Drive(bool isExternalStorage)
		{
			string path = Path.GetFullPath(Application.persistentDataPath);
			Directory.CreateDirectory(path);
			return new DriveInfo(path);
		}

		public static int CheckAvailableSpace(bool isExternalStorage)
		{
			return (int)(Drive(isExternalStorage).AvailableFreeSpace / MB);
		}

		public static int CheckTotalSpace(bool isExternalStorage)
		{
			return (int)(Drive(isExternalStorage).TotalSize / MB);
		}

		public static int CheckBusySpace(bool isExternalStorage)
		{
			DriveInfo d = Drive(isExternalStorage);
			return (int)((d.TotalSize - d.TotalFreeSpace) / MB);
		}
	}
}
