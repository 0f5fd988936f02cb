// Stand-in for the image FaviconFetcher returns: holds the downloaded icon bytes.
using System;
using System.IO;

namespace FaviconFetcher
{
    public class FetchedImage : IDisposable
    {
        private readonly byte[] _data;

        public FetchedImage(byte[] data)
        {
            _data = data;
        }

        public void Save(string path) => File.WriteAllBytes(path, _data);

        public void Dispose()
        {
        }
    }
}
