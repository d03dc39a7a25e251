// Stand-in for NModbus4 (Modbus.Device), written for TempPatrol from its callers; not the real library.
// Modbus RTU over an already opened SerialPort: slave, PDU, CRC-16 (low byte first).
using System;
using System.IO;
using System.IO.Ports;

namespace Modbus.Device
{
    public class ModbusSerialMaster : ModbusMaster
    {
        readonly SerialPort port;

        ModbusSerialMaster(SerialPort port) { this.port = port; }

        public static ModbusSerialMaster CreateRtu(SerialPort serialPort) => new ModbusSerialMaster(serialPort);

        protected override byte[] Exchange(byte slave, byte[] pdu, int answerLength)
        {
            port.ReadTimeout = Transport.ReadTimeout;
            port.WriteTimeout = Transport.WriteTimeout;

            byte[] frame = new byte[pdu.Length + 3];
            frame[0] = slave;
            Array.Copy(pdu, 0, frame, 1, pdu.Length);
            ushort crc = Crc16(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);

            port.DiscardInBuffer(); // drop what is left of an earlier answer
            port.Write(frame, 0, frame.Length);

            // slave, function, then the exception code or the first data byte
            byte[] head = new byte[3];
            ReadFully(head, 0, 3);
            int total = (head[1] & 0x80) != 0 ? 5 : answerLength + 3;
            byte[] answer = new byte[total];
            Array.Copy(head, answer, 3);
            ReadFully(answer, 3, total - 3);

            if (Crc16(answer, total) != 0)
                throw new IOException("Modbus RTU answer has a bad CRC");
            if (answer[0] != slave)
                throw new IOException("Modbus RTU answer from another slave");
            byte[] result = new byte[total - 3];
            Array.Copy(answer, 1, result, 0, result.Length);
            return result;
        }

        // SerialPort.Read throws TimeoutException when nothing arrives within ReadTimeout.
        void ReadFully(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = port.Read(buffer, offset, count);
                if (n <= 0)
                    throw new TimeoutException("Modbus RTU answer timed out");
                offset += n;
                count -= n;
            }
        }

        // Modbus CRC-16 (poly 0xA001, start 0xFFFF); over a frame with its CRC it gives 0.
        static ushort Crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
