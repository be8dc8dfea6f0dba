/*
 * Id and name pair that describes a filter.
 */
namespace CoreStructure.ApiContracts.ApiResponses
{
    public class FIlterHeaderResponse
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
