/*
 * Names the server addresses that can be looked up and declares the global addressing contract. It
 * offers lookup by name, an existence check, a readiness flag and a change event.
 */
using System;

namespace Communication.Communication
{
	public enum AddressName
	{
		Rs,
		Ws,
		Es,
		WWWApi,
		Csm,
		Profile,
		Sso,
		Au,
		SsoApps,
		PublicApi,
		Downloader,
		Uploader,
		Events
	}


	public interface IGlobalServersAddressing
	{
		string GetCurrentAddress(AddressName name);
		bool SsoProductionEnv { get; }

		bool AddressesSet { get; }

		bool HasAddress(AddressName name);

		event EventHandler<AddressChangeEventArgs> AddressesChanged;
	}
}
