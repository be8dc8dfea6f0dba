/*
 * Trigger as sent in JSON. Serialization ignores the enum Type, so only StringType (under 'type')
 * and timeSettings are written and read.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Schedules.Enums;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class ScheduleTrigger
  {
    [JsonIgnore]
    public TriggerType Type { get; set; }
    [JsonProperty("type")]
    public string StringType { get; set; }
    [JsonProperty("timeSettings")]
    public TriggerBaseTimeOption TimeSettings { get; set; }
  }
}
