/*
 * Flat node of a restore tree. It links to its parent through ParentId and records the name, size,
 * path, encryption flag and folder flag.
 */
using GarraNia.Paths;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
  public class FileNode
  {
    public long FileId { get; set; }
    public long ParentId { get; set; }

    public string Name { get; set; }
    public long Size { get; set; }
    public bool Encrypted { get; set; }
    public string Path { get; set; }
    public bool Folder { get; set; }
  }
}
