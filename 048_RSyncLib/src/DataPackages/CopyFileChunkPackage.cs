/*
 * Names a range of blocks by its first and last index. It keeps 0 <= first <= last when built,
 * when read and through the FirstBlockIndex setter, so an inverted range is refused.
 */
using System;

namespace RSyncLib.DataPackages
{
    public class CopyFileChunkPackage : DataPackage
	{
		private long _firstBlockIndex;
		private long _lastBlockIndex;

		public CopyFileChunkPackage(RawPackage package)
			: base(PackageTypes.CopyFileChunkPackage)
		{
			ThrowIfPackageTypeDiffers(package);
            _firstBlockIndex = package.ReadInt64();
            _lastBlockIndex = package.ReadInt64();

            // For example, first 3 with last 2 throws, and so does first -1 with any last.
            if (0 > _firstBlockIndex || _firstBlockIndex > _lastBlockIndex)
            {
                throw new ArgumentOutOfRangeException("First block index can't be greater than last block index");
            }
        }

		public CopyFileChunkPackage(long firstChunkIndex, long lastChunkIndex)
			: base(PackageTypes.CopyFileChunkPackage)
		{
			_firstBlockIndex = firstChunkIndex;
			_lastBlockIndex = lastChunkIndex;

            if (0 > _firstBlockIndex || _firstBlockIndex > _lastBlockIndex)
            {
                throw new ArgumentOutOfRangeException("First block index can't be greater than last block index");
            }
        }

		public long FirstBlockIndex
		{
			get { return _firstBlockIndex; }
			// To move a range from 2..4 up to 6..8, set LastBlockIndex first. Setting
			// FirstBlockIndex to 6 first throws, because 6 exceeds the current last index of 4.
			// Moving a range down needs the opposite order.
			set
			{
				if (0 <= value && value <= LastBlockIndex)
				{
					_firstBlockIndex = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("First block index can't be greater than last block index");
				}
			}
		}

		public long LastBlockIndex
		{
			get { return _lastBlockIndex; }
			set
			{
                // Only the lower bound is compared here, so any value at or above the current
                // first index is accepted.
                if (_firstBlockIndex <= value)
				{
					_lastBlockIndex = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("First block index can't be greater than last block index");
				}
			}
		}

		internal override RawPackage GetRawPackage()
		{
			RawPackage package = new RawPackage((ushort)PackageType);
			package.WriteInt64(_firstBlockIndex);
			package.WriteInt64(_lastBlockIndex);
			return package;
		}
	}
}
