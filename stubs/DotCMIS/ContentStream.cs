// Stand-in for the DotCMIS client library: the content that a document is created with.
using System.IO;

namespace DotCMIS.Data.Impl
{
    public class ContentStream
    {
        public string FileName { get; set; }

        public string MimeType { get; set; }

        public long? Length { get; set; }

        public Stream Stream { get; set; }
    }
}
