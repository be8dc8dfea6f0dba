/*
 * Registers the user settings managers in Unity. Only the remote user settings are a singleton,
 * shared by all consumers; the other managers are transient.
 */
using HighLevel.Managers.Settings;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.Serialization;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class SettingsDependencies
    {
        public static void RegisterSettingsComponents(
            this IUnityContainer container)
        {
            // All components that depend on IRemoteUserSettings see the same instance and its
            // state.
            container.RegisterSingleton<IRemoteUserSettings, RemoteUserSettings>();            
            container.RegisterType<IComputerNameManager, ComputerNameManager>();
            container.RegisterType<IRemoteLogoutManager, RemoteLogoutManager>();
            container.RegisterType<IAutoStartManager, AutoStartManager>();
            container.RegisterType<ITempDirPathSetting, TempDirPathSetting>();
            container.RegisterType<IVssSetting, VssSetting>();
            container.RegisterType<ITransferLimitSettings, TransferLimitSettings>();
            // Concrete type, resolved as SerializationConfig itself.
            container.RegisterType<SerializationConfig>();
        }
    }
}
