/*
 * Holds one history log event as raw strings and writes it back out as an XML element. Serialize
 * names the element with the lowercased type string, adds the ts, eid and file attributes only
 * when they are non-null, and copies the details in as raw XML. EventType turns the stored string
 * back into a LogEventType by comparing it with the lowercased enum names.
 */
using System;
using System.Xml;
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.History
{
    class EventDescription
    {
        private readonly string _eid;
        private readonly string _details;
        private readonly string _type;
        private readonly string _ts;
        private readonly string _file;

        public EventDescription(string eventType, string eid, string details, string ts, string file)
        {
            _eid = eid;
            _details = details;
            _type = eventType;
            _ts = ts;
            _file = file;
        }

        public string Eid => _eid;

        public string Details => _details;

        public LogEventType EventType
        {
            get
            {
                // The comparison is case-sensitive against names such as "internal", so a stored
                // "Internal" would not match here and would fall through to the default below.
                if (_type == LogEventType.INTERNAL.ToString().ToLower())
                {
                    return LogEventType.INTERNAL;
                }
                if (_type == LogEventType.EXTERNAL.ToString().ToLower())
                {
                    return LogEventType.EXTERNAL;
                }
                if (_type == LogEventType.UNKNOWN.ToString().ToLower())
                {
                    return LogEventType.UNKNOWN;
                }
                // Any other string, null included, is reported as INTERNAL.
                return LogEventType.INTERNAL;
            }
           
        }

        public void Serialize(XmlTextWriter tw)
        {
            // _type must be non-null here, or ToLower throws.
            tw.WriteStartElement(_type.ToLower());
            if (_ts != null)
            {
               tw.WriteAttributeString("ts", _ts);
            }

            if (_eid != null)
            {
                tw.WriteAttributeString("eid", _eid);
            }

            if (_file != null)
            {
                tw.WriteAttributeString("file", _file);
            }

            // WriteRaw inserts the details unescaped, so they must already be well-formed XML to
            // keep the output valid.
            if (_details != string.Empty)
            {
                tw.WriteRaw(_details);
            }

            tw.WriteEndElement();
        }
    }
}
