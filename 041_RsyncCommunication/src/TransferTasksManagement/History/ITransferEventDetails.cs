/*
 * Contract for transfer event details that write themselves through an XML text writer.
 */
using System.Xml;

namespace RsyncCommunication.TransferTasksManagement.History
{
    public interface ITransferEventDetails
    {
        void Serialize(XmlTextWriter writer); 
    }
}
