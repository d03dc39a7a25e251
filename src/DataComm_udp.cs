/*
 * Runs a background thread that receives UDP datagrams on port 503 and unpacks them into the
 * shared upd_data table, five floats per row. DataUdp_init starts the thread. DataUdp_Func waits
 * until a device is connected and its dev_ser is "WT220", binds a non-blocking socket, and polls
 * ReceiveFrom. In single-device mode rows are written from row 0. In multi-device mode the
 * sender's IP picks a row offset. udp_rows_valid bounds every write. When the connection drops or
 * the device type changes, the socket is closed and replaced by an unbound one, so the next bind
 * can succeed.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TempPatrol
{
    /// <summary>
    /// UDP通讯多线程类，绑定UDP端口503，只有设备已连接且型号为WT220时才接收数据
    /// </summary>
    internal class DataUdp      
    {
        /// <summary>
        /// Replaced with a fresh unbound socket each time the inner loop exits because the device
        /// went away; a socket instance is bound at most once.
        /// </summary>
        public static Socket udpSocket;              //udp接口
        public static Thread DataUdp_Thread;         //UDP通讯线程
        /// <summary>
        /// 初始化UDP类
        /// </summary>
        public static void DataUdp_init()
        {
            // Each call creates and starts another thread running DataUdp_Func; that thread ends
            // only when GlobalVar.sys_run_flag becomes false.
            DataUdp_Thread = new System.Threading.Thread(DataUdp_Func);     //创建线程
            DataUdp_Thread.Start();
        }
        /// <summary>
        /// One row per channel (GlobalVar.Patrol_Max_Chn rows) with five floats each; NaN values
        /// from the wire are stored as Single.MaxValue.
        /// </summary>
        public static float[,] upd_data = new float[GlobalVar.Patrol_Max_Chn, 5];    //最大值，帧数

        /// <summary>
        /// Header bytes name a start and an end block; each block is 10 rows of 5 four-byte floats.
        /// Returns false for a reversed range, a negative offset, rows past the table end, or a
        /// payload shorter than needed. Example: start 0, end 4, offset 4 gives 40 rows needing 4 +
        /// 40*5*4 = 804 bytes, exactly the single-device packet size.
        /// </summary>
        private static bool udp_rows_valid(int start_row, int end_row, int dev_index, int dat_offset, int data_size)
        {
            if (start_row > end_row || dev_index < 0)
                return false;
            // End block is exclusive, so start 1 and end 3 give 20 rows.
            int rows = (end_row - start_row) * 10;
            // dev_index + end_row*10 is one past the last row written, so it may equal the row
            // count but not exceed it.
            if (dev_index + end_row * 10 > upd_data.GetLength(0))
                return false;
            // Table width (5) times 4 bytes is the bytes consumed per row.
            return dat_offset + rows * upd_data.GetLength(1) * 4 <= data_size;
        }
        /// <summary>
        /// udp线程，绑定主机发送的udp端口
        /// </summary>
        public static void DataUdp_Func()
        {
            udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            while (GlobalVar.sys_run_flag)        //程序没退出，线程就 一直运行
            {
                // Polls every 200 ms until a WT220 is connected; nothing is received otherwise.
                if ((DataComm.dev_conn_status == false) || (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser != "WT220"))
                {
                    Thread.Sleep(200);
                    continue;
                }

                // Bind fails if port 503 is already in use; the catch waits 200 ms and retries
                // from the connection check.
                try
                {
                    // 设置非阻塞模式
                    udpSocket.Blocking = false;
                    //将电脑设备的某个端口绑定
                    udpSocket.Bind(new IPEndPoint(IPAddress.Any, 503));
                }
                catch
                {
                    Thread.Sleep(200);
                    continue;
                }

                while (GlobalVar.sys_run_flag)
                {
                    try
                    {
                        // A new 2048-byte buffer per receive; the largest accepted payload here is
                        // 804 bytes.
                        byte[] receiveData = new byte[1024 * 2];    // 2048字节缓冲区，足够大
                        EndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);

                        // 尝试接收数据
                        int data_size = udpSocket.ReceiveFrom(receiveData, ref remoteEp);


                        // 检查是否有数据被接收
                        if (data_size > 0)
                        {
                            // 输出远程终结点的IP地址和端口
                            Console.WriteLine("IP地址: " + remoteEp.ToString());
                            // Logs the sender and size of every datagram, including ones later
                            // rejected.
                            Console.WriteLine("Received: data size is " + data_size.ToString());

                            // Single-device mode writes rows starting at row 0 of upd_data.
                            if (DataComm.mult_dev_mode == false)    // 单设备
                            {
                                // Only an 804-byte datagram is accepted: a 4-byte header plus 40
                                // rows of 20 bytes.
                                if (data_size == (4 + 40*20))                 // 有效数据时
                                {
                                    // Byte 0 is the start block, byte 1 the end block; bytes 2 and
                                    // 3 are skipped because data starts at offset 4.
                                    int tmp_start_row_dat = (int)receiveData[0];
                                    int tmp_end_row_dat = (int)receiveData[1];
                                    int tmp_dat_offset = 4;

                                    // continue goes straight to the next receive and skips the
                                    // disconnect check at the bottom of the loop for this pass.
                                    if (!udp_rows_valid(tmp_start_row_dat, tmp_end_row_dat, 0, tmp_dat_offset, data_size))
                                        continue;

                                    // Rows run from start*10 up to end*10 exclusive; with start 1
                                    // and end 3 this reads rows 10 to 29, 400 bytes from offset 4.
                                    for (int i = (tmp_start_row_dat * 10); i < (tmp_end_row_dat * 10); i++)
                                    {
                                        for (int j = 0; j < 5; j++)
                                        {
                                            // Reads four bytes in the host's byte order.
                                            Single val = System.BitConverter.ToSingle(receiveData, tmp_dat_offset);
                                            // NaN becomes Single.MaxValue, the same "no value"
                                            // marker used by the TCP decoding.
                                            if (Single.IsNaN(val))
                                                upd_data[i, j] = Single.MaxValue;
                                            else
                                                upd_data[i, j] = val;
                                            tmp_dat_offset += 4;
                                        }
                                    }
                                }
                            }
                            else    // 多设备
                            {
                                // In multi-device mode the sender's address decides which block of
                                // upd_data rows the packet fills.
                                IPAddress strReceiveAddress = ((IPEndPoint)remoteEp).Address;
                                // For an IPv4 sender, element 3 is the last octet, matched against
                                // comm_addr below.
                                string[] strArr = strReceiveAddress.ToString().Split('.');
                                // Any exception during lookup or decoding is swallowed and the
                                // packet is dropped.
                                try
                                {
                                    int dev_index = 0;
                                    int dev_chn_num = 0;

                                    // Packets from the main device's own IP use offset 0 and its
                                    // channel count.
                                    if (DataComm.dev_ip == strReceiveAddress.ToString())
                                    {
                                        //本机
                                        dev_chn_num = DevInfo.dev_patrol_chn;
                                    }
                                    else
                                    {
                                        // Enabled devices are scanned in table order, and the
                                        // channel counts of those before the match are summed into
                                        // dev_index. The scan stops at the first disabled entry,
                                        // so devices listed after it are never matched. Example:
                                        // entries with 16 and 24 channels followed by the matching
                                        // device give dev_index 40.
                                        int filter_address = Convert.ToInt32(strArr[3]);
                                        //接收其他设备数据
                                        for (int i = 0; i < Multi_Dev_Info.Multi_Dev_total; i++)
                                        {
                                            if (Multi_Dev_Info.multi_dev_scb_work[i].enable == true)
                                            {
                                                if (Multi_Dev_Info.multi_dev_scb_work[i].comm_addr == filter_address)
                                                {
                                                    dev_chn_num = Multi_Dev_Info.multi_dev_scb_work[i].chn_num;
                                                    break;
                                                }
                                                // Reached only for a non-matching enabled entry, so
                                                // the match's own channels are not added.
                                                dev_index += Multi_Dev_Info.multi_dev_scb_work[i].chn_num;
                                            }
                                            else break;
                                        }
                                    }

                                    // A count of 0 means the sender was not recognised, and the
                                    // packet is ignored.
                                    if (dev_chn_num > 0)
                                    {
                                        //接收后台上传数据
                                        int tmp_start_row_dat = (int)receiveData[0];
                                        int tmp_end_row_dat = (int)receiveData[1];
                                        int tmp_dat_offset = 4;
                                        // Unlike single-device mode there is no fixed-size check;
                                        // the header and udp_rows_valid alone bound the copy.
                                        // dev_chn_num gates acceptance but does not limit the row
                                        // range.
                                        if (!udp_rows_valid(tmp_start_row_dat, tmp_end_row_dat, dev_index, tmp_dat_offset, data_size))
                                            continue;
                                        // Same row layout as single-device mode, shifted down by
                                        // dev_index rows.
                                        for (int i = (tmp_start_row_dat * 10); i < (tmp_end_row_dat * 10); i++)
                                        {
                                            for (int j = 0; j < 5; j++)
                                            {
                                                Single val = System.BitConverter.ToSingle(receiveData, tmp_dat_offset);
                                                if (Single.IsNaN(val))
                                                    upd_data[dev_index + i, j] = Single.MaxValue;
                                                else
                                                    upd_data[dev_index + i, j] = val;
                                                tmp_dat_offset += 4;
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            // A zero-length datagram only causes a 100 ms pause.
                            Thread.Sleep(100);
                        }

                    }
                    catch (SocketException ex)
                    {
                        // 检查是否是由于无数据可读而引发的异常
                        if (ex.SocketErrorCode == SocketError.WouldBlock)
                        {
                            // WouldBlock is the normal "nothing queued" result of the non-blocking
                            // socket; the 100 ms sleep sets the poll rate.
                            Console.WriteLine("No data available at the moment.");
                            Thread.Sleep(100);
                        }
                        else
                        {
                            // Other socket errors are logged and retried after the same delay; the
                            // socket is kept open.
                            Console.WriteLine("Socket error: " + ex.Message);
                            Thread.Sleep(100);
                        }
                    }
                    // Checked after each receive attempt. Closing and recreating the socket here
                    // returns control to the outer wait loop, which binds port 503 again once a
                    // WT220 reconnects.
                    if ((DataComm.dev_conn_status == false) || (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser != "WT220"))
                    {
                        udpSocket.Close();
                        udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        break;
                    }
                }
            }
        }
    }
}
