/*
 * Extension method that registers the three migration interfaces against their implementations in
 * a Unity container. It also registers TaskWithNonExistingScheduleFixer so it resolves by its own
 * concrete type.
 */
using Unity;
using Unity.Lifetime;
using VersionMigration.Helpers;
using VersionMigration.Interfaces;

namespace VersionMigration.DIContainer;

public static class UnityRegistration
{
    public static void RegisterMigrationComponents(this IUnityContainer container)
    {
        container.RegisterType<ITaskMigrator, TaskMigrator>();
        container.RegisterType<IFilterMigrator, FilterMigrator>();
        container.RegisterType<ISchedulePowerSettingsMigration, SchedulePowerSettingsMigration>();
        container.RegisterType<TaskWithNonExistingScheduleFixer>();
    }
}
