/*
 * Declares what profiled items expose: default and named profile flags, a settable name and
 * profile id, a display name and ownership.
 */
namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	public interface IProfiledItem
	{
		bool IsDefaultProfile { get; }
		bool IsNamedProfile { get; }
		string Name { get; set; }
		string UserFriendlyName { get; }
		long ProfileId { get; set; }
		bool IsOwn { get; }
	}
}
