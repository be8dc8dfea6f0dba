/*
 * Applies a database-backup filter's wildcard masks to a database name, case-insensitively by
 * lowercasing both sides. With no filter, every name is allowed.
 */
using System;
using System.Text.RegularExpressions;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using GarraNia.Paths;
using SynchDb.Models;

namespace SynchDb;

public class FilterDatabaseBackup:BackupFilterBase {
    private readonly DatabaseBackupFilter _filter;

    public FilterDatabaseBackup(DatabaseBackupFilter filter) {
        _filter = filter;
    }

    public bool Allow(string databaseName) {
        if (_filter == null) {
            return true;
        }

        bool isInclusiveFilter = _filter.FilterType == BackupFilterType.Include;

        // The first matching mask returns true for Include and false otherwise. With no match the
        // result is inverted, so an Include filter rejects unlisted databases.
        string[] masks = _filter.Mask.Split(new[] {';', ','}, StringSplitOptions.RemoveEmptyEntries);
        foreach (string mask in masks) {
            string trimmedMask = mask.Trim().ToLower();
            Regex regex = WildcardToRegex(trimmedMask);

            if (!regex.IsMatch(databaseName.ToLower())) {
                continue;
            }

            return isInclusiveFilter;
        }

        return !isInclusiveFilter;
    }
}
