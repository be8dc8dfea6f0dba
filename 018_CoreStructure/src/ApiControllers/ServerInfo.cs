/*
 * Holds the connection details of a database server sent through the API and checks the fields
 * each DBMS needs. Postgres needs an address and a non-zero port, and SQL Server needs a name.
 * Every address assigned is first normalized, so any IPv4 loopback form is stored as one value.
 */
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using ApiControllers.Requests;
using System.Linq;
using System;

namespace ApiControllers
{
    public class ServerInfo : IIBardValidate
    {
        public DbmsType DbmsType { get; set; }
        public string Name { get; set; }

        private string _address;
        public string Address
        {
            get => _address;
            set
            {
                // Because the mapping runs in the setter, the stored value, and everything that
                // reads Address, already holds the mapped form.
                var cookedValue = MapLocalAddressesToOne(value);
                _address = cookedValue;
            }
        }


        public int Port { get; set; }

        public bool ForceSslConnection { get; set; }

        public void Validate(string componentName)
        {
            if (DbmsType == DbmsType.Postgres)
            {
                if (string.IsNullOrWhiteSpace(Address)) { throw new ValidationException(componentName, nameof(Address), JsonErrorCodes.NOT_PROVIDED); }
                // Port 0 is the int default, so an omitted port fails here.
                if (Port == 0) { throw new ValidationException(componentName, nameof(Port), JsonErrorCodes.NOT_PROVIDED); }
            }
            else if (DbmsType == DbmsType.SqlServer)
            {
                if (string.IsNullOrWhiteSpace(Name)) { throw new ValidationException(componentName, nameof(Name), JsonErrorCodes.NOT_PROVIDED); }
            }
        }

        private string MapLocalAddressesToOne(string value)
        {
            if (value == null) return null;
            var patterns = value.Split('.');
            if (patterns.Length != 4) return value;
            if (!patterns.All(p => short.TryParse(p, out _))) return value;

            if (Convert.ToInt16(patterns[0]) == 127)
            {
                if (0 <= Convert.ToInt16(patterns[1]) && Convert.ToInt16(patterns[1]) <= 255)
                {
                    if (0 <= Convert.ToInt16(patterns[2]) && Convert.ToInt16(patterns[2]) <= 255)
                    {
                        if (0 <= Convert.ToInt16(patterns[3]) && Convert.ToInt16(patterns[3]) <= 255)
                        {
                            return "127.0.0.1";
                        }
                    }
                }
            }
            return value;
        }
    }
}
