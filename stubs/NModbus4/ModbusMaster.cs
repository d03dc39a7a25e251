// Stand-in for NModbus4 (Modbus.Device), written for TempPatrol from its callers; not the real library.
// ModbusMaster holds the request/answer PDU logic shared by the RTU and TCP masters.
using System;
using System.IO;

namespace Modbus
{
    /// <summary>The slave answered with a Modbus exception (function code | 0x80).</summary>
    public sealed class SlaveException : Exception
    {
        internal SlaveException(byte slave, byte function, byte code)
            : base($"Modbus exception {code} from slave {slave} for function {function}") { }
    }
}

namespace Modbus.Device
{
    /// <summary>Timeouts (milliseconds) and the number of retries after the first try.</summary>
    public class ModbusTransport
    {
        public int ReadTimeout { get; set; } = 1000;
        public int WriteTimeout { get; set; } = 1000;
        public int Retries { get; set; } = 3;
    }

    public abstract class ModbusMaster
    {
        public ModbusTransport Transport { get; } = new ModbusTransport();

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] data = Read(slaveAddress, 0x01, startAddress, numberOfPoints, (numberOfPoints + 7) / 8);
            var coils = new bool[numberOfPoints];
            for (int i = 0; i < coils.Length; i++)
                coils[i] = (data[i / 8] & (1 << (i % 8))) != 0;
            return coils;
        }

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => Registers(Read(slaveAddress, 0x03, startAddress, numberOfPoints, numberOfPoints * 2));

        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => Registers(Read(slaveAddress, 0x04, startAddress, numberOfPoints, numberOfPoints * 2));

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
            => Request(slaveAddress, Pdu(0x05, coilAddress, value ? (ushort)0xFF00 : (ushort)0), 5);

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            byte[] pdu = new byte[6 + data.Length * 2];
            Array.Copy(Pdu(0x10, startAddress, (ushort)data.Length), pdu, 5);
            pdu[5] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
                PutWord(pdu, 6 + i * 2, data[i]);
            Request(slaveAddress, pdu, 5);
        }

        /// <summary>Sends one request frame carrying <paramref name="pdu"/> and returns the answer's PDU
        /// (function code first). An exception answer is a 2-byte PDU; anything else is expected to be
        /// <paramref name="answerLength"/> bytes long. Throws TimeoutException or IOException.</summary>
        protected abstract byte[] Exchange(byte slave, byte[] pdu, int answerLength);

        byte[] Read(byte slave, byte function, ushort start, ushort count, int byteCount)
        {
            byte[] answer = Request(slave, Pdu(function, start, count), 2 + byteCount);
            if (answer[1] != byteCount)
                throw new IOException("Modbus answer has a wrong byte count");
            byte[] data = new byte[byteCount];
            Array.Copy(answer, 2, data, 0, byteCount);
            return data;
        }

        // Tries once plus Transport.Retries more times on a timeout or a bad answer;
        // a Modbus exception answer is thrown at once.
        byte[] Request(byte slave, byte[] pdu, int answerLength)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    byte[] answer = Exchange(slave, pdu, answerLength);
                    if (answer.Length == 2 && answer[0] == (pdu[0] | 0x80))
                        throw new SlaveException(slave, pdu[0], answer[1]);
                    if (answer[0] != pdu[0] || answer.Length != answerLength)
                        throw new IOException("Modbus answer does not fit the request");
                    bool isWrite = pdu[0] == 0x05 || pdu[0] == 0x10;
                    for (int i = 1; isWrite && i < 5; i++)
                        if (answer[i] != pdu[i])
                            throw new IOException("Modbus write answer does not echo the request");
                    return answer;
                }
                catch (Exception e) when ((e is IOException || e is TimeoutException) && attempt < Transport.Retries)
                {
                }
            }
        }

        static byte[] Pdu(byte function, ushort address, ushort value)
        {
            byte[] pdu = { function, 0, 0, 0, 0 };
            PutWord(pdu, 1, address);
            PutWord(pdu, 3, value);
            return pdu;
        }

        static ushort[] Registers(byte[] data)
        {
            var registers = new ushort[data.Length / 2];
            for (int i = 0; i < registers.Length; i++)
                registers[i] = (ushort)(data[i * 2] << 8 | data[i * 2 + 1]);
            return registers;
        }

        protected static void PutWord(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }
    }
}
