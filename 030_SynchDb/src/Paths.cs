/*
 * Pairs a local path with a remote path and checks or builds such pairs in step. IsValidChildOf
 * tests that one pair lies under another with the same trailing elements on both sides.
 * FoldersBetween requires that test to pass, then walks down from the ancestor, extending both
 * paths one element at a time to produce each intermediate folder pair. The static lookups pick
 * the synchronization root for a path: the deepest local match, or the single remote match.
 */
using GarraNia.Paths;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SynchDb
{
    public class Paths
    {
        public IBardLocalPath LocalPath { get; private set; }
        public IBardVisualRemotePath RemotePath { get; private set; }

        public Paths(IBardLocalPath localPath, IBardVisualRemotePath remotePath)
        {
            this.LocalPath = localPath;
            this.RemotePath = remotePath;
        }
        /// <summary>
        /// Returns false for a null ancestor, when either side is not under the ancestor's matching
        /// side, or when the two relative tails differ in length or in any element. Example:
        /// ancestor local has 2 elements and remote 3, this local 4 and remote 5; both tails hold 2
        /// elements and are compared pairwise.
        /// </summary>
        public bool IsValidChildOf(Paths ancestor)
        {
            if (ancestor == null)
                return false;
            if (!ancestor.LocalPath.IsAncestorOf(this.LocalPath))
                return false;
            if (!ancestor.RemotePath.IsAncestorOf(this.RemotePath))
                return false;
            if (this.LocalPath.PathElements.Length - ancestor.LocalPath.PathElements.Length != this.RemotePath.PathElements.Length - ancestor.RemotePath.PathElements.Length)
                return false;
            // i and j start at the two ancestor depths and advance together; bounding only i is
            // enough because the tail lengths were just checked equal.
            for (int i = ancestor.LocalPath.PathElements.Length, j = ancestor.RemotePath.PathElements.Length; i < this.LocalPath.PathElements.Length; i++, j++)
            {
                if (this.LocalPath.PathElements[i] != this.RemotePath.PathElements[j])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Throws ArgumentException unless descendant is a valid child of ancestor. The
        /// descendant's last item is left out: with 2 ancestor remote items and 5 descendant items,
        /// items at indexes 2 and 3 are appended, giving two pairs ordered shallowest first.
        /// </summary>
        public static LinkedList<SynchDb.Paths> FoldersBetween(SynchDb.Paths ancestor, SynchDb.Paths descendant)
        {
            if (!descendant.IsValidChildOf(ancestor))
                throw new ArgumentException("Given elements are not in valid parent-child relation");
            string[] descendantsItems = descendant.RemotePath.Split();
            string[] ancestorsItems = ancestor.RemotePath.Split();
            IBardLocalPath locPath = ancestor.LocalPath;
            IBardVisualRemotePath remPath = ancestor.RemotePath;

            LinkedList<SynchDb.Paths> folders = new LinkedList<SynchDb.Paths>();
            for (int i = ancestorsItems.Length; i < descendantsItems.Length - 1; i++)
            {
                // Both sides are extended with the remote item name.
                locPath = locPath.Combine(descendantsItems[i]);
                remPath = remPath.Combine(descendantsItems[i]);
                folders.AddLast(new SynchDb.Paths(locPath, remPath));
            }
            return folders;
        }
        /// <summary>
        /// Same walk for local paths alone, with no relation check; the list is empty unless
        /// descendant has at least two more items than ancestor.
        /// </summary>
        public static LinkedList<IBardLocalPath> FoldersBetween(IBardLocalPath ancestor, IBardLocalPath descendant)
        {
            string[] descendantsItems = descendant.Split();
            string[] ancestorsItems = ancestor.Split();
            IBardLocalPath locPath = ancestor;

            LinkedList<IBardLocalPath> folders = new LinkedList<IBardLocalPath>();
            for (int i = ancestorsItems.Length; i < descendantsItems.Length - 1; i++)
            {
                locPath = locPath.Combine(descendantsItems[i]);
                folders.AddLast(locPath);
            }
            return folders;
        }
        public static SynchDb.Paths GetNearestRootNodePaths(IEnumerable<BaseStructures.ISynchronizationRoot> rootNodes, IBardLocalPath localPath)
        {
            var resultQuery = rootNodes.Where(r => r.LocalPath.IsAncestorOf(localPath));
            BaseStructures.ISynchronizationRoot closestRoot = null;
            foreach (var root in resultQuery)
            {
                // Replaces the pick whenever a candidate lies under it, so the deepest matching
                // root wins; no match gives null.
                if (closestRoot == null || closestRoot.LocalPath.IsAncestorOf(root.LocalPath))
                    closestRoot = root;
            }
            if (closestRoot == null)
                return null;
            return new SynchDb.Paths(closestRoot.LocalPath, closestRoot.TargetRemotePath);
        }
        public static SynchDb.Paths GetAncestorRootNodePaths(IEnumerable<BaseStructures.ISynchronizationRoot> rootNodes, IBardVisualRemotePath remotePath)
        {
            var resultQuery = rootNodes.Where(r => r.TargetRemotePath.IsAncestorOf(remotePath)).ToList();
            // Unlike the local lookup, more than one remote ancestor root is an error rather than
            // a choice.
            if (resultQuery.Count > 1)
            {
                throw new Exception("Many parent root nodes found!");
            }
            BaseStructures.ISynchronizationRoot parent = resultQuery.FirstOrDefault();
            if (parent == null)
                return null;
            return new SynchDb.Paths(parent.LocalPath, parent.TargetRemotePath);
        }
    }
}
