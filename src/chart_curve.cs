/*
 * Keeps one channel's sample buffer and its vertical range. It turns that range into nine
 * normalized Y-axis ticks and into a scale and offset that map raw values into 0 to 1 on the plot.
 * The range is mirrored into GlobalVar.chart_para at this curve's channel index. A second class
 * builds time-based X-axis positions and labels.
 */
using System;
using ScottPlot;
using ScottPlot.Control;
using ScottPlot.Plottable;

namespace TempPatrol
{
    class chartCurve
    {
        //为方便调用，声明为保存曲线的全局变量
        //当采样数据时，每通道的数据为一并行数组
        //每通道界面显示的绘图放在这样的数组中
        public double[] Values;
        public SignalPlot SignalPlot;   //绘图数据
        public int curve_index;         //曲线标示，用于索引当前曲线的设置
        public bool curve_visiable = false;
        private double ymax = 50;
        private double ymin = 0;
        public double yScale = 1;       //二次换算函数
        public double yOffset = 0;
        public string[] yLabel;        // y轴标签，用于更新Y轴坐标点
        public double[] yPose;          // y轴坐标，用于更新Y轴坐标点

        /// <summary>
        /// Allocates a 5000-sample buffer and resets the range to 0..100; labels, scale and
        /// GlobalVar are left as they were.
        /// </summary>
        public void charCurve_init()
        {
            Values = new double[5000];
            ymax = 100;
            ymin = 0;
        }
        public double get_ymax()
        {
            return ymax;
        }
        public double get_ymin()
        {
            return ymin;
        }

        /// <summary>
        /// Ticks sit at fixed plot positions 0, 0.125 … 1, matching the 0..1 band the scale
        /// produces, so only the label text follows the range. With ymin 0 and ymax 100 the step is
        /// 12.5, giving labels 0, 12.5 … 100 in the channel's decimal format.
        /// </summary>
        public void yLabel_update()
        {
            yPose = new double[9];
            yLabel = new string[9];

            double offset = (ymax - ymin) / (9 - 1);
            for (int i = 0; i < 9; i++)
            {
                yPose[i] = i * 0.125;
                yLabel[i] = (ymin + offset * i).ToString(DevInfo.dot_str[DevInfo.file_universal_dot[curve_index]]);
            }
        }
        public void yAsix_scale_update()     //更新比例运算值
        {
            // A raw value v lands at v*yScale+yOffset = (v-ymin)/(ymax-ymin); for a 0..50 range,
            // scale 0.02 and offset 0 put 25 at 0.5.
            yScale = 1 / (ymax - ymin);
            yOffset = -ymin * yScale;
            // SignalPlot must already be assigned when this flag is set.
            if(DevInfo.file_universal_flag)     //非文件打开状态设置
            {
                SignalPlot.ScaleY = yScale;
                SignalPlot.OffsetY = yOffset;
            }

            GlobalVar.chart_para.Ymax[curve_index] = ymax;
            GlobalVar.chart_para.Ymin[curve_index] = ymin;
        }
        public void yAsix_init_val()
        {
            ymax = GlobalVar.chart_para.Ymax[curve_index];
            ymin = GlobalVar.chart_para.Ymin[curve_index];
            yLabel_update();
            yAsix_scale_update();
        }
        public void yAsix_set_val(double min,double max)
        {
            this.ymax = max;
            this.ymin = min;
            GlobalVar.chart_para.Ymax[curve_index] = ymax;
            GlobalVar.chart_para.Ymin[curve_index] = ymin;
            yLabel_update();
            yAsix_scale_update();
        }
    }
    class charCurve_Label
    {
        public double[] pose;           //横坐标的值
        public string[] label;          //横坐标的标签
        public void charCurve_Label_setup(DateTime start,int interval_s,int num)       //设置横坐标的值
        {
            pose = new double[num];
            label = new string[num];
            for(int i=0;i<num;i++)
            {
                // Positions are OLE Automation dates so they line up with a DateTime X axis; tick
                // i is i*interval_s seconds after start.
                pose[i] = start.AddSeconds(interval_s * i).ToOADate();
                label[i] = start.AddSeconds(interval_s * i).ToString("yy-MM-dd \r\n HH:mm:ss");
            }
        }
    }
}
