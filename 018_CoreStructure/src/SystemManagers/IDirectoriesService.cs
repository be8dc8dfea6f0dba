/*
 * Directory browsing: returns the special directories, and the children of the directory named in
 * a DirectoryChildrenRequest.
 */
using CoreStructure.SystemManagers.ApiRequests;
using CoreStructure.SystemManagers.ApiResponses;
using System.Collections.Generic;

namespace CoreStructure.SystemManagers
{
    public interface IDirectoriesService
    {
        SpecialDirectoryResponse GetSpecialDirectories();
        List<DirectoryChild> GetDirectoryChildren(DirectoryChildrenRequest directoryChildrenRequest);
    }
}
