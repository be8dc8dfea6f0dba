/*
 * Maps type names found in binary-serialized schedule and trigger data onto the types currently
 * loaded, so ScheduleTriggers.ToTrigger can retry deserialization with this binder after the
 * default binder throws. BindToType builds a table pairing current full type names with their
 * assembly names, then GetTypeName searches it for an entry matching the incoming name. A match is
 * resolved from the table's name and assembly; anything else is resolved from the name and
 * assembly recorded in the stream.
 */
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using Helpers;
using Schedules.Helpers;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace SynchDb.Models
{
    /// <summary>
    /// The sole purpose of this binder is to allow deserialization of objects which were serialized with older versions of CYMEVEL.
    /// This binder looks at the name when a type is serialized, which is not affected by making the type internal.
    /// </summary>
    internal sealed class ScheduleBinder : SerializationBinder
    {
        /// <summary>
        /// The formatter calls this for each type in the stream; Type.GetType returns null rather
        /// than throwing when a name cannot be resolved.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The table is rebuilt on every call; non-generic entries use namespace-qualified
            // names, and the generic collections use FullName, which includes their bracketed type
            // arguments.
            var namesToIdentify =
                new[]
                {
                    new Tuple<string,string>(typeof(Schedule).ToString(), Assembly.GetAssembly(typeof(Schedule)).ToString()),
                    new Tuple<string,string>(typeof(ScheduleType).ToString(), Assembly.GetAssembly(typeof(Schedule)).ToString()),
                    new Tuple<string,string>(typeof(PersistenceCollection<Trigger>).FullName, Assembly.GetAssembly(typeof(PersistenceCollection<Trigger>)).ToString()),
                    new Tuple<string,string>(typeof(PersistenceCollection<Trigger>.EqualityComparer).FullName, Assembly.GetAssembly(typeof(PersistenceCollection<Trigger>)).ToString()),
                    new Tuple<string,string>(typeof(System.Collections.Generic.HashSet<Trigger>).FullName, Assembly.GetAssembly(typeof(System.Collections.Generic.HashSet<>)).ToString()),
                    new Tuple<string,string>(typeof(System.Collections.Generic.List<Trigger>).FullName, Assembly.GetAssembly(typeof(System.Collections.Generic.List<>)).ToString()),
                    new Tuple<string,string>(typeof(Trigger).ToString(), Assembly.GetAssembly(typeof(Trigger)).ToString()),
                    new Tuple<string,string>(typeof(ScheduleTrigger).ToString(), Assembly.GetAssembly(typeof(ScheduleTrigger)).ToString()),
                    new Tuple<string,string>(typeof(DailyTrigger).ToString(), Assembly.GetAssembly(typeof(DailyTrigger)).ToString()),
                    new Tuple<string,string>(typeof(WeeklyTrigger).ToString(), Assembly.GetAssembly(typeof(WeeklyTrigger)).ToString()),
                    new Tuple<string,string>(typeof(MonthlyTrigger).ToString(), Assembly.GetAssembly(typeof(MonthlyTrigger)).ToString()),
                    new Tuple<string,string>(typeof(MonthlyDaysOfWeekTrigger).ToString(), Assembly.GetAssembly(typeof(MonthlyDaysOfWeekTrigger)).ToString()),
                    new Tuple<string,string>(typeof(OnIdleTrigger).ToString(), Assembly.GetAssembly(typeof(OnIdleTrigger)).ToString()),
                    new Tuple<string,string>(typeof(DaysOfTheWeek).ToString(), Assembly.GetAssembly(typeof(DaysOfTheWeek)).ToString()),
                    new Tuple<string,string>(typeof(MonthsOfTheYear).ToString(), Assembly.GetAssembly(typeof(MonthsOfTheYear)).ToString()),
                    new Tuple<string,string>(typeof(WeekOfTheMonth).ToString(), Assembly.GetAssembly(typeof(WeekOfTheMonth)).ToString()),
                    new Tuple<string,string>(typeof(DBBackupOptions).ToString(), Assembly.GetAssembly(typeof(DBBackupOptions)).ToString()),
                    new Tuple<string,string>(typeof(RepeatInterval).ToString(), Assembly.GetAssembly(typeof(RepeatInterval)).ToString()),
                    new Tuple<string,string>(typeof(DBBackupOptions.DBBackupType).ToString(), Assembly.GetAssembly(typeof(DBBackupOptions.DBBackupType)).ToString()),
                    new Tuple<string,string>(typeof(DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction).ToString(), Assembly.GetAssembly(typeof(DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction)).ToString()),
                };
            // The first entry that matches wins, so table order decides the result when several
            // entries could match.
            var knownType = GetTypeName(namesToIdentify, typeName);
            // A name with no table match binds to the type and assembly recorded in the stream.
            if (knownType == null)
                return Type.GetType($"{typeName}, {assemblyName}");
            else
                return Type.GetType($"{knownType.Item1}, {knownType.Item2}");
        }
        /// <summary>
        /// Returns the first entry matching incommingTypeName exactly, by short name before any
        /// generic argument list, or by short name of a non-generic name; otherwise null.
        /// </summary>
        private Tuple<string, string> GetTypeName(Tuple<string, string>[] typeNames, string incommingTypeName)
        {
            foreach (var item in typeNames)
            {
                if (item.Item1 == incommingTypeName)
                    return item;
                // Splitting at '[' first keeps the dots inside generic type arguments out of the
                // short name.
                var Array1 = item.Item1.Split('[');
                var first = System.Linq.Enumerable.First(Array1).Split('.');
                var last = System.Linq.Enumerable.Last(first);
                var Array2 = incommingTypeName.Split('[');
                // This case-insensitive short-name match ignores namespace and generic arguments:
                // "Other.Ns.DailyTrigger" matches the DailyTrigger entry, and any
                // "System.Collections.Generic.List`1[[...]]" matches the List<Trigger> entry,
                // whatever its element type.
                if (last.ToLowerInvariant() == System.Linq.Enumerable.Last(System.Linq.Enumerable.First(Array2).Split('.')).ToLowerInvariant())
                    return item;
                // Applies only when neither name contains '['; it compares the final dot segments
                // of the whole names, case-insensitively.
                if (Array1.Length == 1 && Array2.Length == 1 && System.Linq.Enumerable.Last(item.Item1.Split('.')).ToLowerInvariant() == System.Linq.Enumerable.Last(incommingTypeName.Split('.')).ToLowerInvariant())
                    return item;
            }
            // Null makes BindToType use the incoming names unchanged.
            return null;
        }
    }
}
