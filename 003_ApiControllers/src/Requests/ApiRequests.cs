/*
 * Plain request bodies bound from JSON: credentials, schedule definitions for database and file
 * tasks, and login data. They hold only settable properties, with no logic or validation of their
 * own.
 */
using System.Collections.Generic;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Schedules.AppTriggers;

namespace ApiControllers.Requests
{
    public class CredentialsRequest
    {
        public string Login    { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Keeps a separate trigger list for each backup kind: full, differential, alternating and
    /// transactional. Any list not sent in the body stays null rather than empty.
    /// </summary>
    public class DatabaseScheduleRequest
    {
        public string                  Name                                    { get; set; }
        public int                     AlternatingBackupDifferentialCopies     { get; set; }
        public List<Trigger> FullBackupTriggers                  { get; set; }
        public List<Trigger> DifferentialBackupTriggers          { get; set; }
        public List<Trigger> AlternatingBackupTriggers           { get; set; }
        public List<Trigger> TransactionalBackupTriggers         { get; set; }
        public bool                    RunTaskAfterBreak                       { get; set; }
        public bool                    IsAdvancedSchedule                      { get; set; }
    }

    /// <summary>
    /// The file variant has a single trigger list, where the database variant keeps one list per
    /// backup kind.
    /// </summary>
    public class FileScheduleRequest
    {
        public string        Name                  { get; set; }
        public List<Trigger> Triggers              { get; set; }
        public bool          RunTaskAfterBreak     { get; set; }
        public bool          IsAdvancedSchedule    { get; set; }
    }

    /// <summary>
    /// Carries only data; nothing in this class checks or combines its fields.
    /// </summary>
    public class LoginRequest
    {
        public string Alt        { get; set; }
        public long   AccountId  { get; set; }
        public string UserHash   { get; set; }
        public string SystemUserId { get; set; }
    }
}
