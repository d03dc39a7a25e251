/*
 * Keeps a table of up to sixteen extra devices and saves and loads it as comma-separated lines in
 * multiDev.ini. It polls each enabled device over Modbus, by serial RTU or by TCP, and writes the
 * scaled readings into DevInfo.dev_data after the main device's channels. Edits go to
 * multi_dev_scb and raise update_flag. dev_conn_update_hook copies that table into
 * multi_dev_scb_work only after every running read has set its finish flag, so a read never sees
 * the table change midway. dev_conn_handler and dev_net_handler run that hook first and then start
 * one read per enabled slot. Saving, channel counting and reading all stop at the first disabled
 * slot, so a device placed after a gap is never used.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.IO.Ports;
using Modbus.Device;

namespace TempPatrol
{
    class Multi_Dev_Info
    {
        /// <summary>
        /// Per-device record, copied by value between the edited table and the working snapshot.
        /// comm_addr is the Modbus slave address for serial devices and the last IPv4 octet for
        /// networked ones.
        /// </summary>
        public struct Multi_Dev_Scb
        {
            public bool enable;
            public string dev_name;
            public int chn_num;
            public string comm_port;
            public int comm_addr;
            public bool conn_status;
            /// <summary>
            /// Which 96-register slice of this device was read last; it advances once per poll when
            /// the device needs more than 96 registers.
            /// </summary>
            public int conn_subpacket_index;
            /// <summary>
            /// False while a read for this slot is in progress; the wait loops and the snapshot
            /// refresh check it before going on.
            /// </summary>
            public bool finish;
            /// <summary>
            /// Signalled by CallBackMethd when a TCP connect attempt completes, so the connect wait
            /// can end before its 1 s limit.
            /// </summary>
            public ManualResetEvent timeoutObject;
            /// <summary>
            /// TCP connection kept open between network polls and closed after any failed read.
            /// </summary>
            public TcpClient client;
        }

        /// <summary>
        /// Communication type the table was last matched to; multi_dev_reset clears the table when
        /// the active type differs.
        /// </summary>
        public static int multi_dev_type = 0;
        /// <summary>
        /// Fixed slot count; it bounds every table loop and so the number of lines read from or
        /// written to multiDev.ini.
        /// </summary>
        public static readonly int Multi_Dev_total = 16;
        public static Multi_Dev_Scb[] multi_dev_scb = new Multi_Dev_Scb[Multi_Dev_total];
        /// <summary>
        /// Snapshot used by the polling code and refreshed only in dev_conn_update_hook, so runtime
        /// fields such as finish, client and the slice index live here.
        /// </summary>
        public static Multi_Dev_Scb[] multi_dev_scb_work = new Multi_Dev_Scb[Multi_Dev_total];
        public static Multi_Dev_Scb multi_dev_edit;
        /// <summary>
        /// Raised after every save or load so that dev_conn_update_hook takes a new snapshot; it
        /// starts true so the first poll copies the table.
        /// </summary>
        public static bool update_flag = true;
        /// <summary>
        /// Chooses the shared-port path in dev_conn_handler; it is set in dev_conn_update_hook from
        /// the port names of the enabled slots.
        /// </summary>
        public static bool comm_rs485 = false;
        /// <summary>
        /// Takes the pending type from DataComm.type_change_flag, or the current Comm_Type when
        /// that flag is -1. If it differs from multi_dev_type, every slot is disabled and
        /// MEM_REC_UPDATE_CMD is posted to multi_handler. Only enable changes and nothing is saved
        /// to disk here.
        /// </summary>
        public static void multi_dev_reset()
        {
            int temp = 0;

            if (DataComm.type_change_flag == -1)
            {
                temp = DataComm.Comm_Type;
            }
            else
            {
                temp = DataComm.type_change_flag;
            }

            if (multi_dev_type != temp)
            {
                multi_dev_type = temp;
                for (int i = 0; i < Multi_Dev_total; i++)
                {
                    multi_dev_scb[i].enable = false;
                }
                GlobalVar.g_sendMessage(GlobalVar.multi_handler, message.MEM_REC_UPDATE_CMD, "");
            }
        }
        /// <summary>
        /// Rewrites multiDev.ini with one line per enabled slot in the form
        /// 1,name,channels,port,address; for example, slot T1 with 8 channels on COM3 at address 2
        /// gives 1,T1,8,COM3,2. A name that contains a comma yields more than five fields, and
        /// loading stops at that line. Any failure shows a message in Chinese or English, depending
        /// on GlobalVar.language, and update_flag is raised either way.
        /// </summary>
        public static void multi_dev_write()
        {
            FileStream fs = null;
            try
            {
                int i = 0;
                if (File.Exists("multiDev.ini"))
                {
                    File.Delete("multiDev.ini");
                }
                fs = new FileStream("multiDev.ini", FileMode.Create);
                StreamWriter sw = new StreamWriter(fs);
                for (i = 0; i < Multi_Dev_total; i++)
                {
                    if (multi_dev_scb[i].enable)
                    {
                        string bufferSend = "1";
                        bufferSend = bufferSend + "," + multi_dev_scb[i].dev_name;
                        bufferSend = bufferSend + "," + multi_dev_scb[i].chn_num.ToString();
                        bufferSend = bufferSend + "," + multi_dev_scb[i].comm_port;
                        bufferSend = bufferSend + "," + multi_dev_scb[i].comm_addr.ToString();
                        sw.WriteLine(bufferSend);
                    }
                    else
                    {
                        // Slots after the first disabled one are not saved, which matches how the
                        // table is read back as a packed list.
                        break;
                    }
                }
                sw.Close();
                fs.Close();
            }
            catch
            {
                if (fs != null)
                    fs.Close();
                MessageBox.Show(GlobalVar.language ? "多机配置保存失败!" : "Failed to save the multi-device settings!");
            }
            update_flag = true;
        }
        /// <summary>
        /// Resets all sixteen slots to default, disabled values and then loads up to sixteen lines
        /// from multiDev.ini into the slots in order. Loading stops at end of file, at a line that
        /// does not split into exactly five fields, or at a number that fails to convert. Errors
        /// while opening or reading the file are swallowed and keep the slots loaded so far.
        /// multi_dev_type is set from Comm_Type so that a later multi_dev_reset compares against
        /// the type in use at load time.
        /// </summary>
        public static void multi_dev_init()
        {
            multi_dev_type = DataComm.Comm_Type;

            int i = 0;
            try
            {
                for (i = 0; i < Multi_Dev_total; i++)
                {
                    multi_dev_scb[i] = new Multi_Dev_Scb();
                    multi_dev_scb[i].enable = false;
                }
                if (File.Exists("multiDev.ini"))
                {
                    FileStream fs = new FileStream("multiDev.ini", FileMode.Open);
                    StreamReader sr = new StreamReader(fs);
                    for (i = 0; i < Multi_Dev_total; i++)
                    {
                        string bufferString;
                        string[] temp;
                        bufferString = sr.ReadLine();
                        if (bufferString != null)
                        {
                            temp = bufferString.Split(',');
                            if (temp.Length != 5)
                            {
                                break;
                            }
                            try
                            {
                                multi_dev_scb[i].dev_name = temp[1];
                                multi_dev_scb[i].chn_num = Convert.ToInt32(temp[2]);
                                multi_dev_scb[i].comm_port = temp[3];
                                multi_dev_scb[i].comm_addr = Convert.ToInt32(temp[4]);
                                // enable is assigned last, so a slot whose number conversion
                                // failed stays disabled, although the fields set before the
                                // failure remain. A first field other than 1 also loads the slot
                                // as disabled, which ends the packed list for the other methods.
                                multi_dev_scb[i].enable = temp[0] == "1" ? true : false;
                            }
                            catch
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    sr.Close();
                    fs.Close();
                }
            }
            catch
            { }
            update_flag = true;
        }
        /// <summary>
        /// Takes a new snapshot only when update_flag is set and no enabled working slot is still
        /// reading. Otherwise it returns with the flag still set, so the next poll tries again.
        /// </summary>
        public static void dev_conn_update_hook()
        {
            if (update_flag)
            {
                int i;
                int n;
                for (i = 0; i < Multi_Dev_total; i++)
                {
                    if (multi_dev_scb_work[i].enable && !multi_dev_scb_work[i].finish)
                        return;     //后台读取未结束，下次再更新
                }
                // Open TCP connections are closed before their slots are overwritten. The struct
                // assignment copies every field of the edited slot, so client is then reset to
                // null and finish is forced true, and the handlers' wait loops see the new
                // snapshot as idle.
                for (i = 0; i < Multi_Dev_total; i++)
                {
                    if (multi_dev_scb_work[i].client != null)
                        multi_dev_scb_work[i].client.Close();
                    multi_dev_scb_work[i] = multi_dev_scb[i];
                    multi_dev_scb_work[i].finish = true;
                    multi_dev_scb_work[i].client = null;
                }
                // For each enabled slot i, the earlier slots n are checked: a port shared between
                // n and i, or an earlier slot on the main device's port, sets comm_rs485. Example:
                // slots on COM3 and COM3 set it at i = 1, while slots on COM3 and COM4 with the
                // main device on COM1 leave it false. A single enabled slot never sets it, because
                // slot 0 has no earlier slot.
                comm_rs485 = false;
                for (i = 0; i < Multi_Dev_total; i++)
                {
                    if (!multi_dev_scb_work[i].enable)
                    {
                        break;
                    }
                    for (n = 0; n < i; n++)
                    {
                        if (multi_dev_scb_work[n].comm_port == multi_dev_scb_work[i].comm_port)
                        {
                            comm_rs485 = true;
                            break;
                        }
                        if (multi_dev_scb_work[n].comm_port == DataComm.serialPort_dev.PortName)
                        {
                            comm_rs485 = true;
                            break;
                        }
                    }
                }
                update_flag = false;
            }
        }

        /// <summary>
        /// Reads one slice of a device's registers over Modbus RTU on the given open port and
        /// stores the decoded channels in DevInfo.dev_data, starting at offset. The register layout
        /// (start address, registers per channel, function code, value type) comes from the
        /// selected serial_api.dev_conn_scb entry, not from the slot. Returns true when the reply
        /// has the requested register count, and false on a short reply or any exception.
        /// </summary>
        public static bool serial_read_data(SerialPort serialPort_Dev, int index, int offset)
        {
            bool return_flag = true;
            try
            {
                // A new RTU master wraps the passed port on each call; the caller opens and closes
                // the port.
                Modbus.Device.ModbusSerialMaster master = Modbus.Device.ModbusSerialMaster.CreateRtu(serialPort_Dev);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;   //--设置重试次数
                master.Transport.WriteTimeout = 1000;
                ushort[] registers = null;
                int readAddr = 0;
                int readLong = 0;
                // A device that needs more than 96 registers is read one 96-register slice per
                // call, cycling through the slices. Example: 60 channels × 2 registers = 120
                // registers, and 120/96 = 1 plus a remainder, so sub = 2; calls then alternate
                // between slice 1 (data_addr+96, 24 registers) and slice 0 (data_addr, 96
                // registers). The index advances before the read, so a slot that starts at 0 reads
                // slice 1 first.
                if (multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len > 96)
                {
                    int sub = multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len / 96;
                    if (multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len % 96 > 0)
                        sub++;
                    if (multi_dev_scb_work[index].conn_subpacket_index < sub - 1)
                        multi_dev_scb_work[index].conn_subpacket_index++;
                    else
                        multi_dev_scb_work[index].conn_subpacket_index = 0;
                    readAddr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr + multi_dev_scb_work[index].conn_subpacket_index * 96;
                    if (multi_dev_scb_work[index].conn_subpacket_index == sub - 1)
                        readLong = multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len - multi_dev_scb_work[index].conn_subpacket_index* 96;
                    else
                    {
                        readLong = 96;
                    }
                }
                else
                {
                    readAddr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr;
                    readLong = multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len;
                    // Resetting the index keeps the output positions below at offset + t for
                    // devices that fit in one read.
                    multi_dev_scb_work[index].conn_subpacket_index = 0;
                }
                // read_code 4 selects Modbus function 4 (input registers) and any other value
                // function 3 (holding registers). The slot's comm_addr is cast to a byte for the
                // slave address.
                if(serial_api.dev_conn_scb[serial_api.Dev_Conn_index].read_code==4)
                {
                    registers = master.ReadInputRegisters((byte)multi_dev_scb_work[index].comm_addr, (ushort)(readAddr), (ushort)readLong);
                }
                else
                {
                    registers = master.ReadHoldingRegisters((byte)multi_dev_scb_work[index].comm_addr, (ushort)(readAddr), (ushort)readLong);
                }

                {
                    if (registers != null && registers.Length == readLong)
                    {
                        // Runs once per channel in this slice: readLong divided by the registers
                        // per channel.
                        for (int t = 0; t < readLong / serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len; t++)
                        {
                            if(serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 1)
                            {
                                // With one register per channel the value is signed 16-bit tenths,
                                // so 65336 becomes -200 and then -20.0. A 96-register slice holds
                                // 96 channels, which gives the slice stride of 96.
                                DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 96 + t] = Convert.ToSingle(registers[t] >= 32768 ? registers[t] - 65536 : registers[t]) / 10;
                            }
                            else if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 2)
                            {
                                int nTemp = 0;
                                if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_type == 0)
                                {
                                    // With two registers per channel and data_type 0, the first
                                    // register is the high word of a signed 32-bit value in
                                    // hundredths: 0x0001 and 0x86A0 give 100000, stored as 1000.0.
                                    // A 96-register slice holds 48 channels, which gives the
                                    // stride of 48.
                                    nTemp = (registers[t * 2] << 16) + (registers[t * 2 + 1] & 0xFFFF);
                                    DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = Convert.ToSingle(nTemp) / 100;
                                }
                                else
                                {
                                    // Otherwise the pair is a float with the first register as the
                                    // low word. Its bytes go to positions 1 and 0 and the second
                                    // register's bytes to 3 and 2, which BitConverter reads as a
                                    // float on a little-endian machine. NaN is stored as
                                    // float.MaxValue.
                                    int a = t * 2;
                                    Byte[] uBytes = new Byte[4];
                                    uBytes[1] = Convert.ToByte(registers[a] / 256);
                                    uBytes[0] = Convert.ToByte(registers[a] % 256);
                                    uBytes[3] = Convert.ToByte(registers[a + 1] / 256);
                                    uBytes[2] = Convert.ToByte(registers[a + 1] % 256);
                                    float ftemp = BitConverter.ToSingle(uBytes, 0);
                                    if (float.IsNaN(ftemp))
                                        DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = float.MaxValue;
                                    else
                                        DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = ftemp;
                                }
                            }
                            else
                            {
                                // Any other registers-per-channel value stores nothing and still
                                // returns true.
                                break;
                            }
                        }
                        return_flag = true;
                    }
                    else
                    {
                        return_flag = false;
                    }
                }
            }
            catch
            {
                return_flag = false;
            }
            return return_flag;
        }

        /// <summary>
        /// Polls one slot on its own serial port by opening a new 9600-baud port, reading and
        /// closing it; slots on the main device's port are left unread. The body has no await, so
        /// it runs to completion on the caller's thread. finish is set after the try block, so the
        /// slot counts as idle even when opening the port throws.
        /// </summary>
        public static async Task dev_read_handler(int index)
        {
            try
            {
                SerialPort serialPort;
                int offset;
                if (multi_dev_scb_work[index].comm_port != DataComm.serialPort_dev.PortName)
                {
                    serialPort = new SerialPort();
                    serialPort.PortName = multi_dev_scb_work[index].comm_port;
                    serialPort.BaudRate = 9600;
                    serialPort.Open();
                    if (serialPort.IsOpen)
                    {
                        // This slot's channels follow the main device's dev_patrol_chn channels
                        // and those of every earlier slot. Example: 16 main channels and earlier
                        // slots of 8 and 12 channels give offset 36.
                        offset = DevInfo.dev_patrol_chn;
                        for (int i = 0; i < index; i++)
                        {
                            offset += multi_dev_scb_work[i].chn_num;
                        }
                        multi_dev_scb_work[index].conn_status = serial_read_data(serialPort, index, offset);
                    }
                    serialPort.Close();
                }
            }
            catch
            { }

            multi_dev_scb_work[index].finish = true;
        }

        /// <summary>
        /// Like dev_read_handler, but a slot on the main device's port is read through
        /// DataComm.serialPort_dev when that port is open, without opening or closing it.
        /// conn_status is set false whenever the port in use is not open. dev_conn_handler uses it
        /// for every slot when ports are shared.
        /// </summary>
        public static void dev_read_handler2(int index)
        {
            try
            {

                SerialPort serialPort;
                int offset;
                if (multi_dev_scb_work[index].comm_port != DataComm.serialPort_dev.PortName)
                {
                    serialPort = new SerialPort();
                    serialPort.PortName = multi_dev_scb_work[index].comm_port;
                    serialPort.BaudRate = 9600;
                    serialPort.Open();
                    if (serialPort.IsOpen)
                    {
                        offset = DevInfo.dev_patrol_chn;
                        for (int i = 0; i < index; i++)
                        {
                            offset += multi_dev_scb_work[i].chn_num;
                        }
                        multi_dev_scb_work[index].conn_status = serial_read_data(serialPort, index, offset);
                    }
                    else
                        multi_dev_scb_work[index].conn_status = false;
                    serialPort.Close();
                }
                else
                {
                    if (DataComm.serialPort_dev.IsOpen)
                    {
                        offset = DevInfo.dev_patrol_chn;
                        for (int i = 0; i < index; i++)
                        {
                            offset += multi_dev_scb_work[i].chn_num;
                        }
                        multi_dev_scb_work[index].conn_status = serial_read_data(DataComm.serialPort_dev, index, offset);
                    }
                    else
                        multi_dev_scb_work[index].conn_status = false;
                }
            }
            catch
            { }
            multi_dev_scb_work[index].finish = true;
        }
        /// <summary>
        /// Same body as dev_read_handler2; dev_conn_handler calls it for a slot on the main
        /// device's port when no port is shared.
        /// </summary>
        public static void dev_read_handler3(int index)
        {
            try
            {

                SerialPort serialPort;
                int offset;
                if (multi_dev_scb_work[index].comm_port != DataComm.serialPort_dev.PortName)
                {
                    serialPort = new SerialPort();
                    serialPort.PortName = multi_dev_scb_work[index].comm_port;
                    serialPort.BaudRate = 9600;
                    serialPort.Open();
                    if (serialPort.IsOpen)
                    {
                        offset = DevInfo.dev_patrol_chn;
                        for (int i = 0; i < index; i++)
                        {
                            offset += multi_dev_scb_work[i].chn_num;
                        }
                        multi_dev_scb_work[index].conn_status = serial_read_data(serialPort, index, offset);
                    }
                    else
                        multi_dev_scb_work[index].conn_status = false;
                    serialPort.Close();
                }
                else
                {
                    if (DataComm.serialPort_dev.IsOpen)
                    {
                        offset = DevInfo.dev_patrol_chn;
                        for (int i = 0; i < index; i++)
                        {
                            offset += multi_dev_scb_work[i].chn_num;
                        }
                        multi_dev_scb_work[index].conn_status = serial_read_data(DataComm.serialPort_dev, index, offset);
                    }
                    else
                        multi_dev_scb_work[index].conn_status = false;
                }
            }
            catch
            { }
            multi_dev_scb_work[index].finish = true;
        }
        
        /// <summary>
        /// Runs one serial polling round after refreshing the snapshot. In both branches the slots
        /// are read one after another on this thread, stopping at the first disabled slot; only the
        /// unshared branch first waits for the previous round.
        /// </summary>
        public static void dev_conn_handler()
        {
            int i;
            dev_conn_update_hook();
            if (comm_rs485 == false)    //--双板踢除超时、串口为单一板卡   顺序读取
            {
                // Waits up to 20 × 100 ms = 2 s for every enabled slot to report finish. If one is
                // still busy after that, this round is skipped.
                for (i = 0; i < 20; i++)
                {
                    int b;
                    for (b = 0; b < Multi_Dev_total; b++)
                    {
                        if (multi_dev_scb_work[b].enable == true && multi_dev_scb_work[b].finish == false)
                        {
                            break;
                        }
                    }
                    if (b == Multi_Dev_total)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }
                if (i == 20)
                    return;
                for (i = 0; i < Multi_Dev_total; i++)
                {
                    if (multi_dev_scb_work[i].enable)
                    {
                        if (multi_dev_scb_work[i].comm_port != DataComm.serialPort_dev.PortName)   //--单板卡
                        {
                            // finish is cleared before each call, so the snapshot hook and the
                            // wait loops treat the slot as busy until the handler sets it again.
                            multi_dev_scb_work[i].finish = false;
                            dev_read_handler(i);
                        }
                        else
                        {
                            multi_dev_scb_work[i].finish = false;
                            dev_read_handler3(i);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                for (i = 0; i < Multi_Dev_total; i++)
                {
                    if (multi_dev_scb_work[i].enable)
                    {
                        multi_dev_scb_work[i].finish = false;
                        dev_read_handler2(i);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Total channel count: the main device's channels plus, in multi-device mode, the channels
        /// of the enabled slots in the edited table up to the first disabled one. Example: 16 + 8 +
        /// 12 = 36.
        /// </summary>
        public static int mulit_dev_chn_calc()
        {
            int chn_num = DevInfo.dev_patrol_chn;

            if (DataComm.mult_dev_mode)
            {
                for (int i = 0; i < Multi_Dev_total; i++)
                {
                    if (multi_dev_scb[i].enable)
                    {
                        chn_num += multi_dev_scb[i].chn_num;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return chn_num;
        }
        /// <summary>
        /// Runs one network polling round: it refreshes the snapshot, waits up to 2 s for the
        /// previous round as dev_conn_handler does, and then starts one background task per enabled
        /// slot, so devices are read in parallel. Each task sets its slot's finish flag, which the
        /// next round's wait checks.
        /// </summary>
        public static void dev_net_handler()
        {
            int i = 0;
            dev_conn_update_hook();
            for (i = 0; i < 20; i++)
            {
                int b;
                for (b = 0; b < Multi_Dev_total; b++)
                {
                    if (multi_dev_scb_work[b].enable == true && multi_dev_scb_work[b].finish == false)
                    {
                        break;
                    }
                }
                if (b == Multi_Dev_total)
                {
                    break;
                }
                Thread.Sleep(100);
            }
            if (i == 20)
                return;
            for (i = 0; i < Multi_Dev_total; i++)
            {
                if (multi_dev_scb_work[i].enable)
                {
                    multi_dev_scb_work[i].finish = false;
                    // Copying i gives each lambda its own value. The for variable is shared across
                    // iterations, so capturing it directly could let a task see a later index.
                    int index = i;
                    Task.Run(() => { dev_read_net_handler(index); });
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Reads one networked slot, whose comm_addr is the last octet of its IPv4 address. A slot
        /// whose address matches the main device's last octet is marked disconnected and not read.
        /// For WT210 and WT220 the per-channel configuration is read first, and the data read is
        /// skipped if that fails. finish is set even after an exception.
        /// </summary>
        public static async Task dev_read_net_handler(int index)
        {
            try
            {
                string[] ip_parts = DataComm.dev_ip.Split('.');
                int dataOffset;
                if (multi_dev_scb_work[index].comm_addr.ToString() != ip_parts[3])
                {
                    dataOffset = DevInfo.dev_patrol_chn;
                    for (int i = 0; i < index; i++)
                    {
                        dataOffset += multi_dev_scb_work[i].chn_num;
                    }
                    if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT210" || serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT220")
                    {
                        multi_dev_scb_work[index].conn_status = net_read_confifg(index, dataOffset);
                        if (multi_dev_scb_work[index].conn_status == true)
                        {
                            multi_dev_scb_work[index].conn_status = net_read_data(index, dataOffset);
                        }
                    }
                    else
                    {
                        multi_dev_scb_work[index].conn_status = net_read_data(index, dataOffset);
                    }
                }
                else
                    multi_dev_scb_work[index].conn_status = false;
            }
            catch
            { }
            multi_dev_scb_work[index].finish = true;
        }
        /// <summary>
        /// Completion callback for BeginConnect. It finishes the connect and signals the slot's
        /// timeoutObject whether or not the connect succeeded, so the waiting WaitOne wakes early.
        /// Connection errors are swallowed, and the caller checks Client.Connected instead.
        /// </summary>
        private static void CallBackMethd(IAsyncResult asyncresult)
        {
            midVar state = asyncresult.AsyncState as midVar;

            try
            {
                if (state != null)
                {
                    multi_dev_scb_work[state.index].client.EndConnect(asyncresult);
                }
            }
            catch
            {
            }
            finally
            {
                try
                {
                    multi_dev_scb_work[state.index].timeoutObject.Set();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Makes sure a Modbus TCP connection to the slot exists and reads its per-channel
        /// configuration into DevInfo.dev_universal_UINT and dev_universal_dot at offset. A
        /// connected client is reused across calls. A short reply or exception closes it, so the
        /// next call reconnects.
        /// </summary>
        public static bool net_read_confifg(int index, int offset)
        {
            bool return_flag = false;

            try
            {
                // A missing client, or one without its underlying socket, is replaced so that the
                // Connected check below can run.
                if ((multi_dev_scb_work[index].client == null) || (multi_dev_scb_work[index].client.Client == null))
                {
                    multi_dev_scb_work[index].client = new TcpClient();
                }

                if (!multi_dev_scb_work[index].client.Client.Connected)
                {
                    // The device address is the first three octets of DataComm.dev_ip with
                    // comm_addr as the last: a.b.c.d with comm_addr 11 gives a.b.c.11, on Modbus
                    // TCP port 502.
                    string[] ip_parts = DataComm.dev_ip.Split('.');
                    string tmpIP = ip_parts[0] + '.' + ip_parts[1] + '.' + ip_parts[2] + '.' + multi_dev_scb_work[index].comm_addr.ToString(); 
                    Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    socket.Close();
                    multi_dev_scb_work[index].client.Close();
                    multi_dev_scb_work[index].client = new TcpClient();
                    // A new event for each attempt, so a signal left over from an earlier connect
                    // cannot end this wait early.
                    multi_dev_scb_work[index].timeoutObject = new ManualResetEvent(false);
                    multi_dev_scb_work[index].client.SendTimeout = 1500;
                    multi_dev_scb_work[index].client.ReceiveTimeout = 1500;
                    midVar state = new midVar();
                    state.index = index;
                    multi_dev_scb_work[index].client.BeginConnect(IPAddress.Parse(tmpIP),
                        502, new AsyncCallback(CallBackMethd), state);
                    // Waits at most 1 s for the callback. On timeout the client is closed, the
                    // Connected check below fails and the method returns false.
                    if (!multi_dev_scb_work[index].timeoutObject.WaitOne(1000, false))
                    {
                        multi_dev_scb_work[index].client.Close();
                    }
                }

                if ((multi_dev_scb_work[index].client.Client != null) && multi_dev_scb_work[index].client.Client.Connected)
                {
                    ModbusIpMaster master = ModbusIpMaster.CreateIp(multi_dev_scb_work[index].client);
                    {
                        master.Transport.ReadTimeout = 1500;
                        master.Transport.Retries = 5;   //--设置重试次数
                        master.Transport.WriteTimeout = 1500;
                        // Unit id 1, starting at input register 32, one register per channel.
                        ushort[] registers = master.ReadInputRegisters(1, 32, (ushort)(multi_dev_scb_work[index].chn_num));

                        if (registers != null && registers.Length == multi_dev_scb_work[index].chn_num)
                        {
                            for (int t = 0; t < multi_dev_scb_work[index].chn_num; t++)
                            {
                                // The low byte of each register goes to dev_universal_UINT and the
                                // high byte to dev_universal_dot, so 0x0203 gives 3 and 2.
                                // net_read_data uses the dot value as the number of decimal
                                // places.
                                DevInfo.dev_universal_UINT[offset + t] = registers[t] % 256;
                                DevInfo.dev_universal_dot[offset + t] = registers[t] / 256;
                            }
                            return_flag = true;
                        }
                        else
                        {
                            return_flag = false;
                            multi_dev_scb_work[index].client.Close();
                        }

                    }
                }
            }
            catch
            {
                return_flag = false;
                multi_dev_scb_work[index].client.Close();
            }
            return return_flag;
        }

        /// <summary>
        /// Reads one data slice from the slot over Modbus TCP. It uses the same connect-and-reuse
        /// steps as net_read_confifg and the same 96-register slicing and decoding as
        /// serial_read_data, but with unit id 1 instead of comm_addr. Returns true when the reply
        /// length matches; on a mismatch or exception it closes the client so the next poll
        /// reconnects.
        /// </summary>
        public static bool net_read_data(int index, int offset)
        {
            bool return_flag = false;

            try
            {
                if ((multi_dev_scb_work[index].client == null) || (multi_dev_scb_work[index].client.Client == null))
                {
                    multi_dev_scb_work[index].client = new TcpClient();
                }

                if (!multi_dev_scb_work[index].client.Client.Connected)
                {
                    string[] ip_parts = DataComm.dev_ip.Split('.');
                    string tmpIP = ip_parts[0] + '.' + ip_parts[1] + '.' + ip_parts[2] + '.' + multi_dev_scb_work[index].comm_addr.ToString(); 
                    Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    socket.Close();
                    multi_dev_scb_work[index].client.Close();
                    multi_dev_scb_work[index].client = new TcpClient();
                    multi_dev_scb_work[index].timeoutObject = new ManualResetEvent(false);
                    multi_dev_scb_work[index].client.SendTimeout = 1500;
                    multi_dev_scb_work[index].client.ReceiveTimeout = 1500;
                    midVar state = new midVar();
                    state.index = index;
                    multi_dev_scb_work[index].client.BeginConnect(IPAddress.Parse(tmpIP),
                        502, new AsyncCallback(CallBackMethd), state);
                    if (!multi_dev_scb_work[index].timeoutObject.WaitOne(1000, false))
                    {
                        multi_dev_scb_work[index].client.Close();
                    }
                }

                if ((multi_dev_scb_work[index].client.Client != null) && multi_dev_scb_work[index].client.Client.Connected)
                {
                    ModbusIpMaster master = ModbusIpMaster.CreateIp(multi_dev_scb_work[index].client);
                    {
                        master.Transport.ReadTimeout = 1500;
                        master.Transport.Retries = 5;   //--设置重试次数
                        master.Transport.WriteTimeout = 1500;
                        int readAddr = 0;
                        int readLong = 0;
                        if (multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len > 96)
                        {
                            int sub = multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len / 96;
                            if (multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len % 96 > 0)
                                sub++;
                            if (multi_dev_scb_work[index].conn_subpacket_index < sub - 1)
                                multi_dev_scb_work[index].conn_subpacket_index++;
                            else
                                multi_dev_scb_work[index].conn_subpacket_index = 0;
                            readAddr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr + multi_dev_scb_work[index].conn_subpacket_index * 96;
                            if (multi_dev_scb_work[index].conn_subpacket_index == sub - 1)
                                readLong = multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len - multi_dev_scb_work[index].conn_subpacket_index * 96;
                            else
                            {
                                readLong = 96;
                            }
                        }
                        else
                        {
                            readAddr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr;
                            readLong = multi_dev_scb_work[index].chn_num * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len;
                            multi_dev_scb_work[index].conn_subpacket_index = 0;
                        }

                        ushort[] registers;
                        if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].read_code == 4)
                        {
                            registers = master.ReadInputRegisters(1, (ushort)(readAddr), (ushort)readLong);
                        }
                        else
                        {
                            registers = master.ReadHoldingRegisters(1, (ushort)(readAddr), (ushort)readLong);
                        }

                        if (registers != null && registers.Length == readLong)
                        {
                            for (int t = 0; t < readLong / serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len; t++)
                            {
                                if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 1)
                                {
                                    DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 96 + t] = Convert.ToSingle(registers[t] >= 32768 ? registers[t] - 65536 : registers[t]) / 10;
                                }
                                else if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 2)
                                {
                                    int nTemp = 0;
                                    if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_type == 0)
                                    {
                                        // For 32-bit integers on non-universal devices, the value
                                        // is scaled by the shared DevInfo.dev_patrol_Dot: 2
                                        // divides by 100, 1 divides by 10, and any other value
                                        // leaves that dev_data entry unchanged.
                                        if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].universal_flag == false)
                                        {
                                            nTemp = (registers[t * 2] << 16) + (registers[t * 2 + 1] & 0xFFFF);
                                            if (DevInfo.dev_patrol_Dot == 2)
                                                DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = Convert.ToSingle(nTemp) / 100;
                                            else if (DevInfo.dev_patrol_Dot == 1)
                                                DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = Convert.ToSingle(nTemp) / 10;

                                        }
                                        else
                                        {
                                            // Universal devices scale each channel by its own
                                            // decimal count, which net_read_confifg stored at the
                                            // same position, and Int32.MaxValue is stored as
                                            // float.MaxValue. Example: 12345 with dot 3 becomes
                                            // 12.345. A dot outside 1 to 4 leaves dev_data
                                            // unchanged.
                                            nTemp = (registers[t * 2] << 16) + (registers[t * 2 + 1] & 0xFFFF);
                                            if (nTemp == Int32.MaxValue)
                                            {
                                                DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = float.MaxValue;
                                            }
                                            else
                                            {
                                                if (DevInfo.dev_universal_dot[offset+multi_dev_scb_work[index].conn_subpacket_index * 48 + t] ==4)
                                                    DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = Convert.ToSingle(nTemp) / 10000;
                                                else if (DevInfo.dev_universal_dot[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] == 3)
                                                    DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = Convert.ToSingle(nTemp) / 1000;
                                                else if (DevInfo.dev_universal_dot[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] == 2)
                                                    DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = Convert.ToSingle(nTemp) / 100;
                                                else if (DevInfo.dev_universal_dot[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] == 1)
                                                    DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = Convert.ToSingle(nTemp) / 10;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Float pairs are decoded as in serial_read_data, with NaN
                                        // stored as float.MaxValue.
                                        int a = t * 2;
                                        Byte[] uBytes = new Byte[4];
                                        uBytes[1] = Convert.ToByte(registers[a] / 256);
                                        uBytes[0] = Convert.ToByte(registers[a] % 256);
                                        uBytes[3] = Convert.ToByte(registers[a + 1] / 256);
                                        uBytes[2] = Convert.ToByte(registers[a + 1] % 256);
                                        float ftemp = BitConverter.ToSingle(uBytes, 0);
                                        if (float.IsNaN(ftemp))
                                            DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = float.MaxValue;
                                        else
                                            DevInfo.dev_data[offset + multi_dev_scb_work[index].conn_subpacket_index * 48 + t] = ftemp;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                            return_flag = true;
                        }
                        else
                        {
                            return_flag = false;
                            multi_dev_scb_work[index].client.Close();
                        }
                    }
                }
            }
            catch
            {
                return_flag = false;
                multi_dev_scb_work[index].client.Close();
            }
            return return_flag;
        }
    }
}
