/*
 * Presents a live directory tree, reached through an ISourceConnection, as an IQuickFSTree. Each
 * node wraps one local path, and its children are built on demand by asking the connection for
 * subdirectories and files. Every child shares the parent's connection, logger and Extra value, so
 * an Extra set at the root flows to the whole subtree built from it.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using Helpers;
using GarraNia.Paths;
using NLog;
using System.Collections.Generic;

namespace Synchronization.PassiveObservers
{
    internal class PathBasedQuickFsTree : QuickFSTreeBase
    {
        #region Fields

        private readonly IBardLocalPath _path;
        private readonly ISourceConnection _conn;
        private IEnumerable<IQuickFSTree> _children;
        private readonly ILogger _logger;

        #endregion

        #region Constructors

        public PathBasedQuickFsTree(ISourceConnection connection, IBardLocalPath localPath, ILogger logger, object extra = null)
        {
            _conn = connection;
            _path = localPath;
            _logger = logger;
            Extra = extra;
        }

        #endregion

        #region IQuickFSTree Implementation

        public sealed override object Extra { get; set; }
        /// <summary>
        /// Name is only the last path segment, while GetFullPath returns the whole path.
        /// </summary>
        public override string Name => _path.GetFileName();

        #endregion

        #region QuickFSTreeBase Implementation

        /// <summary>
        /// The cached value is the iterator itself, so each enumeration of Children queries the
        /// connection again.
        /// </summary>
        public override IEnumerable<IQuickFSTree> Children => _children ?? (_children = LoadChildren());

		#endregion

		#region Methods

		/// <summary>
		/// A node whose path is not a directory yields no children. Otherwise directories come
		/// first, then files.
		/// </summary>
		private IEnumerable<IQuickFSTree> LoadChildren()
        {
            if (!(_conn.IsDirectory(_path)))
                yield break;

            foreach (IFSDirectoryInfo dir in _conn.GetDirectories(_path))
            {
                // OS compatibility junctions are skipped, so they are never descended into. They
                // are logged only when a logger was given.
                if (JunctionHelper.IsOsCompatibilityJunction(dir.Attributes))
                {
                    _logger?.Info("{message} {folderPath}", "Skipping OS compatibility junction", dir.LocalPath.FullPath);
                    continue;
                }
                
                yield return new PathBasedQuickFsTree(_conn, dir.LocalPath, _logger, Extra);
            }

            foreach (IFSInfo file in _conn.GetFiles(_path))
                yield return new PathBasedQuickFsTree(_conn, file.LocalPath, _logger, Extra);
        }

        /// <summary>
        /// rootDir is ignored because the stored path is already full.
        /// </summary>
        public override string GetFullPath(string rootDir = null)
        {
            return _path.FullPath;
        }

	    #endregion
    }
}
