/*
 * Logged addressing is filled through ConfigureLoggedAddresses and read by AddressName. It raises
 * AddressesChanged and reports readiness through AddressesSet.
 */
using System;
using Communication.PublicApi.Responses;

namespace Communication.Communication
{
	public interface ILoggedServersAddressing
	{
		string GetCurrentAddress(AddressName name);

		void ConfigureLoggedAddresses(LoggedServiceAddresses addresses);
		event EventHandler<AddressChangeEventArgs> AddressesChanged;

		bool AddressesSet { get; }
	}
}
