/*
 * Describes one stored file version by hash suffix, size and modification date.
 */
using System;
namespace Communication.PublicApi.Responses
{
    public class FileVersion
    {
        public string HashSuffix { get; set; }
        public long Size { get; set; }
        public DateTime ModificationDate { get; set; }
    }
}
