using System;

namespace CoreStructure.RestoreServices
{
    /// <summary>
    /// Where and how to fetch one remote dump before unpacking it locally.
    /// </summary>
    public class DumpDownloadData
    {
        public Int64 IdDump { get; set; }//remote server Server file id
        public bool Encrypted { get; set; }//Is dump encrypted
        public string BackupZipPath { get; set; }//local path where backup archive should be downloaded
        public string BackupPath { get; set; }//local path where archived backup should be unpacked
    }
}
