/*
 * Directory data delivered in parts; LastPart marks the final part.
 */
namespace CoreStructure.RemoteCommunication
{
    public class PartialDirectoryData : DirectoryData
    {
        public bool LastPart;
    }
}
