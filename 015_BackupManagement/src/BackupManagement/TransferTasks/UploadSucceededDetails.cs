/*
 * Holds the modification time of a successful upload and writes it out as one XML element, using
 * the invariant culture so the text doesn't depend on the machine's locale.
 */
using System;
using CoreStructure.TransferTasksManagement;
using System.Xml;
using System.Globalization;

namespace BackupManagement.TransferTasks
{
    internal class UploadSucceededDetails : ITransferEventDetails
    {
        private DateTime _modificationTime;

        public UploadSucceededDetails(DateTime modificationTime)
        {
            _modificationTime = modificationTime;
        }

        public void Serialize(XmlTextWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("modificationTime");
            // The invariant culture's general pattern writes date and time without a time-zone
            // offset.
            xmlWriter.WriteValue(_modificationTime.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteEndElement();
        }
    }
}
