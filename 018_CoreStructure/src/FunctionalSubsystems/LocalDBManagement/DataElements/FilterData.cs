/*
 * Describes which files a backup skips or includes: flags for system, hidden and temporary-browser
 * files, a filter type and an extension list, each set twice, once for plain files and once for
 * SQL Server. Lists are stored as strings separated by ';' or ','. CopyTo and Clone move every
 * setting between instances.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    [Serializable]
	public class FilterData: ProfiledItem
	{
		private FilterType _filterType;
		private FilterType _sqlServerFilterType;
		private string _extensionFilter;
		private string _sqlServerExtensionFilter;

        /// <summary>
        /// Id -1, not default, with a generated name.
        /// </summary>
        public FilterData()
            :this(-1, false)
        {}

        private bool _isFilterDefault = false;

		public FilterData(long ID, bool isDefault)
            : base(ID)
        {
            // Starts as an empty string, so ExtensionFilterSplitted returns an empty array;
            // SQLServerExtensionFilter is not set here and stays null.
            _extensionFilter = String.Empty;
            _isFilterDefault = isDefault;
            RandomizeName();
        }

        public FilterData(long ID, string name, bool isDefault)
            : base(ID, name)
        {
            _extensionFilter = String.Empty;
            _isFilterDefault = isDefault;
        }

        public override void CopyTo(ProfiledItem dst)
        {
            // Base fields are copied first, even when dst turns out not to be a FilterData.
            base.CopyTo(dst);
            var dstFilter = dst as FilterData;
            if (dstFilter == null) return;

            dstFilter.SystemFilesDeny = _systemFiles;
            dstFilter.HiddenFilesDeny = _hiddenFiles;
            dstFilter.IETempBackupDeny = _IETempBackup;
            dstFilter.FilterType = _filterType;
            dstFilter.SQLServerExtensionFilter = _sqlServerExtensionFilter;
            dstFilter.SQLServerFilterType = _sqlServerFilterType;
            dstFilter.ExtensionFilter = _extensionFilter;
            dstFilter._isFilterDefault = _isFilterDefault;
        }

        private bool _systemFiles = false;
        public bool SystemFilesDeny
        {
            get { return _systemFiles; }
            set { _systemFiles = value; }
        }

        private bool _hiddenFiles = false;
        public bool HiddenFilesDeny
        {
            get { return _hiddenFiles; }
            set { _hiddenFiles = value; }
        }

        /// <summary>
        /// Temporary browser files are denied by default, while system and hidden files are
        /// allowed.
        /// </summary>
        private bool _IETempBackup = true;
        public bool IETempBackupDeny
        {
            get { return _IETempBackup; }
            set { _IETempBackup = value; }
        }

        public FilterType FilterType
        {
            get { return _filterType; }
            set { _filterType = value; }
        }

        public FilterType SQLServerFilterType
        {
            get { return _sqlServerFilterType; }
            set { _sqlServerFilterType = value; }
        }

        public string ExtensionFilter
        {
            get { return _extensionFilter; }
            set { _extensionFilter = value; }
        }

        /// <summary>
        /// The constructors leave this null, so it must be assigned before
        /// SQLServerExtensionFilterSplitted is read.
        /// </summary>
        public string SQLServerExtensionFilter
        {
            get { return _sqlServerExtensionFilter; }
            set { _sqlServerExtensionFilter = value; }
        }
        
        public string[] ExtensionFilterSplitted
        {
            get
            {
                // Splits on ';' and ',' and drops empty parts, without trimming:
                // "*.doc;;*.txt,*.pdf" gives three entries, while " *.txt" keeps its leading
                // space.
                return _extensionFilter.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public string[] SQLServerExtensionFilterSplitted
        {
            get
            {
                return _sqlServerExtensionFilter.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public override bool IsDefaultProfile { get { return _isFilterDefault; } }

        private void RandomizeName()
        {
            // Combines a random int with the current UTC time in ToBinary form.
            Name = String.Format("$filter-{0}-{1}$", new Random().Next(), DateTime.UtcNow.ToBinary());
        }

        /// <summary>
        /// Metoda generuje głęboką kopię obiektu
        /// </summary>
        /// <returns>Głęboka kopia obiektu</returns>
        public override object Clone()
        {
            // The named constructor marks the copy as named, but CopyTo then sets IsNamedProfile
            // back to the source's value.
            var result = new FilterData(_profileId, Name, _isFilterDefault);
            CopyTo(result);
            return result;
        }
    }
}
