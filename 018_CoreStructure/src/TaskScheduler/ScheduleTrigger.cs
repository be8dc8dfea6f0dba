/*
 * Base for triggers that start at a time of day, adding BeginTime to Trigger. It exposes BeginTime
 * to XML serialization as a string and allows time mode to be set. It replaces the base
 * description with one built from the begin time and the repeat interval.
 */
using System;
using System.Xml.Serialization;
using Utils.DateTimeExtensions;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public abstract class ScheduleTrigger : Trigger
    {
        private TimeSpan _beginTime;

        [XmlIgnore]
        public TimeSpan BeginTime
        {
            get
            {
                return _beginTime;
            }
            set
            {
                _beginTime = value;
            }
        }
        /// <summary>
        /// XmlSerializer skips the TimeSpan property and writes this element instead, holding
        /// BeginTime's default string form such as 08:30:00.
        /// </summary>
        [XmlElement(ElementName = "BeginTime")]
        public string XmlBeginTime
        {
            get
            {
                return _beginTime.ToString();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override bool CanSetTimeMode
        {
            get
            {
                return true;
            }
        }
        public override string Description
        {
            get
            {
                // With repeats enabled, the text names the start, duration and repeat spans;
                // otherwise it names only the start. Trigger.Description is not called.
                if (RepeatInterval.Enabled)
                {
                    return String.Format(Languages.Resource.DoFromDuringEvery,
                        BeginTime.ToSmallFormat(),
                        RepeatInterval.DurationSpan.ToSmallFormat(),
                        RepeatInterval.RepeatSpan.ToSmallFormat());
                }
                else
                {
                    return String.Format(Languages.Resource.BeginAt,
                        BeginTime.ToSmallFormat());
                }
            }
        }

        /// <summary>
        /// Adds BeginTime to the checks made by Trigger.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<ScheduleTrigger>.Equals(this, obj, (dt1, dt2) =>
                dt1.BeginTime == dt2.BeginTime) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return EqualityHelper<ScheduleTrigger>.GetHashCode(base.GetHashCode(), BeginTime);
        }

    }
}
