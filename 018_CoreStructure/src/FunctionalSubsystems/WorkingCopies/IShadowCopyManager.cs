namespace CoreStructure.FunctionalSubsystems.WorkingCopies
{
	/// <summary>
	/// Initialize must run before the VSS support flag is relied on.
	/// </summary>
	public interface IShadowCopyManager
	{
		/// <summary>
		/// Tries to initialize VSS service (EnableBackupRestore)
		/// </summary>
		void Initialize();

		/// <summary>
		/// Only meaningful once Initialize has run.
		/// </summary>
		bool IsVssSupported { get; }
	}
}
