/*
 * Base schedule profile holding an id, a name, a type and a list of triggers. XmlSerializer writes
 * the trigger list using the five concrete trigger types declared on it. Type is XmlIgnore, so it
 * never appears in the XML. Any Type other than Normal marks the schedule as a default profile.
 * The preset builders throw here, and subclasses override them.
 */
using Helpers;
using Schedules.Helpers;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class Schedule : IProfiledItem, ICloneable
    {
        private string _name;
        /// <summary>
        /// A new schedule starts with an empty trigger list, Type Normal and IsAdvancedSchedule
        /// true, so it is not a default profile until Type changes.
        /// </summary>
        public Schedule()
        {
            Triggers = new PersistenceCollection<Trigger>();
            Type = ScheduleType.Normal;
            IsAdvancedSchedule = true;
        }
        private long? _id;
        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool IsDefaultProfile
        {
            get { return (Type != ScheduleType.Normal); }
        }

        public bool IsNamedProfile
        {
            get { return true; }
        }

        public string Name
        {
            get { return _name; }
            set {
                _name = value;
            }
        }

        public string UserFriendlyName
        {
            get { return _name; }
        }

        /// <summary>
        /// Reads a null Id as 0, so an unsaved schedule reports profile 0. Setting it stores the
        /// value into Id, which is then no longer null.
        /// </summary>
        [XmlIgnore]
        public long ProfileId {
            get
            {
                return _id == null ? 0 : (long)_id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// IsNamedProfile always returns true, so this always returns false.
        /// </summary>
        public bool IsOwn {
            get
            {
                return !(IsNamedProfile || IsDefaultProfile);
            }
        }

        public bool IsAdvancedSchedule { get; set; }
        
        /// <summary>
        /// XmlSerializer needs each derived trigger type listed here to write and read elements of
        /// that type inside the array.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(typeof(WeeklyTrigger))]
        [XmlArrayItem(typeof(DailyTrigger))]
        [XmlArrayItem(typeof(MonthlyDaysOfWeekTrigger))]
        [XmlArrayItem(typeof(OnIdleTrigger))]
        [XmlArrayItem(typeof(MonthlyTrigger))]
        public PersistenceCollection<Trigger> Triggers { get; set; }
        [XmlIgnore]
        public ScheduleType Type { get; set; }

        /// <summary>
        /// Sets the private fields directly and clones each trigger, so the copy's trigger list is
        /// independent. Subclasses override this so their copies keep their own runtime type.
        /// </summary>
        public virtual object Clone()
        {
            var ret = new Schedule();
            ret._id = this.Id;
            ret._name = this.Name;
            ret.Type = this.Type;
            var triggers = new PersistenceCollection<Trigger>();
            foreach (var trigger in Triggers)
            {
                triggers.Add(trigger.CloneTrigger());
            }
            ret.Triggers = triggers;

            return ret;
        }

        /// <summary>
        /// Callers must use a subclass; the base has no preset to build.
        /// </summary>
        public virtual Schedule GetDefaultOftenSchedule([Optional] ScheduleType scheduleType)
        {
            throw new NotImplementedException("provide resource");
        }

        public virtual Schedule GetDefaultOptimalSchedule([Optional]ScheduleType scheduleType)
        {
            throw new NotImplementedException("provide resource");
        }

        public virtual Schedule GetDefaultWeeklySchedule([Optional]ScheduleType scheduleType)
        {
            throw new NotImplementedException("provide resource");
        }
    }
}
