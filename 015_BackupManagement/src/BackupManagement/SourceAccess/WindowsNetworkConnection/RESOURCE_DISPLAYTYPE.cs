namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
    /// <summary>
    /// How a network resource is shown (the dwDisplayType field of NETRESOURCE).
    /// </summary>
    public enum RESOURCE_DISPLAYTYPE : int
    {
        RESOURCEDISPLAYTYPE_GENERIC = 0x00000000,
        RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001,
        RESOURCEDISPLAYTYPE_SERVER = 0x00000002,
        RESOURCEDISPLAYTYPE_SHARE = 0x00000003
    }
}
