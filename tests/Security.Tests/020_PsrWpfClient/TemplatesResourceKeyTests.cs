using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Security.Tests.PsrWpfClient
{
    public class TemplatesResourceKeyTests
    {
        // "Image..." literals of the client that are not resource keys: a property name and a folder name.
        private static readonly string[] NotResourceKeys = { "ImageBinding", "ImageCache" };

        // Dictionaries and code are ';'-separated paths from the root; a key the code must be seen asking for shows the scan reaches it.
        [Theory]
        // 020: its dictionary; its code, 022's models and 036's service.
        [InlineData("020_PsrWpfClient/src/View/Templates.xaml", "020_PsrWpfClient/src;022_PsrClientLayer/src;036_QuaveVia/src", "RibbonWidgetListItemTemplate")]
        // 028: its dictionary after 037's (App.xaml); its code, 029's models, 031's entries' images and 037's message box.
        [InlineData("037_BridaTix/src/Templates/SharedTemplates.xaml;028_PsrOfflineWpfClient/src/Wpf/Templates/Templates.xaml",
            "028_PsrOfflineWpfClient/src;029_TelneNia/src;031_PelreTec/src/Structure/OmContainer.cs;037_BridaTix/src/ViewModel/JalrotorMessageBoxBaseViewModel.cs",
            "ImagePasswordMulti")]
        public void EveryResourceKeyTheClientAsksForIsInItsDictionary(string dictionaries, string codePaths, string askedKey)
        {
            var root = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Security.sln")))
            {
                root = root.Parent;
            }
            var dictionaryKeys = dictionaries.Split(';').Select(path => File.ReadAllText(Path.Combine(root.FullName, path)))
                .SelectMany(dictionary => Regex.Matches(dictionary, "x:Key=\"(\\w+)\"").Cast<Match>()).Select(m => m.Groups[1].Value).ToList();

            // Images come by name from FindResource, ImageResourceHelper, ribbon glyphs and GetImageName;
            // other resources by FindResource.
            var code = codePaths.Split(';').Select(path => Path.Combine(root.FullName, path))
                .SelectMany(path => File.Exists(path) ? new[] { path } : Directory.GetFiles(path, "*.cs", SearchOption.AllDirectories))
                .Select(File.ReadAllText).ToList();
            var askedKeys = code.SelectMany(text => Regex.Matches(text, "\"(Image[A-Z]\\w*)\"").Cast<Match>()
                    .Concat(Regex.Matches(text, "FindResource\\(\\s*(?:\\(object\\)\\s*)?@?\"(\\w+)\"").Cast<Match>()))
                .Select(m => m.Groups[1].Value).Except(NotResourceKeys).Distinct().ToList();

            Assert.Contains(askedKey, askedKeys);
            Assert.Empty(askedKeys.Except(dictionaryKeys));
        }
    }
}
