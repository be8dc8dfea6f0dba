/*
 * Holds a settable monitor that receives transfer-info state changes and has no behaviour beyond
 * storing it.
 */
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;

namespace TransferGroupsComponents
{
    public class ProcessProgressActivitiesToolkit
    {
        public IStateChanged<ITransferInfo> Monitor { get; set; }

        public ProcessProgressActivitiesToolkit()
        {

        }
    }
}
