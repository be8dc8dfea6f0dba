/*
 * Immutable-from-outside triple of success, warning and error counts, set once through the
 * constructor.
 */
namespace CoreStructure.MultiBackupTask.State.Model
{
    public class ActionOutcomeCounts
    {
        public int Successes { get; private set; }
        public int Warnings { get; private set; }
        public int Errors { get; private set; }

        public ActionOutcomeCounts(int successes, int warnings, int errors)
        {
            Successes = successes;
            Warnings = warnings;
            Errors = errors;
        }
    }
}
