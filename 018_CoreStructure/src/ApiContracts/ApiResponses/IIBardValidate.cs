/*
 * Declares Validate, which takes a component name and returns nothing.
 */
using System.ComponentModel.DataAnnotations;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public interface IIBardValidate
    {
        void Validate(string componentName);
    }
}
