using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;

namespace JalrotorRecordingLib.SessionRecorders.CaptureRecords
{
    /// <summary>
    /// Takes the frames the session recorders capture, encodes them as JPEG and stores each one as
    /// record data of its application record, on one background thread for the whole process.
    /// </summary>
    public class CaptureRecordPostProcessor
    {
        private static readonly Lazy<CaptureRecordPostProcessor> Instance = new Lazy<CaptureRecordPostProcessor>(() => new CaptureRecordPostProcessor());

        private readonly BlockingCollection<CaptureRecord> _queue = new BlockingCollection<CaptureRecord>();
        private Thread _thread;

        public static CaptureRecordPostProcessor GetInstance => Instance.Value;

        public void StartProcessing()
        {
            lock (_queue)
            {
                if (_thread != null) return;
                _thread = new Thread(Process) { IsBackground = true, Name = nameof(CaptureRecordPostProcessor) };
                _thread.Start();
            }
        }

        internal void Add(CaptureRecord record) => _queue.Add(record);

        private void Process()
        {
            foreach (var record in _queue.GetConsumingEnumerable())
            {
                try
                {
                    RecordingHelper.AddApplicationRecordData(new SessionId(record.SessionId), record.RecordId, Encode(record.Image, record.Quality));
                }
                catch (Exception)
                {
                    // A frame that cannot be stored is dropped; recording goes on.
                }
                finally
                {
                    record.Image.Dispose();
                }
            }
        }

        private static byte[] Encode(Image image, int quality)
        {
            var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (var parameters = new EncoderParameters(1))
            using (var stream = new MemoryStream())
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                image.Save(stream, codec, parameters);
                return stream.ToArray();
            }
        }

        internal class CaptureRecord
        {
            public string SessionId;
            public Guid RecordId;
            public Bitmap Image;
            public int Quality;
        }
    }
}
