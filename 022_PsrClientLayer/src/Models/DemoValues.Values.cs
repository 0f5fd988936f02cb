namespace PsrClientLayer.Models
{
    public partial class DemoValues
    {
        public static readonly string[] NameValues = { "Anna Berger", "Ben Fischer", "Clara Hofmann", "David Keller", "Eva Lang", "Felix Meyer", "Greta Neumann", "Hans Richter" };

        public static readonly string[] PasswordValues = { "Sommer2019!", "xK8#pL2q", "Tr0ub4dor&3", "P@ssw0rd123", "qW9$zR4m!", "Blume#42Haus" };

        public static readonly string[] MailValues = { "anna.berger@example.com", "ben.fischer@example.com", "clara.hofmann@example.org", "david.keller@example.net" };

        public static readonly string[] UrlValues = { "https://www.Example.com", "https://Intranet.example.local", "https://Mail.example.org", "https://Portal.example.net/login" };
    }
}
