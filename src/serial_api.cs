/*
 * Holds a table of supported meter models and uses it to identify a meter on a serial port, then
 * polls its readings over Modbus RTU and sets its clock. serial_api_init must run first to fill
 * dev_conn_scb. serial_check_device sends a 0x5A probe with a two-byte challenge, and
 * check_device_info validates the reply, fills DevInfo and sets Dev_Conn_index to the matching
 * table row. serial_read_data and serial_sync_time then read that row for register addresses,
 * counts and decoding. Dev_Conn_index, conn_subpacket_index and read_tick are static, so state
 * carries over between calls.
 */
using HidLibrary;
using System;
using System.IO.Ports;

namespace TempPatrol
{
    class serial_api
    {
        // support devices
        private static readonly int Dev_Conn_total = 36;
        public static readonly byte DEV_MUTIL_8CH = 1;   //8通道多路巡检仪
        public static readonly byte DEV_MUTIL_16CH = 2;  //16通道多路巡检仪
        public static Dev_Conn_Scb[] dev_conn_scb;
        /// <summary>
        /// Row of dev_conn_scb for the identified device, or -1 until check_device_info finds a
        /// match; every read and the time write index the table with it.
        /// </summary>
        public static int Dev_Conn_index = -1;
        /// <summary>
        /// Set to 5 by serial_check_device after a reply is parsed or an exception is caught, but
        /// not on its early return when nothing or too much arrives.
        /// </summary>
        private static int conn_repeat = 0;
        /// <summary>
        /// Which 64-register block serial_read_data fetches next when a device's channels span more
        /// than one block; it rotates by one on each call.
        /// </summary>
        private static int conn_subpacket_index = 0;
        /// <summary>
        /// Counts serial_read_data calls on WT210/WT220-class devices; its low bit chooses between
        /// a second configuration read and an alarm read.
        /// </summary>
        public static int read_tick = 0;
        
        /// <summary>
        /// One supported model: how to read its channel registers and where to write its clock.
        /// </summary>
        public struct Dev_Conn_Scb
        {
            /// <summary>
            /// Model name that selects the read path in serial_read_data; variant rows share it
            /// with their base row.
            /// </summary>
            public String dev_ser;
            /// <summary>
            /// Name compared with the model string the device reports; the lookup takes the first
            /// row that matches.
            /// </summary>
            public String manu_ser;
            /// <summary>
            /// 4 reads with ReadInputRegisters; any other value uses ReadHoldingRegisters.
            /// </summary>
            public byte read_code;  //功能码
            public ushort data_addr;    //数据地址
            /// <summary>
            /// Registers per channel; only 1 and 2 are decoded, and any other value stops decoding.
            /// </summary>
            public byte data_len; //数据长度，一般为1，也有例外
            public byte data_dot; //数据小数点
            /// <summary>
            /// Only used when data_len is 2: 0 means a signed 32-bit integer scaled by 100,
            /// anything else an IEEE float.
            /// </summary>
            public byte data_type; //数据类型, 默认为0，如果为1，表示浮点数
            public bool universal_flag;
            /// <summary>
            /// First of six registers written by serial_sync_time.
            /// </summary>
            public ushort time_addr; //时间设置地址
        }

        /// <summary>
        /// Fills the model table; must run before check_device_info, which loops over all
        /// Dev_Conn_total rows. Variant rows are placed right after their base row because the
        /// lookup reaches them by adding to the base index.
        /// </summary>
        public static void serial_api_init()
        {
            int i = 0;
            dev_conn_scb = new Dev_Conn_Scb[Dev_Conn_total];
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WM-Y01",
                manu_ser = "WM-Y01",
                read_code = 4,
                data_addr = 12,
                data_len = 2,
                data_dot = 2,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "PZ1000",
                manu_ser = "PZ1000",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 0
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "PZ1000S",
                manu_ser = "PZ1000S",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 0
            };
            // Its manu_ser repeats the row above, and since the lookup stops at the first match, a
            // device reporting that name resolves to the row above.
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "PZ1000P",
                manu_ser = "PZ1000S",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 0

            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT100",
                manu_ser = "WT100",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 4
            };
            // WT100P and WT100S are matched by their own reported names but keep dev_ser WT100, so
            // they read the same way as WT100.
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT100",
                manu_ser = "WT100P",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT100",
                manu_ser = "WT100S",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr =4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT200",
                manu_ser = "WT200",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 0x84
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT201",
                manu_ser = "WT201",
                read_code = 4,
                data_addr = 0x110,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1
            };
            // Base row for WT210; the next two rows (E, EX) are chosen by firmware version in
            // check_device_info, so they must stay directly below it in this order.
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT210",
                manu_ser = "WT210",
                read_code = 4,
                data_addr = 0x48,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1,
                universal_flag = true
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT210",
                manu_ser = "WT210E",
                read_code = 4,
                data_addr = 0x70,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1,
                universal_flag = true
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT210",
                manu_ser = "WT210EX",
                read_code = 4,
                data_addr = 0xe8,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1,
                universal_flag = true
            };
            // Base row for WT220; the E row directly below is chosen when the firmware version is
            // at least 512.
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT220",
                manu_ser = "WT220",
                read_code = 4,
                data_addr = 0x48,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1,
                universal_flag = true
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT220",
                manu_ser = "WT220E",
                read_code = 4,
                data_addr = 0x70,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1,
                universal_flag = true
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT300",
                manu_ser = "WT300",
                read_code = 4,
                data_addr = 0x48,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT310",
                manu_ser = "WT310",
                read_code = 4,
                data_addr = 0x48,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1,
                universal_flag = true
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT300S",
                manu_ser = "WT300S",
                read_code = 4,
                data_addr = 0x2a,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT310S",
                manu_ser = "WT310S",
                read_code = 4,
                data_addr = 0x2a,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1
            };
            // WT320S is matched by dev_ser in serial_read_data and read through comm_ws32 instead
            // of the register loop.
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT320S",
                manu_ser = "WT320S",
                read_code = 4,
                data_addr = 0x2a,
                data_len = 2,
                data_dot = 2,
                time_addr = 0,
                data_type = 1,
                universal_flag = true
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WM-Y02",
                manu_ser = "WM-Y02",
                read_code = 4,
                data_addr = 12,
                data_len = 2,
                data_dot = 1,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WM-Y03",
                manu_ser = "WM-Y03",
                read_code = 4,
                data_addr = 12,
                data_len = 2,
                data_dot = 2,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "TDP200",
                manu_ser = "TDP200",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "MT500P",
                manu_ser = "MT500P",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "MT500S",
                manu_ser = "MT500S",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 4
            };
            // WP18 gets a fixed 16-by-16 unit and decimal layout in check_device_info once
            // identified.
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WP18",
                manu_ser = "WP18",
                read_code = 4,
                data_addr = 2,
                data_len = 2,
                data_dot = 2,
                time_addr = 2,
                data_type = 0,
                universal_flag = true
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "MT500X",
                manu_ser = "MT500X",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "WT100E",
                manu_ser = "WT100E",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 2,
                data_dot = 2,
                time_addr = 4
            };
            dev_conn_scb[i++] = new Dev_Conn_Scb
            {
                dev_ser = "IV580",
                manu_ser = "IV580",
                read_code = 3,
                data_addr = 0x1000,
                data_len = 1,
                data_dot = 1,
                time_addr = 4
            };
        }

        /// <summary>
        /// Reflected CRC-16 with seed 0xA5A5 and polynomial 0xB01F over the first len bytes,
        /// shifting right one bit at a time; used to compute the reply value expected for the
        /// probe's challenge bytes.
        /// </summary>
        public static int crc16_tst(byte[] data, int len)
        {
            int Result = 0xA5A5;
            int Poly = 0xB01F;
            int i;
            int j;

            for (i = 0; i < len; i++)
            {
                Result ^= data[i];
                for (j = 0; j < 8; j++)
                {
                    int Flag = Result & 1;
                    Result >>= 1;
                    if (Flag == 1) Result ^= Poly;
                }
            }

            return Result;
        }

        /// <summary>
        /// Parses the probe reply in mbuffer and fills DevInfo. crc is the value the device must
        /// echo in bytes 2-3, big-endian. A 12-byte frame carries channels, sensors and unit code;
        /// 14 bytes or more also carry a version, and more than 16 bytes add a name whose length is
        /// byte 13 and whose text starts at byte 14. The reported name is then looked up in
        /// dev_conn_scb. Returns true only when the frame passes both checks and a table row
        /// matches.
        /// </summary>
        public static bool check_device_info(byte[] mbuffer, int length, ushort crc)
        {
            bool flag = false;

            if (length > 0 && length < 128)
            {
                // GlobalVar.crc16 over the whole frame, including its trailing checksum, must give
                // 0; a 12-byte frame leaves dev_mode_serial as it was.
                if (GlobalVar.crc16(mbuffer, length) == 0 && length == 12)
                {
                    if (crc == mbuffer[2] * 256 + mbuffer[3])
                    {
                        DevInfo.dev_patrol_chn = mbuffer[4] * 256 + mbuffer[5];
                        DevInfo.dev_patrol_sensors = mbuffer[6] * 256 + mbuffer[7];
                        DevInfo.dev_patrol_UINT = mbuffer[8] * 256 + mbuffer[9];
                        flag = true;
                    }
                }
                else if (GlobalVar.crc16(mbuffer, length) == 0 && length >= 14)
                {
                    if (crc == mbuffer[2] * 256 + mbuffer[3])
                    {
                        DevInfo.dev_patrol_chn = mbuffer[4] * 256 + mbuffer[5];
                        DevInfo.dev_patrol_sensors = mbuffer[6] * 256 + mbuffer[7];
                        DevInfo.dev_patrol_UINT = mbuffer[8] * 256 + mbuffer[9];
                        DevInfo.dev_patorl_ver = mbuffer[10] * 256 + mbuffer[11];
                        // In this longer frame a zero channel count is rejected even when the echo
                        // matches.
                        if (DevInfo.dev_patrol_chn > 0) flag = true;
                    }
                    if (length > 16)
                    {
                        if (mbuffer[13] > 0)
                        {
                            byte[] name_data = new byte[mbuffer[13]];
                            for (int i = 0; i < mbuffer[13]; i++)
                                name_data[i] = mbuffer[14 + i];
                            DevInfo.dev_mode_serial = System.Text.Encoding.UTF8.GetString(name_data);
                        }
                    }
                    else
                    {
                        // Frames of 14 to 16 bytes carry no name, so the model defaults to PZ1000.
                        DevInfo.dev_mode_serial = "PZ1000";
                    }
                }
             
                // The lookup runs even when the checks above failed; a match then leaves flag
                // false but still copies the row's dot and universal flag into DevInfo.
                Dev_Conn_index = -1;
                //去除非法的0值 
                DevInfo.dev_mode_serial = DevInfo.dev_mode_serial.Replace("\0", "");
                for (int i = 0; i < Dev_Conn_total; i++)
                {
                    if (DevInfo.dev_mode_serial == dev_conn_scb[i].manu_ser)
                    {
                        Dev_Conn_index = i;
                        // Version bump from the base row, for example WT210 with version 520
                        // passes both tests and moves two rows to WT210EX, while version 515 moves
                        // one row to WT210E.
                        if ((DevInfo.dev_mode_serial == "WT220") ||
                            (DevInfo.dev_mode_serial == "WT210"))
                        {
                            //版本号>512支持E型号
                            if (DevInfo.dev_patorl_ver >= 512)
                                Dev_Conn_index++;
                        }
                        if (DevInfo.dev_mode_serial == "WT210")
                        {
                            if (DevInfo.dev_patorl_ver >= 519)//0.2.9
                                Dev_Conn_index++;
                        }
                        break;
                    }
                }

                if (Dev_Conn_index == -1)
                    flag = false;
                else
                {
                    DevInfo.dev_universal_flag = dev_conn_scb[Dev_Conn_index].universal_flag;
                    DevInfo.dev_patrol_Dot = dev_conn_scb[Dev_Conn_index].data_dot;
                    if (DevInfo.dev_mode_serial == "WM-Y02")
                    {
                        DevInfo.dev_patrol_UINT = 0x11;
                    }
                    else if (DevInfo.dev_mode_serial == "WP18")
                    {
                        // Fills 16 groups of 16 slots (256 entries): every slot gets 2 decimals,
                        // the first 10 units are cleared, and slots 0-5 get named units, with 3
                        // decimals on slots 1 and 3 and 4 on slot 5; units in slots 10-15 keep
                        // their old values.
                        int index = 0;
                        for (int i = 0; i < 16; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                DevInfo.dev_universal_dot[index + j] = 2;
                            }
                            for (int j = 0; j < 10; j++)
                            {
                                DevInfo.dev_universal_UINT[index + j] = 0;
                            }

                            DevInfo.dev_universal_UINT[index + 0] = DevInfo.UINT_Find("V");
                            DevInfo.dev_universal_UINT[index + 1] = DevInfo.UINT_Find("A");
                            DevInfo.dev_universal_dot[index + 1] = 3;
                            DevInfo.dev_universal_UINT[index + 2] = DevInfo.UINT_Find("Hz");
                            DevInfo.dev_universal_UINT[index + 3] = DevInfo.UINT_Find("");
                            DevInfo.dev_universal_dot[index + 3] = 3;
                            DevInfo.dev_universal_UINT[index + 4] = DevInfo.UINT_Find("W");
                            DevInfo.dev_universal_UINT[index + 5] = DevInfo.UINT_Find("KWH");
                            DevInfo.dev_universal_dot[index + 5] = 4;
                            DevInfo.dev_universal_UINT[index + 7] = 0x11;
                            index += 16;
                        }
                    }
                }
            }
            else
            {
                flag = false;
            }

            return flag;
        }
        /// <summary>
        /// Sends the identification probe and hands the reply to check_device_info. The frame is
        /// address 1, function 0x5A, the current millisecond as two big-endian bytes, then
        /// GlobalVar.crc16 low byte first; for example 300 ms gives challenge bytes 0x01 0x2C. Any
        /// exception, including a port that is not open, returns false.
        /// </summary>
        public static bool serial_check_device(SerialPort serialPort_Dev)
        {
            bool flag = false;

            try
            {
                byte[] mbuffer = new byte[256];
                byte[] cbuffer = new byte[2];

                mbuffer[0] = Convert.ToByte(0x1);
                mbuffer[1] = 0x5A;
                mbuffer[2] = Convert.ToByte(DateTime.Now.Millisecond / 256);
                mbuffer[3] = Convert.ToByte(DateTime.Now.Millisecond % 256);
                int crc = GlobalVar.crc16(mbuffer, 4);
                mbuffer[4] = Convert.ToByte(crc % 256);
                mbuffer[5] = Convert.ToByte(crc / 256);

                cbuffer[0] = mbuffer[2];
                cbuffer[1] = mbuffer[3];
                // Expected echo: crc16_tst over the two challenge bytes, compared later with reply
                // bytes 2-3.
                crc = crc16_tst(cbuffer, 2);

                serialPort_Dev.Write(mbuffer, 0, 6);
                // The reply is collected after a fixed 300 ms wait rather than read as it arrives,
                // so a slower device counts as no answer.
                System.Threading.Thread.Sleep(300);

                int rddata = serialPort_Dev.BytesToRead;
                if (rddata > 0 && rddata < 128)
                {
                    serialPort_Dev.Read(mbuffer, 0, rddata);
                    flag = check_device_info(mbuffer, rddata, (ushort)crc);
                }
                else
                {
                    // A reply of 128 bytes or more is drained from the port and rejected; this
                    // early return skips setting conn_repeat.
                    if (rddata > 0)
                        serialPort_Dev.Read(mbuffer, 0, 256);
                    return false;
                }
            }
            catch
            {
                flag = false;
            }
            conn_repeat = 5;
            return flag;
        }

        /// <summary>
        /// Joins two registers, high word first, into the bits of an IEEE single; for example
        /// 0x3F80 and 0x0000 give 1.0f. GetBytes and ToSingle use the same byte order, so the bit
        /// pattern is kept on either endianness.
        /// </summary>
        public static float TwoUInt16ToFloat(ushort high, ushort low)
        {
            int i = high << 16;
            i += (low & 0xffff);
            byte[] byte_buffer = BitConverter.GetBytes(i);

            return BitConverter.ToSingle(byte_buffer, 0);
        }

        /// <summary>
        /// Reads one input register per channel from address 0x20 of slave 1; the low byte is the
        /// channel's unit code and the high byte its decimal count, for example 0x0211 gives unit
        /// 0x11 with 2 decimals. A short reply or an exception returns false.
        /// </summary>
        public static bool serial_read_config(global::Modbus.Device.ModbusSerialMaster master)
        {
            bool flag = false;
            try
            {
                ushort[] rddata = master.ReadInputRegisters(1, 0x20, (ushort)DevInfo.dev_patrol_chn);
                if (rddata != null && rddata.Length == DevInfo.dev_patrol_chn)
                {
                    for (int i = 0; i < DevInfo.dev_patrol_chn; i++)
                    {
                        DevInfo.dev_universal_UINT[i] = (byte)(rddata[i] % 256);
                        DevInfo.dev_universal_dot[i] = (byte)(rddata[i] / 256);
                    }
                    flag = true;
                }
            }
            catch
            {

            }

            return flag;
        }


        /// <summary>
        /// Polls one block of channel readings into DevInfo.dev_data. It builds a new RTU master on
        /// each call with 1000 ms timeouts and 5 retries. With Dev_Conn_index still -1 the table
        /// access throws and the catch returns false. Early returns skip the multi-device handler
        /// at the end.
        /// </summary>
        public static bool serial_read_data(SerialPort serialPort_Dev)
        {
            bool flag = true;

            try
            {
                global::Modbus.Device.ModbusSerialMaster master = global::Modbus.Device.ModbusSerialMaster.CreateRtu(serialPort_Dev);
                master.Transport.ReadTimeout = 1000;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1000;
                if (dev_conn_scb[Dev_Conn_index].dev_ser == "WT320S")
                {
                    comm_ws32 wcom32 = new comm_ws32(master);
                    return wcom32.read_parameters();
                }
                else
                {
                    ushort[] rddata = null;
                    if (dev_conn_scb[Dev_Conn_index].dev_ser == "WT210" ||
                        dev_conn_scb[Dev_Conn_index].dev_ser == "WT220" )
                    {
                        // dev_ser also covers the E and EX rows, so those variants take this path
                        // too; a failed configuration read aborts before any channel data is read.
                        if (!serial_read_config(master))
                        {
                            return false;
                        }
                        // Odd ticks read the configuration again, even ticks read alarms; either
                        // failure ends the call.
                        read_tick++;
                        if ((read_tick & 0x01) > 0)
                            flag = serial_read_config(master);
                        else
                            flag = comm_serial.serial_api_read_alarm(master);
                        if (flag == false) return flag;
                    }

                    //读取通道数据
                    int addr = 0;
                    int rd_ch = 0;
                    // Channels need chn times data_len registers; more than 64 are split into
                    // 64-register blocks, one per call.
                    if ((DevInfo.dev_patrol_chn * dev_conn_scb[Dev_Conn_index].data_len) > 64)
                    {
                        //分包，每个包64字节
                        int subpackets = DevInfo.dev_patrol_chn * dev_conn_scb[Dev_Conn_index].data_len / 64;
                        // Rounds up: 40 channels of 2 registers is 80, giving 1 full block plus 16
                        // left over, so 2 blocks.
                        if ((DevInfo.dev_patrol_chn * dev_conn_scb[Dev_Conn_index].data_len % 64) > 0) subpackets++;
                        // The index advances before use, so the first call after start reads block
                        // 1: with 2 blocks it reads from data_addr+64 with rd_ch 80-64=16, and the
                        // next call wraps to block 0 with 64 registers.
                        if (conn_subpacket_index < (subpackets - 1))
                            conn_subpacket_index++;
                        else conn_subpacket_index = 0;
                        addr = dev_conn_scb[Dev_Conn_index].data_addr + conn_subpacket_index * 64;

                        if (conn_subpacket_index == (subpackets - 1))
                            rd_ch = DevInfo.dev_patrol_chn * dev_conn_scb[Dev_Conn_index].data_len - conn_subpacket_index * 64;
                        else
                        {
                            rd_ch = 64;
                        }
                    }
                    else
                    {
                        addr = dev_conn_scb[Dev_Conn_index].data_addr;
                        rd_ch = DevInfo.dev_patrol_chn * dev_conn_scb[Dev_Conn_index].data_len;
                        // Reset so the store offsets below start at channel 0 when everything fits
                        // in one read.
                        conn_subpacket_index = 0;
                    }
                    if (dev_conn_scb[Dev_Conn_index].read_code == 4)
                    {
                        rddata = master.ReadInputRegisters(1, (ushort)addr, (ushort)rd_ch);
                    }
                    else
                    {
                        rddata = master.ReadHoldingRegisters(1, (ushort)addr, (ushort)rd_ch);
                    }

                    // A reply of the wrong length keeps the old values and returns false.
                    if (rddata != null && rddata.Length == rd_ch)
                    {
                        // rd_ch divided by data_len is the number of channels in this block, so a
                        // 64-register block holds 64 one-register channels or 32 two-register
                        // channels; that is why the store offsets use 64 and 32.
                        for (int i = 0; i < rd_ch / dev_conn_scb[Dev_Conn_index].data_len; i++)
                        {
                            if (dev_conn_scb[Dev_Conn_index].data_len == 1)
                            {
                                // Signed 16-bit with one decimal: 65526 becomes -10 and is stored
                                // as -1.0.
                                if (rddata[i] >= 32768)
                                {
                                    DevInfo.dev_data[conn_subpacket_index * 64 + i] = Convert.ToSingle(-65536 + rddata[i]) / 10;
                                }
                                else
                                {
                                    DevInfo.dev_data[conn_subpacket_index * 64 + i] = Convert.ToSingle(rddata[i]) / 10;
                                }
                            }
                            else if (dev_conn_scb[Dev_Conn_index].data_len == 2)
                            {
                                if (dev_conn_scb[Dev_Conn_index].data_type == 0)
                                {
                                    // Signed 32-bit, high word first, scaled by 100: registers
                                    // 0x0000 and 0x09C4 give 2500, stored as 25.00; 0x7FFFFFFF is
                                    // stored as float.MaxValue.
                                    int tmp32 = rddata[i * 2] << 16;
                                    tmp32 += (rddata[i * 2 + 1] & 0xffff);
                                    if (tmp32 == 0x7fffffff)
                                    {
                                        DevInfo.dev_data[conn_subpacket_index * 32 + i] = float.MaxValue;
                                    }
                                    else
                                    {
                                        DevInfo.dev_data[conn_subpacket_index * 32 + i] = Convert.ToSingle(tmp32) / 100;
                                    }
                                }
                                else
                                {
                                    // On a little-endian host this puts register j in the low half
                                    // of the float and register j+1 in the high half, the reverse
                                    // of TwoUInt16ToFloat; for example 0x0000 then 0x3F80 gives
                                    // 1.0f, and NaN is stored as float.MaxValue.
                                    int j = i * 2;
                                    byte[] data_buffer = new byte[4];

                                    data_buffer[1] = Convert.ToByte(rddata[j] / 256);
                                    data_buffer[0] = Convert.ToByte(rddata[j] % 256);
                                    data_buffer[3] = Convert.ToByte(rddata[j + 1] / 256);
                                    data_buffer[2] = Convert.ToByte(rddata[j + 1] % 256);
                                    float tmp32 = BitConverter.ToSingle(data_buffer, 0);
                                    if (float.IsNaN(tmp32))
                                        DevInfo.dev_data[conn_subpacket_index * 32 + i] = float.MaxValue;
                                    else
                                        DevInfo.dev_data[conn_subpacket_index * 32 + i] = tmp32;
                                }
                            }
                            else break;
                        }
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
            catch
            {
                flag = false;
            }
            // After a successful read in multi-device mode, Multi_Dev_Info.dev_conn_handler runs.
            if (flag&&DataComm.mult_dev_mode) Multi_Dev_Info.dev_conn_handler();
            return flag;
        }

        /// <summary>
        /// Writes year, month, day, hour, minute and second, one register each, to time_addr of the
        /// identified row on slave 1, with a single retry; any exception, including an unidentified
        /// device, returns false.
        /// </summary>
        public static bool serial_sync_time(SerialPort serialPort_Dev)
        {
            bool flag = true;

            try
            {
                global::Modbus.Device.ModbusSerialMaster master = global::Modbus.Device.ModbusSerialMaster.CreateRtu(serialPort_Dev);
                master.Transport.ReadTimeout = 1000;
                master.Transport.Retries = 1;
                master.Transport.WriteTimeout = 1000;
                ushort[] rddata = new ushort[6];
                // The time sent is one second ahead of the local clock.
                DateTime dt = DateTime.Now.AddSeconds(1);
                rddata[0] = Convert.ToUInt16(dt.Year);
                rddata[1] = Convert.ToUInt16(dt.Month);
                rddata[2] = Convert.ToUInt16(dt.Day);
                rddata[3] = Convert.ToUInt16(dt.Hour);
                rddata[4] = Convert.ToUInt16(dt.Minute);
                rddata[5] = Convert.ToUInt16(dt.Second);
                master.WriteMultipleRegisters(1, dev_conn_scb[Dev_Conn_index].time_addr, rddata);
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Builds a raw frame in data and returns its length. Functions 3 and 4 give 8 bytes: slave
        /// 1, function, address and quantity big-endian, then GlobalVar.crc16 low byte first; for
        /// example cmd 3, addr 0x1000, qty 8 starts 01 03 10 00 00 08. Any other cmd returns 0 and
        /// leaves data unchanged. data must hold at least 8 bytes.
        /// </summary>
        public static int serial_modbus_buf_ins(byte cmd,ushort addr,ushort qty,byte[] data)
        {
            int length = 0;
            int crc;
            if (cmd == 0x3 || cmd == 0x4)
            {
                data[length++] = 0x01;
                data[length++] = cmd;
                data[length++] = Convert.ToByte(addr / 256);
                data[length++] = Convert.ToByte(addr % 256);
                data[length++] = Convert.ToByte(qty / 256);
                data[length++] = Convert.ToByte(qty % 256);
                crc = GlobalVar.crc16(data, length);
                data[length++] = Convert.ToByte(crc % 256);
                data[length++] = Convert.ToByte(crc / 256);
            }
            else if(cmd == 0x5a)
            {
                // Same 6-byte probe as serial_check_device, followed in bytes 6-7 by the expected
                // crc16_tst echo, high byte first, matching how check_device_info reads reply
                // bytes 2-3.
                data[0] = Convert.ToByte(0x1);
                data[1] = 0x5A;
                data[2] = Convert.ToByte(DateTime.Now.Millisecond / 256);
                data[3] = Convert.ToByte(DateTime.Now.Millisecond % 256);
                crc = GlobalVar.crc16(data, 4);
                data[4] = Convert.ToByte(crc % 256);
                data[5] = Convert.ToByte(crc / 256);

                crc = crc16_tst(new byte[] { data[2], data[3] }, 2);
                data[6] = Convert.ToByte(crc / 256);
                data[7] = Convert.ToByte(crc % 256);
                length = 8;
            }
            return length;
        }
    }
}
