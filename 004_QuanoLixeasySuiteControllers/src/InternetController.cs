using System;

namespace QuanoLix.easySuite.Controllers
{
	/// <summary>
	/// Downloads over HTTP, reporting progress.
	/// </summary>
	public static class InternetController
	{
		public delegate void DownloadProgressHandler(object sender, DownloadEventArgs e);

		public class DownloadEventArgs : EventArgs
		{
			public int PercentDone;
		}

		public class FileDownloader
		{
			public event EventHandler DownloadComplete;
			public event DownloadProgressHandler ProgressChanged;

			public void Download(string url, string destinationFolder)
			{
				throw new NotImplementedException();
			}
		}
	}
}

namespace QuanoLix.easySuite.Utilities
{
}
