/*
 * Exception carrying field validation errors. Each error's field name is prefixed with the
 * component name and its first letter is lowercased; the result is stored in an immutable list and
 * added to Data under a fresh Guid key. Message joins those Data entries, each followed by a
 * period. It falls back to the base message when Data is empty, as with the message-only
 * constructor.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;

namespace CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling
{
	public class ValidationException : System.Exception
  {
    private readonly string ComponentName;
    public readonly ImmutableList<ValidationInfo> _validationErrors;

    public ValidationException(string message) : base(message)
    {
	  
		}

		public ValidationException(string componentName, string fieldName, string reason) : this(componentName,
      new List<ValidationInfo>() { new ValidationInfo() { Reason = reason, FieldName = fieldName } })
		{
		}

	  public ValidationException(string componentName,IList<ValidationInfo> validationErrors)
	  {
      ComponentName = componentName;
      
      _validationErrors = validationErrors.Select(x =>
      {
        // For example, component "Server" and field "HostName" give "Server.hostName". A blank
        // component leaves just "hostName", and a blank field leaves "Server.".
        var beginning = (string.IsNullOrWhiteSpace(componentName) ? string.Empty : componentName + ".");
        var fieldNameProvided = (string.IsNullOrWhiteSpace(x.FieldName) ? string.Empty : x.FieldName[0].ToString().ToLower() + x.FieldName.Substring(1));

        return new ValidationInfo()
               {
                 FieldName = beginning + fieldNameProvided,
                 Reason = x.Reason
               };
      }).ToImmutableList();

      foreach ( var validationInfo in _validationErrors )
      {
        // Each entry reads like "Field name: Server.hostName Reason: required", and Message
        // appends a period after it.
        Data.Add(System.Guid.NewGuid(), validationInfo.ToString());
      }
    }

		public override string Message => ErrorMessage();
		
		private string ErrorMessage()
		{
			if (Data.Count == 0)
				return base.Message;
			var builder = new StringBuilder();
			foreach (var message in this.Data.Values)
				builder.Append(string.Format("{0}.", message));
			return builder.ToString();
		}


  }

  public class ValidationInfo
  {
    public string FieldName { get; set; }
    public string Reason { get; set; }

    public override string ToString()
    {
      return $"Field name: {FieldName} Reason: {Reason}";
    }
  }
}
