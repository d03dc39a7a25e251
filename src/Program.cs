/*
 * Sets up WinForms rendering, calls the static init routines of GlobalVar, DataComm,
 * Data_Acquisition and Multi_Dev_Info in that order, then runs the Main window's message loop.
 */
using System;
using System.Windows.Forms;

namespace TempPatrol
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            GlobalVar.GlobalVar_init();
            DataComm.DataComm_init();
            Data_Acquisition.data_acquistion_init();
            Multi_Dev_Info.multi_dev_init();
            Application.Run(new Main());
        }
    }
}
