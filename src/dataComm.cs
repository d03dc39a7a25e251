/*
 * Runs one background thread that polls a single device over a serial port, a TCP connection or
 * USB HID, chosen by Comm_Type (0, 1 or 2). Other code requests work by setting bits in
 * DataComm_Event and putting an argument in DataComm_Event_param. The loop handles at most one bit
 * per pass, between data reads, and writes 1 or -1 to DataComm_Event_result. The reset methods
 * switch transport by setting type_change_flag, which the loop picks up before closing the old
 * link. The connect helpers limit TCP connects to one second through a shared ManualResetEvent,
 * and hid_send_data does one request-reply exchange with the HID device.
 */
using System;
using System.IO.Ports;
using HidLibrary;
using System.Net.Sockets;
using System.Net;
using System.Windows.Forms;
using System.Linq;
using System.Threading;

namespace TempPatrol
{
    class DataComm
    {
        /// <summary>
        /// Started once by DataComm_init, it runs DataComm_serial_Func until GlobalVar.sys_run_flag
        /// turns false.
        /// </summary>
        public static Thread DataComm_Thread = null;
        /// <summary>
        /// Allocated with 320 entries in DataComm_init; this class never reads or writes its
        /// contents.
        /// </summary>
        public static ushort[] DataComm_Event_data = null;
        /// <summary>
        /// The network branch closes and recreates it on every reconnect attempt.
        /// </summary>
        public static TcpClient TCPClient;
        public static Socket socket;
        /// <summary>
        /// Shared by both connect helpers and replaced on each call, so a callback signals the
        /// event created by the latest connect.
        /// </summary>
        public static ManualResetEvent timeoutObject;
        /// <summary>
        /// The event codes are distinct bits, so several requests can wait in DataComm_Event at
        /// once, and each is cleared by subtracting its value once handled. For example, 0x0A holds
        /// EVENT_SYNC_TIME and EVENT_ALARM_RD.
        /// </summary>
        public static readonly int EVENT_RESET_COMM = 1;
        public static readonly int EVENT_SYNC_TIME = 2;
        public static readonly int EVENT_RESET_NET = 4;
        public static readonly int EVENT_ALARM_RD = 8;
        public static readonly int EVENT_ALARM_WR = 0x10;
        public static readonly int EVENT_COIL_WR = 0x20;
        public static readonly int EVENT_CHN_RD = 0x40;
        public static readonly int EVENT_CHN_WR = 0x80;

        /// <summary>
        /// The loop applies this to serialPort_dev each time it opens the port, so a change takes
        /// effect at the next reopen.
        /// </summary>
        public static string com_name = "COM1";
        /// <summary>
        /// True while the active transport passed its last check or read; the loop uses it to
        /// choose between a device check and a data read.
        /// </summary>
        public static bool dev_conn_status = false;
        public static SerialPort serialPort_dev = new SerialPort();
        /// <summary>
        /// 0 is serial, 1 is TCP and 2 is USB HID; only the loop thread assigns it, copying it from
        /// type_change_flag.
        /// </summary>
        public static int Comm_Type = 0;
        /// <summary>
        /// The serial branch holds it for the whole poll-and-event step of each pass.
        /// </summary>
        public static Mutex Comm_mux = new Mutex();

        public static bool mult_dev_mode = false;

        /// <summary>
        /// Bit set of pending requests; any value above zero makes the active branch handle one bit
        /// on this pass.
        /// </summary>
        public static int DataComm_Event = 0;
        /// <summary>
        /// The argument given to the alarm and channel read and write handlers.
        /// </summary>
        public static int DataComm_Event_param = 0;
        /// <summary>
        /// The alarm, coil and channel handlers set it to 1 on success and -1 on failure; time sync
        /// and resets leave it unchanged.
        /// </summary>
        public static int DataComm_Event_result = 0;
        /// <summary>
        /// Parsed on every connect attempt; a value that is not an IP literal makes the parse
        /// throw, and the network branch's catch swallows that.
        /// </summary>
        public static string dev_ip = "203.0.113.132";

        /// <summary>
        /// Call once before use: it creates the unconnected socket, initialises the serial helper,
        /// sizes the event buffer, and sets the port name and 9600 baud. It then starts the loop
        /// thread and the UDP part.
        /// </summary>
        public static void DataComm_init()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            serial_api.serial_api_init();

            DataComm_Event_data = new ushort[320];

            // An invalid port name makes the setter throw; the error is ignored here, and the name
            // is set again before each open.
            try
            {
                serialPort_dev.PortName = com_name;
                serialPort_dev.BaudRate = 9600;
            }
            catch { }

            // The loop may already be running when DataUdp_init is called.
            DataComm_Thread = new Thread(DataComm_serial_Func);
            DataComm_Thread.Start();
            DataUdp.DataUdp_init();
        }

        /// <summary>
        /// While this is above zero, the HID branch reports the device as disconnected and counts
        /// down by one per loop pass.
        /// </summary>
        private static int hid_lock_cnt = 0;
        /// <summary>
        /// Enumerated when the class is first used and again on every HID pass of the loop; it is
        /// null when no device with these IDs is attached.
        /// </summary>
        public static HidDevice new_hid_devices = HidDevices.Enumerate(VID, PID).FirstOrDefault();
        /// <summary>
        /// -1 means no change is pending; 0, 1 or 2 asks for a switch to that Comm_Type on the
        /// loop's next pass.
        /// </summary>
        public static int type_change_flag = -1;

        private const int VID = 0x1FC9;
        private const int PID = 0xA5;

        /// <summary>
        /// Sends one report of length bytes, then waits up to about 500 ms for the read callback to
        /// copy a reply into recv_data. Returns the reply length, or -1 when there is no device, it
        /// does not open, no reply arrives in time, or an exception is thrown. recv_data must be at
        /// least as long as the reply report.
        /// </summary>
        public static int hid_send_data(byte[] send_data, int length, byte[] recv_data)
        {
            int len = -1;
            try
            {
                if (new_hid_devices != null)
                {
                    new_hid_devices.OpenDevice();
                    if (new_hid_devices.IsOpen)
                    {
                        // The callback copies the reply and sets len, which the wait loop below
                        // polls; len stays -1 until the callback fires.
                        new_hid_devices.ReadReport(report =>
                        {
                            if (new_hid_devices.IsOpen)
                            {
                                byte[] tmp = report.Data;
                                for (int i = 0; i < tmp.Length; i++)
                                {
                                    recv_data[i] = tmp[i];
                                }
                                len = tmp.Length;
                            }
                        });

                        HidReport report_send = new_hid_devices.CreateReport();
                        report_send.Data = new byte[length];

                        report_send.Data[0] = report_send.ReportId;

                        for (int i = 0; i < length; i++)
                            report_send.Data[i] = send_data[i];
                        // The write is not awaited; only the arrival of a reply is watched below.
                        new_hid_devices.WriteReportAsync(report_send, 500);

                        //等待返回数据
                        for (int i = 0; i < 5; i++)
                        {
                            Thread.Sleep(100);
                            if (len >= 0)
                                break;
                        }

                        // The device is closed after every exchange that opened it, whether or not
                        // a reply came.
                        new_hid_devices.CloseDevice();
                    }
                }
            }
            catch { }
            return len;
        }

        /// <summary>
        /// The three reset methods only record the requested transport and save it through
        /// GlobalVar.sys_config_file_wr; the loop thread does the actual switch.
        /// </summary>
        public static void DataComm_serial_reset()
        {
            type_change_flag = 0;
            GlobalVar.sys_config_file_wr(type_change_flag);
        }

        public static void DataComm_net_reset()
        {
            type_change_flag = 1;
            GlobalVar.sys_config_file_wr(type_change_flag);
        }

        public static void DataComm_hid_reset()
        {
            type_change_flag = 2;
            GlobalVar.sys_config_file_wr(type_change_flag);
        }

        /// <summary>
        /// Completes a connect started by socket_connect_handler and swallows a failed connect. The
        /// finally block signals the waiting thread either way, so a signal means the attempt
        /// ended, not that it succeeded.
        /// </summary>
        static void CallBackMethd(IAsyncResult asyncresult)
        {
            try
            {
                Socket sok = asyncresult.AsyncState as Socket;
                if (sok != null)
                {
                    sok.EndConnect(asyncresult);
                }
            }
            catch { }
            finally
            {
                timeoutObject.Set();
            }
        }

        /// <summary>
        /// Does the same as CallBackMethd for the TcpClient connect; the caller checks success
        /// afterwards through TCPClient.Connected.
        /// </summary>
        static void CallBackMethd2(IAsyncResult asyncresult)
        {
            try
            {
                TcpClient sok = asyncresult.AsyncState as TcpClient;
                if (sok != null)
                {
                    sok.EndConnect(asyncresult);
                }
            }
            catch { }
            finally
            {
                timeoutObject.Set();
            }
        }

        /// <summary>
        /// Starts connecting the shared socket to port 502 of dev_ip, waits one second, and closes
        /// the socket on timeout. The ReceiveTimeout set two lines later replaces the 3000 ms
        /// option set first, leaving 1500 ms.
        /// </summary>
        public static void socket_connect_handler()
        {
            timeoutObject = new ManualResetEvent(false);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout,3000);
            socket.SendTimeout = 1500;
            socket.ReceiveTimeout = 1500;
            socket.BeginConnect(IPAddress.Parse(dev_ip), 502, new AsyncCallback(CallBackMethd), socket);

            if (!timeoutObject.WaitOne(1000, false))
            {
                socket.Close();
            }
        }


        /// <summary>
        /// Closes the client and returns false when no callback arrives within 1000 ms. True only
        /// means the attempt finished in time, so the caller still checks Connected.
        /// </summary>
        public static bool tcpClient_connect_handler()
        {
            timeoutObject = new ManualResetEvent(false);
            TCPClient.SendTimeout = 1500;
            TCPClient.ReceiveTimeout = 1500;
            TCPClient.BeginConnect(IPAddress.Parse(dev_ip), 502, new AsyncCallback(CallBackMethd2), TCPClient);

            if (!timeoutObject.WaitOne(1000, false))
            {
                TCPClient.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Main loop of the communication thread. Each pass applies a pending transport switch,
        /// polls the active transport, handles at most one event bit and sleeps 300 ms; after the
        /// loop ends, it closes the serial port.
        /// </summary>
        public static void DataComm_serial_Func()
        {
            while(GlobalVar.sys_run_flag)
            {
                // Closing both links and clearing dev_conn_status makes the newly chosen branch
                // start with a fresh connect and device check.
                if(type_change_flag >= 0)
                {
                    Comm_Type = type_change_flag;
                    type_change_flag = -1;
                    try
                    {
                        dev_conn_status = false;
                        if (serialPort_dev.IsOpen)
                            serialPort_dev.Close();
                        if (TCPClient != null)
                            TCPClient.Close();
                    }
                    catch { }
                }

                //串口通讯
                if(Comm_Type == 0)
                {
                    // While the port is closed, each pass tries to open it and waits 500 ms,
                    // skipping polling and events until the open succeeds.
                    if (!serialPort_dev.IsOpen)
                    {
                        try
                        {
                            serialPort_dev.PortName = com_name;
                            serialPort_dev.Open();
                        }
                        catch { dev_conn_status = false; }
                        Thread.Sleep(500);
                        continue;
                    }

                    // Runs a device check until one passes, then a data read on each pass; a
                    // failed read sends the next pass back to checking.
                    Comm_mux.WaitOne();
                    if (!dev_conn_status)
                    {
                        dev_conn_status = serial_api.serial_check_device(serialPort_dev);
                    }
                    else
                    {
                        dev_conn_status = serial_api.serial_read_data(serialPort_dev);
                    }

                    // Bits are tested in a fixed order and only the first match is handled on each
                    // pass. For example, 0x0A handles EVENT_SYNC_TIME now and leaves 8
                    // (EVENT_ALARM_RD) for the next pass.
                    if (DataComm_Event > 0)
                    {
                        try
                        {
                            if ((DataComm_Event & EVENT_RESET_COMM) > 0)
                            {
                                DataComm_Event -= EVENT_RESET_COMM;
                                // Closing the port makes the next pass reopen it through the open
                                // branch above.
                                serialPort_dev.Close();
                            }
                            else if ((DataComm_Event & EVENT_SYNC_TIME) > 0)
                            {
                                DataComm_Event -= EVENT_SYNC_TIME;
                                serial_api.serial_sync_time(serialPort_dev);
                            }
                            else if ((DataComm_Event & EVENT_ALARM_RD) > 0)
                            {
                                DataComm_Event -= EVENT_ALARM_RD;
                                if (comm_serial.serial_api_read_alarm(serialPort_dev, DataComm_Event_param))
                                    DataComm_Event_result = 1;
                                else
                                    DataComm_Event_result = -1;
                            }
                            else if ((DataComm_Event & EVENT_ALARM_WR) > 0)
                            {
                                DataComm_Event -= EVENT_ALARM_WR;
                                if (comm_serial.serial_api_write_alarm(serialPort_dev, DataComm_Event_param))
                                    DataComm_Event_result = 1;
                                else
                                    DataComm_Event_result = -1;
                            }
                            else if ((DataComm_Event & EVENT_COIL_WR) > 0)
                            {
                                DataComm_Event -= EVENT_COIL_WR;
                                if (comm_serial.serial_api_write_one_coil(serialPort_dev))
                                    DataComm_Event_result = 1;
                                else
                                    DataComm_Event_result = -1;
                            }
                            else if ((DataComm_Event & EVENT_CHN_RD) > 0)
                            {
                                DataComm_Event -= EVENT_CHN_RD;
                                if (comm_serial.serial_api_read_chn_setup(serialPort_dev, DataComm_Event_param))
                                    DataComm_Event_result = 1;
                                else
                                    DataComm_Event_result = -1;
                            }
                            else if ((DataComm_Event & EVENT_CHN_WR) > 0)
                            {
                                DataComm_Event -= EVENT_CHN_WR;
                                if (comm_serial.serial_api_write_chn_setup(serialPort_dev, DataComm_Event_param))
                                    DataComm_Event_result = 1;
                                else
                                    DataComm_Event_result = -1;
                            }
                            else
                            {
                                // Reached when only bits this branch does not test remain, such as
                                // EVENT_RESET_NET; all of them are discarded at once.
                                DataComm_Event = 0;
                            }
                        }
                        catch{
                            // An exception in a handler drops every pending request, not just the
                            // current one.
                            DataComm_Event = 0;
                        }
                    }
                    Comm_mux.ReleaseMutex();
                }
                //网络通讯
                else if(Comm_Type == 1)
                {
                    // Each pass in the disconnected state rebuilds the TcpClient and tries again;
                    // a connect that times out adds a 2000 ms wait on top of the normal 300 ms.
                    if (!dev_conn_status)
                    {
                        try
                        {
                            if (TCPClient != null)
                                TCPClient.Close();
                            TCPClient = new TcpClient();
                            if (tcpClient_connect_handler())
                            {
                                if (TCPClient.Client != null && TCPClient.Connected)
                                {
                                    // The link counts as up only after the device check over the
                                    // new connection passes.
                                    dev_conn_status = comm_net.serial_check_device_net(TCPClient);
                                }
                            }
                            else
                            {
                                Thread.Sleep(2000);
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        // A dropped socket sets dev_conn_status to false, so the next pass
                        // reconnects.
                        if (TCPClient.Client != null && TCPClient.Connected)
                        {
                            dev_conn_status = comm_net.serial_read_data_from_net(TCPClient);
                        }
                        else
                        {
                            dev_conn_status = false;
                        }

                        // Events are handled only while the link is up, in the same first-match
                        // order as the serial branch; EVENT_RESET_NET forces a reconnect on the
                        // next pass.
                        if (DataComm_Event > 0)
                        {
                            try
                            {
                                if ((DataComm_Event & EVENT_RESET_NET) > 0)
                                {
                                    DataComm_Event -= EVENT_RESET_NET;
                                    dev_conn_status = false;
                                }
                                else if ((DataComm_Event & EVENT_SYNC_TIME) > 0)
                                {
                                    DataComm_Event -= EVENT_SYNC_TIME;
                                    comm_net.sync_time_from_net(TCPClient);
                                }
                                else if ((DataComm_Event & EVENT_ALARM_RD) > 0)
                                {
                                    DataComm_Event -= EVENT_ALARM_RD;
                                    if (comm_net.net_read_alarm_setup(TCPClient, DataComm_Event_param))
                                        DataComm_Event_result = 1;
                                    else
                                        DataComm_Event_result = -1;
                                }
                                else if ((DataComm_Event & EVENT_ALARM_WR) > 0)
                                {
                                    DataComm_Event -= EVENT_ALARM_WR;
                                    if (comm_net.net_write_alarm_setup(TCPClient, DataComm_Event_param))
                                        DataComm_Event_result = 1;
                                    else
                                        DataComm_Event_result = -1;
                                }
                                else if ((DataComm_Event & EVENT_COIL_WR) > 0)
                                {
                                    DataComm_Event -= EVENT_COIL_WR;
                                    if (comm_net.net_write_one_coil(TCPClient))
                                        DataComm_Event_result = 1;
                                    else
                                        DataComm_Event_result = -1;
                                }
                                else if ((DataComm_Event & EVENT_CHN_RD) > 0)
                                {
                                    DataComm_Event -= EVENT_CHN_RD;
                                    if (comm_net.net_read_chn_setup(TCPClient, DataComm_Event_param))
                                        DataComm_Event_result = 1;
                                    else
                                        DataComm_Event_result = -1;
                                }
                                else if ((DataComm_Event & EVENT_CHN_WR) > 0)
                                {
                                    DataComm_Event -= EVENT_CHN_WR;
                                    if (comm_net.net_write_chn_setup(TCPClient, DataComm_Event_param))
                                        DataComm_Event_result = 1;
                                    else
                                        DataComm_Event_result = -1;
                                }
                                else
                                {
                                    // Bits this branch does not test, such as EVENT_RESET_COMM,
                                    // are cleared together with anything else still pending.
                                    DataComm_Event = 0;
                                }
                            }
                            catch
                            {
                                DataComm_Event = 0;
                            }
                        }
                    }
                }
                //USB-HID通讯
                else if(Comm_Type == 2)
                {
                    // The device list is enumerated again on every pass, so an unplugged device
                    // sets dev_conn_status to false on the next pass.
                    new_hid_devices = HidDevices.Enumerate(VID, PID).FirstOrDefault();
                    if (new_hid_devices == null)
                        dev_conn_status = false;
                    else
                    {
                        if (hid_lock_cnt > 0)
                        {
                            dev_conn_status = false;
                            hid_lock_cnt--;
                        }
                        else
                        {
                            if (!dev_conn_status)
                            {
                                // A check is followed by a 200 ms pause; data reads start on later
                                // passes once the check has passed.
                                dev_conn_status = comm_hid.serial_check_device_from_hid();
                                System.Threading.Thread.Sleep(200);
                            }
                            else
                            {
                                dev_conn_status = comm_hid.serial_read_data_from_hid();

                                // HID events are handled only after a read in the connected state.
                                // Here EVENT_COIL_WR is tested before the alarm bits, and a failed
                                // time sync marks the device as disconnected.
                                if (DataComm_Event > 0)
                                {
                                    try
                                    {
                                        if ((DataComm_Event & EVENT_RESET_NET) > 0)
                                        {
                                            DataComm_Event -= EVENT_RESET_NET;
                                            dev_conn_status = false;
                                        }
                                        else if ((DataComm_Event & EVENT_SYNC_TIME) > 0)
                                        {
                                            DataComm_Event -= EVENT_SYNC_TIME;
                                            if (!comm_hid.hid_sync_time())
                                            {
                                                dev_conn_status = false;
                                            }
                                        }
                                        else if ((DataComm_Event & EVENT_COIL_WR) > 0)
                                        {
                                            DataComm_Event -= EVENT_COIL_WR;
                                            if (comm_hid.hid_write_one_coil())
                                                DataComm_Event_result = 1;
                                            else
                                                DataComm_Event_result = -1;
                                        }
                                        else if ((DataComm_Event & EVENT_ALARM_RD) > 0)
                                        {
                                            DataComm_Event -= EVENT_ALARM_RD;
                                            if (comm_hid.hid_read_alarm_setup(DataComm_Event_param))
                                                DataComm_Event_result = 1;
                                            else
                                                DataComm_Event_result = -1;
                                        }
                                        else if ((DataComm_Event & EVENT_ALARM_WR) > 0)
                                        {
                                            DataComm_Event -= EVENT_ALARM_WR;
                                            if (comm_hid.hid_write_alarm_setup(DataComm_Event_param))
                                                DataComm_Event_result = 1;
                                            else
                                                DataComm_Event_result = -1;
                                        }
                                        else if ((DataComm_Event & EVENT_CHN_RD) > 0)
                                        {
                                            DataComm_Event -= EVENT_CHN_RD;
                                            if (comm_hid.hid_read_chn_setup(DataComm_Event_param))
                                                DataComm_Event_result = 1;
                                            else
                                                DataComm_Event_result = -1;
                                        }
                                        else if ((DataComm_Event & EVENT_CHN_WR) > 0)
                                        {
                                            DataComm_Event -= EVENT_CHN_WR;
                                            if (comm_hid.hid_write_chn_setup(DataComm_Event_param))
                                                DataComm_Event_result = 1;
                                            else
                                                DataComm_Event_result = -1;
                                        }
                                        else
                                        {
                                            // Any leftover bits, for example EVENT_RESET_COMM, are
                                            // discarded together.
                                            DataComm_Event = 0;
                                        }
                                    }
                                    catch
                                    {
                                        DataComm_Event = 0;
                                    }
                                }
                            }
                        }
                    }
                }

                // Fixed pause between passes; the serial open-retry path skips it through
                // continue.
                Thread.Sleep(300);
            }

            // Runs once GlobalVar.sys_run_flag turns false; errors from closing the port are
            // ignored.
            if(serialPort_dev.IsOpen)
            {
                try
                {
                    serialPort_dev.Close();
                }
                catch { }
            }
        }
    }
}
