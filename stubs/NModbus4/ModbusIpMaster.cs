// Stand-in for NModbus4 (Modbus.Device), written for TempPatrol from its callers; not the real library.
// Modbus TCP over a connected TcpClient: MBAP header (transaction, protocol 0, length, unit), then the PDU.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Modbus.Device
{
    public class ModbusIpMaster : ModbusMaster
    {
        // Shared by all masters: callers make a new master for each exchange on the same connection.
        static int lastTransaction;
        readonly TcpClient client;

        ModbusIpMaster(TcpClient client) { this.client = client; }

        public static ModbusIpMaster CreateIp(TcpClient tcpClient) => new ModbusIpMaster(tcpClient);

        protected override byte[] Exchange(byte unit, byte[] pdu, int answerLength)
        {
            NetworkStream stream = client.GetStream();
            var junk = new byte[256];
            while (client.Available > 0) // drop what is left of an earlier answer
                stream.Read(junk, 0, Math.Min(junk.Length, client.Available));

            ushort transaction = (ushort)Interlocked.Increment(ref lastTransaction);
            byte[] frame = new byte[7 + pdu.Length];
            PutWord(frame, 0, transaction);
            PutWord(frame, 4, (ushort)(pdu.Length + 1));
            frame[6] = unit;
            Array.Copy(pdu, 0, frame, 7, pdu.Length);
            client.SendTimeout = Transport.WriteTimeout;
            stream.Write(frame, 0, frame.Length);

            var clock = Stopwatch.StartNew();
            byte[] head = ReadFully(stream, 7, clock);
            int length = head[4] << 8 | head[5];
            if ((head[0] << 8 | head[1]) != transaction || head[2] != 0 || head[3] != 0)
                throw new IOException("Modbus TCP answer has a wrong transaction or protocol id");
            if (head[6] != unit)
                throw new IOException("Modbus TCP answer from another unit");
            if (length < 3 || length > 254)
                throw new IOException("Modbus TCP answer has a bad length");
            return ReadFully(stream, length - 1, clock);
        }

        byte[] ReadFully(NetworkStream stream, int count, Stopwatch clock)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count;)
            {
                long wait = Transport.ReadTimeout - clock.ElapsedMilliseconds;
                if (wait <= 0 || !client.Client.Poll((int)wait * 1000, SelectMode.SelectRead))
                    throw new TimeoutException("Modbus TCP answer timed out");
                int n = stream.Read(buffer, offset, count - offset);
                if (n == 0)
                    throw new IOException("Modbus TCP connection closed");
                offset += n;
            }
            return buffer;
        }
    }
}
