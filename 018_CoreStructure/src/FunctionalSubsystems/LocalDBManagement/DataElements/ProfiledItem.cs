/*
 * Gives profiles (schedules, filters) a shared base: a long id, a name, and whether the profile is
 * named, default or the item's own. Equality depends only on id and exact runtime type. Subclasses
 * supply IsDefaultProfile and Clone, and extend CopyTo to copy their own settings. The two
 * event-argument classes carry a profile item, or the name of one being created.
 */
using System;


namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    [Serializable]
    public abstract class ProfiledItem : IProfiledItem, ICloneable
    {
        public abstract bool IsDefaultProfile { get; }

        /// <summary>
        /// Copies only the id, name and named flag; IsDefaultProfile is computed by each subclass
        /// and is not copied.
        /// </summary>
        public virtual void CopyTo(ProfiledItem dst)
        {
            dst.ProfileId = ProfileId;
            dst.Name = Name;
            dst.IsNamedProfile = IsNamedProfile;
        }

        protected long _profileId = 0;

        private string _name;

        protected bool _isNamed;

        public ProfiledItem(long ID, string name)
        {
            _profileId = ID;
            _name = name;
            _isNamed = true;
        }
        /// <summary>
        /// Name stays null and the item counts as unnamed.
        /// </summary>
        public ProfiledItem(long ID)
        {
            _profileId = ID;
            _isNamed = false;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Returns null for default or unnamed profiles, so only a named, non-default profile shows
        /// its name.
        /// </summary>
        public string UserFriendlyName
        {
            get
            {
                if (IsDefaultProfile)
                    return null;
                if (!IsNamedProfile)
                    return null;

                return _name;
            }
        }

        public bool IsNamedProfile
        {
            get { return _isNamed; }
            set { _isNamed = value; }
        }

        public long ProfileId
        {
            get { return _profileId; }
            set { _profileId = value; }
        }

        /// <summary>
        /// Id 0 counts as not yet stored.
        /// </summary>
        public bool IsNew
        {
            get { return _profileId == 0; }
        }

        /// <summary>
        /// True only for a profile that is neither named nor default.
        /// </summary>
        public bool IsOwn
        {
            get { return !IsNamedProfile && !IsDefaultProfile; }
        }

        public bool Equals(ProfiledItem other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Items of different classes with the same id, such as a ScheduleData and a
            // DBBackupScheduleData, are not equal.
            return other._profileId == _profileId && GetType() == other.GetType();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (!(obj is ProfiledItem))
                return false;

            return Equals((ProfiledItem)obj);
        }

        public override int GetHashCode()
        {
            return _profileId.GetHashCode();
        }

        public abstract object Clone();
    }

    public class IProfileItemEventArgs: EventArgs
    {
        public IProfiledItem Item { get; private set; }

        public IProfileItemEventArgs(IProfiledItem item)
        {
            Item = item;
        }
    }

    public class ProfileItemCreatingEventArgs:EventArgs
    {
        /// <summary>
        /// Has a public setter, so whoever receives these arguments can supply the item;
        /// ProfileName is fixed at construction.
        /// </summary>
        public IProfiledItem Item { get; set; }
        public string ProfileName { get; private set;}

        public ProfileItemCreatingEventArgs(string profileName)
        {
            ProfileName = profileName;
        }
    }

}
