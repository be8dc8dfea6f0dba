/*
 * Makes every IdentityActionIdentifier equal to any other one, so action matching uses item id
 * alone. Other identifier types never compare equal to it.
 */
using System;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class IdentityActionIdentifier : IActionIdentifier, IEquatable<IActionIdentifier>
    {
        public static bool operator ==(IdentityActionIdentifier id1, IdentityActionIdentifier id2)
        {
            return id1.Equals(id2);
        }

        public static bool operator !=(IdentityActionIdentifier id1, IdentityActionIdentifier id2)
        {
            return !(id1 == id2);
        }

        public override bool Equals(object obj)
        {
            var o = obj as IdentityActionIdentifier;
            // Any non-null instance of this type is equal, whatever the object.
            if ((object)o != null)
            {
                return true;
            }

            return false;
        }

        public bool Equals(IActionIdentifier other)
        {
            return Equals(other as object);
        }

        /// <summary>
        /// A constant hash matches the rule that all instances are equal.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
