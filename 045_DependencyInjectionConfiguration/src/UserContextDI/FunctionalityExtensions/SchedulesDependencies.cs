/*
 * Wires the schedule subsystem into Unity: storage, trigger conversion, validation, Windows
 * schedule handling, naming, migration and the scheduler facade. Everything is transient except
 * the facade, which is created once and captures its dependencies.
 */
using Schedules.WindowsSchedules;
using Schedules.Validation;
using HighLevel.Managers.ScheduleServices;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using HighLevel.TaskScheduler;
using DependencyInjectionConfiguration.UserContextDI;
using VersionMigration;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class SchedulesDependencies
    {
        public static void RegisterSchedulesComponents(this IUnityContainer container)
        {
            container.RegisterType<IRemoteSchedulesStore, RsyncSchedulesPersistance>();
            container.RegisterType<IFromIbardToAppTriggersConverter, FromIbardToAppTriggersConverter>();
            // Concrete-type registration, so consumers ask for ScheduleConverter directly rather
            // than an interface.
            container.RegisterType<ScheduleConverter>();           
            container.RegisterType<ITriggerValidator, TriggerValidator>();            
            container.RegisterType<IScheduleValidator, ScheduleValidator>();
            container.RegisterType<IWindowsScheduleManager, WindowsScheduleManager>();
            container.RegisterType<IScheduleNamingService, ScheduleNamingService>();
            container.RegisterType<IScheduleHelper, ScheduleHelper>();
            container.RegisterType<IScheduleMigrator, ScheduleMigrator>();          
            // Every IScheduler consumer shares this one facade, and the transient services it
            // depends on are built only once, along with it.
            container.RegisterSingleton<IScheduler, ScheduleFacade>();
        }
    }
}
