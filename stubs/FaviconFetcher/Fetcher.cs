// Stand-in for the FaviconFetcher library (not served here): only what PsrClientLayer's DataImageHandler calls.
// FetchClosest loads the site's /favicon.ico and ignores the wanted size; null when the site has none.
using System;
using System.Drawing;
using System.Net;

namespace FaviconFetcher
{
    public class Fetcher
    {
        public FetchedImage FetchClosest(Uri uri, Size size)
        {
            try
            {
                using (var client = new WebClient())
                {
                    var data = client.DownloadData(new Uri(uri, "/favicon.ico"));
                    return data.Length == 0 ? null : new FetchedImage(data);
                }
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
