namespace IxleTia
{
    public class RegistryCategory : System.Attribute
    {
        public RegistryCategory(string name = "")
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
