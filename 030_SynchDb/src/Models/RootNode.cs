/*
 * Stores one backed-up root folder and exposes it both as an ISynchronizationRoot and as an
 * IBackupTask. Both interfaces are implemented explicitly and map onto the same stored properties
 * under other names. Code holding the entity sees LocalPath as a string, while code holding the
 * interface sees wrapped path objects. MultiFileTaskId ties the root to its owning file task.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;
using Helpers;
using Helpers.Logging;
using NLog;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using Communication.BackupTasks.Models;

namespace SynchDb.Models {
  public class RootNode : SoftDeleteEntity, ISynchronizationRoot, IBackupTask {
    private readonly ILoggedUserContext _userContext;
    public long Id { get; set; }

    public string LocalPath { get; set; }

    public string RemotePath { get; set; }

    public long? IdSchedule { get; set; }

    public long? FilterId { get; set; }

    /// <summary>
    /// Both FilterId and IdFilter exist. The interface FilterID reads and writes only the nullable
    /// FilterId.
    /// </summary>
    public long IdFilter { get; set; }

    public FileBackupFilter Filter { get; set; }

    /// <summary>
    /// A long rather than a bool; IBackupTask.Encrypted exposes it unchanged.
    /// </summary>
    public long Encrypt { get; set; }

    public bool Compress { get; set; }

    public bool ForceVss { get; set; }

    public long? DatabaseID { get; set; }

    public int? CredentialsId { get; set; }

    public bool TwoWaySync { get; set; }

    public bool ForceHashsumRecalculation { get; set; }

    public string UserSid { get; set; }

    public long? Port { get; set; }
    public long BackupCounter { get; set; }
    public bool ActiveSyncNeeded { get; set; }

    public long? ParentFolderCloudId { get; set; }
    public long? MultiFileTaskId { get; set; }


    public virtual MultiFileTask MultiFileTask { get; set; }

    public virtual Credentials Credentials { get; set; }

    public RootNode() {
    }

    public RootNode(ILoggedUserContext userContext) {
      _userContext = userContext;
    }

    /// <summary>
    /// Wraps the stored string on every read, using the application-wide logger.
    /// </summary>
    IBardLocalPath ISynchronizationRoot.LocalPath => IBardLocalPath.Wrap(LocalPath, IbardLogManager.ApplicationWideLogger);

    IBardVisualRemotePath ISynchronizationRoot.TargetRemotePath => IBardVisualRemotePath.Wrap(RemotePath);

    bool ISynchronizationRoot.ForceHashsum { get => ForceHashsumRecalculation; set => ForceHashsumRecalculation = value; }
    long? ISynchronizationRoot.FilterID { get => FilterId; set => FilterId = value; }
    bool ISynchronizationRoot.ForceVSS { get => ForceVss; set => ForceVss = value; }
    int? ISynchronizationRoot.CredentialsId { get => CredentialsId; set => CredentialsId = value; }
    bool ISynchronizationRoot.TwoWaySync { get => TwoWaySync; set => TwoWaySync = value; }
    long? ISynchronizationRoot.Port { get => Port; set => Port = value; }
    long ISynchronizationRoot.BackupCounter { get => BackupCounter; set => BackupCounter = value; }
    bool ISynchronizationRoot.ActiveSyncNeeded { get => ActiveSyncNeeded; set => ActiveSyncNeeded = value; }

    /// <summary>
    /// The task name is the full path of the wrapped local path, so it follows LocalPath.
    /// </summary>
    string IBackupTask.Name => (((ISynchronizationRoot)this).LocalPath).FullPath;
    bool IBackupTask.Compression { get => Compress; set => Compress = value; }
    long IBackupTask.Encrypted { get => Encrypt; set => Encrypt = value; }
    /// <summary>
    /// The remote id of the backup task is stored in DatabaseID.
    /// </summary>
    long? IBackupTask.RemoteId { get => DatabaseID; set => DatabaseID = value; }

    /// <summary>
    /// The visitor is called with this root, and its bool result is returned.
    /// </summary>
    bool IBackupTask.Accept(BackupTaskVisitor visitor) {
      return visitor.Visit(this);
    }
  }
}
