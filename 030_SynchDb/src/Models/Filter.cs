/*
 * Maps a filter between FilterData and this flat model. Update copies each field in from
 * FilterData, and ToFilterData builds a new FilterData back out. The static DefaultID is shared by
 * all instances and decides which filter is reported as the default.
 */
using System.ComponentModel.DataAnnotations;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace SynchDb.Models {
  public class Filter {
    public static long? DefaultID { get; set; }

    public long? Id { get; set; }

    public string Name { get; set; }

    public bool IsNamed { get; set; }

    public bool IsOwn { get; set; }

    public bool SystemDeny { get; set; }

    public bool HiddenDeny { get; set; }

    public bool IetempDeny { get; set; }

    public long FilterType { get; set; }

    public string ExtensionFilter { get; set; }

    public long SqlserverFilterType { get; set; }

    public string SqlserverExtensionFilter { get; set; }

    public void Update(FilterData filterData) {
      // A ProfileId of -1 is stored as a null Id, so ProfileId -1 gives Id null and ProfileId 7
      // gives Id 7.
      Id = filterData.ProfileId != -1 ? filterData.ProfileId : null;
      Name = filterData.Name;
      IsNamed = filterData.IsNamedProfile;
      IsOwn = filterData.IsOwn;
      SystemDeny = filterData.SystemFilesDeny;
      HiddenDeny = filterData.HiddenFilesDeny;
      IetempDeny = filterData.IETempBackupDeny;
      FilterType = (long)filterData.FilterType;
      ExtensionFilter = filterData.ExtensionFilter;
      SqlserverFilterType = (long)filterData.SQLServerFilterType;
      SqlserverExtensionFilter = filterData.SQLServerExtensionFilter;
    }

    public FilterData ToFilterData() {
      // Id must hold a value because Id.Value throws when it is null, so a filter read from a -1
      // profile cannot be converted back. The second argument is true only when Id equals
      // DefaultID. Both filter types are narrowed from long to byte before the enum cast. A null
      // SQL Server extension filter becomes an empty string.
      return new FilterData(Id.Value, DefaultID == Id) {
        Name = Name,
        IsNamedProfile = IsNamed,
        SystemFilesDeny = SystemDeny,
        HiddenFilesDeny = HiddenDeny,
        IETempBackupDeny = IetempDeny,
        FilterType = (FilterType)(byte)FilterType,
        ExtensionFilter = ExtensionFilter,
        SQLServerFilterType = (FilterType)(byte)SqlserverFilterType,
        SQLServerExtensionFilter = SqlserverExtensionFilter ?? "",
      };
    }
  }
}
