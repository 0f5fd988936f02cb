// Linked into every project by Directory.Build.props: the one file version of all assemblies.
[assembly: System.Reflection.AssemblyFileVersion("1.0.0.0")]
