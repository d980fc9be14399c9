// Stand-in for the Intel RealSense SDK's .NET wrapper (assembly Intel.RealSense): the context,
// cameras, sensors and stream profiles. No camera can be had here, so each camera is replayed
// from a folder of recordings: REALSENSE_SCENES names a folder, and each of its subfolders, in name
// order, is one connected camera whose serial number is the folder's name. It holds depth*.pgm
// (binary 16-bit PGM, millimetres, 0 = no reading) and color.ppm (binary 8-bit PPM).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Intel.RealSense
{
    public enum Stream { Depth, Color }

    public enum Format { Z16, Y8, Bgr8, Rgb8 }

    public enum CameraInfo { Name, SerialNumber, FirmwareVersion, UsbTypeDescriptor }

    public class Context : IDisposable
    {
        public IEnumerable<Device> QueryDevices(bool includePlatformCameras = false)
        {
            return Device.Connected();
        }

        public void Dispose()
        {
        }
    }

    public class Device
    {
        public const double DepthFov = 87, ColorFov = 69;

        internal readonly string Serial;
        internal readonly List<ushort[]> Depths = new List<ushort[]>();
        internal readonly int DepthWidth, DepthHeight, ColorWidth, ColorHeight;
        internal readonly byte[] Rgb;
        private readonly Sensor[] sensors;

        private Device(string folder)
        {
            Serial = Path.GetFileName(folder);
            foreach (string file in Directory.GetFiles(folder, "depth*.pgm").OrderBy(f => f, StringComparer.Ordinal))
            {
                byte[] data = ReadNetpbm(file, out DepthWidth, out DepthHeight);
                var depth = new ushort[DepthWidth * DepthHeight];
                for (int i = 0; i < depth.Length; i++) { depth[i] = (ushort)(data[2 * i] << 8 | data[2 * i + 1]); }
                Depths.Add(depth);
            }
            Rgb = ReadNetpbm(Path.Combine(folder, "color.ppm"), out ColorWidth, out ColorHeight);
            sensors = new[] { new Sensor(Stream.Depth, DepthWidth, DepthHeight, Format.Z16, Format.Y8), new Sensor(Stream.Color, ColorWidth, ColorHeight, Format.Bgr8, Format.Rgb8) };
        }

        /// <summary>The cameras of the folder that REALSENSE_SCENES names; none when it is unset.</summary>
        internal static List<Device> Connected()
        {
            string root = Environment.GetEnvironmentVariable("REALSENSE_SCENES");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) { return new List<Device>(); }
            return Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal).Select(d => new Device(d)).ToList();
        }

        public Device Info { get { return this; } }

        public string GetInfo(CameraInfo info)
        {
            switch (info)
            {
                case CameraInfo.Name: return "Replayed Depth Camera";
                case CameraInfo.SerialNumber: return Serial;
                case CameraInfo.FirmwareVersion: return "0.0.0.0";
                default: return "3.2";
            }
        }

        public Sensor[] QuerySensors()
        {
            return sensors;
        }

        internal bool Offers(StreamRequest request)
        {
            return sensors.SelectMany(s => s.StreamProfiles).Select(p => p.As<VideoStreamProfile>()).Any(p => p.Stream == request.Stream && p.Format == request.Format
                && p.Width == request.Width && p.Height == request.Height && p.Framerate == request.Framerate);
        }

        /// <summary>Reads a binary PGM (P5) or PPM (P6) file and returns its raw samples.</summary>
        private static byte[] ReadNetpbm(string path, out int width, out int height)
        {
            byte[] file = File.ReadAllBytes(path);
            int pos = 0;
            var fields = new int[3];
            string magic = NextToken(file, ref pos);
            for (int i = 0; i < 3; i++) { fields[i] = int.Parse(NextToken(file, ref pos)); }
            width = fields[0];
            height = fields[1];
            int samples = width * height * (magic == "P6" ? 3 : 1) * (fields[2] > 255 ? 2 : 1);
            var data = new byte[samples];
            Array.Copy(file, pos + 1, data, 0, samples);
            return data;
        }

        private static string NextToken(byte[] file, ref int pos)
        {
            while (char.IsWhiteSpace((char)file[pos])) { pos++; }
            int start = pos;
            while (!char.IsWhiteSpace((char)file[pos])) { pos++; }
            return Encoding.ASCII.GetString(file, start, pos - start);
        }
    }

    /// <summary>
    /// Lists its stream at the recorded size and at half of it, at 15 and 30 fps, in the main format
    /// and in one other; the recorded size at 30 fps in the main format is the default.
    /// </summary>
    public class Sensor
    {
        public Sensor(Stream stream, int width, int height, Format main, Format other)
        {
            StreamProfiles = (from size in new[] { 1, 2 }
                              from fps in new[] { 15, 30 }
                              from format in new[] { main, other }
                              select (StreamProfile)new VideoStreamProfile(stream, format, width / size, height / size, fps, size == 1 && fps == 30 && format == main)).ToList();
        }

        public List<StreamProfile> StreamProfiles { get; }
    }

    public class StreamProfile
    {
        internal StreamProfile(Stream stream, Format format, int framerate, bool isDefault)
        {
            Stream = stream;
            Format = format;
            Framerate = framerate;
            IsDefault = isDefault;
        }

        public Stream Stream { get; }
        public Format Format { get; }
        public int Framerate { get; }
        public bool IsDefault { get; }

        public T As<T>() where T : StreamProfile
        {
            return (T)this;
        }
    }

    public class VideoStreamProfile : StreamProfile
    {
        internal VideoStreamProfile(Stream stream, Format format, int width, int height, int framerate, bool isDefault)
          : base(stream, format, framerate, isDefault)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }
}
