/*
 * Request body that carries one computer name and does no validation.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
    public class ComputerNameRequest
    {
        public string ComputerName { get; set; }
    }
}
