/*
 * Presents local database elements as a read-only tree. The root node is resolved from an
 * IElementsCache by its local path, and each node builds its child nodes from the cache's child
 * elements of its own path, passing the same cache down. Nodes take their Name from the cached
 * element, and GetFullPath is not supported and throws.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using GarraNia.Paths;
using System;
using System.Collections.Generic;

namespace Synchronization.PassiveObservers
{
	internal class LocalDBQuickFsTree : QuickFSTreeBase
	{
		#region Fields

		private readonly ISynchronizedElement _ldbCurrentPath;
		private readonly IBardLocalPath _lCurrentPath;

		private IEnumerable<IQuickFSTree> _children;
		private readonly IElementsCache _cache;

		#endregion

		#region Constructors

		/// <summary>
		/// Root constructor: looks the element up in the cache and throws ArgumentException when
		/// the path has no entry.
		/// </summary>
		public LocalDBQuickFsTree(IBardLocalPath localPath, IElementsCache cache)
		{
			_lCurrentPath = localPath;
			_cache = cache;

			if (!cache.TryGetElementData(localPath, out _ldbCurrentPath))
				throw new ArgumentException("Cannot obtain root element.");
		}

		/// <summary>
		/// Child constructor used by LoadChildren. The element is already known here, so no cache
		/// lookup happens.
		/// </summary>
		public LocalDBQuickFsTree(IBardLocalPath localPath, ISynchronizedElement element, IElementsCache cache)
		{
			_cache = cache;
			_ldbCurrentPath = element;
			_lCurrentPath = localPath;
		}

		#endregion

		#region IQuickFSTree Implementation

		public override string Name => _ldbCurrentPath.Name;
		public override object Extra { get; set; }

		#endregion

		#region QuickFSTreeBase Implementation

		/// <summary>
		/// The field stores the iterator object, not its results, so each enumeration of Children
		/// runs LoadChildren again and queries the cache anew.
		/// </summary>
		public override IEnumerable<IQuickFSTree> Children => _children ?? (_children = LoadChildren());
	    
		#endregion

		#region Methods

		private IEnumerable<IQuickFSTree> LoadChildren()
		{
		    var elements = _cache.TryGetChildElements(_lCurrentPath);
			foreach (var currentElement in elements)
			{
				yield return new LocalDBQuickFsTree(currentElement.LocalPath, currentElement, _cache);
			}
		}

		public override string GetFullPath(string rootDir = null)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
