using System.Drawing;
using EvbeRio.Helpers;
using Xunit;

namespace Security.Tests.EvbeRioHelpers
{
    public class ImageProcessingHelperTests
    {
        private static Bitmap Noise()
        {
            var bitmap = new Bitmap(64, 64);
            for (var x = 0; x < 64; x++)
                for (var y = 0; y < 64; y++)
                    bitmap.SetPixel(x, y, Color.FromArgb(x * 4, y * 4, (x * y) % 256));
            return bitmap;
        }

        [Fact]
        public void EncodesJpegAtTheQualityAndReadsItBack()
        {
            var high = ImageProcessingHelper.ConvertImageToByteStreamAsJpg(Noise(), 95);
            var low = ImageProcessingHelper.ConvertImageToByteStreamAsJpg(Noise(), 10);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { high[0], high[1] });
            Assert.True(low.Length < high.Length);

            var bitmap = ImageProcessingHelper.ConvertByteStreamToBitmap(low);
            Assert.Equal(new Size(64, 64), bitmap.Size);
        }

        [Fact]
        public void UnknownMimeTypeHasNoEncoder()
        {
            Assert.Null(ImageProcessingHelper.GetEncoderInfo("image/JPEG"));
        }

        [Fact]
        public void BlackWhiteSetsEachPixelToItsTruncatedAverage()
        {
            var bitmap = new Bitmap(2, 1);
            bitmap.SetPixel(0, 0, Color.FromArgb(10, 20, 31));
            bitmap.SetPixel(1, 0, Color.FromArgb(100, 255, 0, 0));
            ImageProcessingHelper.SetImageBlackWhite(bitmap);
            Assert.Equal(Color.FromArgb(255, 20, 20, 20).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(255, 85, 85, 85).ToArgb(), bitmap.GetPixel(1, 0).ToArgb());
        }
    }
}
