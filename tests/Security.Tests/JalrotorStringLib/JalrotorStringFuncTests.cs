using System.Net.Sockets;
using JalrotorStringLib;
using Xunit;

namespace Security.Tests.StringLib
{
    public class JalrotorStringFuncTests
    {
        [Fact]
        public void BytesSeparateReversesBytesConcat()
        {
            var separator = new byte[] { 0x01, 0x05, 0x00, 0x05 };
            var text = "Pässwort €".GetBytes();

            var parts = JalrotorStringFunc.BytesSeparate(
                JalrotorStringFunc.BytesConcat(new byte[] { 0x00 }, separator, new byte[0], separator, text), separator);

            Assert.Equal(3, parts.Length);
            Assert.Equal(new byte[] { 0x00 }, parts[0]);
            Assert.Empty(parts[1]);
            Assert.Equal("Pässwort €", parts[2].GetText());
        }

        [Theory]
        [InlineData("first.last@example.com", true)]
        [InlineData("mailto:name@sub.example.de", true)]
        [InlineData("name@example", false)]
        [InlineData("name.example.com", false)]
        [InlineData("na me@example.com", false)]
        public void IsValidEmail(string value, bool valid)
        {
            Assert.Equal(valid, value.IsValidEmail());
        }

        [Theory]
        [InlineData("10.0.0.1", true)]
        [InlineData("fe80::1", true)]
        [InlineData("10.0.1", false)]
        [InlineData("256.0.0.1", false)]
        [InlineData("host.example.com", false)]
        public void IsValidIpAddress(string value, bool valid)
        {
            Assert.Equal(valid, value.IsValidIpAddress());
        }

        [Fact]
        public void IsValidIpAddressKeepsToTheGivenFamilies()
        {
            Assert.True("10.0.0.1".IsValidIpAddress(AddressFamily.InterNetwork));
            Assert.False("fe80::1".IsValidIpAddress(AddressFamily.InterNetwork));
        }

        [Theory]
        [InlineData("https://www.example.com/path?q=1", true)]
        [InlineData("www.example.com", true)]
        [InlineData("not an url", false)]
        [InlineData("http://", false)]
        public void IsValidUrl(string value, bool valid)
        {
            Assert.Equal(valid, value.IsValidUrl());
        }
    }
}
