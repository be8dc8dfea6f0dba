namespace Helpers.Logging
{
    using NLog;
    using NLog.Conditions;
    using NLog.Config;
    using NLog.Filters;
    using NLog.Layouts;
    using NLog.Targets;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using Target = NLog.Targets.Target;

    public class IbardLogManager
    {
        /// <summary>
        /// Fixed logger names. The application-wide name is also the rule's name pattern, so only a
        /// logger obtained under exactly that name reaches its file.
        /// </summary>
        private const string ApplicationWideLoggerName = "199506DB-5D94-45F5-9E14-27958CF366E1-ApplicationWideLogger";        
        private const string MiddlewareConsoleLoggerName = "58eaf869-e117-48b1-bd84-98fbe2e1a5c9-MiddlewareConsoleLogger";
        /// <summary>
        /// Null until SetApplicationWideLogger is called. CreateApplicationWideLogger builds a
        /// logger but does not store it here.
        /// </summary>
        public static NLog.ILogger ApplicationWideLogger { get; private set; }

        /// <summary>
        /// Set archive settings for target archive compression
        /// </summary>
        /// <param name="target">NLog target to configure</param>
        /// <param name="sizeWhenToArchiveKB">The size of the log file in KB that triggers the archiving</param>
        /// <param name="maxArchiveFiles">Maximum archive logfiles that could be collected before it starts to delete old ones</param>
        private static void ConfigureFileTargetForCompression(FileTarget target, int sizeWhenToArchiveKB, int maxArchiveFiles, string archiveFileName)
        {
            // Converts KB to bytes: 10240 KB gives 10,485,760 bytes, about 10 MB, before the file
            // is archived.
            target.ArchiveAboveSize = sizeWhenToArchiveKB * 1024;
            target.EnableArchiveFileCompression = true;
            target.MaxArchiveFiles = maxArchiveFiles;
            // Rolling numbering works together with MaxArchiveFiles, so once the limit is reached
            // the oldest archive is removed.
            target.ArchiveNumbering = ArchiveNumberingMode.Rolling;
        }

        public static NLog.ILogger CreateApplicationWideLogger(string appDataFolder)
        {
            var applicationWideLogTarget = new FileTarget()
            {
                FileName = Path.Combine(appDataFolder, "application.log"), 
                Layout = CreateJsonLayout(),
            };

            ConfigureFileTargetForCompression(applicationWideLogTarget, 10240, 10, "application.{#}");

            // Only events from Info to Fatal, from the logger with exactly this name, reach the
            // file.
            LogManager.Configuration.AddRule(LogLevel.Info, LogLevel.Fatal, applicationWideLogTarget, ApplicationWideLoggerName);
            var logger = LogManager.GetLogger(ApplicationWideLoggerName);

            LogManager.ReconfigExistingLoggers();

            return logger;
        }

        public static void SetApplicationWideLogger(NLog.ILogger logger)
        {
            ApplicationWideLogger = logger;
        }

        /// <summary>
        /// Runs before any static member is used and installs an empty configuration that every
        /// later AddRule and rule lookup works on.
        /// </summary>
        static IbardLogManager()
        {
            Loggers = new Dictionary<string, ILogger>();
            Lock = new object();
            LoggingConfiguration config = new LoggingConfiguration();

            LogManager.Configuration = config;
        }

        /// <summary>
        /// Returns existing logger for the user.
        /// If the logger doesn't exist returns Null.
        /// </summary>
        /// <param name="userContext"></param>
        /// <returns></returns>
        public static NLog.ILogger GetLoggerForUser(ILoggedUserContext userContext)
        {
            // Returns null for a user whose logger was never created through CreateLoggerForUser.
            lock(Lock)
            {
                var loggerName = GetLoggerNameForUser(userContext);
                Loggers.TryGetValue(loggerName, out var logger);
                return logger;
            }
        }

        /// <summary>
        /// Creates if not exists a logger for a User.
        /// If there is already a user logger returns it.
        /// </summary>
        /// <param name="userContext"></param>
        /// <returns>Returns a New Or Existing Logger depending on the condition.</returns>
        public ILogger CreateLoggerForUser(ILoggedUserContext userContext)
        {
            lock (Lock)
            {
                var loggerName = GetLoggerNameForUser(userContext);

                // Repeat calls for the same user id return the cached logger and add no second
                // rule or target.
                if (Loggers.ContainsKey(loggerName))
                    return Loggers[loggerName];
            

                // Every event from this logger carries the user and account ids under the
                // CymevelUser property.
                var logger = LogManager.GetLogger(loggerName).WithProperty("CymevelUser", new
                {
                    UserId = userContext.UserId,
                    AccountId = userContext.AccountId
                });
                //create a new logging rule
                var loggingRule = new LoggingRule(loggerName);
                loggingRule.LoggerNamePattern = loggerName;
                // With Log as the default action, events that no filter decides on are written.
                // The condition filter can drop events, while the redaction filter always stays
                // neutral.
                loggingRule.FilterDefaultAction = FilterResult.Log;

                foreach (var filter in BuildUserLogFilters())
                {
                    loggingRule.Filters.Add(filter);
                }

                foreach (var target in GetTargetsForUser(userContext))
                {
                    loggingRule.Targets.Add(target);
                }

                // The rule is added before SetDefaultLogging because that call finds the rule by
                // name. Reversing these two steps would leave no rule to find.
                LogManager.Configuration.LoggingRules.Add(loggingRule);
                SetDefaultLogging(userContext);
                LogManager.ReconfigExistingLoggers();

                // Caching the property-carrying logger matters. A plain LogManager.GetLogger with
                // the same name writes to the same file, but without those ids.
                Loggers[loggerName] = logger;

                return Loggers[loggerName];
            }

        }

        /// <summary>
        /// Turns Info to Fatal on and Trace and Debug off for the user's rule. It requires
        /// CreateLoggerForUser for the same user first; without the rule, FindRuleByName returns
        /// null and the call fails.
        /// </summary>
        public void SetDefaultLogging(ILoggedUserContext userContext)
        {
            var loggerName = GetLoggerNameForUser(userContext);
            SetDefaultLogLevels(loggerName);
            LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// Turns on all six levels for the user's rule. SetDefaultLogging switches back to the
        /// default levels.
        /// </summary>
        public void SetExtendedLogging(ILoggedUserContext userContext)
        {
            var loggerName = GetLoggerNameForUser(userContext);
            SetExtendedLogLevels(loggerName);
            LogManager.ReconfigExistingLoggers();
        }

        public void SetExtendedLoggingWithCallsiteInformation(ILoggedUserContext userContext)
        {
        }


        /// <summary>
        /// Builds a new layout on each call, so targets never share one. IncludeAllProperties adds
        /// each event property, such as the user property, as its own JSON field.
        /// </summary>
        protected static JsonLayout CreateJsonLayout()
        {
            var jsonLayout = new JsonLayout();
            jsonLayout.Attributes.Add(new JsonAttribute("fields", "${all-event-properites}"));
            jsonLayout.Attributes.Add(new JsonAttribute("time", "${longdate}"));
            jsonLayout.Attributes.Add(new JsonAttribute("level", "${level:upperCase=true}"));
            jsonLayout.Attributes.Add(new JsonAttribute("type", "${exception:format=Type}"));
            // The final true turns on JSON encoding, so the exception text is escaped; inner
            // exceptions go ten levels deep.
            jsonLayout.Attributes.Add(new JsonAttribute("exception", "${exception:maxInnerExceptionLevel=10:innerExceptionSeparator=||inner_exception-->||;:format=Type,Message,StackTrace,Data", true));
            jsonLayout.IncludeAllProperties = true;

            return jsonLayout;
        }

        /// <summary>
        /// Returns one JSON file target at ProfileDirPath/LogFileName, archived at 10 MB with up to
        /// 10 archives kept.
        /// </summary>
        protected List<Target> GetTargetsForUser(ILoggedUserContext userContext)
        {
            var profileDirPath = userContext.ProfileDirPath;
            var logFileName = userContext.LogFileName;
            var archivedLogFileName = userContext.ArchivedLogFileName;
            var mainLog = Path.Combine(Path.Combine(profileDirPath, logFileName));

            // This layout with the CymevelUser attribute is built but not passed on; the target
            // gets a new layout.
            JsonLayout layout = CreateJsonLayout();
            layout.Attributes.Add(new JsonAttribute("CymevelUser", "${CymevelUser}"));

            var mainTarget = new FileTarget
            {
                FileName = mainLog,
                Layout = CreateJsonLayout(),
            };

            ConfigureFileTargetForCompression(mainTarget, 10240, 10, userContext.ArchivedLogFileName);

            return new List<Target>
            {
                mainTarget,
            };
        }

        /// <summary>
        /// Each Enable or Disable call reconfigures the loggers again, so one level switch
        /// reconfigures six times.
        /// </summary>
        protected void SetDefaultLogLevels(string loggerName)
        {
            EnableLogLevel(loggerName, LogLevel.Info);
            EnableLogLevel(loggerName, LogLevel.Warn);
            EnableLogLevel(loggerName, LogLevel.Error);
            EnableLogLevel(loggerName, LogLevel.Fatal);

            DisableLogLevel(loggerName, LogLevel.Trace);
            DisableLogLevel(loggerName, LogLevel.Debug);
        }

        protected void SetExtendedLogLevels(string loggerName)
        {
            EnableLogLevel(loggerName, LogLevel.Trace);
            EnableLogLevel(loggerName, LogLevel.Debug);
            EnableLogLevel(loggerName, LogLevel.Info);
            EnableLogLevel(loggerName, LogLevel.Warn);
            EnableLogLevel(loggerName, LogLevel.Error);
            EnableLogLevel(loggerName, LogLevel.Fatal);
        }

        protected void EnableLogLevel(string loggerName, LogLevel level)
        {
            var rule = LogManager.Configuration.FindRuleByName(loggerName);
            rule.EnableLoggingForLevel(level);
            LogManager.ReconfigExistingLoggers();
        }

        protected void DisableLogLevel(string loggerName, LogLevel level)
        {
            var rule = LogManager.Configuration.FindRuleByName(loggerName);
            rule.DisableLoggingForLevel(level);
            LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// Only UserId forms the key. Two contexts with the same user id but different account ids
        /// share one logger and one rule.
        /// </summary>
        private static string GetLoggerNameForUser(ILoggedUserContext userContext)
        {
            return userContext.UserId.ToString();
        }

        /// <summary>
        /// Used by the User ILogger
        /// </summary>
        private static readonly Dictionary<string, NLog.ILogger> Loggers;
        private static readonly object Lock;

        /// <summary>
        /// Creates new filter instances for each user rule. Messages containing that path are
        /// dropped, and the redaction filter then edits the string properties of the remaining
        /// events.
        /// </summary>
        private IList<Filter> BuildUserLogFilters()
        {
            return new List<Filter>()
            {
                new ConditionBasedFilter()
                {
                    Action = FilterResult.Ignore,
                    Condition = "contains('${message}', 'storage/personal/get-revision-differences' )"
                },
                
                new RedactSensitiveValuesFilter()
            };
        }
    }
}
