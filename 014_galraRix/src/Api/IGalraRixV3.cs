/*
 * Extends V2 with sharing inside and outside by file id, upload and download by id, conversion
 * between file ids and paths, group-aware logon overloads and downloading a file or folder.
 */
using System.Runtime.InteropServices;
using galraRix.Api.Structures;

namespace galraRix.Api
{
    [ComVisible(true)]
    [Guid("E3C5CB32-8712-4606-8153-8F1454CC097F")]
    public interface IGalraRixV3 : IGalraRixV2
    {
        string ShareFile(long fileId, string userLogin, bool write, bool read, bool sendEmail);
        void UnshareFile(long fileId, string userLogin);
        string ShareFileOutside(long fileId, string expirationDate, char[] sharingPassword);
        void UnshareFileOutside(long fileId);

        /// <summary>
        /// Unlike UploadFileEx, names the target parent by a long id and returns a long.
        /// </summary>
        long UploadFileEx2(string localPath, long parentId, string remoteFileName, bool encrypt, bool compressPackages, bool forceVss, bool indexFile);
        void Download2(long fileId, string localPath);
        long GetFileId(string localPath);
        string GetFilePath(long fileId);
        bool LogOn(string user, string groupHash);
        /// <summary>
        /// Takes the same user and password pair as LogOnEx, returning GroupInfo entries.
        /// </summary>
        GroupInfo[] GetGroups(string user, char[] password);
        bool LogOnEx(string user, char[] password, string groupHash, bool forceGUI = false);
        void DownloadFileOrFolder(string iBardPath, string localPath);
    }
}
