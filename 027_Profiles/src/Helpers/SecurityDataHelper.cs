/*
 * Builds a per-user salt that is also tied to this machine's hardware. GenerateSalt joins the user
 * ID, the user hash and a system string, hashes the result with SHA-256, and returns it as Base64.
 * GetSystemData forms the system string from the first processor ID and the first motherboard ID
 * found through WMI queries, so the same user on a different machine can get a different salt.
 */
using System.Security.Cryptography;
using System.Management;
using System.Text;
using System;

namespace Profiles.Helpers
{
    public static class SecurityDataHelper
    {
        public static string GenerateSalt(string userId, string userHash)
        {
            // The pieces are joined with no separator. So "12" + "3ab" and "123" + "ab" give the
            // same input string and the same salt.
            string data = userId + userHash + GetSystemData();

            using (SHA256 sha256Hash = SHA256.Create())
            {
                byte[] salt = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(data));
                // SHA-256 always gives 32 bytes, so the Base64 string is always 44 characters
                // long, including one '=' of padding.
                return Convert.ToBase64String(salt);
            }
        }

        private static string GetSystemData()
        {
            try
            {
                string processorId = GetProcessorId();
                string motherBoardId = GetMotherBoardId();

                return processorId + motherBoardId;
            }
            catch (Exception)
            {
                // If reading the system data fails, the salt falls back to the user ID and hash
                // alone.
                return string.Empty;
            }
        }
        private static string GetProcessorId()
        {
            try
            {
                string processorId = string.Empty;
                using (var searcher = new ManagementObjectSearcher(StringResources.StringTable.GetString66()))
                {
                    // If the query returns no objects, processorId stays empty and is returned as
                    // an empty string.
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        processorId = obj[StringResources.StringTable.GetString67()].ToString();
                        break; // Take only the first processor ID
                    }
                }
                return processorId;
            }
            catch (Exception)
            {
                // On any error this returns a fixed value from the string table. The salt then
                // stays stable on a machine where the query fails.
                return StringResources.StringTable.GetString68();
            }
        }

        private static string GetMotherBoardId()
        {
            try
            {
                string motherBoardId = string.Empty;
                using (var searcher = new ManagementObjectSearcher(StringResources.StringTable.GetString69()))
                {
                    // If the query returns no objects, motherBoardId stays empty and is returned
                    // as an empty string.
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        motherBoardId = obj[StringResources.StringTable.GetString70()].ToString();
                        break; // Take only the first motherboard ID
                    }
                }
                return motherBoardId;
            }
            catch (Exception)
            {
                // On any error this returns a fixed value from the string table, the same way as
                // for the processor ID.
                return StringResources.StringTable.GetString71();
            }
        }
    }

}
