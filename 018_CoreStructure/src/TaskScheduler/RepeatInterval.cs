/*
 * Describes how a trigger repeats: a repeat span, a total duration span, and an Enabled flag. The
 * TimeSpan properties are hidden from XmlSerializer and written instead as strings through the two
 * Xml properties. Clone and CloneRepeatInterval build an independent copy. Equality and hashing
 * use only the two spans.
 */
using System;
using System.Xml.Serialization;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class RepeatInterval : ICloneable
    {
        private bool _enabled;
        /// <summary>
        /// Defaults to a one-hour repeat across 23 hours 59 minutes; Enabled starts false.
        /// </summary>
        public RepeatInterval()
        {
            RepeatSpan = TimeSpan.FromHours(1);
            DurationSpan = new TimeSpan(23, 59, 0);
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [XmlIgnore]
        public TimeSpan RepeatSpan { get; set; }

        [XmlElement(ElementName = "RepeatSpan")]
        public string XmlRepeatSpan {
            get
            {
                // TimeSpan.ToString gives the constant format, so one hour is written as 01:00:00.
                return RepeatSpan.ToString();
            }
            set { throw new NotSupportedException(); }
        }

        [XmlIgnore]
        public TimeSpan DurationSpan { get; set; }

        [XmlElement(ElementName = "DurationSpan")]
        public string XmlDurationSpan {
            get
            {
                // Ten hours is written as 10:00:00.
                return DurationSpan.ToString();
            }
            set { throw new NotSupportedException(); }
        }

        public object Clone()
        {
            // Delegates to the typed copy so ICloneable callers and typed callers get the same
            // result.
            return CloneRepeatInterval();
        }

        public RepeatInterval CloneRepeatInterval()
        {
            return new RepeatInterval
            {
                Enabled = this.Enabled,
                DurationSpan = this.DurationSpan,
                RepeatSpan = this.RepeatSpan
            };
        }
        
        public override bool Equals(object obj)
        {
            // Enabled is not compared, so two intervals that differ only in Enabled are equal.
            // This matches GetHashCode, which also hashes only the spans.
            var ret = EqualityHelper<RepeatInterval>.Equals(this, obj, (dt1, dt2) =>
            {              
                return dt1.RepeatSpan == dt2.RepeatSpan && dt1.DurationSpan == dt2.DurationSpan;
            });

            return ret;
        }


        public override int GetHashCode()
        {
            return EqualityHelper<RepeatInterval>.GetHashCode(RepeatSpan, DurationSpan);
        }
    }
}
