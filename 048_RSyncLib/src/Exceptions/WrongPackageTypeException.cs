/*
 * Reports a received package whose tag was not the one expected and keeps the raw package for
 * inspection. The message shows the received and expected tags by name and number where it can.
 */
using System;
using System.Runtime.Serialization;
using RSyncLib.DataPackages;

namespace RSyncLib.Exceptions
{
    [Serializable]
    public class WrongPackageTypeException : RSyncProtocolException
    {
        /// <summary>
        /// This field is not serialized, so ReceivedPackage is null after deserialization.
        /// </summary>
        [NonSerialized]
        private RawPackage _receivedPackage;
        protected WrongPackageTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public WrongPackageTypeException(RawPackage receivedPackage, PackageTypes expectedPackageType) 
            : base(BuildMessage(receivedPackage.PackageType, expectedPackageType))
        {
            _receivedPackage = receivedPackage;
        }

        public WrongPackageTypeException(RawPackage receivedPackage, string message)
            : base(BuildMessage(receivedPackage.PackageType, message))
        {
            _receivedPackage = receivedPackage;
        }

        private static string BuildMessage(ushort receivedPackageType, PackageTypes expectedPackageType)
        {
            // A received number that is a PackageTypes member is shown as name=number. Otherwise
            // only the number appears, because no name exists for it.
            if (Enum.IsDefined(typeof(PackageTypes), receivedPackageType))
            {
                PackageTypes receivedType = (PackageTypes)receivedPackageType;

                return string.Format("Wrong package type '{0}={1}' ('{2}={3}' expected).",
                                     receivedType, receivedPackageType,
                                     expectedPackageType, (ushort)expectedPackageType);
            }
            else
            {
                return string.Format("Wrong package type '{0}' ('{1}={2}' expected).",
                                     receivedPackageType,
                                     expectedPackageType, (ushort)expectedPackageType);
            }
        }

        /// <summary>
        /// Used when the expectation is not a single type. The caller's text goes inside the
        /// parentheses, as in "Wrong package type '7' (text)."
        /// </summary>
        private static string BuildMessage(ushort receivedPackageType, string message)
        {
            return string.Format("Wrong package type '{0}' ({1}).", receivedPackageType, message);
        }

        public RawPackage ReceivedPackage => _receivedPackage;
    }
}
