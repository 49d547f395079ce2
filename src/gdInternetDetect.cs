/*
 * Asks Windows through WinINet whether a connection is reported; gdGetContents checks this before
 * each web request.
 */
using System.Runtime.InteropServices;

namespace ZalraVik.gdIMDbImporter
{
	public class gdInternetDetect
	{
		[DllImport("wininet.dll")]
		private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
		public static bool testConnection()
		{
			int Desc;
			// Only the returned flag is used; the description value is discarded.
			return InternetGetConnectedState(out Desc, 0);
		}
	}
}
