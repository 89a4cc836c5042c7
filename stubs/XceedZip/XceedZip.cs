// Stand-in for the Xceed zip reader/writer, which no registry serves: only the members that
// DortevikFtpMessageHandler calls, writing a real zip through System.IO.Compression. It asks only
// for Deflated at Highest, which is written as Optimal.
using System;
using System.IO;
using System.IO.Compression;

namespace Xceed.Compression
{
    public enum CompressionMethod { Deflated }
    public enum CompressionLevel { Highest }
}

namespace Xceed.Zip.ReaderWriter
{
    using Xceed.Compression;

    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    public class ZipItemLocalHeader
    {
        public ZipItemLocalHeader(string fileName, CompressionMethod compressionMethod, Xceed.Compression.CompressionLevel compressionLevel)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }

    /// <summary>Writes items one after the other into a zip on a stream that stays open.</summary>
    public class ZipWriter
    {
        private readonly ZipArchive mArchive;
        private Stream mItemStream;

        public ZipWriter(Stream stream)
        {
            mArchive = new ZipArchive(stream, ZipArchiveMode.Create, true);
        }

        public void WriteItemLocalHeader(ZipItemLocalHeader header)
        {
            CloseItem();
            mItemStream = mArchive.CreateEntry(header.FileName, System.IO.Compression.CompressionLevel.Optimal).Open();
        }

        public void WriteItemData(byte[] buffer, int offset, int count)
        {
            mItemStream.Write(buffer, offset, count);
        }

        public void CloseZipFile()
        {
            CloseItem();
            mArchive.Dispose();
        }

        private void CloseItem()
        {
            if (mItemStream != null)
                mItemStream.Dispose();
            mItemStream = null;
        }
    }
}
