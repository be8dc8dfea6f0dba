using System;
using System.IO;

namespace CoreStructure.FunctionalSubsystems
{
  /// <summary>
  /// Holds an open stream for a file being backed up. Either plain, or taken from a VSS shadow copy
  /// that the caller must handle.
  /// </summary>
  public class WorkingCopyHandle
  {
    #region Fields

    private Guid _copyId;
    private Stream _fileStream;
    private bool _isVssCopy;
    private Guid _guid;
    private DateTime _lastModificationTime;

    #endregion

    #region Constructs

    /// <summary>
    ///   Creates a <see cref="WorkingCopyHandle" />,
    /// </summary>
    /// <param name="stream">The <see cref="Stream" /> object of the open file</param>
    /// <param name="lastModificationTime">Time the file was last modified</param>
    public WorkingCopyHandle(Stream stream, DateTime lastModificationTime)
    {
      // A plain handle leaves copyId and guid as Guid.Empty.
      _fileStream = stream;
      _isVssCopy = false;
      _lastModificationTime = lastModificationTime;
    }

    /// <summary>
    ///   Creates a <see cref="WorkingCopyHandle" />,
    ///   indicating that the file was contributed by VSS,
    ///   that you will have to manipulate the shadow copy manually.
    /// </summary>
    /// <param name="stream">The <see cref="Stream" /> object of the open file</param>
    /// <param name="copyId">Identifier of the shadow copy of the svolume on which the file is located</param>
    /// <param name="guid"></param>
    /// <param name="lastModificationTime">Time the file was last modified</param>
    public WorkingCopyHandle(Stream stream, Guid copyId, Guid guid, DateTime lastModificationTime)
    {
      // Marks the handle as a shadow-copy source, which IsVssCopy exposes.
      _fileStream = stream;
      _copyId = copyId;
      _isVssCopy = true;
      _guid = guid;
      _lastModificationTime = lastModificationTime;
    }

    #endregion

    #region Properties

    public Guid VssGuid
    {
      get { return _guid; }
      set { _guid = value; }
    }

    // ReSharper disable once MemberCanBePrivate.Global
    public bool IsVssCopy
    {
      get { return _isVssCopy; }
      // Only code within the assembly may change the flag or the stream.
      internal set { _isVssCopy = value; }
    }

    public Stream FileStream
    {
      get { return _fileStream; }
      internal set { _fileStream = value; }
    }

    // ReSharper disable once MemberCanBePrivate.Global
    public Guid ShadowCopyId
    {
      get { return _copyId; }
      set { _copyId = value; }
    }

    public DateTime LastModificationTime
    {
      get { return _lastModificationTime; }
      set { _lastModificationTime = value; }
    }

    #endregion
  }
}
