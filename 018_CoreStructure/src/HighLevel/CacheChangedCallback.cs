/*
 * Callback that receives a batch of cache changes in one call.
 */
using System.Collections.Generic;

namespace CoreStructure.HighLevel
{
    public delegate void CacheChangedCallback(ICollection<ICacheChangeDescription> changes);
}
