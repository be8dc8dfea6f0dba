/*
 * Carries a list of per-block checksums. On the wire it is an Int32 count, then for each entry its
 * block number, weak hash and strong-hash array, written and read in that same order.
 */
using System.Collections.Generic;
using RSyncLib.Checksums;

namespace RSyncLib.DataPackages
{
	public class ChecksumsListPackage : DataPackage
	{
		private ICollection<HashData> _checksums;

        public ChecksumsListPackage(RawPackage package)
            : base(PackageTypes.ChecksumsListPackage)
        {
            ThrowIfPackageTypeDiffers(package);
            List<HashData> checksumsList = new List<HashData>();

            // A count of zero or less skips the loop and gives an empty list. A count of two means
            // two block/weak/strong triples follow.
            int count = package.ReadInt32();

            for (int i = 0; i < count; ++i)
            {
                int blockNumber = package.ReadInt32();
                uint weakHash = package.ReadUInt32();
                byte[] strongHash = package.ReadBytesArray();
                HashData hashData = new HashData(blockNumber, weakHash, strongHash);
                checksumsList.Add(hashData);
            }

            _checksums = checksumsList;
        }

		public ChecksumsListPackage(ICollection<HashData> checksumsList)
			: base(PackageTypes.ChecksumsListPackage)
		{
			// The caller's collection is kept as given, not copied, so later changes to it show up
			// in Checksums and in what is sent.
			_checksums = checksumsList;
		}

		public ICollection<HashData> Checksums => _checksums;


        internal override RawPackage GetRawPackage()
        {
            var rawPackage = new RawPackage((ushort)PackageType);
            // The count comes from the same collection the loop walks, so the count and the number
            // of entries written always agree.
            rawPackage.WriteInt32(_checksums.Count);

            foreach (HashData hash in _checksums)
            {
                rawPackage.WriteInt32(hash.BlockNumber);
                rawPackage.WriteUInt32(hash.WeakHash);
                rawPackage.WriteBytesArray(hash.StrongHash);
            }

            return rawPackage;
        }
    }
}
