/*
 * An NLog filter that never decides whether an event is logged. It always returns Neutral, and on
 * the way it replaces every string property value with the output of
 * SensitiveDataCensor.CensorData, leaving other values as they are.
 */
namespace Helpers.Logging
{
    using NLog;
    using NLog.Filters;
    using System.Linq;

    public class RedactSensitiveValuesFilter : Filter
    {
        protected override FilterResult Check(LogEventInfo logEvent)
        {
            if (logEvent.HasProperties == false)
            {
                return FilterResult.Neutral;
            }

            // Keys are copied first because the loop assigns into Properties, which would break
            // enumeration over the live key collection.
            var stringProperties = logEvent.Properties.Keys.ToList();
            foreach (var property in stringProperties)
            {
                if (logEvent.Properties[property] is string propertyValue)
                {
                    logEvent.Properties[property] = SensitiveDataCensor.CensorData(propertyValue);
                }
            }

            return FilterResult.Neutral;
        }
    }
}
