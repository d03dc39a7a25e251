using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Modbus.Device;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TempPatrol.Tests
{
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<App> { }

    /// <summary>The device stand-in (stubs/device/device.py), started here and stopped by its process id.</summary>
    public sealed class Stand : IDisposable
    {
        [DllImport("libc")] static extern int kill(int pid, int sig);
        readonly Process p;
        readonly App app;

        /// <summary>With app: the instrument is served on the pty PortF and the program is linked to it there;
        /// Dispose links the program back to PortA.</summary>
        public Stand(string args, App app = null)
        {
            p = Process.Start(new ProcessStartInfo("python3", Path.Combine(App.Root, "stubs/device/device.py") + " " + args
                + (app == null ? "" : " --serial " + App.PortF)) { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.Equal("ready", p.StandardOutput.ReadLine());
            this.app = app;
            try { app?.Link(0, App.PortF); }
            catch { Dispose(); throw; }
        }

        public void Dispose()
        {
            try { app?.Link(0, App.PortA); }
            finally
            {
                kill(p.Id, 15);   // SIGTERM: the stand-in removes its pty links
                if (!p.WaitForExit(3000)) p.Kill();
            }
        }
    }

    /// <summary>One program for all tests: a temp working folder, the stand-in (PZ1000, 8 channels: serial slave 1
    /// and 2 on PortA, slaves 1 and 2 on PortA2, TCP 127.0.0.1 and 127.0.0.2, HID), then Program.Main on its own STA thread.</summary>
    public sealed class App : IDisposable
    {
        public const string PortA = "/tmp/tpt_a", PortF = "/tmp/tpt_f", Hid = "127.0.0.1:5029";
        static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(App).Assembly.CodeBase).LocalPath);
        public static readonly string Root = FindRoot(Bin);
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "tpt_" + Process.GetCurrentProcess().Id);
        public Main Main;
        Stand dev;
        Thread ui;

        static string FindRoot(string d) => File.Exists(Path.Combine(d, "stubs/device/device.py")) ? d : FindRoot(Path.GetDirectoryName(d));

        public App()
        {
            try { Start(); }
            catch { Dispose(); throw; }
        }

        void Start()
        {
            Directory.CreateDirectory(Dir);
            File.Copy(Path.Combine(Bin, "chart_para.ini"), Path.Combine(Dir, "chart_para.ini"), true);
            File.WriteAllText(Path.Combine(Dir, "sysconfig.ini"), "Zh\n0\n1\n0\n" + PortA + "\n127.0.0.1\n0\n./DataFiles\n\n");
            Environment.CurrentDirectory = Dir;
            Environment.SetEnvironmentVariable("TEMPPATROL_HID", Hid);
            dev = new Stand("--model PZ1000 --chn 8 --serial " + PortA + ":1,2 --serial " + PortA + "2:1,2 --tcp 127.0.0.1:502 --tcp 127.0.0.2:502 --hid " + Hid);
            MethodInfo main = typeof(Main).Assembly.GetType("TempPatrol.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            ui = new Thread(() => main.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(Wait(() => GlobalVar.Chart_handler != 0, 30));
            Main = (Main)Control.FromHandle((IntPtr)GlobalVar.main_ptr);
        }

        public void Dispose()
        {
            try { Ui(Main.Close); } catch { }
            GlobalVar.sys_run_flag = false;
            ui?.Join(10000);
            DataComm.DataComm_Thread?.Join(10000);
            dev?.Dispose();
            Environment.CurrentDirectory = Path.GetTempPath();
            try { Directory.Delete(Dir, true); } catch { }
        }

        public static bool Wait(Func<bool> ok, double seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !ok(); Thread.Sleep(100))
                if (DateTime.Now > end) return false;
            return true;
        }

        public static object F(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        public static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        public void Ui(Action a) => Main.Invoke(a);
        public T Ui<T>(Func<T> f) => (T)Main.Invoke(f);
        public Control Chart => (Control)F(Main, "wid_chart");
        public void Click(string item) => Ui(() => ((ToolStripItem)F(Main, item)).PerformClick());

        public void Later(Action a) => Main.BeginInvoke(a);

        /// <summary>The newest open window, once it is of the kind named (a modal dialog or message box).</summary>
        public Form Top(string kind, double seconds = 10)
        {
            Form f = null;
            Assert.True(Wait(() => (f = Ui(() => Application.OpenForms.Cast<Form>().Last())).GetType().Name == kind, seconds), kind);
            return f;
        }

        /// <summary>Answers the modal window of that kind like a user would; returns its message (or title).</summary>
        public string Answer(string kind, DialogResult r, double seconds = 10)
        {
            Form f = Top(kind, seconds);
            string text = kind == "MessageBoxForm" ? (string)F(f, "msgbox_text") : f.Text;
            Ui(() => f.DialogResult = r);
            return text;
        }

        /// <summary>Clicks a main-window item that opens a modal window, and returns that window once it is up.</summary>
        public T Modal<T>(string item) where T : Form
        {
            Later(() => ((ToolStripItem)F(Main, item)).PerformClick());
            return (T)Top(typeof(T).Name);
        }

        /// <summary>Opens a file the way File/Open (.csv) and File/Import (.bin, USB file) do.</summary>
        public void Open(string file) => Ui(() =>
        {
            if (file.EndsWith(".csv")) { if (!FileCtrl.File_CSV_Open(file)) return; }
            else
            {
                FileCtrl.csv_file_done = false;
                (file.EndsWith(".bin") ? FileCtrl.WT220_bin_import(file) : FileCtrl.USBfile_import(file)).Wait();
            }
            Call(Main, "file_open_finish");
        });

        /// <summary>A field of the live chart's history (his_chart_para) or real-time (rt_curve_para) state.</summary>
        public object Curve(string para, string field) => F(F(Chart, para), field);

        /// <summary>Switches the link the way the Comm menu does (0 serial port name + Enter, 1 IP + Enter, 2 USB),
        /// waits for the identify, then for a fresh reading.</summary>
        public void Link(int type, string address = null)
        {
            if (DataComm.Comm_Type != type || (type == 0 && DataComm.com_name != address)
                || (type == 1 && DataComm.dev_ip != address) || !Fresh(3))
            {
                Ui(() =>
                {
                    if (type == 2) { ((ToolStripItem)F(Main, "uSBToolStripMenuItem")).PerformClick(); return; }
                    var box = (ToolStripItem)F(Main, type == 0 ? "toolStripTextBox_Com" : "toolStripTextBox_IP");
                    box.Text = address;
                    Call(Main, type == 0 ? "toolStripTextBox_Com_KeyUp" : "toolStripTextBox_IP_KeyUp", box, new KeyEventArgs(Keys.Enter));
                });
                Assert.True(Wait(() => DataComm.type_change_flag < 0, 5));
                Thread.Sleep(100);
            }
            Assert.True(Fresh(10), "no reading");
        }

        /// <summary>True once the program has read the channels anew (after an event it was handling, too).</summary>
        public static bool Fresh(double seconds)
        {
            DevInfo.dev_data[0] = 0;
            return Wait(() => DataComm.dev_conn_status && DevInfo.dev_data[0] != 0, seconds);
        }

        /// <summary>Runs with the serial link paused (Comm_mux held); afterwards the program identifies the device anew.</summary>
        public void Quiet(Action a)
        {
            Link(0, PortA);
            DataComm.Comm_mux.WaitOne();
            try { a(); }
            finally
            {
                DataComm.dev_conn_status = false;
                DataComm.Comm_mux.ReleaseMutex();
            }
        }

        /// <summary>Holding registers (or with coils, coil states) of the instrument on the current link.</summary>
        public static ushort[] Read(int type, bool coils, ushort addr, ushort n)
        {
            if (type == 2) return Hid_read(coils, addr, n);
            ModbusMaster m;
            TcpClient c = null;
            if (type == 0) { DataComm.Comm_mux.WaitOne(); m = ModbusSerialMaster.CreateRtu(DataComm.serialPort_dev); }
            else m = ModbusIpMaster.CreateIp(c = new TcpClient("127.0.0.1", 502));
            try { return coils ? m.ReadCoils(1, addr, n).Select(b => (ushort)(b ? 1 : 0)).ToArray() : m.ReadHoldingRegisters(1, addr, n); }
            finally { if (c != null) c.Close(); else DataComm.Comm_mux.ReleaseMutex(); }
        }

        static ushort[] Hid_read(bool coils, ushort addr, ushort n)
        {
            byte[] f = { 1, (byte)(coils ? 1 : 3), (byte)(addr >> 8), (byte)addr, 0, (byte)n, 0, 0 };
            int crc = GlobalVar.crc16(f, 6);
            f[6] = (byte)crc; f[7] = (byte)(crc >> 8);
            using (var c = new TcpClient("127.0.0.1", int.Parse(Hid.Split(':')[1])) { ReceiveTimeout = 3000 })
            {
                var s = c.GetStream();
                s.Write(new byte[] { 0, 8 }.Concat(f).ToArray(), 0, 10);   // a report: 2-byte length, then the RTU frame
                var a = new byte[300];
                for (int got = 0, r = 1; got < 5 || got < 2 + (a[0] << 8 | a[1]); got += r)
                    Assert.True((r = s.Read(a, got, a.Length - got)) > 0);
                return Enumerable.Range(0, n).Select(i => (ushort)(coils ? a[5 + i / 8] >> (i % 8) & 1 : a[5 + 2 * i] << 8 | a[6 + 2 * i])).ToArray();
            }
        }
    }
}
