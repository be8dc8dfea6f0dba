/*
 * Declares a handle reference with two settable numeric parts and a temporary flag, comparable for
 * equality with other references.
 */
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using System;

namespace CoreStructure.HighLevel
{
	public interface IFileSystemHandleReference : IEquatable<IFileSystemHandleReference>
	{
		uint WindowComponent { get; set; }
		
		uint InternalComponent { get; set; }

		bool AgentTemporaryReference { get; set; }
	}
}
