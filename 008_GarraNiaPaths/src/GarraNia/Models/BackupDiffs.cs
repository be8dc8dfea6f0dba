/*
 * Collects the paths to add, update and delete under one backup root, stored relative to that
 * root, and splits them into packages that each hold one kind of action. Callers record changes
 * through AddPathToActionsDiffs. Once diffs exist, they may move a file root to its parent folder.
 * Last, they split with GetDiffsPackages, which reverses Delete in place. The root path and
 * RootIsFolder decide how each recorded path is shortened, and both are copied into every package.
 */
using Helpers;
using Helpers.Enums;
using GarraNia.Paths.LocalPaths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarraNia.Models
{
    public class BackupDiffs
    {
        public string RootLocalAbsolutePath { get; set; }
        public ActionDiffs Actions { get; set; }
        public bool RootIsFolder { get; set; }

        /// <summary>
        /// Three separate lists of relative paths that start empty and keep insertion order and
        /// duplicates.
        /// </summary>
        public class ActionDiffs
        {
            public List<string> Add { get; set; } = new List<string>();
            public List<string> Update { get; set; } = new List<string>();
            public List<string> Delete { get; set; } = new List<string>();
        }

        /// <summary>
        /// Takes the lists and root as given, without the ftp rewrite the other constructor
        /// applies; every package is built here.
        /// </summary>
        public BackupDiffs(string rootLocalAbsolutePath, ActionDiffs actions, bool rootIsFolder)
        {
            RootLocalAbsolutePath = rootLocalAbsolutePath;
            Actions = actions;
            RootIsFolder = rootIsFolder;
        }

        public BackupDiffs(string rootLocalAbsolutePath, bool rootIsFolder)
        {
            RootLocalAbsolutePath = rootLocalAbsolutePath;
            Actions = new ActionDiffs();
            RootIsFolder = rootIsFolder;

            // Folder roots are kept as given; only file roots get the ftp rewrite below.
            if (RootIsFolder) return;

            if (RootLocalAbsolutePath != null &&
                RootLocalAbsolutePath.StartsWith(@"ftp:\"))
                RootLocalAbsolutePath = RootLocalAbsolutePath.Replace(@"ftp:\", "ftp://");
        }

        public void AddPathToActionsDiffs(string path, ActionDiffsType actionDiffsType)
        {
            // Null or empty paths are dropped without error.
            if (string.IsNullOrEmpty(path)) return;

            // Folder roots store the path relative to the root, passing along the
            // MountedLocalPath.CanWrap flag; file roots store only the file name, so C:\data\a.txt
            // gives a.txt.
            var relativePath = RootIsFolder ? AssemblyHelper.GetRelativePath(RootLocalAbsolutePath, path,
                                   MountedLocalPath.CanWrap(path))
                             : Path.GetFileName(path);

            switch (actionDiffsType)
            {
                case ActionDiffsType.Add:
                    Actions.Add.Add(relativePath);
                    break;
                case ActionDiffsType.Update:
                    Actions.Update.Add(relativePath);
                    break;
                case ActionDiffsType.Delete:
                    Actions.Delete.Add(relativePath);
                    break;
                // Any value outside the three kinds throws instead of being ignored.
                default:
                    throw new ArgumentOutOfRangeException("actionDiffsType");
            }
        }

        public void ChangeRootLocalAbsolutePathForFileIfChanges()
        {
            // Only a file root with at least one diff moves up, e.g. C:\data\a.txt becomes
            // C:\data; each further call like this strips another level.
            if (!RootIsFolder &&
                GetDiffsSize() > 0)
                RootLocalAbsolutePath =
                    Path
                       .GetDirectoryName(RootLocalAbsolutePath); //then we need to get the folder i.e. remove the filename to get the folder.
        }

        public int GetDiffsSize()
        {
            return Actions.Add.Count + Actions.Update.Count + Actions.Delete.Count;
        }

        public List<BackupDiffs> GetDiffsPackages(int packageSizeForSplit)
        {
            // List.Reverse works in place, so Delete stays reversed after this call and a second
            // call restores the first order.
            Actions.Delete
                   .Reverse(); //need to reverse the folders to delete after files so that when the folder is checked for deleted, its contents will have been deleted, so it will be deleted. 

            var addSplit    = Actions.Add.SplitList(packageSizeForSplit).ToList();
            var updateSplit = Actions.Update.SplitList(packageSizeForSplit).ToList();
            var deleteSplit = Actions.Delete.SplitList(packageSizeForSplit).ToList();
            // Empty chunks are skipped, and packages come out as all adds, then updates, then
            // deletes, each with this root and folder flag.
            var subDiffs = addSplit.Where(add => add.Any())
                                   .Select(add => new ActionDiffs {Add    = add, Update = new List<string>(), Delete = new List<string>()})
                                   .Select(actionDiffs => new BackupDiffs(RootLocalAbsolutePath, actionDiffs, RootIsFolder))
                                   .ToList();
            subDiffs.AddRange(updateSplit.Where(update => update.Any())
                                         .Select(update => new ActionDiffs
                                                               {Add = new List<string>(), Update = update, Delete = new List<string>()})
                                         .Select(actionDiffs => new BackupDiffs(RootLocalAbsolutePath, actionDiffs, RootIsFolder)));
            subDiffs.AddRange(deleteSplit.Where(delete => delete.Any())
                                         .Select(delete => new ActionDiffs
                                                               {Add    = new List<string>(), Update = new List<string>(), Delete = delete})
                                         .Select(actionDiffs => new BackupDiffs(RootLocalAbsolutePath, actionDiffs, RootIsFolder)));
            return subDiffs;
        }
    }
}
