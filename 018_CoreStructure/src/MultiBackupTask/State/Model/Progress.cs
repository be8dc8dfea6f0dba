/*
 * Tracks progress as a current value against a maximum, counted in items or bytes.
 */
namespace CoreStructure.MultiBackupTask.State.Model
{
    public class Progress
    {
        public long Value { get; set; }
        public long Max { get; set; }
        public ProgressUnit Unit { get; set; }

        public enum ProgressUnit
        {
            Item,
            Byte
        }
    }
}
