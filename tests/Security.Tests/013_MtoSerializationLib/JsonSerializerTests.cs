using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using AlleRo;
using MtoSerializationLib;
using Xunit;

namespace Security.Tests.MtoSerializationLib
{
    public class JsonSerializerTests
    {
        public class Shape
        {
            public string Name { get; set; }
        }

        public class Circle : Shape
        {
            public double Radius { get; set; }
            [IgnoreDataMember]
            public string Note { get; set; }
            public IPEndPoint EndPoint { get; set; }
            public Bitmap Icon { get; set; }
        }

        [Fact]
        public void RoundTripsObjectsWithTheirTypes()
        {
            var json = JsonSerializer.SerializeObject(new List<Shape> { new Circle { Name = "c", Radius = 2, Note = "n", EndPoint = new IPEndPoint(IPAddress.Parse("10.1.2.3"), 80), Icon = new Bitmap(3, 2) } });
            Assert.Contains("\"$type\"", json);

            var shape = Assert.IsType<Circle>(Assert.Single(JsonSerializer.DeserializeObject<List<Shape>>(json)));
            Assert.Equal(2, shape.Radius);
            Assert.Equal("n", shape.Note);
            Assert.Equal(new IPEndPoint(IPAddress.Parse("10.1.2.3"), 80), shape.EndPoint);
            Assert.Equal(new Size(3, 2), shape.Icon.Size);
        }

        [Fact]
        public void SerializeLeavesOutWhatItIsTold()
        {
            var circle = new Circle { Name = "c", Note = "n" };
            Assert.DoesNotContain("$type", JsonSerializer.SerializeObject(circle, excludeType: true));
            Assert.DoesNotContain("Note", JsonSerializer.SerializeObject(circle, excludePropertiesWithIgnoreDataMemberAttribute: true));
            Expression<Func<Shape, string>> name = s => s.Name;
            Assert.DoesNotContain("Name", JsonSerializer.SerializeObject(circle, false, false, false, name));
        }

        [Fact]
        public void DeserializeMapsTheOldObjectLibraryNameToAlleRo()
        {
            var filter = new NetworkFilterIpRange { IpFrom = IPAddress.Parse("10.0.0.1"), IpTo = IPAddress.Parse("10.0.0.2") };
            var json = JsonSerializer.SerializeObject(filter).Replace("AlleRo", "MtoObjectLib");

            var read = Assert.IsType<NetworkFilterIpRange>(JsonSerializer.DeserializeObject<NetworkFilter>(json));
            Assert.Equal(filter.IpTo, read.IpTo);
        }

        [Fact]
        public void RoundTripsMissingAddressesAsNull()
        {
            var filter = new NetworkFilterIpRange { IpFrom = IPAddress.Parse("10.0.0.1") };
            var read = Assert.IsType<NetworkFilterIpRange>(JsonSerializer.DeserializeObject<NetworkFilter>(JsonSerializer.SerializeObject(filter)));
            Assert.Null(read.IpTo);
            Assert.Null(JsonSerializer.DeserializeObject<Circle>(JsonSerializer.SerializeObject(new Circle { Name = "c" })).EndPoint);
        }

        [Fact]
        public void DeserializeExactReportsUnknownMembers()
        {
            var errors = new List<string>();
            JsonSerializer.DeserializeObjectExact<Shape>("{\"Name\":\"c\",\"Colour\":1}", (s, e) => { errors.Add(e.ErrorContext.Error.Message); e.ErrorContext.Handled = true; });
            Assert.Single(errors);
        }

        [Fact]
        public void DeserializeRefusesTypesTheProductDoesNotStore()
        {
            var json = "{\"$type\":\"System.UriBuilder, System\",\"Host\":\"example.org\"}";

            Assert.Throws<Newtonsoft.Json.JsonSerializationException>(() => JsonSerializer.DeserializeObject<object>(json));
            Assert.Throws<Newtonsoft.Json.JsonSerializationException>(() => JsonSerializer.DeserializeObjectExact<object>(json, null));
            var ids = new Dictionary<string, HashSet<Guid>> { { "a", new HashSet<Guid> { Guid.Empty } } };
            var read = Assert.IsType<Dictionary<string, HashSet<Guid>>>(JsonSerializer.DeserializeObject<object>(JsonSerializer.SerializeObject(ids)));
            Assert.Equal(Guid.Empty, Assert.Single(read["a"]));
        }

        [Fact]
        public void BinaryDeserializeRefusesTypesTheProductDoesNotStore()
        {
            var ids = new Dictionary<string, List<Guid>> { { "a", new List<Guid> { Guid.Empty } } };
            Assert.Equal(Guid.Empty, Assert.Single(XmlSerializer.DeserializeObject<Dictionary<string, List<Guid>>>(XmlSerializer.SerializeObject(ids))["a"]));

            Assert.Throws<SerializationException>(() => XmlSerializer.DeserializeObject<object>(XmlSerializer.SerializeObject(new Version(1, 2))));
        }

        [Fact]
        public void SavesAndLoadsJsonFiles()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "config.json");
            JsonFileHelper.SaveJsonFile(new Shape { Name = "saved" }, path);
            Assert.Equal("saved", JsonFileHelper.LoadJsonFile<Shape>(path).Name);
            Directory.Delete(Path.GetDirectoryName(path), true);

            Assert.Null(JsonFileHelper.LoadJsonFile<Shape>(path));
        }
    }
}
