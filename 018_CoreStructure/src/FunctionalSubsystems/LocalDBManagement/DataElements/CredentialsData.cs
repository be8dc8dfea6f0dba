/*
 * Pairs a numeric id with a raw credentials byte array, as a serializable record.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	[Serializable]
	public class CredentialsData
	{
		long _id;
		public long Id
		{
			get { return _id; }
			set { _id = value; }
		}

		byte[] _credentials;
		public byte[] Credentials
		{
			get { return _credentials; }
			set { _credentials = value; }
		}

		/// <summary>
		/// Leaves Id at 0; the array reference is stored as given, not copied.
		/// </summary>
		public CredentialsData(byte[] credentials)
		{
			_credentials = credentials;
		}

		public CredentialsData(long id, byte[] credentials)
		{
			_id = id;
			_credentials = credentials;
		}
	}
}
