/*
 * Addresses a cached file-system element as a sequence of numeric ids running from the root down.
 * Id 1 stands for the root and is never stored, so the root path has an empty list, and id 0 is
 * rejected. Every constructor, Combine and GetParent routes through InitIdList, so these rules
 * hold for any path the class builds. The class also gives value equality, a hash code and prefix
 * tests for ancestor and descendant checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    [Serializable]
    public class InternalPath : IEquatable<InternalPath>
    {
        private const string FIIP_NoParent = "Root hasn't parent.";
        private const string FIIP_RootInTheMiddle = "Root-id is allowed only at the beginning of the path.";
        private const string FIIP_NullId = "Null-id is not allowed in the path.";

        private IList<ulong> _idPath;

        /// <summary>
        /// Normalises input into _idPath. A leading 1 is stripped and the remaining ids are copied
        /// as they are; otherwise 0 anywhere or 1 after the first position throws. Examples: [1, 5,
        /// 7] gives [5, 7]; [5, 7] gives [5, 7]; [5, 1] throws the root-in-the-middle error.
        /// </summary>
        private void InitIdList(IList<ulong> ids)
        {
            if (ids.Count != 0 && ids[0] == 1)
            {
                _idPath = new List<ulong>();
                for (int i = 1; i < ids.Count; i++)
                {
                    _idPath.Add(ids[i]);
                }
                return;
            }
            for (int i = 0; i < ids.Count; i++)
            {
                if (ids[i] == 0)
                {
                    throw new ArgumentException(FIIP_NullId);
                }
                if (ids[i] == 1 && i > 0)
                {
                    throw new ArgumentException(FIIP_RootInTheMiddle);
                }
            }
            _idPath = new List<ulong>();
            for (int i = 0; i < ids.Count; i++)
            {
                _idPath.Add(ids[i]);
            }
        }

        public InternalPath() : this(new List<ulong>())
        {
        }
        
        public InternalPath(params ulong[] ids) : this(new List<ulong>(ids))
        {
        }

        public InternalPath(IList<ulong> idPath)
        {
            InitIdList(idPath);
        }

        /// <summary>
        /// Builds the child path through InitIdList, so a childId of 0 throws. A childId of 1
        /// throws unless the parent is the root, in which case [1] is stripped back to the root.
        /// </summary>
        public InternalPath(InternalPath parent, ulong childId)
        {
            var newList = new List<ulong>(parent.IdPath);
            newList.Add(childId);
            InitIdList(newList);
        }

        /// <summary>
        /// Renders the root marker followed by each stored id, for example [5, 7] becomes "[ root 5
        /// 7 ]".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("[ root ");
            foreach (ulong id in _idPath)
            {
                builder.Append(id.ToString());
                builder.Append(" ");
            }
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made through it change this path
        /// and its equality and hash code.
        /// </summary>
        public IList<ulong> IdPath
        {
            get { return _idPath; }
        }

        /// <summary>
        /// For the root, whose list is empty, this reports the root id 1 rather than throwing.
        /// </summary>
        public ulong Last
        {
            get
            {
                if (_idPath.Count == 0)
                {
                    return 1;
                }
                else return _idPath[_idPath.Count - 1];
            }
        }

        public bool HasParent()
        {
            return _idPath.Count > 0;
        }

        /// <summary>
        /// Drops the last id, so [5, 7, 9] gives [5, 7], and [5] gives the root; calling it on the
        /// root throws InvalidOperationException.
        /// </summary>
        public InternalPath GetParent()
        {
            if (!HasParent())
            {
                throw new InvalidOperationException(FIIP_NoParent);
            }
            var newList = new List<ulong>();
            for (int i = 0; i < _idPath.Count - 1; i++)
            {
                newList.Add(_idPath[i]);
            }
            return new InternalPath(newList);
        }

        /// <summary>
        /// Appends one id through the validating constructor, so Combine(0) throws and Combine(1)
        /// throws on any non-root path.
        /// </summary>
        public InternalPath Combine(ulong internalId)
        {
            var newList = new List<ulong>(_idPath);
            newList.Add(internalId);
            return new InternalPath(newList);
        }

        public bool IsRoot()
        {
            return _idPath.Count == 0;
        }

        /// <summary>
        /// Equal only when the runtime types match exactly and both id lists match element by
        /// element.
        /// </summary>
        public bool Equals(InternalPath other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }
            if (_idPath.Count != other.IdPath.Count)
            {
                return false;
            }
            for (int i = 0; i < _idPath.Count; i++)
            {
                if (_idPath[i] != other.IdPath[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as InternalPath);
        }

        /// <summary>
        /// Mixes in at most the first two ids, so [5, 7] and [5, 7, 9] both hash to 12. This stays
        /// consistent with Equals, because equal paths share their first two ids.
        /// </summary>
        public override int GetHashCode()
        {
            if (_idPath.Count == 0)
            {
                return 0;
            }
            if (_idPath.Count == 1)
            {
                return (int)_idPath[0];
            }
            return (int)(_idPath[0] + _idPath[1]);
        }

        /// <summary>
        /// Two nulls are equal; a null left side against a non-null right side is not; otherwise
        /// this defers to Equals, which returns false for a null argument.
        /// </summary>
        public static bool operator ==(InternalPath o1, InternalPath o2)
        {
            if (ReferenceEquals(o1, null))
            {
                if (ReferenceEquals(o2, null))
                {
                    return true;
                }
                return false;
            }
            return o1.Equals(o2);
        }

        public static bool operator !=(InternalPath path1, InternalPath path2)
        {
            return !(path1 == path2);
        }

        /// <summary>
        /// True when this path is a prefix of the other, which includes equal paths; the root is an
        /// ancestor of every path.
        /// </summary>
        public bool IsAncestorPathOf(InternalPath path)
        {
            if (IdPath.Count > path.IdPath.Count)
            {
                return false;
            }
            for (int i = 0; i < IdPath.Count; i++)
            {
                if (IdPath[i] != path.IdPath[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only when this path is strictly longer and starts with the other path, so any
        /// deeper descendant counts, e.g. [5, 7, 9] against [5]. Because of the length guard,
        /// minlen always equals the other path's length.
        /// </summary>
        public bool IsChildPathOf(InternalPath path)
        {
            if(IdPath.Count <= path.IdPath.Count)
            {
                return false;
            }
            int minlen = Math.Min(IdPath.Count, path.IdPath.Count);
            for (int i = 0; i < minlen; i++)
            {
                if (IdPath[i] != path.IdPath[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
