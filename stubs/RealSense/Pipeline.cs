// Stand-in for the Intel RealSense SDK's .NET wrapper: the pipeline that streams framesets from a
// camera replayed from its folder (see Devices.cs). Depth frames are replayed in name order and
// loop; each frame is the recording resampled to the chosen profile's size, paced at its rate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Intel.RealSense
{
    internal class StreamRequest
    {
        public Stream Stream;
        public int Width, Height, Framerate;
        public Format Format;
    }

    public class Config
    {
        internal readonly List<StreamRequest> Streams = new List<StreamRequest>();
        internal string Serial;

        public void EnableStream(Stream stream, int width, int height, Format format, int framerate)
        {
            Streams.Add(new StreamRequest { Stream = stream, Width = width, Height = height, Format = format, Framerate = framerate });
        }

        public void EnableDevice(string serial)
        {
            Serial = serial;
        }
    }

    public class PipelineProfile
    {
    }

    public class Pipeline : IDisposable
    {
        // A camera streams to one pipeline at a time, as a real device does.
        private static readonly HashSet<string> streaming = new HashSet<string>();

        private Device camera;
        private StreamRequest depth, color;
        private int next;
        private DateTime due;

        /// <summary>
        /// Starts the named camera, else the first camera that has the requested streams; throws
        /// when there is none or it is already streaming.
        /// </summary>
        public PipelineProfile Start(Config config)
        {
            camera = Device.Connected().FirstOrDefault(d => (config.Serial == null || d.Serial == config.Serial) && config.Streams.All(d.Offers));
            if (camera == null) { throw new InvalidOperationException("No connected camera offers the requested streams."); }
            lock (streaming)
            {
                if (!streaming.Add(camera.Serial)) { camera = null; throw new InvalidOperationException("The camera is busy."); }
            }
            depth = config.Streams.FirstOrDefault(s => s.Stream == Stream.Depth);
            color = config.Streams.FirstOrDefault(s => s.Stream == Stream.Color);
            due = DateTime.UtcNow;
            return new PipelineProfile();
        }

        public FrameSet WaitForFrames(uint timeoutMs = 5000)
        {
            if (camera == null) { throw new InvalidOperationException("The pipeline is not streaming."); }
            StreamRequest first = depth ?? color;
            TimeSpan wait = due - DateTime.UtcNow;
            if (wait > TimeSpan.Zero) { Thread.Sleep(wait); }
            due = DateTime.UtcNow.AddMilliseconds(1000.0 / first.Framerate);

            DepthFrame depthFrame = null;
            VideoFrame colorFrame = null;
            if (depth != null)
            {
                ushort[] recorded = camera.Depths[next++ % camera.Depths.Count];
                var data = new ushort[depth.Width * depth.Height];
                Resample(camera.DepthWidth, camera.DepthHeight, depth.Width, depth.Height, (to, from) => data[to] = recorded[from]);
                depthFrame = new DepthFrame(depth.Width, depth.Height, data, Optics.FromFov(depth.Width, depth.Height, Device.DepthFov));
            }
            if (color != null)
            {
                // GDI+ needs rows padded to four bytes. libgdiplus (Mono) reads a 24-bit bitmap made
                // over the caller's memory at four bytes a pixel, so there each pixel gets a fourth,
                // unused byte.
                int pixel = Type.GetType("Mono.Runtime") != null ? 4 : 3, stride = (color.Width * pixel + 3) / 4 * 4;
                var data = new byte[stride * color.Height];
                bool bgr = color.Format == Format.Bgr8;
                Resample(camera.ColorWidth, camera.ColorHeight, color.Width, color.Height, (to, from) =>
                {
                    int at = to / color.Width * stride + to % color.Width * pixel;
                    for (int c = 0; c < 3; c++) { data[at + c] = camera.Rgb[from * 3 + (bgr ? 2 - c : c)]; }
                });
                colorFrame = new VideoFrame(color.Width, color.Height, stride, data, Optics.FromFov(color.Width, color.Height, Device.ColorFov));
            }
            return new FrameSet(depthFrame, colorFrame);
        }

        /// <summary>Nearest-neighbour resampling: calls copy(target index, source index) per pixel.</summary>
        private static void Resample(int sourceWidth, int sourceHeight, int width, int height, Action<int, int> copy)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    copy(y * width + x, y * sourceHeight / height * sourceWidth + x * sourceWidth / width);
                }
            }
        }

        public void Stop()
        {
            if (camera == null) { return; }
            lock (streaming) { streaming.Remove(camera.Serial); }
            camera = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
