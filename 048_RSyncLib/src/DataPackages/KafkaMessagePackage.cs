/*
 * Carries an event string and an optional context string. A bool flag on the wire says whether the
 * context follows.
 */
namespace RSyncLib.DataPackages
{
    public class KafkaMessagePackage : DataPackage
    {
        public readonly string Event;
        private readonly bool _hasContext;
        public readonly string Context;

        /// <summary>
        /// This constant hides the inherited PackageType property inside the class, so
        /// GetRawPackage writes this tag.
        /// </summary>
        private const PackageTypes PackageType = PackageTypes.KafkaMessagePackage;

        public KafkaMessagePackage(RawPackage rawPackage)
            : base(PackageTypes.KafkaMessagePackage)
        {
            Event = rawPackage.ReadString();
            _hasContext = rawPackage.ReadBool();
            if (_hasContext)
            {
                Context = rawPackage.ReadString();
            }
        }

        public KafkaMessagePackage(string eventStr, string context)
            : base(PackageTypes.KafkaMessagePackage)
        {
            Event = eventStr;
            // A null, empty or whitespace context clears the flag. The context is then not
            // written, and the receiver's Context stays null.
            _hasContext = !string.IsNullOrWhiteSpace(context);
            Context = context;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((ushort) PackageType);
            package.WriteString(Event);
            package.WriteBool(_hasContext);
            if (_hasContext)
            {
                package.WriteString(Context);
            }
            return package;
        }
    }
}
