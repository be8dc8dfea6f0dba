/*
 * The file entries of a directory listing, plus a flag for whether the directory is synchronized.
 */
using System.Collections.Generic;
using JalraNia.RemoteCommunication;

namespace CoreStructure.RemoteCommunication
{
    public class DirectoryData
    {
        public ICollection<IRemoteFileData> Files;

        public bool DirectorySynchronized;
    }
}
