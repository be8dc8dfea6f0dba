/*
 * Registers the schedule conversion, validation, naming, migration and Windows schedule management
 * services into a Unity container.
 */
using Unity;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using CoreStructure.HighLevelLogic.Schedules;
using HighLevel.Managers.ScheduleServices;
using Schedules.WindowsSchedules;
using Schedules.Validation;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class SchedulesDependencies
    {
        /// <summary>
        /// Every registration here is transient, so each resolve builds a new instance.
        /// ScheduleConverter is registered as its own concrete type. None of these components share
        /// state through the container.
        /// </summary>
        public static void RegisterSchedulesComponents(this IUnityContainer container)
        {
            container.RegisterType<IFromIbardToAppTriggersConverter, FromIbardToAppTriggersConverter>();
            container.RegisterType<ScheduleConverter>();
            container.RegisterType<ITriggerValidator, TriggerValidator>();
            container.RegisterType<IScheduleValidator, ScheduleValidator>();
            container.RegisterType<IWindowsScheduleManager, WindowsScheduleManager>();
            container.RegisterType<IScheduleNamingService, ScheduleNamingService>();
            container.RegisterType<IScheduleHelper, ScheduleHelper>();
            container.RegisterType<IScheduleMigrator, ScheduleMigrator>();
        }
    }
}
