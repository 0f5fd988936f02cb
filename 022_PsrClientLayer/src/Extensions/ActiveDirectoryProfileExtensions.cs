/*
 * Copies an Active Directory profile by writing it to an in-memory stream with a
 * DataContractSerializer and reading it back, so the result is built from the serialized data.
 */
using QuaveVia.PsrService;
using System.IO;
using System.Runtime.Serialization;

namespace PsrClientLayer.Extensions
{
    public static class ActiveDirectoryProfileExtensions
    {
        /// <summary>
        /// Fast-Clones an object with data contracts
        /// </summary>
        public static JalrotorActiveDirectoryProfile Clone(this JalrotorActiveDirectoryProfile profile)
        {
            using (var ms = new MemoryStream())
            {
                var serializer = new DataContractSerializer(typeof(JalrotorActiveDirectoryProfile));
                serializer.WriteObject(ms, profile);
                // Rewind, or ReadObject would start reading at the end of what was just written.
                ms.Position = 0;
                return (JalrotorActiveDirectoryProfile)serializer.ReadObject(ms);
            }
        }
    }
}
