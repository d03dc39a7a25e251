/*
 * Modbus TCP helpers for the connected device, plus a raw 0x5A probe that checks for a temperature
 * host. serial_read_data_from_net is the polling entry point. First it reads configuration or
 * alarm coils, depending on the model. Then it reads one slice of measurement registers per call,
 * rotating through slices with a static index, and decodes them into DevInfo.dev_data. On success
 * in multi-device mode it calls Multi_Dev_Info.dev_net_handler. The setup helpers move 80- or
 * 160-register blocks for a board through the shared DataComm.DataComm_Event_data buffer, so a
 * write sends whatever that buffer currently holds. Each helper builds its own ModbusIpMaster over
 * the given client, talks to slave 1, and reports failure as false.
 */
using System;
using System.Net.Sockets;
using Modbus.Device;
using WeifenLuo.WinFormsUI.Docking;
using ScottPlot;
using System.Threading;
using System.Linq.Expressions;

namespace TempPatrol
{
    /// <summary>
    /// 转发设备网络通讯
    /// </summary>
    class comm_net
    {
        /// <summary>
        /// Signalled by CallBackMethd when an asynchronous connect finishes; it has no initializer,
        /// so it must be assigned before that callback runs.
        /// </summary>
        public static ManualResetEvent timeoutObject;
        /// <summary>
        /// Incremented on every WT210/WT220 poll; its parity chooses between the configuration read
        /// and the alarm read.
        /// </summary>
        static int read_tick = 0;
        /// <summary>
        /// Index of the 96-register slice read on the current call; it persists between calls so
        /// successive polls cover the whole measurement range.
        /// </summary>
        static int conn_subpacket_index = 0;
        /// <summary>
        /// 网络连接，设备数据读取函数
        /// </summary>
        /// <param name="client">socket句柄</param>
        /// <returns></returns>
        public static bool serial_read_data_from_net(TcpClient client)
        {
            bool ret = true;

            try
            {
                // A new master wraps the caller's client on every poll; 5 retries at 1500 ms each
                // bound how long one failing read can block.
                ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1500;

                // Odd ticks refresh per-channel decimal places, even ticks refresh alarm coils, so
                // each is refreshed every second poll. A failed read returns before any
                // measurement is read.
                if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT210" || serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT220")
                {
                    //网络读取配置信息,10H模块的寄存器编号很乱，没法顺序读取
                    read_tick++;
                    if ((read_tick % 2) > 0)
                        ret = net_read_config(master);
                    else
                        ret = net_read_alarm(master);
                    if (!ret) return ret; // 能读取时才继续读取
                }
                else if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WP18")
                {
                    // WP18 only refreshes the patrol-on flag from coil 0.
                    ret = net_read_alarm_wp18(master);
                    if (!ret) return ret; // 能读取时才继续读取
                }

                // 96 registers is the largest block read in one request here.
                int addr = 0, num = 0, subpacket;
                //数据量需要分包传输
                if (DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len > 96)
                {
                    // Ceiling division: 64 channels × 2 registers = 128 gives 1 full slice plus a
                    // remainder of 32, so 2 slices.
                    subpacket = DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len / 96;
                    if ((DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len % 96) > 0)
                        subpacket += 1;

                    // The index advances before the read, so starting from 0 with 2 slices the
                    // reads go 1, 0, 1, 0, and so on.
                    if (conn_subpacket_index < subpacket - 1)
                        conn_subpacket_index++;
                    else
                        conn_subpacket_index = 0;

                    // Each slice starts 96 registers further on from data_addr.
                    addr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr + (conn_subpacket_index) * 96;
                    // The last slice reads only the remainder: 128 - 96 = 32 registers in the
                    // example above.
                    if (conn_subpacket_index == (subpacket - 1))
                        num = (DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len - (conn_subpacket_index) * 96);
                    else
                    {
                        num = 96;
                    }
                }
                else
                {
                    // Everything fits in one request; the index is reset so the decoded values
                    // land from dev_data[0].
                    addr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr;
                    num = DevInfo.dev_patrol_chn * (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len);
                    conn_subpacket_index = 0;
                }

                UInt16[] res;
                // read_code 4 selects Modbus function 4 (input registers); any other value uses
                // function 3 (holding registers).
                if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].read_code == 4)
                {
                    res = master.ReadInputRegisters(1, (ushort)addr, (ushort)num);
                }
                else
                {
                    res = master.ReadHoldingRegisters(1, (ushort)addr, (ushort)num);
                }

                // A null or short reply fails the poll and leaves dev_data untouched.
                if (res != null && res.Length == num)
                {
                    // num / data_len is the number of channel values in this slice.
                    for (int i = 0; i < num / serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len; i++)
                    {
                        if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 1)
                        {
                            // One register per value holds signed tenths: 65526 maps to -10,
                            // giving -1.0. With one register per value, a 96-register slice holds
                            // 96 values, so the slice base is index*96.
                            DevInfo.dev_data[conn_subpacket_index * 96 + i] = System.Convert.ToSingle(res[i] >= 32768 ? res[i] - 65536 : res[i]) / 10.0f;
                        }
                        else if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 2)
                        {
                            // Two registers per value, so a slice holds 48 values and the base
                            // becomes index*48; for example, slice 1, i 0 writes dev_data[48].
                            if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_type == 0)       // UINT
                            {
                                int tmp;
                                // The first register of each pair is the high 16 bits: 0x0000,
                                // 0x04D2 gives 1234, which is 12.34 when dev_patrol_Dot is 2.
                                if (!serial_api.dev_conn_scb[serial_api.Dev_Conn_index].universal_flag)
                                {
                                    //标准间接测温
                                    tmp = (int)((res[i * 2 + 0] << 16) + ((uint)res[i * 2 + 1] & 0xffff));
                                    // Only dot settings 1 and 2 are handled; any other value
                                    // leaves the previous dev_data entry unchanged.
                                    if (DevInfo.dev_patrol_Dot == 2)
                                        DevInfo.dev_data[conn_subpacket_index * 48 + i] = System.Convert.ToSingle(tmp) / 100.0f;
                                    else if (DevInfo.dev_patrol_Dot == 1)
                                        DevInfo.dev_data[conn_subpacket_index * 48 + i] = System.Convert.ToSingle(tmp) / 10.0f;
                                }
                                else
                                {
                                    //通用测温
                                    tmp = (int)((res[i * 2 + 0] << 16) + ((uint)res[i * 2 + 1] & 0xffff));
                                    // int.MaxValue marks a missing reading and is stored as
                                    // float.MaxValue.
                                    if (tmp == 2147483647)
                                        DevInfo.dev_data[conn_subpacket_index * 48 + i] = float.MaxValue;
                                    else
                                    {
                                        // Decimal places come per channel from dev_universal_dot,
                                        // filled by net_read_config; values outside 1 to 4 leave
                                        // the entry unchanged.
                                        if (DevInfo.dev_universal_dot[conn_subpacket_index * 48 + i] == 4)
                                            DevInfo.dev_data[conn_subpacket_index * 48 + i] = System.Convert.ToSingle(tmp) / 10000.0f;
                                        else if (DevInfo.dev_universal_dot[conn_subpacket_index * 48 + i] == 3)
                                            DevInfo.dev_data[conn_subpacket_index * 48 + i] = System.Convert.ToSingle(tmp) / 1000.0f;
                                        else if (DevInfo.dev_universal_dot[conn_subpacket_index * 48 + i] == 2)
                                            DevInfo.dev_data[conn_subpacket_index * 48 + i] = System.Convert.ToSingle(tmp) / 100.0f;
                                        else if (DevInfo.dev_universal_dot[conn_subpacket_index * 48 + i] == 1)
                                            DevInfo.dev_data[conn_subpacket_index * 48 + i] = System.Convert.ToSingle(tmp) / 10.0f;
                                    }
                                }
                            }
                            else    // Float
                            {
                                // The first register is the low word of the float. Its low byte
                                // goes to uBytes[0], and the second register fills bytes 2 and 3.
                                // Example: registers 0x0000, 0x3F80 give bytes 00 00 80 3F, which
                                // is 1.0f on a little-endian host.
                                byte[] uBytes = new byte[4];
                                int j = i * 2;
                                uBytes[1] = System.Convert.ToByte(res[j] / 256);
                                uBytes[0] = System.Convert.ToByte(res[j] % 256);
                                uBytes[3] = System.Convert.ToByte(res[j + 1] / 256);
                                uBytes[2] = System.Convert.ToByte(res[j + 1] % 256);

                                Single val = System.BitConverter.ToSingle(uBytes, 0);
                                if (Single.IsNaN(val))
                                    DevInfo.dev_data[conn_subpacket_index * 48 + i] = Single.MaxValue;
                                else
                                    DevInfo.dev_data[conn_subpacket_index * 48 + i] = val;
                            }
                        }
                        else
                        {
                            // Any other data_len stops decoding, but the poll still counts as
                            // successful.
                            break;
                        }
                    }
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch
            {
                ret = false;
            }

            // The multi-device handler runs only after a complete, successful poll.
            if (ret && DataComm.mult_dev_mode)
                Multi_Dev_Info.dev_net_handler();
            return ret;
        }




        /// <summary>
        /// AsyncState is expected to be the connecting Socket. Connect errors are ignored, and
        /// finally always sets timeoutObject, so a waiter is released whether or not the connect
        /// succeeded.
        /// </summary>
        private static void CallBackMethd(IAsyncResult asyncresult)
        {
            try
            {
                Socket server = asyncresult.AsyncState as Socket;
                if (server != null)
                {
                    server.EndConnect(asyncresult);  //结束挂起的异步连接请求
                }
            }
            catch 
            {
            }
            finally
            {
                timeoutObject.Set();  //if code runs to here, that means events are signaled
            }
        }

        /// <summary>
        /// Sends the 6-byte probe over a raw socket and passes the reply to
        /// serial_api.check_device_info. A socket that is not connected skips the exchange and
        /// returns true.
        /// </summary>
        public static bool serial_check_device_net(Socket client)
        {
            bool ret = true;
            try
            {
                if (client.Connected)
                {
                    byte[] data;
                    byte[] ver;
                    UInt16 crcx;
                    data = new byte[256];
                    ver = new byte[2];
                    data[0] = System.Convert.ToByte(1);//地址
                    data[1] = 0x5A;//功能号"Z", 检查是否有测温主机
                    // Bytes 2 and 3 carry the current millisecond (0 to 999) as a challenge, high
                    // byte first.
                    data[2] = System.Convert.ToByte(DateTime.Now.Millisecond / 256);
                    data[3] = System.Convert.ToByte(DateTime.Now.Millisecond % 256);
                    // The CRC over the first 4 bytes is appended low byte first.
                    crcx = (ushort)GlobalVar.crc16(data, 4);
                    data[4] = System.Convert.ToByte(crcx % 256);
                    data[5] = System.Convert.ToByte(crcx / 256);
                    ver[0] = data[2];
                    ver[1] = data[3];
                    // crcx is reused as the value the reply is checked against: a CRC of the two
                    // challenge bytes computed by serial_api.crc16_tst.
                    crcx = (ushort)serial_api.crc16_tst(ver, 2);

                    client.Send(data, 6, SocketFlags.None);
                    // Set after Send but before Receive, so it applies to the wait for the reply.
                    // A timeout throws into the empty catch and leaves recv at 0, which yields
                    // false.
                    client.ReceiveTimeout = 1000;

                    int recv = 0;
                    try
                    {
                        recv = client.Receive(data);
                    }
                    catch
                    {
                    }
                    // Only replies of 1 to 127 bytes are checked.
                    if (recv > 0 && recv < 128)
                    {
                        ret = serial_api.check_device_info(data, recv, crcx);
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯检查可用设备函数
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static bool serial_check_device_net(TcpClient client)
        {
            bool ret = true;
            try
            {
                if (client.Connected)
                {
                    byte[] data;
                    byte[] ver;
                    UInt16 crcx;
                    data = new byte[256];
                    ver = new byte[2];
                    data[0] = System.Convert.ToByte(1);//地址
                    data[1] = 0x5A;//功能号"Z", 检查是否有测温主机
                    data[2] = System.Convert.ToByte(DateTime.Now.Millisecond / 256);
                    data[3] = System.Convert.ToByte(DateTime.Now.Millisecond % 256);
                    crcx = (ushort)GlobalVar.crc16(data, 4);
                    data[4] = System.Convert.ToByte(crcx % 256);
                    data[5] = System.Convert.ToByte(crcx / 256);
                    ver[0] = data[2];
                    ver[1] = data[3];
                    crcx = (ushort)serial_api.crc16_tst(ver, 2);

                    NetworkStream ns = client.GetStream();
                    ns.WriteTimeout = 1500;
                    ns.ReadTimeout = 1500;
                    ns.Write(data, 0, 6);
                    int recv = 0;
                    try
                    {
                        // Reads at most 128 bytes, so a reply filling all 128 is rejected by the
                        // length check below.
                        recv = ns.Read(data, 0, 128);
                    }
                    catch
                    {
                    }
                    if (recv > 0 && recv < 128)
                    {
                        ret = serial_api.check_device_info(data, recv, crcx);
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯 时间同步函数
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static bool sync_time_from_net(TcpClient client)
        {
            bool ret = true;

            try
            {
                ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 1;
                master.Transport.WriteTimeout = 1500;

                UInt16[] pdat = new UInt16[6];
                // The sent time is half a second ahead of the current clock.
                DateTime time_sys = DateTime.Now.AddMilliseconds(500);

                pdat[0] = System.Convert.ToUInt16(time_sys.Year);
                pdat[1] = System.Convert.ToUInt16(time_sys.Month);
                pdat[2] = System.Convert.ToUInt16(time_sys.Day);
                pdat[3] = System.Convert.ToUInt16(time_sys.Hour);
                pdat[4] = System.Convert.ToUInt16(time_sys.Minute);
                pdat[5] = System.Convert.ToUInt16(time_sys.Second);

                master.WriteMultipleRegisters(1, serial_api.dev_conn_scb[serial_api.Dev_Conn_index].time_addr, pdat);

            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯 读取告警寄存器
        /// </summary>
        /// <param name="client"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool net_read_alarm_setup(TcpClient client, int board)
        {
            bool ret = false;
            try
            {
                ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1500;

                UInt16[] res = master.ReadHoldingRegisters(1, (ushort)(board * 80 + 0x1000), (ushort)80);
                if (res.Length == 80)
                {
                    for (int i = 0; i < 80; i++)
                    {
                        DataComm.DataComm_Event_data[i] = res[i];
                    }
                    ret = true;
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯 写入告警寄存器
        /// </summary>
        /// <param name="client"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool net_write_alarm_setup(TcpClient client, int board)
        {
            bool ret = false;
            try
            {
                ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1500;

                UInt16[] pdat = new UInt16[80];
                for (int i = 0; i < 80; i++)
                    pdat[i] = DataComm.DataComm_Event_data[i];
                master.WriteMultipleRegisters(1, (ushort)(board * 80 + 0x1000), pdat);// 保持型继电器模式

                ret = true;
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯 读测量通道配置
        /// </summary>
        /// <param name="client"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool net_read_chn_setup(TcpClient client, int board)
        {
            bool ret = false;
            try
            {
                ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1500;

                UInt16[] res = master.ReadHoldingRegisters(1, (ushort)(board * 160 + 0x2000), (ushort)80);
                if (res.Length == 80)
                {
                    int i;
                    for (i = 0; i < 80; i++)
                    {
                        DataComm.DataComm_Event_data[i] = res[i];
                    }

                    res = master.ReadHoldingRegisters(1, (ushort)(board * 160 + 0x2000 + 80), (ushort)80);
                    if (res.Length == 80)
                    {
                        for (i = 0; i < 80; i++)
                        {
                            DataComm.DataComm_Event_data[80 + i] = res[i];
                        }
                        ret = true;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯 写测量通道配置
        /// </summary>
        /// <param name="client"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool net_write_chn_setup(TcpClient client, int board)
        {
            bool ret = false;

            ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
            master.Transport.ReadTimeout = 1500;
            master.Transport.Retries = 5;
            master.Transport.WriteTimeout = 1500;

            UInt16[] pdat = new UInt16[80];
            for (int i = 0; i < 80; i++)
                pdat[i] = DataComm.DataComm_Event_data[i];

            try
            {
                master.WriteMultipleRegisters(1, (ushort)(board * 160 + 0x2000), pdat);// 保持型继电器模式
            }
            catch { return false; }

            for (int i = 0; i < 80; i++)
                pdat[i] = DataComm.DataComm_Event_data[i + 80];
            try
            {
                master.WriteMultipleRegisters(1, (ushort)(board * 160 + 0x2000 + 80), pdat);// 保持型继电器模式
            }
            catch { return false; }

            ret = true;

            return ret;
        }

        /// <summary>
        /// 网络通讯 开启/关闭告警
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static bool net_write_one_coil(TcpClient client)
        {
            bool ret = false;

            try
            {
                ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1500;
                //开关状态和寄存器0保持一致(寄存器 > 0 ? ON : OFF)
                master.WriteSingleCoil(1, 0, DataComm.DataComm_Event_data[0] > 0 ? true : false);// 保持型继电器模式
                ret = true;
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯 读取配置寄存器
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public static bool net_read_config(ModbusIpMaster master)
        {
            bool ret = false;
            try
            {
                UInt16[] res = master.ReadInputRegisters(1, 32, (ushort)DevInfo.dev_patrol_chn);

                if (res != null && res.Length == DevInfo.dev_patrol_chn)
                {
                    for (int i = 0; i < DevInfo.dev_patrol_chn; i++)
                    {
                        DevInfo.dev_universal_UINT[i] = res[i] % 256;               //本次测量的数据整数位数
                        DevInfo.dev_universal_dot[i] = res[i] / 256;                //本次测量的数据小数位数
                    }
                    ret = true;
                }
            }
            catch
            {
                
            }
            return ret;
        }
        /// <summary>
        /// 网络通讯 读取告警寄存器
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public static bool net_read_alarm(ModbusIpMaster master)
        {
            bool ret = false;
            try
            {
                bool[] dat = master.ReadCoils(1, 0, 64);
                if (dat != null && dat.Length == 64)
                {
                    //巡检功能已经开启
                    DevInfo.dev_patrol_rec = dat[0];
                    for (int i = 0; i < 40; i++)
                        GlobalVar.alarm_para.status[i] = dat[i + 8] ? 1 : 0;
                    ret = true;
                }
            }
            catch
            {

            }
            return ret;
        }

        /// <summary>
        /// Same 64-coil read as net_read_alarm, but only coil 0 is used; alarm statuses are left
        /// unchanged.
        /// </summary>
        public static bool net_read_alarm_wp18(ModbusIpMaster master)
        {
            bool ret = false;
            try
            {
                bool[] dat = master.ReadCoils(1, 0, 64);
                if (dat != null && dat.Length == 64)
                {
                    //巡检功能已经开启
                    DevInfo.dev_patrol_rec = dat[0];
                    ret = true;
                }
            }
            catch
            {

            }
            return ret;
        }
    }
}
