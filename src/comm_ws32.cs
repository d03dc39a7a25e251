/*
 * Talks to a logger on a shared serial port in two ways. The instance methods go through the
 * Modbus master given to the constructor and always address slave 1. read_parameters copies ten
 * channels' register settings and live float readings into DevInfo, and write_parameters sets the
 * device clock. The static methods build their own CRC-checked frames like comm_pz1000 does: a
 * file-count request, two layouts of per-file info that fill record_list, and two downloaders that
 * stream the checked records into CSV files. Each static method holds DataComm.Comm_mux for its
 * whole exchange, and each downloader reads the fields its matching info reader filled.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Modbus.Device;
using TempPatrol.winform;
using static TempPatrol.winform.FromDev;

namespace TempPatrol
{
    class comm_ws32
    {
        /// <summary>
        /// This Modbus master is used only by read_parameters and write_parameters. The static
        /// methods write raw frames to DataComm.serialPort_dev instead.
        /// </summary>
        private ModbusSerialMaster _master;

        public comm_ws32(ModbusSerialMaster master)
        {
            _master = master;
        }
        /**
		 * 读参数
         */
        public Boolean read_parameters()
        {
            Boolean ret = false;
            try
            {
                ushort[] registers;
                //读取可记录的所有标准通道参数
                registers = _master.ReadHoldingRegisters(1, 6, 10 * 6);
                for (int i = 0; i < 10; i++)
                {
                    int i2 = i * 6;
                    DevInfo.dev_universal_UINT[i] = registers[i2 + 1];
                    DevInfo.dev_universal_dot[i] = registers[i2 + 5];
                }
                //读取所有标准通道数据
                registers = _master.ReadInputRegisters(1, 42, 20 * 2);
                for (int i = 0; i < 10; i++)
                {
                    int i2 = i * 2;

                    // The first register of each pair fills bytes 0 and 1 and the second fills
                    // bytes 2 and 3, so on a little-endian machine the first register is the low
                    // half of the float. Within each register, the high byte goes to the higher
                    // index.
                    byte[] tempBuff = new byte[4];
                    tempBuff[1] = System.Convert.ToByte(registers[i2] / 256);
                    tempBuff[0] = System.Convert.ToByte(registers[i2] % 256);
                    tempBuff[3] = System.Convert.ToByte(registers[i2 + 1] / 256);
                    tempBuff[2] = System.Convert.ToByte(registers[i2 + 1] % 256);

                    Single data = BitConverter.ToSingle(tempBuff, 0);
                    // A NaN reading is stored as Single.MaxValue rather than NaN.
                    if (Single.IsNaN(data))
                        DevInfo.dev_data[i] = Single.MaxValue;
                    else
                        DevInfo.dev_data[i] = data;
                }

                ret = true;
            }
            catch
            {
                // Any exception returns false. If the input-register read is the one that fails,
                // the holding-register values copied just before are kept.
                ret = false;
            }
            return ret;
        }
        /**
        * 写参数
        */
        public Boolean write_parameters(int cmd)
        {
            // Only EVENT_SYNC_TIME does anything. Every other cmd returns true without any
            // traffic.
            if (cmd == DataComm.EVENT_SYNC_TIME)
            {
                ushort[] registers = new ushort[6];
                // The time sent is one second ahead of the PC's local clock. It is written as six
                // registers from address 0: year, month, day, hour, minute and second.
                DateTime now = DateTime.Now.AddSeconds(1);
                registers[0] = System.Convert.ToUInt16(now.Year);
                registers[1] = System.Convert.ToUInt16(now.Month);
                registers[2] = System.Convert.ToUInt16(now.Day);
                registers[3] = System.Convert.ToUInt16(now.Hour);
                registers[4] = System.Convert.ToUInt16(now.Minute);
                registers[5] = System.Convert.ToUInt16(now.Second);
                try
                {
                    _master.WriteMultipleRegisters(1, 0, registers);
                }
                catch
                {
                    // A failed write returns false; a successful one falls through to true.
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// 读取文件数量
        /// </summary>
        /// <returns></returns>
        public static int ws32_read_file_qty(System.IO.Ports.SerialPort serialPort_Dev)
        {
            int i;
            int qty = 0;
            byte[] buffer = new byte[1024];
            i = 0;
            // This is the same exchange as pz1000_read_file_qty: a ten-byte request with zero in
            // byte 3, a 250 ms wait, a CRC check over the reply, and a 16-bit count at offset 3.
            // It returns 0 on no reply or a bad CRC.
            buffer[i++] = 0x01;
            buffer[i++] = 0xA1;
            buffer[i++] = 0;
            buffer[i++] = 0;
            //
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            //
            int crc = GlobalVar.crc16(buffer, i);
            buffer[i++] = System.Convert.ToByte(crc % 256);
            buffer[i++] = System.Convert.ToByte(crc / 256 % 256);
            // The mutex is held only from the write to the end of parsing. It is released after
            // the catch, so errors do not keep the port locked.
            DataComm.Comm_mux.WaitOne();
            try
            {
                serialPort_Dev.Write(buffer, 0, i);
                System.Threading.Thread.Sleep(250);
                int number = serialPort_Dev.BytesToRead;
                if (number > 0 && number < 1024)
                {
                    // The reply is read into the same buffer that held the request.
                    DataComm.serialPort_dev.Read(buffer, 0, number);
                    if (GlobalVar.crc16(buffer, number) == 0)
                    {
                        int s = 3;
                        GlobalVar.Int16EndChange(buffer, s);
                        qty = BitConverter.ToInt16(buffer, s);
                    }
                }
            }
            catch
            {
            }
            DataComm.Comm_mux.ReleaseMutex();
            return qty;
        }
        /// <summary>
        /// 读取记录数量
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <returns></returns>
        public static Boolean WS30_WS31_read_file_info(System.IO.Ports.SerialPort serialPort_Dev, int index, record_list_t[] record_list)
        {
            int i;
            Boolean ret = false;
            byte[] buffer = new byte[1024];
            i = 0;
            buffer[i++] = 0x01;
            buffer[i++] = 0xA1;
            buffer[i++] = 0;
            // Byte 3 is the 1-based file number, wrapping at 256 through (index + 1) % 256.
            buffer[i++] = System.Convert.ToByte((index + 1) % 256);
            //
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            //
            int crc = GlobalVar.crc16(buffer, i);
            buffer[i++] = System.Convert.ToByte(crc % 256);
            buffer[i++] = System.Convert.ToByte(crc / 256 % 256);
            DataComm.Comm_mux.WaitOne();
            try
            {
                DataComm.serialPort_dev.Write(buffer, 0, i);
                // The wait is only 250 ms here, half of what pz1000_read_file_info allows.
                System.Threading.Thread.Sleep(250);
                int num = DataComm.serialPort_dev.BytesToRead;
                if (num > 0 && num < 1024)
                {
                    DataComm.serialPort_dev.Read(buffer, 0, num);
                    if (GlobalVar.crc16(buffer, num) == 0)
                    {
                        record_list[index].exisit = true;
                        // After the channel count, the reply holds chn type bytes, chn unit bytes,
                        // 7 date bytes, 2 interval bytes and 4 count bytes. With chn 10: types at
                        // 4-13, units at 14-23, date at 24-30, interval at 31-32 and count at
                        // 33-36.
                        record_list[index].chn = buffer[3];

                        for (i = 0; i < record_list[index].chn; i++)
                        {
                            // The type code is the top five bits of its byte; for example, 0x2B >>
                            // 3 gives 5.
                            record_list[index].type[i] = System.Convert.ToByte(buffer[4 + i] >> 3);
                            record_list[index].Uint[i] = buffer[4 + record_list[index].chn + i];
                        }

                        int s = 4 + record_list[index].chn + record_list[index].chn;
                        // time is cleared before the date is built. An impossible date throws to
                        // the outer catch, which leaves time empty and returns false with exisit
                        // and chn already set.
                        record_list[index].time = "";
                        // The year takes two bytes, high byte first, then month, day, hour, minute
                        // and second take one byte each.
                        DateTime _date_time = new DateTime(buffer[s] * 256 + buffer[s + 1], buffer[s + 2], buffer[s + 3], buffer[s + 4], buffer[s + 5], buffer[s + 6]);

                        record_list[index].time = _date_time.ToString("yyyy-MM-dd  HH:mm:ss");
                        s += 7;
                        // The interval is big-endian, so bytes 0x01, 0x2C give 300 seconds.
                        record_list[index].interval = buffer[s] * 256 + buffer[s + 1];
                        s += 2;
                        // The 32-bit count goes through GlobalVar.Int32EndChange in place before
                        // BitConverter reads it, unlike in pz1000_read_file_info.
                        GlobalVar.Int32EndChange(buffer, s);
                        record_list[index].num = BitConverter.ToInt32(buffer, s);
                        ret = true;
                    }
                }
            }
            catch
            {
            }
            DataComm.Comm_mux.ReleaseMutex();
            return ret;
        }
        /// <summary>
        /// 读取记录数量
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <returns></returns>
        public static Boolean WS32_read_file_info(System.IO.Ports.SerialPort serialPort_Dev, int index, record_list_t[] record_list)
        {
            int i;
            Boolean ret = false;
            byte[] buffer = new byte[1024];
            i = 0;
            buffer[i++] = 0x01;
            buffer[i++] = 0xA1;
            buffer[i++] = 0;
            buffer[i++] = System.Convert.ToByte((index + 1) % 256);
            //
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            buffer[i++] = 0;
            //
            int crc = GlobalVar.crc16(buffer, i);
            buffer[i++] = System.Convert.ToByte(crc % 256);
            buffer[i++] = System.Convert.ToByte(crc / 256 % 256);
            DataComm.Comm_mux.WaitOne();
            try
            {
                DataComm.serialPort_dev.Write(buffer, 0, i);
                System.Threading.Thread.Sleep(250);
                int num = DataComm.serialPort_dev.BytesToRead;
                if (num > 0 && num < 1024)
                {
                    DataComm.serialPort_dev.Read(buffer, 0, num);
                    if (GlobalVar.crc16(buffer, num) == 0)
                    {
                        record_list[index].exisit = true;
                        record_list[index].chn = buffer[3];

                        // d walks the reply. Each channel takes nine bytes: two skipped bytes, one
                        // decimal setting and six name bytes.
                        int d = 4;

                        Byte[] _str_temp = new byte[6];

                        for (i = 0; i < record_list[index].chn; i++)
                        {
                            // This layout carries no type or unit code, so both are set to 0xff.
                            // ws32_read_file_data takes its unit row from self_Uint instead.
                            record_list[index].type[i] = 0xff;
                            record_list[index].Uint[i] = 0xff;
                            d += 2;
                            record_list[index].decimal_value[i] = buffer[d++];
                            // The six bytes are decoded as UTF-8 and trailing NULs are trimmed, so
                            // a four-character name padded with two zeros comes out as four
                            // characters. _str_temp is fully overwritten on each pass.
                            Array.Copy(buffer, d, _str_temp, 0, 6);
                            string tagName = System.Text.Encoding.UTF8.GetString(_str_temp);
                            record_list[index].self_Uint[i] = tagName.TrimEnd('\0');
                            d += 6;
                        }

                        // With chn 10, d reaches 4 + 90 = 94 after the loop: date at 94-100,
                        // interval at 101-102, count at 103-106. As in WS30_WS31_read_file_info,
                        // time is emptied first, so a bad date leaves it empty and the method
                        // returns false.
                        record_list[index].time = "";
                        DateTime _date_time = new DateTime(buffer[d] * 256 + buffer[d + 1], buffer[d + 2], buffer[d + 3], buffer[d + 4], buffer[d + 5], buffer[d + 6]);

                        record_list[index].time = _date_time.ToString("yyyy-MM-dd  HH:mm:ss");
                        d += 7;
                        record_list[index].interval = buffer[d] * 256 + buffer[d + 1];
                        d += 2;
                        // The count is processed by Int32EndChange in place before BitConverter
                        // reads it.
                        GlobalVar.Int32EndChange(buffer, d);
                        record_list[index].num = BitConverter.ToInt32(buffer, d);
                        ret = true;
                    }
                }
            }
            catch
            {
            }
            DataComm.Comm_mux.ReleaseMutex();
            return ret;
        }

        /// <summary>
        /// 读取文件数据
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <param name="file_positsion"></param>
        public static void ws30_ws31_read_file_data(System.IO.Ports.SerialPort serialPort_Dev, record_list_t[] record_list, string file_positsion, UpdateProgressDelegate callback, ReadCompleteDelegate onComplete)
        {
            int timeout_count = 0;
            // The port is held for the entire download, across up to 64 records. onComplete runs
            // before the mutex is released, even after an exception.
            DataComm.Comm_mux.WaitOne();
            System.Threading.Thread.Sleep(500);
            StreamWriter writer = null;
            try
            {
                FileStream stream;
                int i, j;
                string line = "";
                int r_num = 0;
                DateTime dateTime = DateTime.Now;
                byte[] buffer = new byte[20480];
                // Slots that are not checked or have zero samples are skipped with no traffic.
                // Slot i is requested as record i + 1.
                for (i = 0; i < 64; i++)
                {
                    if (!record_list[i].check || record_list[i].num == 0) continue;

                    // This is the same eight-byte request as in pz1000_read_file_data: the 1-based
                    // record number in byte 3, then 0x00, 0x01 and the CRC, low byte first.
                    buffer[0] = 0x01;
                    buffer[1] = 0xA1;
                    buffer[2] = 0;
                    buffer[3] = System.Convert.ToByte(1 + i);
                    buffer[4] = 0x00;
                    buffer[5] = 0x01;
                    int crc = GlobalVar.crc16(buffer, 6);
                    buffer[6] = System.Convert.ToByte(crc % 256);
                    buffer[7] = System.Convert.ToByte(crc / 256 % 256);

                    DataComm.serialPort_dev.Write(buffer, 0, 8);
                    int index = i;
                    int readed = 0;
                    timeout_count = 0;
                    //打开文件
                    string filename = System.Convert.ToDateTime(record_list[i].time).ToString("yyyyMMddHHmmss");
                    // FileMode.Create replaces any earlier CSV with the same trigger-time name.
                    stream = new FileStream(Path.Combine(file_positsion, filename + ".CSV"), FileMode.Create, FileAccess.Write);
                    writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
                    //写入帕头，不写有些编辑器打不开
                    byte[] bytes = new Byte[] { 0xef, 0xbb, 0xbf };
                    stream.Write(bytes, 0, 3);
                    System.Threading.Thread.Sleep(100);
                    while (true)
                    {
                        int number = DataComm.serialPort_dev.BytesToRead;
                        // A sample here is one 4-byte float per channel, so a chn-10 record waits
                        // for at least 40 bytes.
                        if (number >= record_list[i].chn * 4)
                        {
                            timeout_count = 0;
                            if (readed == 0)
                            {
                                writer.WriteLine("File Info");
                                line = ",Trigger Time," + System.Convert.ToDateTime(record_list[i].time).ToString("yyyy-MM-dd  HH:mm:ss");
                                writer.WriteLine(line);
                                line = ",Comment,";
                                // The channel rows always list ten channels, CH01 to CH10,
                                // whatever chn holds.
                                for (j = 1; j < 10; j++) line += "CH" + j.ToString("00") + ",";
                                line += "CH10";

                                writer.WriteLine(line);
                                line = ",Comment,";
                                // A single unit taken from Uint[0] is repeated ten times. A code
                                // other than 0, 1 or 2 leaves the row with no units.
                                switch (record_list[i].Uint[0])
                                {
                                    case 0://C
                                        for (j = 0; j < 9; j++) line += "℃,";
                                        line += "℃";
                                        break;
                                    case 1://F
                                        for (j = 0; j < 9; j++) line += "℉,";
                                        line += "℉";
                                        break;
                                    case 2://K
                                        for (j = 0; j < 9; j++) line += "K,";
                                        line += "K";
                                        break;
                                }
                                writer.WriteLine(line);
                                line = ",decimal point,";
                                // Two decimals are declared for every channel, which matches the
                                // F2 formatting of each value below.
                                for (j = 0; j < 9; j++) line += "2,";
                                line += "2";
                                writer.WriteLine(line);
                                line = "NO,Time,";
                                for (j = 1; j < 10; j++) line += "CH" + j.ToString("00") + ",";
                                line += "CH10";
                                writer.WriteLine(line);
                                r_num = 0;
                                dateTime = System.Convert.ToDateTime(record_list[i].time);
                            }
                            // The byte count is trimmed to whole samples and capped at the
                            // 20480-byte buffer. Example with chn 10: 1005 waiting becomes 1004,
                            // then 25 samples of 40 bytes, so 1000 bytes are read and the rest
                            // waits for the next pass. The cap allows 20480 / 40 = 512 samples.
                            if ((number & 0x01) > 0) number--;

                            number = number / (record_list[i].chn * 4);
                            number *= record_list[i].chn * 4;
                            if (number > 20480)
                            {
                                number = 20480 / (record_list[i].chn * 4);
                                number *= record_list[i].chn * 4;
                            }

                            DataComm.serialPort_dev.Read(buffer, 0, number);
                            int s = 0;
                            for (j = 0; j < (number / (record_list[i].chn * 4)); j++)
                            {
                                line = "";
                                r_num += 1;
                                line = r_num.ToString();
                                line += ",";
                                line += dateTime.ToString("yyyy-MM-dd  HH:mm:ss");
                                // The row clock advances by interval seconds per row from the
                                // trigger time.
                                dateTime = dateTime.AddSeconds(record_list[i].interval);
                                line += ",";
                                for (int k = 0; k < record_list[i].chn; k++)
                                {
                                    // Floats are read in host byte order straight from the stream.
                                    // A NaN prints as OL; any other value prints with two
                                    // decimals, so 23.456 becomes 23.46.
                                    float f = BitConverter.ToSingle(buffer, s);
                                    s += 4;
                                    if (float.IsNaN(f))
                                        line += "OL";
                                    else
                                        line += f.ToString("F2");
                                    if (k < record_list[i].chn - 1)
                                    {
                                        line += ",";
                                    }
                                }
                                writer.WriteLine(line);
                            }
                            // readed is the running row total for this record and is passed to
                            // callback with the slot index. The file is closed once the total
                            // reaches num.
                            readed += (number / (record_list[i].chn * 4));
                            callback(index, readed);
                            if (readed >= record_list[i].num)
                            {
                                writer.Flush();
                                writer.Close();
                                stream.Close();
                                break;
                            }
                        }
                        else
                        {
                            // Eleven short polls in a row, about half a second of 50 ms sleeps,
                            // close the file with the rows received so far. The loop then moves on
                            // to the next record.
                            if ((++timeout_count) > 10)
                            {
                                writer.Flush();
                                writer.Close();
                                stream.Close();
                                break;
                            }
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    // There is a pause after each record before the next request.
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch
            {
                // An exception abandons all remaining records, and only the open writer is closed.
                if (writer != null) writer.Close();
            }
            onComplete();
            DataComm.Comm_mux.ReleaseMutex();
        }

        /// <summary>
        /// This is the same download as ws30_ws31_read_file_data, except for three things taken
        /// from WS32_read_file_info: the unit row, the decimal-point row and the per-value
        /// formatting. They come from the self_Uint and decimal_value arrays.
        /// </summary>
        public static void ws32_read_file_data(System.IO.Ports.SerialPort serialPort_Dev, record_list_t[] record_list, string file_positsion, UpdateProgressDelegate callback, ReadCompleteDelegate onComplete)
        {
            int timeout_count = 0;
            DataComm.Comm_mux.WaitOne();
            System.Threading.Thread.Sleep(500);
            StreamWriter writer = null;
            try
            {
                FileStream stream;
                int i, j;
                string line = "";
                int r_num = 0;
                DateTime dateTime = DateTime.Now;
                byte[] buffer = new byte[20480];
                // The loop covers all 64 slots. Only checked records with a non-zero num are
                // requested, each as record i + 1.
                for (i = 0; i < 64; i++)
                {
                    if (!record_list[i].check || record_list[i].num == 0) continue;

                    buffer[0] = 0x01;
                    buffer[1] = 0xA1;
                    buffer[2] = 0;
                    buffer[3] = System.Convert.ToByte(1 + i);
                    buffer[4] = 0x00;
                    buffer[5] = 0x01;
                    int crc = GlobalVar.crc16(buffer, 6);
                    buffer[6] = System.Convert.ToByte(crc % 256);
                    buffer[7] = System.Convert.ToByte(crc / 256 % 256);

                    DataComm.serialPort_dev.Write(buffer, 0, 8);
                    int index = i;
                    int readed = 0;
                    timeout_count = 0;
                    //打开文件
                    string filename = System.Convert.ToDateTime(record_list[i].time).ToString("yyyyMMddHHmmss");
                    // The file is named by the trigger time; FileMode.Create overwrites an
                    // existing file of that name.
                    stream = new FileStream(Path.Combine(file_positsion, filename + ".CSV"), FileMode.Create, FileAccess.Write);
                    writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
                    //写入帕头，不写有些编辑器打不开
                    byte[] bytes = new Byte[] { 0xef, 0xbb, 0xbf };
                    stream.Write(bytes, 0, 3);
                    System.Threading.Thread.Sleep(100);
                    while (true)
                    {
                        int number = DataComm.serialPort_dev.BytesToRead;
                        // The loop waits for at least one full sample of four bytes per channel
                        // before reading.
                        if (number >= record_list[i].chn * 4)
                        {
                            timeout_count = 0;
                            if (readed == 0)
                            {
                                writer.WriteLine("File Info");
                                line = ",Trigger Time," + System.Convert.ToDateTime(record_list[i].time).ToString("yyyy-MM-dd  HH:mm:ss");
                                writer.WriteLine(line);
                                line = ",Comment,";
                                // The channel name rows always cover ten channels, whatever chn
                                // holds.
                                for (j = 1; j < 10; j++) line += "CH" + j.ToString("00") + ",";
                                line += "CH10";

                                writer.WriteLine(line);
                                line = ",Comment,";
                                // The unit row lists self_Uint[0] through self_Uint[9]. After the
                                // loop j is 9, so the final entry, written without a comma, is
                                // self_Uint[9].
                                for (j = 0; j < 9; j++) line += record_list[i].self_Uint[j] + ",";
                                line += record_list[i].self_Uint[j];
                                writer.WriteLine(line);
                                line = ",decimal point,";
                                // The decimal-point row lists decimal_value[0] through
                                // decimal_value[9] the same way, as plain numbers.
                                for (j = 0; j < 9; j++) line += record_list[i].decimal_value[j].ToString() + ",";
                                line += record_list[i].decimal_value[j].ToString();
                                writer.WriteLine(line);
                                line = "NO,Time,";
                                for (j = 1; j < 10; j++) line += "CH" + j.ToString("00") + ",";
                                line += "CH10";
                                writer.WriteLine(line);
                                r_num = 0;
                                dateTime = System.Convert.ToDateTime(record_list[i].time);
                            }
                            if ((number & 0x01) > 0) number--;

                            // The read is trimmed to whole samples and capped to fit the
                            // 20480-byte buffer, as in ws30_ws31_read_file_data.
                            number = number / (record_list[i].chn * 4);
                            number *= record_list[i].chn * 4;
                            if (number > 20480)
                            {
                                number = 20480 / (record_list[i].chn * 4);
                                number *= record_list[i].chn * 4;
                            }

                            DataComm.serialPort_dev.Read(buffer, 0, number);
                            int s = 0;
                            for (j = 0; j < (number / (record_list[i].chn * 4)); j++)
                            {
                                line = "";
                                r_num += 1;
                                line = r_num.ToString();
                                line += ",";
                                line += dateTime.ToString("yyyy-MM-dd  HH:mm:ss");
                                dateTime = dateTime.AddSeconds(record_list[i].interval);
                                line += ",";
                                for (int k = 0; k < record_list[i].chn; k++)
                                {
                                    float f = BitConverter.ToSingle(buffer, s);
                                    s += 4;
                                    if (float.IsNaN(f))
                                        line += "OL";
                                    else
                                        line += f.ToString(DevInfo.dot_str[record_list[i].decimal_value[k]]);
                                    if (k < record_list[i].chn - 1)
                                    {
                                        line += ",";
                                    }
                                }
                                writer.WriteLine(line);
                            }
                            // The row total is passed to callback after each chunk, and reaching
                            // num closes the file.
                            readed += (number / (record_list[i].chn * 4));
                            callback(index, readed);
                            if (readed >= record_list[i].num)
                            {
                                writer.Flush();
                                writer.Close();
                                stream.Close();
                                break;
                            }
                        }
                        else
                        {
                            // After eleven short polls in a row, the file is closed with the rows
                            // received so far.
                            if ((++timeout_count) > 10)
                            {
                                writer.Flush();
                                writer.Close();
                                stream.Close();
                                break;
                            }
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch
            {
                // An exception abandons the remaining records; onComplete and the mutex release
                // still follow.
                if (writer != null) writer.Close();
            }
            onComplete();
            DataComm.Comm_mux.ReleaseMutex();
        }
    }
}
