/*
 * Exchanges Modbus-style request/reply frames with the device over HID through
 * DataComm.hid_send_data. It probes for the device, reads live channel values, unit and decimal
 * settings, coil states and per-board channel and alarm settings, and writes settings, one coil
 * and the clock. Requests are built by serial_api.serial_modbus_buf_ins or by hand with unit 0x01
 * and a CRC appended low byte first; replies are parsed from byte 3 after the byte count in byte 2
 * is checked. Results go into shared static arrays, and DataComm.DataComm_Event_data is the common
 * staging buffer for the board reads and writes, so each read must be used or edited before the
 * next one overwrites it. Every method catches all exceptions and reports failure as false.
 */
using System;
using HidLibrary;
using System.Timers;


namespace TempPatrol
{
    class comm_hid
    {
        /// <summary>
        /// Counts data polls on WT210/WT220 devices; its lowest bit picks which extra read runs
        /// before the data frame.
        /// </summary>
        static int read_tick = 0;
        static int conn_repeat = 0;
        /// <summary>
        /// Index of the 96-register frame read by the last data poll; it persists between calls so
        /// large channel sets are fetched one frame per poll.
        /// </summary>
        static int conn_subpacket_index = 0;

        /// <summary>
        /// 通过HID与下位机通信，查询此通信口是否有设备接入
        /// </summary>
        /// <returns>返回有无设备</returns>
        public static bool serial_check_device_from_hid()
        {
            // Sends an 8-byte function-0x5A request. The reply, with a length of reply byte 13
            // plus 16, and the request's bytes 6 and 7 as one 16-bit value, go to
            // serial_api.check_device_info, which decides the result.
            bool ret = false;
            try
            {
                byte[] buf = new byte[128];
                serial_api.serial_modbus_buf_ins(0X5A, 0X0000, 0, buf);
                int crc = buf[6] * 256 + buf[7];
                byte[] rec = new byte[2048];
                int rec_len = DataComm.hid_send_data(buf, 8, rec);
                if (rec_len > 0)
                {
                    rec_len = 16 + rec[13];
                    ret = serial_api.check_device_info(rec, rec_len, (UInt16)crc);
                }
            }
            catch
            {
                ret = false;
            }
            conn_repeat = 5;      //hid 连接失败会自动轮询查找设备，重新设置首次连接标志

            return ret;
        }

        /// <summary>
        /// Reads one register per patrolled channel starting at register 32 with the connected
        /// device's read function code. Each word's low byte becomes the channel's unit code and
        /// its high byte its decimal setting, so 0x0201 gives unit 1 and decimals 2. Unless the
        /// byte count equals twice the channel count, both arrays are left untouched and false is
        /// returned.
        /// </summary>
        public static bool hid_read_config()
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[128];
                byte[] rec = new byte[2048];
                int send_len = serial_api.serial_modbus_buf_ins(serial_api.dev_conn_scb[serial_api.Dev_Conn_index].read_code, (UInt16)(32), (UInt16)DevInfo.dev_patrol_chn, buf);

                int rec_len = DataComm.hid_send_data(buf, send_len, rec);
                if (rec_len > 0)
                {
                    int byteToReceive = DevInfo.dev_patrol_chn;
                    if (rec[2] == byteToReceive * 2)
                    {
                        UInt16[] data = new UInt16[byteToReceive];
                        send_len = 3;
                        for (int i = 0; i < byteToReceive; i++)
                        {
                            data[i] = Convert.ToUInt16((rec[send_len] * 256) + rec[send_len + 1]);
                            send_len += 2;
                        }
                        if (data != null)
                        {
                            if (data.Length == DevInfo.dev_patrol_chn)
                            {
                                for (int i = 0; i < DevInfo.dev_patrol_chn; i++)
                                {
                                    DevInfo.dev_universal_UINT[i] = (byte)(data[i] % 256);
                                    DevInfo.dev_universal_dot[i] = (byte)(data[i] / 256);
                                }
                                ret = true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Fetches a board's 160 channel-setup registers as two 80-register reads at board*160+8192
        /// and +80 (board 2: 8512 and 8592) into DataComm_Event_data[0..159]. The second read is
        /// sent only after the first parses; if it then fails, the first half has already been
        /// overwritten and false is returned.
        /// </summary>
        public static bool hid_read_chn_setup(int board)
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[128];
                byte[] rec = new byte[2048];
                int send_len = serial_api.serial_modbus_buf_ins(0X03, (UInt16)(board * 160 + 8192), (UInt16)80, buf);
                int rec_len = DataComm.hid_send_data(buf, send_len, rec);
                if (rec_len > 0)
                {
                    int byteToReceive = 80;
                    if (rec[2] == byteToReceive * 2)
                    {
                        UInt16[] data = new UInt16[byteToReceive];
                        send_len = 3;
                        for (int i = 0; i < byteToReceive; i++)
                        {
                            data[i] = Convert.ToUInt16((rec[send_len] * 256) + rec[send_len + 1]);
                            send_len += 2;
                        }
                        if (data != null)
                        {
                            if (data.Length == 80)
                            {
                                for (int i = 0; i < 80; i++)
                                {
                                    DataComm.DataComm_Event_data[i] = data[i];
                                }
                                //读取80-160设置参数
                                send_len = serial_api.serial_modbus_buf_ins(0X03, (UInt16)(board * 160 + 8192 + 80), (UInt16)80, buf);
                                rec_len = DataComm.hid_send_data(buf, send_len, rec);
                                if (rec_len > 0)
                                {
                                    if (rec[2] == byteToReceive * 2)
                                    {
                                        data = new UInt16[byteToReceive];
                                        send_len = 3;
                                        for (int i = 0; i < byteToReceive; i++)
                                        {
                                            data[i] = Convert.ToUInt16((rec[send_len] * 256) + rec[send_len + 1]);
                                            send_len += 2;
                                        }
                                        if (data != null)
                                        {
                                            if (data.Length == 80)
                                            {
                                                for (int i = 0; i < 80; i++)
                                                {
                                                    DataComm.DataComm_Event_data[80 + i] = data[i];
                                                }
                                                ret = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Reads a board's 80 alarm registers from board*80+4096 (board 1: 4176) into
        /// DataComm_Event_data[0..79], the same buffer the channel-setup read fills.
        /// </summary>
        public static bool hid_read_alarm_setup(int board)
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[128];
                byte[] rec = new byte[2048];
                int send_len = serial_api.serial_modbus_buf_ins(0X03, (UInt16)(board * 80 + 4096), (UInt16)80, buf);
                int rec_len = DataComm.hid_send_data(buf, send_len, rec);
                if (rec_len > 0)
                {
                    int byteToReceive = 80;
                    if (rec[2] == byteToReceive * 2)
                    {
                        UInt16[] data = new UInt16[byteToReceive];
                        send_len = 3;
                        for (int i = 0; i < byteToReceive; i++)
                        {
                            data[i] = Convert.ToUInt16((rec[send_len] * 256) + rec[send_len + 1]);
                            send_len += 2;
                        }
                        if (data != null)
                        {
                            if (data.Length == 80)
                            {
                                for (int i = 0; i < 80; i++)
                                {
                                    DataComm.DataComm_Event_data[i] = data[i];
                                }
                                ret = true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Writes the PC clock with function 0x10 as six registers: year, month, day, hour, minute
        /// and second, each big-endian, with only the year using both bytes.
        /// </summary>
        public static bool hid_sync_time()
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[128];
                // The destination register comes from the connected device's entry in
                // dev_conn_scb.
                UInt16 w_addr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].time_addr;
                int ptr = 0;
                buf[ptr++] = 0x01;
                buf[ptr++] = 0x10;
                buf[ptr++] = Convert.ToByte(w_addr / 256);
                buf[ptr++] = Convert.ToByte(w_addr % 256);
                buf[ptr++] = 0;
                buf[ptr++] = 6;
                // Byte count: six registers of two bytes each.
                buf[ptr++] = 12;
                DateTime now = DateTime.Now;
                buf[ptr++] = Convert.ToByte(now.Year / 256);
                buf[ptr++] = Convert.ToByte(now.Year % 256);
                buf[ptr++] = 0;
                buf[ptr++] = Convert.ToByte(now.Month);
                buf[ptr++] = 0;
                buf[ptr++] = Convert.ToByte(now.Day);
                buf[ptr++] = 0;
                buf[ptr++] = Convert.ToByte(now.Hour);
                buf[ptr++] = 0;
                buf[ptr++] = Convert.ToByte(now.Minute);
                buf[ptr++] = 0;
                buf[ptr++] = Convert.ToByte(now.Second);
                // The CRC covers every byte written so far and is appended low byte first.
                int crc = GlobalVar.crc16(buf, ptr);
                buf[ptr++] = Convert.ToByte(crc % 256);
                buf[ptr++] = Convert.ToByte(crc / 256);
                byte[] rec = new byte[2048];
                int rec_len = DataComm.hid_send_data(buf, ptr, rec);
                if (rec_len > 0)
                {
                    // A normal write reply is 8 bytes ending in its CRC, and the CRC of a frame
                    // that ends in its own CRC is 0, so only an intact reply is accepted.
                    if (GlobalVar.crc16(rec, 8) == 0)
                    {
                        ret = true;
                    }
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// 子类重载方法，通过HID口读取电压值
        /// </summary>
        public static bool serial_read_data_from_hid()
        {
            bool ret = false;

            try
            {
                if(serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT210"||
                   serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT220")
                {
                    // Alternates per call: odd ticks read the unit and decimal config, even ticks
                    // read the coils; if that read fails, the data read is skipped for this poll.
                    read_tick++;
                    if ((read_tick & 1) > 0)
                        ret = hid_read_config();
                    else
                        ret = hid_read_all_coil();
                    if (!ret)
                        return ret;
                }
                byte[] buf = new byte[1024];
                int read_addr = 0;
                int read_len = 0;
                // The total register count is channels times registers per value.
                if (DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len > 96)        //寄存器数据很大拆分成96个寄存器为一帧
                {
                    // Example: 64 channels of 2 registers is 128 registers, so 2 frames. The index
                    // advances before use, so from 0 this poll reads frame 1 (starting 96
                    // registers on, 32 long) and the next wraps to frame 0 (96 long).
                    int subpacket_total = DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len / 96;
                    if (DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len % 96 > 0)
                        subpacket_total++;
                    if (conn_subpacket_index < (subpacket_total - 1))
                    {
                        conn_subpacket_index++;
                    }
                    else
                        conn_subpacket_index = 0;
                    read_addr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr + conn_subpacket_index * 96;
                    if (conn_subpacket_index == (subpacket_total - 1))
                        read_len = DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len - conn_subpacket_index * 96;
                    else
                    {
                        read_len = 96;
                    }
                }
                else
                {
                    read_addr = serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_addr;
                    read_len = DevInfo.dev_patrol_chn * serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len;
                    // Reset so the destination offset below starts at element 0.
                    conn_subpacket_index = 0;
                }
                int send_len = serial_api.serial_modbus_buf_ins(serial_api.dev_conn_scb[serial_api.Dev_Conn_index].read_code, (UInt16)read_addr, (UInt16)read_len, buf);
                byte[] rec = new byte[2048];
                int rec_len = DataComm.hid_send_data(buf, send_len, rec);
                if (rec_len > 0)
                {
                    // The reply's byte count must equal two bytes per requested register, or
                    // nothing is stored.
                    if ((rec_len > 0) && (rec[2] == read_len * 2))
                    {
                        UInt16[] data = new UInt16[read_len];
                        send_len = 3;
                        for (int i = 0; i < read_len; i++)
                        {
                            data[i] = Convert.ToUInt16((rec[send_len] * 256) + rec[send_len + 1]);
                            send_len += 2;
                        }
                        if (data != null)
                        {
                            if (data.Length == read_len)
                            {
                                // Converts read_len/data_len values. The destination offset is the
                                // frame index times the values per 96-register frame: 96 for
                                // single-register values, 48 for pairs.
                                for (int i = 0; i < read_len / serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len; i++)
                                {
                                    if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 1)               //单寄存器数据
                                    {
                                        // Signed 16-bit tenths: 65526 becomes -10 and then -1.0.
                                        DevInfo.dev_data[conn_subpacket_index * 96 + i] = Convert.ToSingle(data[i] >= 32768 ? data[i] - 65536 : data[i]) / 10;
                                    }
                                    else if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_len == 2)          //双寄存器数据
                                    {
                                        if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].data_type == 0)          //整形
                                        {
                                            // High register first, then scaled by 1/100: registers
                                            // 0x0000 and 0x3039 (12345) give 123.45.
                                            int temp = ((data[i * 2] << 16) + (data[i * 2 + 1] & 0XFFFF));
                                            DevInfo.dev_data[conn_subpacket_index * 48 + i] = Convert.ToSingle(temp) / 100;
                                        }
                                        else //浮点类型
                                        {
                                            // On a little-endian machine this byte order makes the
                                            // first register the low 16 bits of the float and the
                                            // second register the high 16 bits; a NaN is stored as
                                            // float.MaxValue.
                                            int j = i * 2;
                                            byte[] uBytes = new byte[4];
                                            uBytes[1] = Convert.ToByte(data[j] / 256);
                                            uBytes[0] = Convert.ToByte(data[j] % 256);
                                            uBytes[3] = Convert.ToByte(data[j + 1] / 256);
                                            uBytes[2] = Convert.ToByte(data[j + 1] % 256);
                                            float temp = BitConverter.ToSingle(uBytes, 0);
                                            if (Single.IsNaN(temp))
                                                DevInfo.dev_data[conn_subpacket_index * 48 + i] = float.MaxValue;
                                            else
                                                DevInfo.dev_data[conn_subpacket_index * 48 + i] = temp;
                                        }
                                    }
                                    else
                                    {
                                        // Any other register width stops conversion, yet true is
                                        // still returned below.
                                        break;
                                    }
                                }
                                ret = true;
                            }
                        }
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Sends DataComm_Event_data[0..79] as 80 big-endian registers with function 0x10 to the
        /// board's alarm block at board*80+4096, the address hid_read_alarm_setup reads. Any
        /// non-empty reply counts as success.
        /// </summary>
        public static bool hid_write_alarm_setup(int board)
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[256];
                byte[] rec = new byte[2048];
                int ptr = 0;
                buf[ptr++] = 0x01;
                buf[ptr++] = 0x10;
                UInt16 board_addr = (UInt16)(board * 80 + 4096);
                buf[ptr++] = Convert.ToByte(board_addr / 256);
                buf[ptr++] = Convert.ToByte(board_addr % 256);
                buf[ptr++] = 0;
                buf[ptr++] = 80;
                // 160 is the byte count, two per register.
                buf[ptr++] = 160;
                for(int i=0;i<80;i++)
                {
                    buf[ptr++] = Convert.ToByte(DataComm.DataComm_Event_data[i] / 256);
                    buf[ptr++] = Convert.ToByte(DataComm.DataComm_Event_data[i] % 256);
                }
                int crc = GlobalVar.crc16(buf, ptr);
                buf[ptr++] = Convert.ToByte(crc % 256);
                buf[ptr++] = Convert.ToByte(crc / 256);
                int rec_len = DataComm.hid_send_data(buf, ptr, rec);
                if (rec_len > 0)
                {
                    ret = true;
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Writes DataComm_Event_data[0..159] to the board's channel-setup block as two 80-register
        /// writes at board*160+8192 and +80, mirroring hid_read_chn_setup. The second frame is sent
        /// only after the first gets a reply.
        /// </summary>
        public static bool hid_write_chn_setup(int board)
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[256];
                byte[] rec = new byte[2048];
                int ptr = 0;
                buf[ptr++] = 0x01;
                buf[ptr++] = 0x10;
                UInt16 board_addr = (UInt16)(board * 160+8192);
                buf[ptr++] = Convert.ToByte(board_addr / 256);
                buf[ptr++] = Convert.ToByte(board_addr % 256);
                buf[ptr++] = 0;
                buf[ptr++] = 80;
                buf[ptr++] = 160;
                for (int i = 0; i < 80; i++)
                {
                    buf[ptr++] = Convert.ToByte(DataComm.DataComm_Event_data[i] / 256);
                    buf[ptr++] = Convert.ToByte(DataComm.DataComm_Event_data[i] % 256);
                }
                int crc = GlobalVar.crc16(buf, ptr);
                buf[ptr++] = Convert.ToByte(crc % 256);
                buf[ptr++] = Convert.ToByte(crc / 256);
                int rec_len = DataComm.hid_send_data(buf, ptr, rec);
                if (rec_len > 0)
                {
                    ptr = 0;
                    buf[ptr++] = 0x01;
                    buf[ptr++] = 0x10;
                    board_addr = (UInt16)(board * 160 + 8192+80);
                    buf[ptr++] = Convert.ToByte(board_addr / 256);
                    buf[ptr++] = Convert.ToByte(board_addr % 256);
                    buf[ptr++] = 0;
                    buf[ptr++] = 80;
                    buf[ptr++] = 160;
                    for (int i = 0; i < 80; i++)
                    {
                        buf[ptr++] = Convert.ToByte(DataComm.DataComm_Event_data[80 + i] / 256);
                        buf[ptr++] = Convert.ToByte(DataComm.DataComm_Event_data[80 + i] % 256);
                    }
                    crc = GlobalVar.crc16(buf, ptr);
                    buf[ptr++] = Convert.ToByte(crc % 256);
                    buf[ptr++] = Convert.ToByte(crc / 256);
                    rec_len = DataComm.hid_send_data(buf, ptr, rec);
                    if (rec_len > 0)
                        ret = true;
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Reads 64 coils from address 0 with function 0x01. Bits are unpacked least-significant
        /// first, so coil n is bit n%8 of reply byte 3+n/8.
        /// </summary>
        public static bool hid_read_all_coil()
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[256];
                byte[] rec = new byte[2048];
                int ptr = 0;
                buf[ptr++] = 0x01;
                buf[ptr++] = 0x01;
                buf[ptr++] = 0;
                buf[ptr++] = 0;
                buf[ptr++] = 0;
                buf[ptr++] = 64;
                int crc = GlobalVar.crc16(buf, ptr);
                buf[ptr++] = Convert.ToByte(crc % 256);
                buf[ptr++] = Convert.ToByte(crc / 256);
                int rec_len = DataComm.hid_send_data(buf, ptr, rec);
                // 8 is the byte count that 64 coils need.
                if (rec_len > 0 && rec[2] == 8)
                {
                    bool[] coil_status = new bool[64];
                    int recPtr = 0;
                    ptr = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            coil_status[recPtr++] = (rec[3 + i] & (1 << j)) > 0;
                        }
                    }
                    // Coil 0 is the patrol-recording flag, and coils 8 to 47 become
                    // alarm_para.status[0..39] as 1 or 0; the remaining coils are not copied.
                    DevInfo.dev_patrol_rec = coil_status[0];
                    for (int i = 0; i < 40; i++)
                    {
                        GlobalVar.alarm_para.status[i] = (coil_status[i + 8]) ? 1 : 0;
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
        /// Writes coil 0 with function 0x05 as the inverse of the cached DevInfo.dev_patrol_rec,
        /// using 0xFF00 for on and 0 for off. The cached flag is not changed here; it takes the
        /// device's state on the next coil read.
        /// </summary>
        public static bool hid_write_one_coil()
        {
            bool ret = false;
            try
            {
                byte[] buf = new byte[256];
                byte[] rec = new byte[2048];
                int ptr = 0;
                buf[ptr++] = 0x01;
                buf[ptr++] = 0x05;
                buf[ptr++] = 0;
                buf[ptr++] = 0;
                UInt16 write;
                if (DevInfo.dev_patrol_rec) write = 0; else write = 0XFF00;
                buf[ptr++] = Convert.ToByte(write / 256);
                buf[ptr++] = Convert.ToByte(write % 256);
                int crc = GlobalVar.crc16(buf, ptr);
                buf[ptr++] = Convert.ToByte(crc % 256);
                buf[ptr++] = Convert.ToByte(crc / 256);
                int rec_len = DataComm.hid_send_data(buf, ptr, rec);
                if (rec_len > 0)
                {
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
