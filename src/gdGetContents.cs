/*
 * Fetches page text from the web or from disk, and images from the web. Any page text is passed
 * through convertDec, so numeric character references become characters. Each web call first
 * checks the connection through gdInternetDetect. When offline or on failure, it returns a message
 * string or a blank 140 by 80 bitmap instead of throwing.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Web;
using System.Drawing;

namespace ZalraVik.gdIMDbImporter
{
	public class gdGetContents
	{
		/// <summary>
		/// On success this returns the page text. A web failure returns the WebException message,
		/// and being offline returns a fixed sentence, so callers must tell page text from error
		/// text by its content or length.
		/// </summary>
		public static string gdFromWeb(string pageUrl)
		{
			if (gdInternetDetect.testConnection())
			{
				HttpUtility.UrlEncode(pageUrl);
				Encoding e = Encoding.GetEncoding("utf-8");
				try
				{
					WebRequest Req = WebRequest.Create(pageUrl);
					using (WebResponse Res = Req.GetResponse())
					{
						Stream s = Res.GetResponseStream();
						using (StreamReader sr = new StreamReader(s, e))
						{
							string res = sr.ReadToEnd();
							res = gdConvertHTMLToText.convertDec(res);
							return res;
						}
					}
				}
				catch (WebException exp)
				{
					return exp.Message;
				}
			}
			return "No Internet Connection";
		}
		public static System.Drawing.Image gdImage(string imageUrl)
		{
			if (gdInternetDetect.testConnection())
			{
				HttpUtility.UrlEncode(imageUrl);
				try
				{
					WebRequest Req = WebRequest.Create(imageUrl);
					// A stream that is not a valid image makes Bitmap throw ArgumentException,
					// which the filter below also turns into a blank bitmap.
					using (WebResponse Res = Req.GetResponse())
					using (Stream s = Res.GetResponseStream())
					using (Image loaded = new Bitmap(s))
					{
						// A copy, so that the image no longer needs the stream that is closed here.
						return new Bitmap(loaded);
					}
				}
				catch (Exception exp) when (exp is WebException || exp is ArgumentException)
				{
					return new Bitmap(140, 80);
				}
			}
			return new Bitmap(140, 80);
		}

		public static string gdFromFile(string pageLocation)
		{
			if (File.Exists(pageLocation))
			{
				StreamReader sr = new StreamReader(pageLocation);
				string res = sr.ReadToEnd();
				res = gdConvertHTMLToText.convertDec(res);
				sr.Close();
				return res;
			}
			return "File Not Found";
		}
	}
}
