/*
 * Registers the settings-related services into a Unity container.
 */
using CoreStructure.HighLevelLogic.Settings;
using HighLevel.Managers.Settings;
using Unity;
using Unity.Lifetime;
using CoreStructure.Serialization;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class SettingsDependencies
    {
        public static void RegisterSettingsComponents(this IUnityContainer container)
        {
            // Only the remote user settings are a singleton, so all consumers in this container
            // share one instance; the other managers and SerializationConfig are created anew on
            // each resolve.
            container.RegisterSingleton<IRemoteUserSettings, RemoteUserSettings>();
            container.RegisterType<IComputerNameManager, ComputerNameManager>();
            container.RegisterType<IRemoteLogoutManager, RemoteLogoutManager>();
            container.RegisterType<IAutoStartManager, AutoStartManager>();
            container.RegisterType<ITempDirPathSetting, TempDirPathSetting>();
            container.RegisterType<IVssSetting, VssSetting>();
            container.RegisterType<SerializationConfig>();
        }
    }
}
