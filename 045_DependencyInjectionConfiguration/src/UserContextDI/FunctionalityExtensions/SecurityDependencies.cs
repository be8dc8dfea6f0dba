/*
 * Registers permission validation, encryption settings, credential storage and PIN handling in
 * Unity. One CryptingProperties singleton is shared, so the stream decorator factory and any other
 * consumer see the same settings.
 */
using BackupManagement.SourceAccess;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using EncryptionStreams.Crypt;
using EncryptionStreams.Pin;
using MSSqlServerBackup.MSSqlServerDbFacade;
using MSSqlServerBackup.MSSqlServerDbFacade.Validators;
using Unity;
using MiddleLayer;
using MiddleLayer.Crypt;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class SecurityDependencies
    {
        public static void RegisterSecurityComponents(
            this IUnityContainer container)
        {
            container.RegisterType<ISqlPermissionsValidator, SqlPermissionsValidator>();
            container.RegisterSingleton<CryptingProperties>();
            // Built once here from resource values, and this exact instance is returned on every
            // resolve.
            container.RegisterInstance<ICredentialStoreEncryptionConfiguration>(
                new CredentialStoreEncryptionConfiguration(
                    Resource.CredentialsEncryptionIV,
                    Resource.CredentialsEncryptionKey));                        
            // Unity selects the constructor taking a CryptingProperties and a bool; the first is
            // resolved from the container each time, the bool is always true.
            container.RegisterType<IStreamDecoratorProviderFactory, StreamDecoratorProviderFactory>(
                new Unity.Injection.InjectionConstructor(new Unity.Injection.ResolvedParameter<CryptingProperties>(), true));
            // Singleton so every consumer reads and writes the same credential store instance.
            container.RegisterSingleton<ICredentialsStore, CredentialsStore>();
            container.RegisterType<IPinService, PinService>();
        }
    }
}
