/*
 * An action whose whole exchange is one package: the given DataPackage is sent, one reply is read
 * as an OperationSuccessfulPackage, and the base ProceedRequest then reads its own closing
 * package.
 */
using RSyncLib;
using RSyncLib.DataPackages;

namespace RsyncCommunication.Actions
{
    public class SendSinglePackageRSyncAction : RSyncRemoteAction
    {
        private DataPackage _packageToSend;
        public SendSinglePackageRSyncAction(Helpers.ILoggedUserContext context,DataPackage packageToSend, NLog.ILogger logger):base(context,logger) 
        {
            _packageToSend = packageToSend;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(_packageToSend);
            OperationSuccessfulPackage successPackage = new OperationSuccessfulPackage(stream.ReadPackage());
        }
    }
}
