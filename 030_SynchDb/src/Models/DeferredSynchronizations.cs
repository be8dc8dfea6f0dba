/*
 * A plain entity pairing a numeric identifier with a remote path.
 */
namespace SynchDb.Models
{
    public class DeferredSynchronizations
    {
        public long Id { get; set; }
        public string RemotePath { get; set; }

   
    }
}
