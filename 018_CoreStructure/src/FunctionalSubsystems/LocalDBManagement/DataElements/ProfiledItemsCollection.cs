/*
 * A List of profile items with lookups by name, by id and by default flag. Each lookup returns the
 * first match in list order, or default(T) when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Count: {Count}")]
    public class ProfiledItemsCollection<T>: List<T> where T: IProfiledItem
    {
        public ProfiledItemsCollection()
        { }

        public ProfiledItemsCollection(int capacity)
            : base(capacity)
        { }

        public ProfiledItemsCollection(IEnumerable<T> schedules)
            : base(schedules)
        { }

        public T GetByName(string name)
        {
            // Uses ordinal, case-sensitive string equality; with duplicate names, the earliest
            // entry wins.
            return this.Find(s => s.Name == name);
        }

        public T GetById(long ID)
        {
            return this.Find(s => s.ProfileId == ID);
        }

        public T GetDefault()
        {
            // Returns the first item whose IsDefaultProfile is true, or default(T) if none is.
            return this.Find(s => s.IsDefaultProfile);
        }
    }
}
