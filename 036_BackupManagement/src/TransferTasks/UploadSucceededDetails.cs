/*
 * Event details for a successful upload, serialized as a single XML element holding the
 * modification time.
 */
namespace BackupManagement.TransferTasks
{
    using System;
    using System.Globalization;
    using CoreStructure.TransferTasksManagement;

    internal class UploadSucceededDetails : ITransferEventDetails
    {
        private DateTime _modificationTime;

        public UploadSucceededDetails(DateTime modificationTime)
        {
            _modificationTime = modificationTime;
        }

        public void Serialize(System.Xml.XmlTextWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("modificationTime");
            // Formatted with the invariant culture, so the text does not depend on the machine's
            // regional settings.
            xmlWriter.WriteValue(this._modificationTime.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteEndElement();
        }
    }
}
