/*
 * Adds to IGalraRix a file search over parent files, an upload overload with an indexing flag, a
 * special-folder lookup and a second account-information property.
 */
using System.Runtime.InteropServices;
using galraRix.Api.Structures;

namespace galraRix.Api
{
    [ComVisible(true)]
    [Guid("E3C5CB32-8712-4606-8153-8F1454CC097E")]
    public interface IGalraRixV2 : IGalraRix
    {
        string[] FindFilesIncluding(string[] parentFiles, string query);
        /// <summary>
        /// Takes the same arguments as IGalraRix.UploadFile, plus indexFile.
        /// </summary>
        void UploadFileEx(string localPath, string remotePath, bool encrypt, bool compressPackages, bool forceVss, bool indexFile);
        /// <summary>
        /// The SpecialFileType value picks the folder kind; the string parameter is passed
        /// alongside it.
        /// </summary>
        string GetSpecialFolder(SpecialFileType type, string parameter);

        /// <summary>
        /// Gets the account information v2.
        /// </summary>
        /// <value>
        /// The account information v2.
        /// </value>
        AccountInfoV2 AccountInformationV2 { get; }
    }
}
