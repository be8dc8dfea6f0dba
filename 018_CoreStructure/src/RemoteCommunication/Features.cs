/*
 * Serializable value type listing the features and limits available to an account. Assigning it
 * copies every field, but the copied AccountDetails reference still points to the same object.
 */
using System;

namespace CoreStructure.RemoteCommunication
{
    [Serializable]
    public struct Features
    {
        public bool EncryptionAvailable { get; set; }
        public bool TwowaySyncAvailable { get; set; }
        public bool BackupAvailable { get; set; }
        public bool NetworkLocationAvailable { get; set; }
        public bool APIAvailable { get; set; }
        public long MaxFilesize { get; set; }
        public int MaxScheduleAmount { get; set; }
        public short VersionLimit { get; set; }
        public IAccountDetails AccountDetails { get; set; }
    }
}
