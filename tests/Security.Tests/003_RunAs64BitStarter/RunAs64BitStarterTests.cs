using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Security.Tests.RunAs64BitStarter
{
    public class RunAs64BitStarterTests
    {
        private static void RunMain(params string[] args)
        {
            var program = Assembly.Load("RunAs64BitStarter").GetType("RunAs64BitStarter.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        [Fact]
        public void StartsTheNamedProgramWithTheRestAsArguments()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            RunMain("/usr/bin/touch", file);
            for (var i = 0; i < 100 && !File.Exists(file); i++) Thread.Sleep(50);
            Assert.True(File.Exists(file));
            File.Delete(file);
        }

        [Fact]
        public void WithoutArgumentsPrintsThatTheyAreMissing()
        {
            var error = Console.Error;
            var writer = new StringWriter();
            Console.SetError(writer);
            try { RunMain(); } finally { Console.SetError(error); }
            Assert.Contains("Arguments to call missing!", writer.ToString());
        }
    }
}
