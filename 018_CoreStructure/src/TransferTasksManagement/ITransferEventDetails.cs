/*
 * Event details that write themselves to an XmlTextWriter, as ITransferGroupLog overloads take
 * them.
 */
using System.Xml;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferEventDetails
    {
        void Serialize(XmlTextWriter writer);
    }
}
