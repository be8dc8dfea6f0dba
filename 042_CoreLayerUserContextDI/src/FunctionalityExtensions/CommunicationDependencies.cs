/*
 * Adds an extension method that registers the remote communication components on a Unity
 * container: two API clients and a parser as concrete types, plus the remote service client behind
 * its interface.
 */
using BackupManagement.SourceAccess;
using Communication;
using Communication.FilesMicroService;
using Communication.PublicApi;
using Communication.SpringApi;
using CoreStructure.Communication.WebServices;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Rsync;
using RsyncCommunication;
using Unity;
using Unity.Injection;
using Unity.Resolution;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
	public static class CommunicationDependencies
	{
		public static void RegisterCommunicationComponents(this IUnityContainer container)
		{
			container.RegisterType<SpringApiClient>();
			container.RegisterType<PublicApiClient>();
            
			// Components that depend on IRemoteServiceClient receive a RemoteServiceClient, and
			// with no lifetime manager given, Unity builds a new one per resolve.
			container.RegisterType<IRemoteServiceClient, RemoteServiceClient>();
			container.RegisterType<RemoteElementParser>();
		}
	}
}
