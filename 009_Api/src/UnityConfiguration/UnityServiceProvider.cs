using System;
using Unity;

namespace Api.UnityConfiguration
{
    public class UnityServiceProvider : IServiceProvider
    {
        // Some .net stuff still needs an IServiceProvider, and it should use Unity.
        private readonly IUnityContainer _unityContainer;
        public IUnityContainer UnityContainer => _unityContainer;

        /// <summary>
        /// With no container given, a new empty one is created, so only types Unity can build on
        /// its own resolve.
        /// </summary>
        public UnityServiceProvider(IUnityContainer unityContainer = null)
        {
            _unityContainer = unityContainer ?? new UnityContainer();
        }

        public object GetService(Type serviceType)
        {
            return _unityContainer.Resolve(serviceType);
        }
    }
}
