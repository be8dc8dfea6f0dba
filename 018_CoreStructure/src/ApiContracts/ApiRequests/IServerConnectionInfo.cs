namespace CoreStructure.ApiContracts.ApiRequests
{
    /// <summary>
    /// Connection settings of a database server that a restore connects to.
    /// </summary>
    public interface IServerConnectionInfo
    {
    }
}
