/*
 * How a download opens its local file; values start at one, so the default zero names no mode.
 */
namespace CoreStructure.RemoteCommunication.Rsync
{
	public enum DownloadActionFileOpenMode
	{
		CreateNew = 1,
		CreateOrOverwrite = 2,
		OpenExisting = 3
	}
}
