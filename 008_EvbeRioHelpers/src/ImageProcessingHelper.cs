/*
 * Converts images between GDI+ Bitmaps, encoded byte arrays and WPF ImageSources, and grays a
 * Bitmap in place. Encoding passes through ConvertImageToByteStreamWithMimeType, which finds a
 * codec with GetEncoderInfo and saves with one quality parameter. Decoding wraps the bytes in a
 * MemoryStream. All methods are static and share no state.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvbeRio.Helpers
{
    public class ImageProcessingHelper
    {
        public static byte[] ConvertImageToByteStreamAsJpg(Bitmap bitmap, long quality)
        {
          return  ConvertImageToByteStreamWithMimeType(bitmap, "image/jpeg", quality);
        }

        public static byte[] ConvertImageToByteStreamWithMimeType(Bitmap bitmap, string mimeType, long quality)
        {
            
            // The MIME string must match an installed encoder exactly, as in "image/jpeg".
            ImageCodecInfo mimeTypeEncoder = GetEncoderInfo(mimeType);
            System.Drawing.Imaging.Encoder encoder =  System.Drawing.Imaging.Encoder.Quality;
            // The array holds one slot, matching the single quality parameter stored below.
            EncoderParameters encoderParams = new EncoderParameters(1);
            EncoderParameter qualityParameter = new EncoderParameter(encoder, quality);
            encoderParams.Param[0] = qualityParameter;
            // save the image into a memory stream and retrieve the byte stream
            MemoryStream memStream = new MemoryStream();
            bitmap.Save(memStream, mimeTypeEncoder, encoderParams);
            memStream.Position = 0;
            return memStream.ToArray();
        }

        public static Bitmap ConvertByteStreamToBitmap(byte[] bytes)
        {
          return  new System.Drawing.Bitmap(new MemoryStream(bytes));
        }

        public static ImageSource ConvertByteStreamToImageSource(byte[] bytes)
        {
            var image = new BitmapImage();
            var mem = new MemoryStream(bytes);
            // StreamSource must be set between BeginInit and EndInit for the image to be built
            // from the stream.
            image.BeginInit();
            image.StreamSource = mem;
            image.EndInit();
            return image;
        }
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
          int  j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            // Returns the first encoder whose MimeType equals the argument under case-sensitive
            // comparison, or null when none matches.
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        public static void SetImageBlackWhite(Bitmap image)
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle{X = 0, Y = 0, Height = image.Height, Width = image.Width};
            for (int i = rect.X; i < rect.X + rect.Width && i < image.Width; i++)
            {
                for (int j = rect.Y; j < rect.Y + rect.Height && j < image.Height; j++)
                {
                    System.Drawing.Color col = image.GetPixel(i, j);
                    // Integer division truncates before the value becomes a double: R=10, G=20,
                    // B=31 gives 61/3 = 20.
                    double brightness = (col.R + col.G + col.B) / 3;
                    // Alpha is forced to 255, so transparent pixels become opaque gray.
                    image.SetPixel(i, j, System.Drawing.Color.FromArgb(255, (int)brightness, (int)brightness, (int)brightness));
                }
            }
        }
    }
}
