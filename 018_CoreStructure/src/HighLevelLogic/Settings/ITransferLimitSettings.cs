/*
 * Contract for int download and upload limits, with checks for whether each is set, a combined
 * LimitInfoRequest snapshot, and a TransferLimitChanged event for listeners.
 */
using System;
using CoreStructure.ApiContracts.ApiRequests.Settings;

namespace CoreStructure.HighLevelLogic.Settings
{
	public interface ITransferLimitSettings
	{
		event EventHandler<EventArgs> TransferLimitChanged;
		void SetDownloadLimit(int limit);
		void SetUploadLimit(int limit);
		LimitInfoRequest GetAllLimitInfo();
		bool IsDownloadLimitSet();
		bool IsUploadLimitSet();
		int GetDownloadLimit();
		int GetUploadLimit();
	}
}
