/*
 * Exposes the workflow database path and the temporary directory to the workflow. The database
 * path is fixed when the object is built. The temporary directory follows the profile
 * configuration through its ConfigurationChanged event.
 */
using CoreStructure.Configuration;
using MSSqlServerBackup.Workflow.Services.Interfaces;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class SimpleWorkflowConfiguration : IWorkflowConfiguration
{
    public string WorkflowDatabasePath { get; }

    public string TempDirectory { get; private set; }

    public SimpleWorkflowConfiguration(Helpers.ILoggedUserContext loggedUserContext, ProfileConfiguration profileConfiguration)
    {
        WorkflowDatabasePath = loggedUserContext.WorkflowDatabasePath;
        TempDirectory = profileConfiguration.TemporaryPath;

        // The event subscription keeps this instance referenced for as long as
        // profileConfiguration is alive.
        profileConfiguration.ConfigurationChanged += ProfileConfiguration_ConfigurationChanged;
    }

    /// <summary>
    /// Replaces TempDirectory with the temporary path from the new configuration. Readers see the
    /// new value on their next read.
    /// </summary>
    private void ProfileConfiguration_ConfigurationChanged(object sender, ConfigurationChangedEventArgs e)
    {
        TempDirectory = e.Configuration.TemporaryPath;
    }
}
