/*
 * Modbus RTU counterparts of the network setup helpers, working over a SerialPort with slave
 * address 1. They use the same per-board register blocks: 80 alarm registers at 0x1000 + board*80,
 * and 160 channel registers at 0x2000 + board*160 split into two 80-register transfers. Data
 * passes through the shared DataComm.DataComm_Event_data buffer: reads fill it and writes send it.
 * Each call builds a new RTU master with 5 retries, and exceptions are returned as false.
 */
using System.IO.Ports;
using Modbus.Device;

namespace TempPatrol
{
    /// <summary>
    /// 串口通讯函数类
    /// </summary>
    class comm_serial
    {
        /// <summary>
        /// 串口通讯 写测量通道配置函数
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool serial_api_write_chn_setup(SerialPort serialPort_Dev, int board)
        {
            bool ret = false;
            try
            {
                ModbusSerialMaster master = ModbusSerialMaster.CreateRtu(serialPort_Dev);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1500;

                ushort[] pdat = new ushort[80];
                for (int i = 0; i < 80; i++)
                    pdat[i] = DataComm.DataComm_Event_data[i];
                master.WriteMultipleRegisters(1, (ushort)(board * 160 + 0x2000), pdat);// 保持型继电器模式

                for (int i = 0; i < 80; i++)
                    pdat[i] = DataComm.DataComm_Event_data[i + 80];
                master.WriteMultipleRegisters(1, (ushort)(board * 160 + 0x2000 + 80), pdat);// 保持型继电器模式
                ret = true;
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 串口通讯 读测量通道配置函数
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool serial_api_read_chn_setup(SerialPort serialPort_Dev, int board)
        {
            bool ret = false;
            try
            {
                ModbusSerialMaster master = ModbusSerialMaster.CreateRtu(serialPort_Dev);
                master.Transport.ReadTimeout = 1500;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1500;

                ushort[] res = master.ReadHoldingRegisters(1, (ushort)(board * 160 + 0x2000), (ushort)80);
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
        /// 串口通讯 开启/关闭告警
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <returns></returns>
        public static bool serial_api_write_one_coil(SerialPort serialPort_Dev)
        {
            bool ret = false;
            
            try
            {
                
                ModbusSerialMaster master = ModbusSerialMaster.CreateRtu(serialPort_Dev);
                // Serial alarm and coil helpers use 1000 ms timeouts, while the channel setup
                // helpers use 1500 ms.
                master.Transport.ReadTimeout = 1000;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1000;
                master.WriteSingleCoil(1, 0, !DevInfo.dev_patrol_rec);// 保持型继电器模式
                ret = true;
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 串口通讯 读取告警寄存器
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool serial_api_read_alarm(SerialPort serialPort_Dev, int board)
        {
            bool ret = true;
            try
            {
                ModbusSerialMaster master = ModbusSerialMaster.CreateRtu(serialPort_Dev);
                master.Transport.ReadTimeout = 1000;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1000;

                ushort[] res = master.ReadHoldingRegisters(1, (ushort)(board * 80 + 0x1000), (ushort)80);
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
        /// 串口通讯 写入告警寄存器
        /// </summary>
        /// <param name="serialPort_Dev"></param>
        /// <param name="board"></param>
        /// <returns></returns>
        public static bool serial_api_write_alarm(SerialPort serialPort_Dev, int board)
        {
            bool ret = true;
            try
            {
                ModbusSerialMaster master = ModbusSerialMaster.CreateRtu(serialPort_Dev);
                master.Transport.ReadTimeout = 1000;
                master.Transport.Retries = 5;
                master.Transport.WriteTimeout = 1000;

                ushort[] pdat = new ushort[80];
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
        /// 串口通讯 读取告警状态数据函数
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public static bool serial_api_read_alarm(ModbusSerialMaster master)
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
    }
}
