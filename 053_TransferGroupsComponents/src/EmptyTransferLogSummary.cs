/*
 * Carries transfer counters and an outcome given by the caller, together with a compressed summary
 * produced from no input data. The counts are stored as given, with no check that they agree with
 * one another or with Outcome.
 */
using System.IO;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;

namespace TransferGroupsComponents
{
		public class EmptyTransferLogSummary : CoreStructure.TransferTasksManagement.ITransferLogSummary
		{

				public int Enqueued { get; set; }
				public int Succeeded { get; set; }
				public int Failed { get; set; }
				public int Warnings { get; set; }
				public int Unspecified { get; set; }
				public int Errors { get; set; }
				public SSNOutcome Outcome { get; set; }
				public byte[] CompressedSummary { get; set; }

				public EmptyTransferLogSummary(int enqueued, int succeeded, int failed, int warnings, int unspecified, int errors, SSNOutcome outcome)
				{
						Enqueued = enqueued;
						Succeeded = succeeded;
						Failed = failed;
						Warnings = warnings;
						Unspecified = unspecified;
						Errors = errors;
						Outcome = outcome;
						CompressedSummary = CreateEmptyCompressedBuffer();
				}

				/// <summary>
				/// The array is taken only after Close, so anything the gzip stream writes while
				/// closing is included in the result.
				/// </summary>
				private byte[] CreateEmptyCompressedBuffer()
				{
						MemoryStream ms = new MemoryStream();
						System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress);
						zip.Flush();
						zip.Close();
						zip.Dispose();
						// ToArray returns only the written data, without the unused tail of the
						// internal array.
						return ms.ToArray();
				}
		}
}
