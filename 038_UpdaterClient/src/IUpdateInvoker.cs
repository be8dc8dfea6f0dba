/*
 * Abstraction over the update consumer for running updates and reading or changing auto-update.
 */
using System.Threading.Tasks;

namespace UpdaterClient
{
    public interface IUpdateInvoker
    {
        Task Update();
        void UpdateWhenInactive();
        void SetAutoUpdate(bool autoUpdate);
        bool GetAutoUpdateOption();
        bool CheckIsUpdateDownloaded();
    }
}
