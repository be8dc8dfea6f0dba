/*
 * Names the two network protocols used in requests, SMB and FTP.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
    public enum ProtocolType
    {
        SMB,
        FTP
    }
}
