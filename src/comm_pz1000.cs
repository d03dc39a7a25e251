/*
 * Reads recorded files from a logger over a serial link using hand-built request frames, and saves
 * each chosen record as a CSV file. pz1000_read_file_qty asks how many files the device holds.
 * pz1000_read_file_info fills one record_list entry per file with channel count, unit, trigger
 * time, interval and sample count. pz1000_read_file_data then streams the samples of every entry
 * marked check into its own file, with header rows first. Each static method holds
 * DataComm.Comm_mux for its whole exchange, so callers on different threads take turns on the
 * port. The download uses the time, chn, interval and num fields exactly as the info step left
 * them.
 */
using System;
using System.IO;
using System.Threading;
using Modbus.Device;
using TempPatrol.winform;
using static TempPatrol.winform.FromDev;

namespace TempPatrol
{
    class comm_pz1000
    {
        private ModbusSerialMaster _master;

        public comm_pz1000(ModbusSerialMaster master)
        {
            _master = master;
        }

        /// <summary>
        /// 读取文件数量
        /// </summary>
        /// <returns></returns>
        public static int pz1000_read_file_qty(System.IO.Ports.SerialPort serialPort_Dev)
        {
            int i;
            int qty = 0;
            byte[] buffer = new byte[1024];
            i = 0;
            // The request is ten bytes followed by a two-byte CRC. Byte 3 is zero here; in the
            // per-file requests that byte carries the file number.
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
            // The mutex is taken only after the frame is built, and it is released after the
            // catch, so a failed write or read still frees the port for other callers.
            DataComm.Comm_mux.WaitOne();
            try
            {
                serialPort_Dev.Write(buffer, 0, i);
                // The reply is not polled for: whatever has arrived after 250 ms is taken as the
                // whole reply. A slower device leaves BytesToRead at zero, and the method returns
                // 0.
                Thread.Sleep(250);
                int number = serialPort_Dev.BytesToRead;
                // The upper bound keeps the read inside the 1024-byte buffer, which is reused for
                // the reply.
                if (number > 0 && number < 1024)
                {
                    DataComm.serialPort_dev.Read(buffer, 0, number);
                    // crc16 run over the whole reply, including its trailing CRC, must give zero.
                    // Any other result discards the reply and leaves qty at 0.
                    if (GlobalVar.crc16(buffer, number) == 0)
                    {
                        // The count is the 16-bit value at offsets 3 and 4.
                        // GlobalVar.Int16EndChange processes it in place before BitConverter reads
                        // it.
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
        public static bool pz1000_read_file_info(System.IO.Ports.SerialPort serialPort_Dev, int index, record_list_t[] record_list)
        {
            int i;
            Boolean ret = false;
            byte[] buffer = new byte[1024];
            i = 0;
            buffer[i++] = 0x01;
            buffer[i++] = 0xA1;
            buffer[i++] = 0;
            // Byte 3 carries the 1-based file number, so index 0 asks for file 1. Because of
            // (index + 1) % 256, index 255 sends 0.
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
                // This waits 500 ms, twice the file-count wait, before taking whatever has
                // arrived.
                Thread.Sleep(500);
                int num = DataComm.serialPort_dev.BytesToRead;
                if (num > 0 && num < 1024)
                {
                    DataComm.serialPort_dev.Read(buffer, 0, num);
                    if (GlobalVar.crc16(buffer, num) == 0)
                    {
                        // check is cleared, so a freshly read file starts unselected. Only one
                        // type byte and one unit byte are stored, both at element 0.
                        record_list[index].exisit = true;
                        record_list[index].check = false;
                        record_list[index].chn = buffer[3];
                        record_list[index].type[0] = buffer[4];
                        record_list[index].Uint[0] = buffer[5];
                        int s = 6;
                        try
                        {
                            // The six bytes from offset 6 are the year counted from 2000, then
                            // month, day, hour, minute and second. An impossible date throws into
                            // the inner catch, and time keeps its previous value.
                            DateTime _date_time = new DateTime(2000 + buffer[s], buffer[s + 1], buffer[s + 2], buffer[s + 3], buffer[s + 4], buffer[s + 5]);
                            record_list[index].time = _date_time.ToString("yyyy-MM-dd  HH:mm:ss");
                        }
                        catch { }
                        s += 6;
                        // A zero at offset 12 flags a two-byte interval stored low byte first at
                        // 13 and 14, which leaves s at 15. Otherwise offset 12 itself is the
                        // interval and s becomes 13. Example: bytes 0, 0x2C, 0x01 give 300
                        // seconds.
                        if (buffer[s] == 0) {s++;
                            record_list[index].interval = buffer[s + 1] * 256 + buffer[s]; s += 2; }
                        else
                            record_list[index].interval = buffer[s++];
                        // A 149-byte reply skips 128 bytes and any other length skips 256 before
                        // the 32-bit sample count. With the two-byte interval and a 149-byte
                        // reply, s moves from 15 to 143, so the count fills bytes 143 to 146, just
                        // before the CRC at 147 and 148.
                        if (num == 149) s += 128; else s += 256;
                        // Unlike the file count, the sample count is read by BitConverter with no
                        // EndChange call first.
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
        /// 读取文件数据
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <param name="file_positsion"></param>
        public static void pz1000_read_file_data(System.IO.Ports.SerialPort serialPort_Dev, record_list_t[] record_list, string file_positsion, UpdateProgressDelegate callback, ReadCompleteDelegate onComplete)
        {
            int timeout_count = 0;
            // The mutex is held across the download of every selected record, so no other exchange
            // can use the port until onComplete has run.
            DataComm.Comm_mux.WaitOne();
            System.Threading.Thread.Sleep(500);
            StreamWriter writer = null;
            try{
                FileStream stream;

                int i, j;
                string line = "";
                int r_num = 0;
                DateTime dateTime = DateTime.Now;
                byte[] buffer = new byte[20480];
                // The loop walks all 64 slots of record_list. Slots that are not checked or have
                // zero samples cause no traffic at all.
                for (i = 0; i < 64; i++)
                {
                    if (!record_list[i].check || record_list[i].num == 0) continue;

                    // The data request is eight bytes: byte 3 is the 1-based record number, bytes
                    // 4 and 5 are 0x00 and 0x01, and the CRC follows, low byte first.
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
                    // The file is named by the trigger time in yyyyMMddHHmmss form.
                    // FileMode.Create replaces any existing file that has the same trigger time.
                    stream = new FileStream(Path.Combine(file_positsion, filename + ".CSV"), FileMode.Create, FileAccess.Write);
                    writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
                    //写入帕头，不写有些编辑器打不开
                    byte[] bytes = new Byte[] {0xef,0xbb,0xbf};
                    stream.Write(bytes, 0, 3);
                    Thread.Sleep(100);
                    while (true)
                    {
                        int number = DataComm.serialPort_dev.BytesToRead;
                        // The loop goes on only when at least one full sample, two bytes per
                        // channel, is waiting. Otherwise it falls to the timeout branch.
                        if (number >= record_list[i].chn*2)
                        {
                            timeout_count = 0;
                            // The header block is written once per file, on the first chunk that
                            // arrives. The row number and the row clock restart here.
                            if (readed == 0)
                            {
                                writer.WriteLine("File Info");
                                line = ",Trigger Time," + System.Convert.ToDateTime(record_list[i].time).ToString("yyyy-MM-dd  HH:mm:ss");
                                writer.WriteLine(line);
                                line = ",Comment,";
                                for (j = 1; j < record_list[i].chn; j++) line += "CH" + j.ToString("00") + ",";
                                line += "CH" + j.ToString("00");

                                writer.WriteLine(line);
                                line = ",Comment,";
                                // The unit row follows the first channel's unit only: 0 writes ℃,
                                // 1 writes ℉ and 2 writes K for every channel. Any other value
                                // leaves the row as just ",Comment,".
                                switch (record_list[i].Uint[0])
                                {
                                    case 0://C
                                        for (j = 0; j < record_list[i].chn - 1; j++) line += "℃,";
                                        line += "℃";
                                        break;
                                    case 1://F
                                        for (j = 0; j < record_list[i].chn - 1; j++) line += "℉,";
                                        line += "℉";
                                        break;
                                    case 2://K
                                        for (j = 0; j < record_list[i].chn - 1; j++) line += "K,";
                                        line += "K";
                                        break;
                                }
                                writer.WriteLine(line);
                                line = ",decimal point,";
                                // Every channel is declared with one decimal, which matches the
                                // division by 10 applied to each sample below.
                                for (j = 0; j < record_list[i].chn - 1; j++) line += "1,";
                                line += "1";
                                writer.WriteLine(line);
                                line = "NO,Time,";
                                for (j = 1; j < record_list[i].chn; j++) line += "CH" + j.ToString("00") + ",";
                                line += "CH" + j.ToString("00");
                                writer.WriteLine(line);
                                r_num = 0;
                                dateTime = System.Convert.ToDateTime(record_list[i].time);
                            }
                            // The byte count is made even, capped at 2048, then cut down to whole
                            // samples. Example with chn 4 (8 bytes per sample): 2051 waiting
                            // becomes 2050, then 2048, which is 256 samples of 8 bytes. Bytes
                            // beyond that stay in the port for the next pass.
                            if ((number & 0x01) > 0) number--;
                            if (number > 2048) number = 2048;

                            number = number / (record_list[i].chn * 2);
                            number *= record_list[i].chn * 2;

                            DataComm.serialPort_dev.Read(buffer, 0, number);
                            int s = 0;
                            for (j = 0; j < (number / (record_list[i].chn * 2)); j++)
                            {
                                line = "";
                                r_num += 1;
                                line = r_num.ToString();
                                line += ",";
                                line += dateTime.ToString("yyyy-MM-dd  HH:mm:ss");
                                // Each row's time is the trigger time plus interval seconds for
                                // every earlier row.
                                dateTime = dateTime.AddSeconds(record_list[i].interval);
                                line += ",";
                                for (int k = 0; k < record_list[i].chn; k++)
                                {
                                    // Each channel value is a signed 16-bit word read in host byte
                                    // order and shown in tenths, so 253 prints as 25.3. Because w
                                    // is an Int16, only 32767 reaches the OL branch.
                                    Int16 w = BitConverter.ToInt16(buffer, s);
                                    s += 2;
                                    if (w >= 32767)
                                    {
                                        line += ("OL");
                                    }
                                    else
                                        line += ((Convert.ToSingle(w) / 10f).ToString());
                                    if (k < record_list[i].chn - 1)
                                    {
                                        line += ",";
                                    }
                                }
                                writer.WriteLine(line);
                            }
                            // readed counts the rows written for this record. callback receives
                            // the record index and that running total after each chunk.
                            readed += (number / (record_list[i].chn * 2));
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
                            // The counter grows on each poll that finds too few bytes and resets
                            // whenever a chunk is read. On the eleventh such poll in a row, after
                            // about 500 ms of sleeps, the file is closed with the rows it already
                            // has.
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
                    // There is a pause after each record before the next request is sent.
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch
            {
                // Any exception ends the whole download. Only the current writer is closed, and
                // onComplete and the mutex release still run.
                if (writer != null) writer.Close();
            }
            onComplete();
            DataComm.Comm_mux.ReleaseMutex();
        }
    }
}
