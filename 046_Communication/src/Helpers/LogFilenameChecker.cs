/*
 * Decides whether a bare file name, without its directory, is a main log, a numbered zipped
 * archive or a local database file. Every comparison ignores case.
 */
using System;

namespace Helpers
{
    public class LogFilenameChecker
    {
        private readonly string _mainLogFileName;
        private readonly string _archiveFileNamePattern;
        private readonly string _localDbFileName;
        private readonly int _maxArchiveFiles;

        public LogFilenameChecker(string mainLogFileName,
                                string archiveFileNamePattern,
                                int maxArchiveFiles,
                                string localDbFileName = null)
        {
            _mainLogFileName = mainLogFileName;
            _archiveFileNamePattern = archiveFileNamePattern;
            _maxArchiveFiles = maxArchiveFiles;
            // A null or empty database name turns off the database match.
            _localDbFileName = localDbFileName;
        }

        public bool IsProperLogFilename(string fileName)
        {
            if(IsLogFileName(fileName)
                || IsDatabaseFileName(fileName)
                || IsProperArchiveLogName(fileName))
                return true;

            return false;
        }

        private bool IsLogFileName(string fileName)
        {
           return fileName.Equals(_mainLogFileName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Also matches the -shm and -wal companions, such as "synch.dat-wal".
        /// </summary>
        private bool IsDatabaseFileName(string fileName)
        {
            if(String.IsNullOrEmpty(_localDbFileName))
                return false;

            if(fileName.Equals(_localDbFileName, StringComparison.OrdinalIgnoreCase) 
                || fileName.Equals(_localDbFileName + "-shm", StringComparison.OrdinalIgnoreCase) 
                || fileName.Equals(_localDbFileName + "-wal", StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }

        /// <summary>
        /// Example: the pattern "agent.{#}" with a maximum of 3 accepts agent.0.zip, agent.1.zip
        /// and agent.2.zip, but not agent.3.zip. A maximum of zero or less accepts no archive.
        /// </summary>
        private bool IsProperArchiveLogName(string fileName)
        {
            for (int x = 0; x < _maxArchiveFiles; ++x)
            {
                var archvieFileName = _archiveFileNamePattern.Replace("{#}", x.ToString());
                archvieFileName += ".zip";

                if (archvieFileName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }
    }
}
