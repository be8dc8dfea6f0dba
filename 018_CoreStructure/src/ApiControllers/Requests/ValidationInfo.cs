/*
 * One validation failure for a single field: the field's name and why it was rejected.
 */
namespace ApiControllers.Requests
{
    public class ValidationInfo
    {
        public string FieldName { get; set; }

        public string Reason { get; set; }

        /// <summary>
        /// A null part prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return "Field name: " + FieldName + " Reason: " + Reason;
        }
    }
}
