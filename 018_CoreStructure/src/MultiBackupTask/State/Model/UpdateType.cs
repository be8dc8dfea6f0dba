/*
 * Flag set of update kinds. Each value is a power of two, so values combine with bitwise OR; for
 * example ActionMajor plus ItemMajor is 5, and None is 0.
 */
using System;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;

namespace CoreStructure.MultiBackupTask.State.Model
{
	[Flags]
	public enum UpdateType
	{
		ActionMajor = 1,
		ActionMinor = 2,
		ItemMajor = 4,
		ItemMinor = 8,
		EmptyMinor = 16,
		SendAllItemsMajor = 32,
		None = 0
	}
}
