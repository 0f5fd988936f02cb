using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JalrotorExceptionLib;
using PsrClientLayer.Utils;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ImportCsvTests
    {
        [Fact]
        public void ImportFileIsReadAndItsFailedLinesAreWrittenToAnErrorFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, "passwords.csv");
            File.WriteAllText(path, "Title;User;Password\r\nMail;anna;Säge1\r\nBroken;line\r\nWeb;bob;x", new UTF8Encoding(true));
            string errorPath = null;
            try
            {
                var importCsv = new ImportCsv { EncodingTyp = Encoding.UTF8 };
                var lines = importCsv.ReadAllLines(path);
                Assert.Equal(new[] { "Title;User;Password", "Mail;anna;Säge1", "Broken;line", "Web;bob;x" }, lines);

                // Failed indexes are 1-based line numbers.
                errorPath = importCsv.SaveImportErrorsToCsvData(path, lines, new List<int> { 3 });
                Assert.EndsWith("ImportErrors_passwords.csv", errorPath);
                Assert.Equal("Broken;line" + Environment.NewLine, File.ReadAllText(errorPath));

                Assert.Equal(string.Empty, importCsv.SaveImportErrorsToCsvData(path, lines, new List<int>()));
            }
            finally
            {
                if (errorPath != null) File.Delete(errorPath);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MissingImportFileGivesJalrotorException()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            var ex = Assert.Throws<JalrotorException>(() => new ImportCsv().ReadAllLines(path));
            Assert.IsAssignableFrom<IOException>(ex.InnerException);
        }
    }
}
