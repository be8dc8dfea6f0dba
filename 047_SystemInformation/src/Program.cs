/*
 * Gathers system information from InformationsOS and prints it to the console as one line of JSON
 * with camelCase property names.
 */
using GetSystemInformation;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace SystemInformation
{
    class Program
    {
        static void Main(string[] args)
        {
            var systemInformation = new InformationsOS().GetInformations();

            // With this resolver, a property named MachineName would be written as "machineName".
            DefaultContractResolver contractResolver = new DefaultContractResolver
            {
                NamingStrategy = new CamelCaseNamingStrategy()
            };
            Console.WriteLine(JsonConvert.SerializeObject(systemInformation, new JsonSerializerSettings { ContractResolver = contractResolver }));
        }
    }
}
