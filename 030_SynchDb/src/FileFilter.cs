/*
 * Decides whether a file-backup filter lets a path through, and collects the temporary internet
 * cache folders used for its temp-file check. The folder list is read once per process in the
 * static constructor, from each user hive in the registry plus the current user's cache folder.
 * Allow applies the attribute checks first, then the temp check, then wildcard masks built by the
 * shared regex helper.
 */
using System;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using GarraNia.Paths;
using Microsoft.Win32;
using SynchDb.Models;
using System.Collections.Generic;
using System.IO;

namespace SynchDb;

[Serializable]
public class FileFilter : BackupFilterBase, IFileFilter {
    private static readonly string[] tempPaths;
    private readonly FileBackupFilter _filter;

    static FileFilter() {
        tempPaths = RegistryAccessHelper.GetTempCacheFolders();
    }

    public FilterData FilterData { get; }

    public FileFilter(FileBackupFilter filter) {
        _filter = filter;
        // Carries the stored filter's id; with no stored filter it stays null, which callers read as not found.
        FilterData = filter == null ? null : new FilterData(filter.Id, false);
    }

    /// <summary>
    /// Order matters: the hidden, system and temp rejections come before the directory and
    /// empty-mask pass, so a hidden folder is still rejected. Example: an Include filter with mask
    /// "*.txt; *.doc" and file Report.TXT gives the lowercased name report.txt, which matches
    /// ^.*\.txt$, so the result is true. For a.pdf nothing matches, so the result is false. An
    /// Exclude filter gives the opposite results.
    /// </summary>
    public bool Allow(IBardLocalPath localPath, IFSInfo info) {
        if (_filter == null) {
            return true;
        }

        FileAttributes fileAttributes = info.Attributes;

        if (_filter.SkipHiddenFiles && ((fileAttributes & FileAttributes.Hidden) > 0)) {
            return false;
        }

        if (_filter.SkipSystemFiles && ((fileAttributes & FileAttributes.System) > 0)) {
            return false;
        }

        if (_filter.SkipTempFiles) {
            if (CheckIfIETemp(localPath.FullPath)) {
                return false;
            }
        }

        if (string.IsNullOrEmpty(_filter.Mask) || ((fileAttributes & FileAttributes.Directory) != 0)) {
            return true;
        }

        bool isInclusiveFilter = _filter.FilterType == BackupFilterType.Include;

        // Both ; and , separate masks. Empty pieces are dropped, and the first matching mask
        // decides.
        string[] masks = _filter.Mask.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string mask in masks) {
            string trimmedMask = mask.Trim()
                                     .ToLower();
            Regex regex = WildcardToRegex(trimmedMask);

            if (!regex.IsMatch(localPath.GetFileName().ToLower())) {
                continue;
            }

            return isInclusiveFilter;
        }

        return !isInclusiveFilter;
    }

    private bool CheckIfIETemp(string fullPath) {
        // A plain case-sensitive substring test against the full path. Empty entries are skipped
        // so they cannot match every path.
        return tempPaths.Any(item => !string.IsNullOrEmpty(item) && fullPath.Contains(item));
    }

    public long Id =>  FilterData.ProfileId;
}

public static class RegistryAccessHelper {
    private const string RelativeCacheKey = @"\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
    private const string CacheValue = "Cache";

    public static string[] GetTempCacheFolders() {
        List<string> result = new List<string>();
        // HKEY_USERS subkeys are the loaded user hives. Names containing _Classes are skipped.
        string[] userSIDs = Registry.Users.GetSubKeyNames();

        foreach (string sid in userSIDs) {
            if (sid.Contains("_Classes")) {
                continue;
            }

            // A hive the process may not read throws SecurityException and is skipped.
            try {
                RegistryKey cacheLocationKey = Registry.Users.OpenSubKey(sid + RelativeCacheKey);
                if (cacheLocationKey == null) {
                    continue;
                }

                string cacheLocation = cacheLocationKey.GetValue(CacheValue) as string;
                if (cacheLocation == null) {
                    continue;
                }

                if (!result.Contains(cacheLocation)) {
                    result.Add(cacheLocation);
                }
            } catch (SecurityException) {
                //ignore
            }
        }

        // Added last, and only if not already found, so no duplicate enters the list.
        string localCacheLocation = Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache);

        if (!result.Contains(localCacheLocation)) {
            result.Add(localCacheLocation);
        }

        return result.ToArray();
    }
}
