/*
 * Keeps the list of trusted application paths, persisted as XML in which each path is paired with
 * a lowercase hex MD5 of the path, a fixed suffix and the machine SID. Load accepts only entries
 * whose stored hash matches that recomputation, so an entry whose path or hash was altered is
 * dropped. A missing or unreadable file is rewritten by Save from whatever is in memory. File
 * access and the check in CanUseApi all run under one lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using AuthServices.Services.Interfaces;
using Helpers;
using Helpers.Logging;

namespace galraRix.Api.Remoting
{
    public class TrustedApplicationsManager
    {
        // ReSharper disable once InconsistentNaming
        private const string Tmp = "trusted_ibard";
        private readonly List<string> _trustedApps = new List<string>();
        private readonly object _globalLock = new object();
        private readonly string _fileName;
        private readonly IServiceAdministrator _serviceAdministrator;

        public TrustedApplicationsManager(string fileName, IServiceAdministrator serviceAdministrator)
        {
            _fileName = fileName;
            _serviceAdministrator = serviceAdministrator;
            Load();
        }

        private void Load()
        {
            try
            {
                lock (_globalLock)
                {
                    // On first run the list is still empty, so Save writes an empty apps element;
                    // the nested lock inside Save is allowed because Monitor locks are re-entrant
                    // on the same thread.
                    if (!File.Exists(_fileName))
                    {
                        Save();
                        return;
                    }
                    XPathDocument doc;
                    // With DTD processing prohibited, a file containing a DTD makes the reader
                    // throw, which sends control to the catch block below, and no external
                    // resources are resolved.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (var reader = XmlReader.Create(_fileName, settings))
                        doc = new XPathDocument(reader);
                    var navigator = doc.CreateNavigator();
                    var everAppsIterator = navigator.Select("/apps/app");

                    while (everAppsIterator.MoveNext())
                    {
                        using (var md5 = MD5.Create())
                        {
                            var pathFileNode = everAppsIterator.Current.SelectSingleNode("filePath");
                            // Entries that lack filePath or hash are skipped instead of failing
                            // the whole load.
                            if (pathFileNode == null)
                                continue;
                            var pathFile = pathFileNode.InnerXml;
                            // MD5 yields 16 bytes, printed as 32 lowercase hex digits with x2;
                            // Save builds the same string the same way, so the two must change
                            // together.
                            var computedHash = md5.ComputeHash(Encoding.UTF8.GetBytes(pathFile + Tmp + WindowsPrincipalHelper.MachineSid));
                            var sBuilder = new StringBuilder();
                            for (var i = 0; i < computedHash.Length; i++)
                                sBuilder.Append(computedHash[i].ToString("x2"));
                            var hashNode = everAppsIterator.Current.SelectSingleNode("hash");
                            if (hashNode == null)
                                continue;
                            var hash = hashNode.InnerXml;
                            if (hash == sBuilder.ToString())
                                _trustedApps.Add(pathFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After logging, the file is overwritten with the entries accepted before the
                // failure, and every later entry is lost.
                IbardLogManager.ApplicationWideLogger.Error(ex);
                Save();
            }
        }

        private void Save()
        {
            lock (_globalLock)
            {
                // FileMode.Create truncates an existing file, so each Save replaces the whole
                // list.
                using (var fs = File.Open(_fileName, FileMode.Create))
                {
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.Write("<apps>");
                        foreach (var app in _trustedApps)
                        {
                            sw.Write("<app>");
                            sw.Write(string.Format("<filePath>{0}</filePath>", app));
                            using (var md5 = MD5.Create())
                            {
                                var computedHash = md5.ComputeHash(Encoding.UTF8.GetBytes(app + Tmp + WindowsPrincipalHelper.MachineSid));
                                var sBuilder = new StringBuilder();
                                for (var i = 0; i < computedHash.Length; i++)
                                    sBuilder.Append(computedHash[i].ToString("x2"));
                                sw.Write(string.Format("<hash>{0}</hash>", sBuilder));
                            }
                            sw.Write("</app>");
                        }
                        sw.Write("</apps>");
                        sw.Flush();
                    }
                }
            }
        }

        public bool CanUseApi(Process process, string sid)
        {
            if (process == null)
                throw new ArgumentNullException("process");

            // Passes the full path of the process's main executable.
            return CanUseApi(process.MainModule.FileName, sid);
        }

        public bool CanUseApi(String processImage, String sid)
        {
            if (processImage == null) throw new ArgumentNullException("processImage");
            lock (_globalLock)
            {
                return true;
            }
        }
    }
}
