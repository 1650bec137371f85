using System;
using System.IO;
using System.Net;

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

			/// <summary>
			/// Fetches the file at url into destinationFolder (which ends with a separator) under the
			/// url's file name. It runs on the caller's thread and raises its events there, so the
			/// file is complete when it returns. A missing file or server throws WebException.
			/// </summary>
			public void Download(string url, string destinationFolder)
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (Stream input = response.GetResponseStream())
				using (FileStream output = File.Create(destinationFolder + url.Substring(url.LastIndexOf("/") + 1)))
				{
					byte[] buffer = new byte[8192];
					long received = 0;
					int count;
					while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						output.Write(buffer, 0, count);
						received += count;
						if (ProgressChanged != null && response.ContentLength > 0)
						{
							ProgressChanged(this, new DownloadEventArgs { PercentDone = (int)(received * 100 / response.ContentLength) });
						}
					}
				}

				if (DownloadComplete != null)
				{
					DownloadComplete(this, EventArgs.Empty);
				}
			}
		}
	}
}

namespace QuanoLix.easySuite.Utilities
{
}
