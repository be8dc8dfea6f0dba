namespace CoreStructure.HighLevel
{
	/// <summary>
	/// Copy is 0, so it is the default when no effect is set.
	/// </summary>
	public enum AddItemEffect
	{
		//Synchronizor's default action - simpy copy object to remote destination (like Windows does not perform any action on source)
		Copy = 0,

		//Move source object
		Move = 1
	}
}
