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

        [Fact]
        public void EveryResourceKeyTheClientAsksForIsInItsDictionary()
        {
            var root = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Security.sln")))
            {
                root = root.Parent;
            }
            var dictionary = File.ReadAllText(Path.Combine(root.FullName, "020_PsrWpfClient", "src", "View", "Templates.xaml"));
            var dictionaryKeys = Regex.Matches(dictionary, "x:Key=\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();

            // Images come by name from FindResource, ImageResourceHelper, ribbon glyphs and GetImageName;
            // other resources by FindResource.
            var code = new[] { "020_PsrWpfClient", "022_PsrClientLayer", "036_QuaveVia" }
                .SelectMany(part => Directory.GetFiles(Path.Combine(root.FullName, part, "src"), "*.cs", SearchOption.AllDirectories))
                .Select(File.ReadAllText).ToList();
            var askedKeys = code.SelectMany(text => Regex.Matches(text, "\"(Image[A-Z]\\w*)\"").Cast<Match>()
                    .Concat(Regex.Matches(text, "FindResource\\(\\s*(?:\\(object\\)\\s*)?@?\"(\\w+)\"").Cast<Match>()))
                .Select(m => m.Groups[1].Value).Except(NotResourceKeys).Distinct().ToList();

            Assert.Contains("RibbonWidgetListItemTemplate", askedKeys);
            Assert.Empty(askedKeys.Except(dictionaryKeys));
        }
    }
}
