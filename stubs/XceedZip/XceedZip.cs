// Stand-in for the Xceed zip reader/writer, which no registry serves: only the members that
// DortevikFtpMessageHandler calls, writing a real zip through System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

namespace Xceed.Compression
{
    public enum CompressionMethod { Stored, Deflated }
    public enum CompressionLevel { Lowest, Normal, Highest }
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
            CompressionMethod = compressionMethod;
            CompressionLevel = compressionLevel;
        }

        public string FileName { get; private set; }
        public CompressionMethod CompressionMethod { get; private set; }
        public Xceed.Compression.CompressionLevel CompressionLevel { get; private set; }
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
            var level = header.CompressionMethod == CompressionMethod.Stored ? System.IO.Compression.CompressionLevel.NoCompression
                : header.CompressionLevel == Xceed.Compression.CompressionLevel.Lowest ? System.IO.Compression.CompressionLevel.Fastest
                : System.IO.Compression.CompressionLevel.Optimal;
            mItemStream = mArchive.CreateEntry(header.FileName, level).Open();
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
