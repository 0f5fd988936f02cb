namespace AlleRo
{
    public static class AdClassExtensions
    {
        /// <summary>
        /// The objectClass name of the class in Active Directory.
        /// </summary>
        public static string ToClassString(this AdClass adClass)
        {
            switch (adClass)
            {
                case AdClass.User:
                    return "user";
                case AdClass.OrganisationalPerson:
                    return "organizationalPerson";
                default:
                    return adClass.ToString();
            }
        }
    }
}
