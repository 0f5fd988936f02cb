using System;
using System.Collections.Generic;
using AlleRo;

namespace QuaveVia.AdditionalObjects
{
    /// <summary>
    /// This structure contains license infos which were read from the license server.
    /// </summary>
    public struct LicenseUsageInfo
    {
        /// <summary>
        /// This indicates if the server could be contacted correctly.
        /// </summary>
        public bool IsLicenseActivated;
        /// <summary>
        /// This indicates if the current license usage is allowed.
        /// </summary>
        public bool IsLicenseValid;
        /// <summary>
        /// License guid for comparison.
        /// </summary>
        public Guid LicenseId;
        /// <summary>
        /// License customer company name.
        /// </summary>
        public string LicenseName;
        /// <summary>
        /// This contains the complete list of modules which are licensed.
        /// </summary>
        public List<int> Modules { get; set; }
        /// <summary>
        /// This contains the package name of the license.
        /// </summary>
        public string PackageName { get; set; }
        /// <summary>
        /// This indicates allowed license count.
        /// </summary>
        public int LicenseCount { get; set; }
        /// <summary>
        /// This is the allowed amount of light licenses.
        /// </summary>
        public int LicenseLightCount { get; set; }
        /// <summary>
        /// This indicates allowed server count.
        /// </summary>
        public int ServerCount { get; set; }
        /// <summary>
        /// This indicates the used server count.
        /// </summary>
        public int ActivatedServerCount { get; set; }
        /// <summary>
        /// This indicates the maximal user count which was allowed by the license.
        /// </summary>
        [Obsolete("AllowedMaxUsers is obsolete. (use LicenseCount instead)")]
        public int AllowedMaxUsers;
        /// <summary>
        /// This indicated the amount of saved user accounts within all possible databases.
        /// </summary>
        public int CreatedOuUserCount;
        /// <summary>
        /// This indicated the amount of saved light users within all possible databases.
        /// </summary>
        public int CreatedOuLightUserCount;
        /// <summary>
        /// This indicates the amount of distinct user which are currently logged in on one of the databases.
        /// </summary>
        public int LoggedInUserCount;
        /// <summary>
        /// This indicates the amount of distinct light users which are currently logged in on one of the databases.
        /// </summary>
        public int LoggedInLightUserCount;
        /// <summary>
        /// This contains a list of all databases and there user amounts. The key is the database name.
        /// </summary>
        public Dictionary<string, int> DatabaseToCreatedOuUserCount;
        /// <summary>
        /// This contains a list of all databases and there light user amounts. The key is the database name.
        /// </summary>
        public Dictionary<string, int> DatabaseToCreatedOuLightUserCount;
        /// <summary>
        /// This contains a list of all databases and there distinct user amounts which are currently online. The key is the database name.
        /// </summary>
        public Dictionary<string, int> DatabaseToLoggedInUserCount;
        /// <summary>
        /// This contains a list of all databases and there distinct light user amounts which are currently online. The key is the database name.
        /// </summary>
        public Dictionary<string, int> DatabaseToLoggedInLightUserCount;
        /// <summary>
        /// This contains a list of reasons why the license not could be used.
        /// </summary>
        public List<InvalidReason> LicenseNotValidErrors;
        /// <summary>
        /// Flags which may indicate that an offline license used.
        /// </summary>
        public bool IsOfflineLicense { get; set; }
        /// <summary>
        /// Expiring date of the software maintenance.
        /// </summary>
        private DateTime _softwareMaintenanceEndDateUtc;
        /// <summary>
        /// LicenseUsageInfo is a struct that holds lists and dictionaries. Copying it copies the
        /// references, so a copy and its source share and change the same collections.
        /// </summary>
        public DateTime SoftwareMaintenanceEndDateUtc
        {
            // Returns the stored field as it is. A default(LicenseUsageInfo) never runs the
            // setter, so this is DateTime.MinValue there.
            get => _softwareMaintenanceEndDateUtc;
            // Every assigned value passes through CorrectDateTimeKind before it is stored. Write
            // through this property, not the backing field, so the correction is never skipped.
            set => _softwareMaintenanceEndDateUtc = value.CorrectDateTimeKind();
        }
        /// <summary>
        /// Name of the customer which has license rights.
        /// </summary>
        public string CustomerName { get; set; }
        /// <summary>
        /// Street of the license rights owner. 
        /// </summary>
        public string CustomerStreet { get; set; }
        /// <summary>
        /// Zip code of the owner.
        /// </summary>
        public string CustomerZipCode { get; set; }
        /// <summary>
        /// Place where the owner comes from.
        /// </summary>
        public string CustomerPlace { get; set; }
        /// <summary>
        /// Name of the reseller.
        /// </summary>
        public string ResellerName { get; set; }
        /// <summary>
        /// Street of the reseller.
        /// </summary>
        public string ResellerStreet { get; set; }
        /// <summary>
        /// Place where the reseller is located.
        /// </summary>
        public string ResellerPlace { get; set; }
        /// <summary>
        /// Zip code
        /// </summary>
        public string ResellerZipCode { get; set; }
        /// <summary>
        /// Contact phone number.
        /// </summary>
        public string ResellerPhoneNummer { get; set; }
        /// <summary>
        /// Email.
        /// </summary>
        public string ResellerMail { get; set; }
        /// <summary>
        /// Reseller website
        /// </summary>
        public string ResellerWebsite { get; set; }
        /// <summary>
        /// This contains the expiration date.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// This contains the lizence expiration date (usage blocked)
        /// </summary>
        public DateTime? LizcenseExpirationDate { get; set; }
        /// <summary>
        /// Lifetime days of the licenses.
        /// </summary>
        public int Lifetime { get; set; }
        /// <summary>
        /// This is the scheduled time of license activation.
        /// </summary>
        public DateTime? LicenseActivationDate { get; set; }

        /// <summary>
        /// This indicates if the connection was blocked, because there where to many false credential attemps.
        /// </summary>
        public bool ConnectionBlockedBecauseOfWrongCredentials { get; set; }

        /// <summary>
        /// One reason why the license cannot be used. It is a resource key plus up to two format
        /// arguments for building the message text.
        /// </summary>
        public struct InvalidReason
        {
            /// <summary>
            /// Generic constructor for the transport object.
            /// </summary>
            /// <param name="key">Resource key.</param>
            /// <param name="fArg1">First format argument.</param>
            /// <param name="fArg2">Second format argument.</param>
            public InvalidReason(string key, string fArg1, string fArg2)
            {
                // A default(InvalidReason) skips this constructor and leaves the key and both
                // arguments null. Code that formats the message must allow for that.
                ResourceNameKey = key;
                // Either argument may be null when the resource text needs fewer than two.
                StringFormatArg1 = fArg1;
                StringFormatArg2 = fArg2;
            }

            /// <summary>
            /// Public mutable fields: a reason taken out of a List&lt;InvalidReason&gt; is a copy,
            /// so changing it does not change the list entry.
            /// </summary>
            public string ResourceNameKey;
            public string StringFormatArg1;
            public string StringFormatArg2;
        }
    }
}
