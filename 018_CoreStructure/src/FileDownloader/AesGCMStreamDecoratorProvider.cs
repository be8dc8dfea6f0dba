/*
 * Declares the delegate for the ProgressComplete event of IFileDownloader.
 */
namespace CoreStructure.FileDownloader
{
    public delegate void PercentCompleteEventHandler(object sender, ProgressCompleteEventArgs e);
}
