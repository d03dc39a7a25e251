// Stand-in for HidLibrary (namespace HidLibrary), written for TempPatrol from its callers; not the real library.
// There is no HID device on these machines: each report travels over a local TCP link to the
// device stand-in, whose address ("host:port") comes from the environment variable TEMPPATROL_HID.
// On the link a report is a 2-byte big-endian length followed by the report bytes, both ways.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace HidLibrary
{
    public class HidReport
    {
        public byte ReportId { get; set; }
        public byte[] Data { get; set; } = new byte[0];
    }

    public static class HidDevices
    {
        /// <summary>Yields one device when something answers a TCP connect at TEMPPATROL_HID within
        /// about 200 ms, else none. The ids are not checked. Never throws.</summary>
        public static IEnumerable<HidDevice> Enumerate(int vendorId, int productId)
        {
            var found = new List<HidDevice>();
            try
            {
                string address = Environment.GetEnvironmentVariable("TEMPPATROL_HID");
                if (!string.IsNullOrEmpty(address))
                {
                    var device = new HidDevice(address);
                    using (TcpClient probe = device.Connect(200))
                        if (probe != null)
                            found.Add(device);
                }
            }
            catch { }
            return found;
        }
    }

    public class HidDevice
    {
        readonly string host;
        readonly int port;
        readonly object gate = new object();
        TcpClient link;

        internal HidDevice(string address)
        {
            int colon = address.LastIndexOf(':');
            host = address.Substring(0, colon);
            port = int.Parse(address.Substring(colon + 1));
        }

        public bool IsOpen { get { lock (gate) return link != null; } }

        public void OpenDevice()
        {
            lock (gate)
                if (link == null)
                    link = Connect(1000);
        }

        public void CloseDevice()
        {
            TcpClient old;
            lock (gate) { old = link; link = null; }
            old?.Close(); // ends a pending ReadReport
        }

        public HidReport CreateReport() => new HidReport();

        /// <summary>Calls back once, on another thread, with the next report that arrives;
        /// ends without calling back when the device is closed first.</summary>
        public void ReadReport(Action<HidReport> callback)
        {
            TcpClient current;
            lock (gate) current = link;
            if (current == null)
                return;
            var reader = new Thread(() =>
            {
                try
                {
                    NetworkStream stream = current.GetStream();
                    byte[] head = ReadFully(stream, 2);
                    byte[] data = ReadFully(stream, head[0] << 8 | head[1]);
                    lock (gate)
                        if (link != current)
                            return;
                    callback(new HidReport { Data = data });
                }
                catch { } // closed or broken: no report
            });
            reader.IsBackground = true;
            reader.Start();
        }

        public Task<bool> WriteReportAsync(HidReport report, int timeout)
        {
            TcpClient current;
            lock (gate) current = link;
            return Task.Run(() =>
            {
                try
                {
                    byte[] data = report.Data ?? new byte[0];
                    byte[] frame = new byte[2 + data.Length];
                    frame[0] = (byte)(data.Length >> 8);
                    frame[1] = (byte)data.Length;
                    Array.Copy(data, 0, frame, 2, data.Length);
                    current.SendTimeout = timeout;
                    current.GetStream().Write(frame, 0, frame.Length);
                    return true;
                }
                catch { return false; }
            });
        }

        // A connected client, or null when nothing answers within timeout milliseconds.
        internal TcpClient Connect(int timeout)
        {
            var client = new TcpClient();
            try
            {
                if (client.ConnectAsync(host, port).Wait(timeout) && client.Connected)
                    return client;
            }
            catch { }
            client.Close();
            return null;
        }

        static byte[] ReadFully(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count;)
            {
                int n = stream.Read(buffer, offset, count - offset);
                if (n == 0)
                    throw new System.IO.IOException("HID link closed");
                offset += n;
            }
            return buffer;
        }
    }
}
