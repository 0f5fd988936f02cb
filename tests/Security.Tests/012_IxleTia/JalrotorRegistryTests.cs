using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxleTia;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.IxleTia
{
    public class JalrotorRegistryTests : IDisposable
    {
        private readonly string _path = @"SOFTWARE\SecurityTests\" + Guid.NewGuid().ToString("N");

        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(_path, false);

        public class Window
        {
            public int Width { get; set; }
        }

        public class Server
        {
            public string Name { get; set; }
            public int Port { get; set; }
        }

        public class Settings
        {
            public string User { get; set; }
            [RegistryCategory("Window")]
            public Window Window { get; set; } = new Window();
            public bool AutoStart { get; set; }
            public Guid Id { get; set; }
            [RegistryList("Servers", nameof(Server.Name))]
            public List<Server> Servers { get; set; } = new List<Server>();
            [RegistryIgnore]
            public string Secret { get; set; }
        }

        public class Values
        {
            public DayOfWeek Level { get; set; }
            public long Size { get; set; }
            public double Ratio { get; set; }
            public DateTime Since { get; set; }
        }

        [Fact]
        public async Task WritesAndReadsValuesInACategory()
        {
            using (var registry = new JalrotorRegistry(Registry.CurrentUser, _path))
            {
                registry.WriteValue("General", "Port", 8080);
                registry.WriteValue("General", "Port", null);
                Assert.Equal(8080, registry.ReadValue("General", "Port"));
                Assert.Null(registry.ReadValue("General", "Missing"));
            }
            using (var registry = new JalrotorRegistry(Registry.CurrentUser, _path))
            {
                Assert.Equal(8080, await registry.ReadValueAsync("General", "Port"));
            }
        }

        [Fact]
        public void ReadsThroughAReadOnlyKey()
        {
            using (var registry = new JalrotorRegistry(Registry.CurrentUser, _path))
            {
                registry.WriteValue("General", "Port", 8080);
                using (var readOnly = Registry.CurrentUser.OpenSubKey(_path))
                {
                    Assert.Equal(8080, registry.ReadValue("General", "Port", readOnly));
                    Assert.Null(registry.ReadValue("Missing", "Port", readOnly));
                }
            }
        }

        [Fact]
        public void SavesAndLoadsAWholeObject()
        {
            var saved = new Settings
            {
                User = "anna", AutoStart = true, Id = Guid.NewGuid(), Secret = "s",
                Window = new Window { Width = 800 },
                Servers = { new Server { Name = "a", Port = 1 }, new Server { Name = "b", Port = 2 } }
            };
            using (var helper = new JalrotorRegistryHelper<Settings>(saved, Registry.CurrentUser, _path))
                Assert.True(helper.SaveToRegistry());

            Settings loaded;
            using (var helper = new JalrotorRegistryHelper<Settings>(new Settings(), Registry.CurrentUser, _path))
                loaded = helper.LoadFromRegistry();

            Assert.Equal("anna", loaded.User);
            Assert.Equal(800, loaded.Window.Width);
            Assert.True(loaded.AutoStart);
            Assert.Equal(saved.Id, loaded.Id);
            Assert.Null(loaded.Secret);
            Assert.Equal(new[] { "a:1", "b:2" }, loaded.Servers.Select(s => s.Name + ":" + s.Port).OrderBy(s => s));
        }

        private T SaveAndLoad<T>(T saved) where T : new()
        {
            using (var helper = new JalrotorRegistryHelper<T>(saved, Registry.CurrentUser, _path))
                Assert.True(helper.SaveToRegistry());
            using (var helper = new JalrotorRegistryHelper<T>(new T(), Registry.CurrentUser, _path))
                return helper.LoadFromRegistry();
        }

        [Fact]
        public void LoadsValuesSavedInTheirStringForm()
        {
            var loaded = SaveAndLoad(new Values { Level = DayOfWeek.Friday, Size = 5000000000L, Ratio = 0.25, Since = new DateTime(2020, 1, 2, 3, 4, 5) });

            Assert.Equal(DayOfWeek.Friday, loaded.Level);
            Assert.Equal(5000000000L, loaded.Size);
            Assert.Equal(0.25, loaded.Ratio);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), loaded.Since);
        }

        [Fact]
        public void SavesAnObjectWhoseCategoryIsNull()
        {
            var loaded = SaveAndLoad(new Settings { User = "anna", Window = null, AutoStart = true });

            Assert.Equal("anna", loaded.User);
            Assert.True(loaded.AutoStart);
        }

        [Fact]
        public void ItemsRemovedFromAListStayRemoved()
        {
            SaveAndLoad(new Settings { Servers = { new Server { Name = "a", Port = 1 }, new Server { Name = "b", Port = 2 } } });
            var loaded = SaveAndLoad(new Settings { Servers = { new Server { Name = "a", Port = 1 } } });

            Assert.Equal(new[] { "a:1" }, loaded.Servers.Select(s => s.Name + ":" + s.Port));
        }
    }
}
