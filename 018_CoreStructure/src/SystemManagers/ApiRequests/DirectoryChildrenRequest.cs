/*
 * Request carrying a directory path, the credentials for reaching it, and a flag for whether
 * detailed child information is wanted.
 */
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.SystemManagers.ApiRequests
{
    public class DirectoryChildrenRequest
    {
        public string Path { get; set; }
        public NetworkAuthentication NetworkAuthentication { get; set; }
        public bool IncludeDetails { get; set; }

        public DirectoryChildrenRequest() { }

        /// <summary>
        /// Wraps the login and password in a new NetworkAuthentication. The parameterless
        /// constructor leaves it null.
        /// </summary>
        public DirectoryChildrenRequest(string path, string login, string password, bool includeDetails)
        {
            Path = path;
            NetworkAuthentication = new NetworkAuthentication(login, password);
            IncludeDetails = includeDetails;
        }
    }
}
