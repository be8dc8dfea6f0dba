using System;

namespace SynchDb.Models {
  /// <summary>
  /// MultiDbTask ID key
  /// </summary>
  public class MultiDbTaskKey {
    /// <summary>
    /// Key containing db backup ID
    /// </summary>
    /// <param name="value">db backup ID</param>
    public MultiDbTaskKey(Guid value) {
      KeyValue = value;
    }

    /// <summary>
    /// Settable, so the Guid can change after construction.
    /// </summary>
    public Guid KeyValue { get; set; }
  }
}
