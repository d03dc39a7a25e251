using System;
using System.IO;
using System.Text;

namespace TempPatrol.Tests
{
    /// <summary>Small input files, made in the working folder: CH1 = 21.5, 22.5, ...; in the CSV and .bin files
    /// CH2 of row 2 has no value (OL, NaN).</summary>
    static class Files
    {
        /// <summary>
        /// Every generated file starts at this time, and the tests compare row 0 with it; its Kind
        /// is unspecified, so DateTimeOffset below takes it as local time.
        /// </summary>
        public static readonly DateTime T0 = new DateTime(2024, 5, 1, 8, 0, 0);

        /// <summary>A CSV with two channels, a row every 10 s: as the program records it in Chinese ("File Info" head)
        /// or as File_CSV_Save writes it.</summary>
        public static string Csv(string name, int rows, bool info)
        {
            var sb = new StringBuilder(info
                ? "File Info\n,Trigger Time,x\n,Comment,CH1,CH2\n,Uint,C,C\n,Decimal point,1,1\nNO.,Time,CH01,CH02\n"
                : ",通道名,CH1,CH2\n℃,类型,K,K\n序号,时间,CH01,CH02\n");
            for (int i = 0; i < rows; i++)
                sb.Append((i + 1) + "," + T0.AddSeconds(10 * i).ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t," + (21.5 + i) + ","
                    + (i == 1 ? "OL" : (22.5 + i).ToString()) + "\n");
            File.WriteAllText(name, sb.ToString());
            return Path.GetFullPath(name);
        }

        /// <summary>A WT220 .bin file: one unit (10 channels), CH1 and CH2 recorded in V, a slice a second.</summary>
        public static string Bin(string name)
        {
            using (var w = new BinaryWriter(File.Create(name)))
            {
                w.Write(new byte[] { 0x20, 2, 84, 87 });
                w.Write((ushort)256);
                w.Write((ushort)340);
                // The reader must turn these Unix seconds back into local time for row 0 to equal
                // T0.
                w.Write((uint)new DateTimeOffset(T0).ToUnixTimeSeconds());
                w.Write(6u);   // 1000 ms
                w.Write(1u);
                w.Write(10u);
                var head = new byte[324];
                head[300] = head[301] = 1;
                head[311] = head[312] = 1;
                head[220] = head[228] = (byte)'V';
                w.Write(head);
                w.Write(0u);
                w.Write(3u);
                // Row 2's CH2 is NaN; the open test expects it back as 3.4028235E+38.
                for (int i = 0; i < 3; i++) { w.Write(21.5f + i); w.Write(i == 1 ? float.NaN : 22.5f + i); }
            }
            return Path.GetFullPath(name);
        }

        /// <summary>A USB data file: 2 channels, interval 10 s in the header, 128 spare bytes, Int16 x 10 records.</summary>
        public static string Usb(string name)
        {
            // 150 bytes: the 10-byte header and 128 spare bytes fill 0..137, then three 4-byte
            // records from 138. A stored 215 reads back as 21.5.
            var b = new byte[150];
            new byte[] { 2, 0, 0, 24, 5, 1, 8, 0, 0, 10 }.CopyTo(b, 0);
            for (int i = 0; i < 3; i++)
            {
                BitConverter.GetBytes((short)(215 + 10 * i)).CopyTo(b, 138 + 4 * i);
                BitConverter.GetBytes((short)(225 + 10 * i)).CopyTo(b, 140 + 4 * i);
            }
            File.WriteAllBytes(name, b);
            return Path.GetFullPath(name);
        }
    }
}
