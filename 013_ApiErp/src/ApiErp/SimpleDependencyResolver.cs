/*
 * Adapts a Unity container to Web API's resolver contract. Failed resolutions become null or an
 * empty list, which Web API reads as not provided here. Each scope is a child container that the
 * scope's own Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using Unity;

namespace ApiErp {
    /// <summary>
    /// Provides Web API Dependency Injection using Unity
    /// </summary>
    public class SimpleDependencyResolver: IDependencyResolver {
        private IUnityContainer _container;

        public SimpleDependencyResolver(IUnityContainer container) {
            _container = container;
        }

        public void Dispose() {
            // Disposes the wrapped container, so the root resolver owns the container it was
            // given.
            _container.Dispose();
        }

        public object GetService(Type serviceType) {
            try {
                return _container.Resolve(serviceType);
            } catch (ResolutionFailedException) {
                return null;
            }
        }

        public IEnumerable<object> GetServices(Type serviceType) {
            try {
                return _container.ResolveAll(serviceType);
            } catch (ResolutionFailedException) {
                return new List<object>();
            }
        }

        public IDependencyScope BeginScope() {
            return new SimpleDependencyResolver(_container.CreateChildContainer());
        }
    }
}
