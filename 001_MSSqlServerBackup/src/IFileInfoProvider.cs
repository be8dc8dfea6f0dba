/*
 * Abstracts two file queries by path: whether the file exists and how large it is.
 */
namespace MSSqlServerBackup
{
	public interface IFileInfoProvider
	{
		bool FileExists(string path);
		long GetFileSize(string path);
	}
}
