/*
 * Holds restore nodes as one flat list of FileNode entries, which link to each other by ParentId.
 */
using System.Collections.Generic;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
  public class FilesTree
  {
    public List<FileNode> Files { get; set; }
  }
}
