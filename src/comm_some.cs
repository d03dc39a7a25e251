/*
 * An extension method uses reflection to set the non-public DoubleBuffered property of a
 * DataGridView; midVar wraps a single integer index.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using Modbus.Device;
using WeifenLuo.WinFormsUI.Docking;
using ScottPlot;
using System.Linq.Expressions;

namespace TempPatrol
{
    public static class DoubleBufferDataGridView
    {
        public static void DoubleBufferedDataGirdView(this DataGridView dgv, bool flag)
        {
            Type dgvType = dgv.GetType();
            // The property is looked up on the runtime type, so it also works for subclasses.
            System.Reflection.PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            pi.SetValue(dgv, flag, null);
        }
    }
    internal class midVar
    {
        public int index;
    }
}
