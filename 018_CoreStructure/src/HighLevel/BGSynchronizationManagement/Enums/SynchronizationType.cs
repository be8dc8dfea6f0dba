using System;

namespace CoreStructure.HighLevel.BGSynchronizationManagement.Enums
{
	/// <summary>
	/// Defines type of synchronization specified item is to participate in
	/// </summary>
	/// <remarks>
	/// int specification is required for flag enumeration to function.
	/// Enumeration is JSON response exposed to web interface
	/// </remarks>
	/// <seealso cref="ISynchronizationManager"/>
	[Flags]
	// ReSharper disable once InconsistentNaming
    public enum SynchronizationType
    {
		/// <summary>
		/// Element is to participate in only one direction synchronization - from workstation to FileGenerator web service
		/// These elements are considered backup elements
		/// </summary>
		OneWay = 1,

		/// <summary>
		/// Element is to participate in both directions - from workstation to FileGenerator web service and vice versa
		/// These elements are considered synchronized folders
		/// </summary>
		TwoWay = 2,

		Local = 4,
		LocalMono = 8,
		File = 16,
		PassiveObserved = 32,
		FullSynchronization = 64,
		TWsRemote = 128
	}
}
