/*
 * General-purpose schedule built on BaseScheduleData. Its default id is 1, it has an all-allowed
 * factory, and it inherits the grid-based hash.
 */
using System;


namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	[Obsolete("Harmonogramy: Klasa tylko do migracji. Nowa klasa harmonogramu w JalraNia.TaskScheduler")]
	[Serializable]
    public sealed class ScheduleData: BaseScheduleData
    {
        public ScheduleData(long ID, bool isDefaultSchedule)
            : base(ID, isDefaultSchedule)
        { }

        public ScheduleData(long ID)
            : this(ID, false)
        { }

        /// <summary>
        /// Named first as default or generated from data's flags, then overwritten by data.CopyTo
        /// with all of data's settings.
        /// </summary>
        public ScheduleData(BaseScheduleData data)
            :this(data.ProfileId, data.IsDefaultProfile)
        {
            data.CopyTo(this);
        }

        public static ScheduleData CreateAllowEverytimeSchedule()
        {
            // Id -1 with a generated name; SetAllToValue fills all 168 cells without raising
            // change events.
            var result = new ScheduleData(-1);
            result.SetAllToValue(true);
            return result;
        }

        /// <summary>
        /// Static and writable, so changing it changes IsDefaultProfile for every ScheduleData.
        /// </summary>
        public static long DefaultId = 1;

        public override bool IsDefaultProfile { get { return ProfileId == DefaultId; } }

        /// <summary>
        /// Metoda generuje głęboką kopię obiektu
        /// </summary>
        /// <returns>Głęboka kopia obiektu</returns>
        public override object Clone()
        {
            var result = new ScheduleData(_profileId);
            CopyTo(result);
            return result;
        }

    }
}
