/*
 * Exception that carries a list of validation failures for single fields and also copies them into
 * Data as text.
 */
using ApiControllers.Requests;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace ApiControllers
{
    public class ValidationException : Exception
    {
        public readonly ImmutableList<ValidationInfo> _validationErrors;

        public ValidationException(string message) : base(message)
        {

        }

        /// <summary>
        /// Each entry gets a fresh Guid key in Data, so duplicate errors never collide. The
        /// message-only constructor leaves _validationErrors null.
        /// </summary>
        public ValidationException(string message, List<ValidationInfo> validationErrors) : base(message)
        {
            _validationErrors = validationErrors.ToImmutableList();

            foreach (var error in validationErrors)
            {
                Data.Add(Guid.NewGuid(), error.ToString());
            }
        }
    }
}
