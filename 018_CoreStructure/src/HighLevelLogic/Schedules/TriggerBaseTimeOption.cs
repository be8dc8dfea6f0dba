/*
 * Kind of time setting. Only the string under 'type' is serialized, so the enum Type is set
 * separately.
 */
using Newtonsoft.Json;
using Schedules.Enums;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class TriggerBaseTimeOption
  {
    [JsonProperty("type")] 
    public string StringType { get; set; }
    [JsonIgnore] 
    public TimeSettingsType Type { get; set; }
  }
}
