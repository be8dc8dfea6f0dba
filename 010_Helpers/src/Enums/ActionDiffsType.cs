/*
 * Kinds of change in a diff: add, update or delete.
 */
namespace Helpers.Enums
{
	public enum ActionDiffsType
	{
		Add,
		Update,
		Delete,
	}
}
