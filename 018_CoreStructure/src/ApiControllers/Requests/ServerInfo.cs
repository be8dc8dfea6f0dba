/*
 * Holds a server name and rejects it when it is missing.
 */
namespace ApiControllers.Requests
{
    public class ServerInfo
    {
        public string Name { get; set; }

        public void Validate()
        {
            {
                // Null, empty and whitespace-only names fail. The thrown ValidationException
                // carries one entry for field "name", so callers can read the reason for each
                // field.
                if (string.IsNullOrWhiteSpace(Name))
                {
                    throw new ValidationException("Server validation error", new System.Collections.Generic.List<ValidationInfo>() {
                        new ValidationInfo()
                        {
                            FieldName = "name",
                            Reason = "Not provided"
                        }
                    });
                }
            }
        }
    }
}
