/*
 * Extension helpers for file attributes, dates, MIME lookup, collections and IOException. The
 * attribute pair uses the same bit positions in both directions, so a value packed by one method
 * unpacks to the same four flags in the other.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Helpers
{
	public static class Extensions
	{
		private const byte ArchiveAttributeBitNumber = 0;
		private const byte HiddenAttributeBitNumber = 1;
		private const byte ReadOnlyAttributeBitNumber = 2;
		private const byte SystemAttributeBitNumber = 3;

		public static sbyte FileAttributesToSbyte(this FileAttributes attributes)
		{
			int archive = Convert.ToInt16((attributes & FileAttributes.Archive) == FileAttributes.Archive);
			int hidden = Convert.ToInt16((attributes & FileAttributes.Hidden) == FileAttributes.Hidden);
			int readOnly = Convert.ToInt16((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
			int system = Convert.ToInt16((attributes & FileAttributes.System) == FileAttributes.System);

			// Example: Archive|ReadOnly gives 1 + (1 << 2) = 5, and all four flags give 15, so the
			// result is always 0 to 15. Other attribute flags are dropped.
			return (sbyte)(archive + (hidden << HiddenAttributeBitNumber) + (readOnly << ReadOnlyAttributeBitNumber) + (system << SystemAttributeBitNumber));
		}

		/// <summary>
		/// Only the low four bits are read. Zero gives (FileAttributes)0, not Normal.
		/// </summary>
		public static FileAttributes SbyteToFileAttributes(byte attributes)
		{
			var fileAttr = (FileAttributes)0;
			if((attributes & (1 << ArchiveAttributeBitNumber)) != 0)
			{
				fileAttr |= FileAttributes.Archive;
			}

			if ((attributes & (1 << SystemAttributeBitNumber)) != 0)
			{
				fileAttr |= FileAttributes.System;
			}

			if ((attributes & (1 << HiddenAttributeBitNumber)) != 0)
			{
				fileAttr |= FileAttributes.Hidden;
			}

			if ((attributes & (1 << ReadOnlyAttributeBitNumber)) != 0)
			{
				fileAttr |= FileAttributes.ReadOnly;
			}
			return fileAttr;
		}

		private static DateTime TruncateMilliseconds(DateTime source)
		{
			// Rebuilding from the date components drops milliseconds and smaller ticks and resets
			// Kind. So 10:00:00.900 equals 10:00:00.100, but 10:00:00.999 does not equal
			// 10:00:01.000.
			return new DateTime(source.Year, source.Month, source.Day, source.Hour, source.Minute, source.Second);
		}

		public static bool AreDatesEqualIgnoringMiliseconds(this DateTime x, DateTime y)
		{
			return (TruncateMilliseconds(x) == TruncateMilliseconds(y));
		}

		public static string GetMimeType(this string fileName)
		{
			// Path.GetExtension keeps the dot, so Report.PDF looks up .pdf. A name with no
			// extension passes an empty string.
			string ext = Path.GetExtension(fileName).ToLower();
			return MimeTypeHelper.GetContentType(ext);
		}

		public static ICollection<BaseType> TransformCollection<BaseType, ChildType>(this ICollection<ChildType> childrenCollection) where ChildType : BaseType
		{
			// The items are copied into a new list, so later changes to the source are not seen in
			// the result.
			var collection = new List<BaseType>();
			foreach (ChildType child in childrenCollection)
			{
				collection.Add(child);
			}

			return collection;
		}


		/// <summary>
		/// Breaks a list of items into chunks of a specific size
		/// <see cref="http://stackoverflow.com/questions/438188/split-a-collection-into-n-parts-with-linq"/>
		/// </summary>
		public static IEnumerable<List<T>> SplitList<T>(this List<T> sourceList, int groupSize)
		{
			// Example: 7 items with groupSize 3 yield [1,2,3], [4,5,6] and [7]. A new list is made
			// after each yield, so chunks already returned are not changed. An empty source yields
			// nothing.
			List<T> list = new List<T>(groupSize);
			foreach (T item in sourceList)
			{
				list.Add(item);
				if (list.Count == groupSize)
				{
					yield return list;
					list = new List<T>(groupSize);
				}
			}
			if (list.Count != 0)
			{
				yield return list;
			}
		}

		public static string JoinAsString<T>(this IEnumerable<T> collection, string separator = "; ")
		{
			// A null collection gives an empty string, and null elements are joined as empty text.
			return collection != null ? string.Join(separator, collection) : string.Empty;
		}

		public static bool IsDiskFull(this IOException ex)
        {
            const int ERROR_DISK_FULL = unchecked((int)0x80070070); // -2147024784
            return ex.HResult == ERROR_DISK_FULL;
        }
    }
}
