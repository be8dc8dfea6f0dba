/*
 * Holds a server name. Validate throws a plain Exception with no message when the name is null,
 * empty or whitespace.
 */
using System;

namespace ApiControllers
{
    public class ServerAPIModel
    {
        public string Name { get; set; }

        internal void Validate()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                throw new Exception();
            }
        }
    }
}
