namespace TempPatrol.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("TempPatrol.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AlarmSet_btn_Cancel
        {
            get
            {
                return ResourceManager.GetString("AlarmSet.btn_Cancel", resourceCulture);
            }
        }

        internal static string AlarmSet_btn_config
        {
            get
            {
                return ResourceManager.GetString("AlarmSet.btn_config", resourceCulture);
            }
        }

        internal static string AlarmSet_btn_next
        {
            get
            {
                return ResourceManager.GetString("AlarmSet.btn_next", resourceCulture);
            }
        }

        internal static string AlarmSet_btn_pre
        {
            get
            {
                return ResourceManager.GetString("AlarmSet.btn_pre", resourceCulture);
            }
        }

        internal static string AlarmSet_Caption
        {
            get
            {
                return ResourceManager.GetString("AlarmSet.Caption", resourceCulture);
            }
        }

        internal static string Main_Caption
        {
            get
            {
                return ResourceManager.GetString("Main.Caption", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_chart
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_chart", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_datalist
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_datalist", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_Delete
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_Delete", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_import
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_import", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_Open
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_Open", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_Print
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_Print", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_rttime
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_rttime", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_Save
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_Save", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_Start
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_Start", resourceCulture);
            }
        }

        internal static string Main_toolStripButton_Stop
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripButton_Stop", resourceCulture);
            }
        }

        internal static string Main_toolStripMenuItem_FileSetup
        {
            get
            {
                return ResourceManager.GetString("Main.toolStripMenuItem_FileSetup", resourceCulture);
            }
        }

        internal static string Main_串口ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.串口ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_以太网ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.以太网ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_保存ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.保存ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_停止ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.停止ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_停止设备记录ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.停止设备记录ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_关于ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.关于ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_分析ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.分析ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_告警设置ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.告警设置ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_多机连接ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.多机连接ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_实时采集ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.实时采集ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_导入ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.导入ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_开启停止设备记录ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.开启停止设备记录ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_开始ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.开始ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_打印ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.打印ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_打印预览ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.打印预览ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_打开ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.打开ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_文件From设备ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.文件From设备ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_文件ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.文件ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_时间同步ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.时间同步ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_曲线ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.曲线ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_曲线图颜色ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.曲线图颜色ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_最值分析ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.最值分析ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_记录时长小时ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.记录时长小时ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_设备ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.设备ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_语言ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.语言ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_退出ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.退出ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_通讯ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.通讯ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_通道使能ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.通道使能ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_通道自定义名称ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.通道自定义名称ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Main_间隔ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Main.间隔ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Multi_Dev_Caption
        {
            get
            {
                return ResourceManager.GetString("Multi_Dev.Caption", resourceCulture);
            }
        }

        internal static string Wid_Bar_Caption
        {
            get
            {
                return ResourceManager.GetString("Wid_Bar.Caption", resourceCulture);
            }
        }

        internal static string Wid_Bar_toolStripButton_down
        {
            get
            {
                return ResourceManager.GetString("Wid_Bar.toolStripButton_down", resourceCulture);
            }
        }

        internal static string Wid_Bar_toolStripButton_Next
        {
            get
            {
                return ResourceManager.GetString("Wid_Bar.toolStripButton_Next", resourceCulture);
            }
        }

        internal static string Wid_Bar_toolStripButton_Pre
        {
            get
            {
                return ResourceManager.GetString("Wid_Bar.toolStripButton_Pre", resourceCulture);
            }
        }

        internal static string Wid_Bar_toolStripButton_up
        {
            get
            {
                return ResourceManager.GetString("Wid_Bar.toolStripButton_up", resourceCulture);
            }
        }

        internal static string Wid_Chart_Caption
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.Caption", resourceCulture);
            }
        }

        internal static string Wid_Chart_label1
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.label1", resourceCulture);
            }
        }

        internal static string Wid_Chart_label4
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.label4", resourceCulture);
            }
        }

        internal static string Wid_Chart_保存图片ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.保存图片ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Wid_Chart_区域分析ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.区域分析ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Wid_Chart_坐标设置ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.坐标设置ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Wid_Chart_实时暂停ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.实时暂停ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Wid_Chart_最佳纵坐标ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.最佳纵坐标ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Wid_Chart_自定义名称ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.自定义名称ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Wid_Chart_通道使能ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Wid_Chart.通道使能ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Wid_File_Caption
        {
            get
            {
                return ResourceManager.GetString("Wid_File.Caption", resourceCulture);
            }
        }

        internal static string Wid_listData_Caption
        {
            get
            {
                return ResourceManager.GetString("Wid_listData.Caption", resourceCulture);
            }
        }

        internal static string Wid_RTime_Caption
        {
            get
            {
                return ResourceManager.GetString("Wid_RTime.Caption", resourceCulture);
            }
        }

        internal static string Wid_RTime_toolStripButton_Alarm
        {
            get
            {
                return ResourceManager.GetString("Wid_RTime.toolStripButton_Alarm", resourceCulture);
            }
        }

        internal static string Wid_RTime_toolStripButton_Full
        {
            get
            {
                return ResourceManager.GetString("Wid_RTime.toolStripButton_Full", resourceCulture);
            }
        }

        internal static string Wid_RTime_toolStripButton1
        {
            get
            {
                return ResourceManager.GetString("Wid_RTime.toolStripButton1", resourceCulture);
            }
        }

        internal static string Wid_RTime_toolStripButton2
        {
            get
            {
                return ResourceManager.GetString("Wid_RTime.toolStripButton2", resourceCulture);
            }
        }

        internal static string Wid_RTime_toolStripButton3
        {
            get
            {
                return ResourceManager.GetString("Wid_RTime.toolStripButton3", resourceCulture);
            }
        }

        internal static string Wid_RTime_toolStripButton4
        {
            get
            {
                return ResourceManager.GetString("Wid_RTime.toolStripButton4", resourceCulture);
            }
        }

        internal static string Zh_Main_Caption
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_Caption", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_chart
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_chart", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_datalist
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_datalist", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_Delete
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_Delete", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_import
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_import", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_Open
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_Open", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_Print
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_Print", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_rttime
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_rttime", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_Save
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_Save", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_Start
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_Start", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripButton_Stop
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripButton_Stop", resourceCulture);
            }
        }

        internal static string Zh_Main_toolStripMenuItem_FileSetup
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_toolStripMenuItem_FileSetup", resourceCulture);
            }
        }

        internal static string Zh_Main_uSBToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_uSBToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_串口ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_串口ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_以太网ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_以太网ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_保存ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_保存ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_停止ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_停止ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_关于ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_关于ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_分析ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_分析ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_多机连接ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_多机连接ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_实时采集ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_实时采集ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_导入ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_导入ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_开始ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_开始ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_打印ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_打印ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_打印预览ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_打印预览ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_打开ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_打开ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_文件ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_文件ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_文件路径ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_文件路径ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_时间同步ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_时间同步ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_曲线ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_曲线ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_曲线图颜色ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_曲线图颜色ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_最值分析ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_最值分析ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_记录时长小时ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_记录时长小时ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_设备ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_设备ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_语言ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_语言ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_退出ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_退出ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_通讯ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_通讯ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_通道使能ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_通道使能ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_通道自定义名称ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_通道自定义名称ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Main_间隔ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Main_间隔ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_Bar_Caption
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Bar_Caption", resourceCulture);
            }
        }

        internal static string Zh_Wid_Bar_toolStripButton_down
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Bar_toolStripButton_down", resourceCulture);
            }
        }

        internal static string Zh_Wid_Bar_toolStripButton_Next
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Bar_toolStripButton_Next", resourceCulture);
            }
        }

        internal static string Zh_Wid_Bar_toolStripButton_Pre
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Bar_toolStripButton_Pre", resourceCulture);
            }
        }

        internal static string Zh_Wid_Bar_toolStripButton_up
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Bar_toolStripButton_up", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_Caption
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_Caption", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_label1
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_label1", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_label2
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_label2", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_label3
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_label3", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_label4
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_label4", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_保存图片ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_保存图片ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_区域分析ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_区域分析ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_坐标设置ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_坐标设置ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_实时暂停ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_实时暂停ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_最佳纵坐标ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_最佳纵坐标ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_自定义名称ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_自定义名称ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_Chart_通道使能ToolStripMenuItem
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_Chart_通道使能ToolStripMenuItem", resourceCulture);
            }
        }

        internal static string Zh_Wid_RTime_Caption
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_RTime_Caption", resourceCulture);
            }
        }

        internal static string Zh_Wid_RTime_toolStripButton_Alarm
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_RTime_toolStripButton_Alarm", resourceCulture);
            }
        }

        internal static string Zh_Wid_RTime_toolStripButton_Full
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_RTime_toolStripButton_Full", resourceCulture);
            }
        }

        internal static string Zh_Wid_RTime_toolStripButton1
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_RTime_toolStripButton1", resourceCulture);
            }
        }

        internal static string Zh_Wid_RTime_toolStripButton2
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_RTime_toolStripButton2", resourceCulture);
            }
        }

        internal static string Zh_Wid_RTime_toolStripButton3
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_RTime_toolStripButton3", resourceCulture);
            }
        }

        internal static string Zh_Wid_RTime_toolStripButton4
        {
            get
            {
                return ResourceManager.GetString("Zh_Wid_RTime_toolStripButton4", resourceCulture);
            }
        }
    }
}
