/*
 * Response models for a profile read through RestSharp. Their DeserializeAs attributes map JSON
 * keys that differ from the property names, and properties without the attribute rely on
 * RestSharp's default name matching. Profile nests a User, a Group and a Partner taken from
 * userData, groupData and partnerData.
 */
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using RestSharp.Deserializers;
using System;
using System.Reflection;

namespace Dalnerix.SSO.Client.Communication.Responses.CSM
{
    [ComVisible(true)]
    [Guid("E2F6EB72-0739-45A6-AC17-A50DA4AC0E26")]
    [Obfuscation(Exclude = true)]
    public class Profile : IProfile
    {
        [DeserializeAs(Name = "userData")]
        public User User { get; set; }

        [DeserializeAs(Name = "groupData")]
        public Group Group { get; set; }

        [DeserializeAs(Name = "partnerData")]
        public Partner Partner { get; set; }
        /// <summary>
        /// Has no DeserializeAs name, so it is matched by its own property name.
        /// </summary>
        public long AvatarUpdateTimestamp { get; set; }
    }

    [Obfuscation(Exclude = true)]
    public class User
    {
        /// <summary>
        /// The same key, nameAndLastname, fills NameAndSurname here and CompanyName in Partner,
        /// each read from its own nested object.
        /// </summary>
        [DeserializeAs(Name = "nameAndLastname")]
        public string NameAndSurname { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        [DeserializeAs(Name = "partnerNotificationEmail")]
        public string PartnerEmail { get; set; }

        public bool ReceiveEmailFromClients { get; set; }
    }

    [Obfuscation(Exclude = true)]
    public class Group
    {
        [DeserializeAs(Name = "companyName")]
        public string Company { get; set; }

        public string Nip { get; set; }

        public string Phone { get; set; }

        /// <summary>
        /// The JSON address field lands in Street.
        /// </summary>
        [DeserializeAs(Name = "address")]
        public string Street { get; set; }

        public string City { get; set; }

        public string PostalCode { get; set; }

        public string Area { get; set; }

        public string Country { get; set; }
    }

    [Obfuscation(Exclude = true)]
    public class Partner
    {
        [DeserializeAs(Name = "nameAndLastname")]
        public string CompanyName { get; set; }

        [DeserializeAs(Name = "partnerNotificationEmail")]
        public string PartnerEmail { get; set; }
    }

}
