/*
 * Defines the callbacks a restore run reports through: percent events from restores and downloads,
 * plus notices for a step starting, failing, finishing or being cancelled, each tagged with the
 * current DbName and RestoreGuid.
 */
using System;
using CoreStructure.RestoreServices.Enums;
using CoreStructure.FileDownloader;
using MSSqlServerBackup;

namespace RestoreServices
{
    public interface IProgressHandler
    {
        /// <summary>
        /// Set by the caller before each database, so every later notice carries that database's
        /// name.
        /// </summary>
        string DbName { get; set; }
        Guid RestoreGuid { get; set; }
        void RestoreFullProgressChanged(object sender, PercentCompleteEventArgs args);
        void RestoreDiffProgressChanged(object sender, PercentCompleteEventArgs args);
        void DownloadFullProgressChanged(object sender, ProgressCompleteEventArgs args);
        void DownloadDiffProgressChanged(object sender, ProgressCompleteEventArgs args);
        void NewStep(Enums.StepEnum stepEnum);
        void Error(Enums.StepEnum stepEnum);
        void SuccessfulCompletedStep(Enums.StepEnum stepEnum);
        void OperationCanceled();
    }
}
