/*
 * Dockable chart window that plots per-channel samples from the shared table DevInfo.dt_file_all
 * with ScottPlot, in two modes: a live view that appends rows as acquisition messages arrive, and
 * a history view over a whole loaded file. WndProc receives the custom messages that switch modes,
 * rebuild curves and push live updates; mouse, wheel, scroll-bar and menu handlers then pan, zoom,
 * relabel and analyse the view. Each mode keeps its state in its own parameter struct, and both
 * fill the ChartCurve slots from table rows, stepping by a row multiplier so that about
 * frame_max_dataNum points cover one screen. The x axis holds OLE-automation dates, its labels
 * come from a mark interval in seconds, and most views span ten marks. When
 * DevInfo.file_universal_flag is set, each curve keeps its own y range, shown through manual ticks
 * over plot limits that universal_pre_handler pins to 0..1.
 */
using ScottPlot;
using ScottPlot.Plottable;
using System;
using System.Collections.Generic;
using System.Data; //获取dataTable
using System.Linq; //dataTable增加linq属性
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;

namespace TempPatrol
{
    public class Wid_Chart : DockContent
    {

        /// <summary>
        /// State of the history view. The Values buffers hold cache_qty points read from table rows
        /// starting at cache_index_in_dt and stepping by interaval_mux, so buffer index k maps to
        /// row cache_index_in_dt + k * interaval_mux; span_label_display relies on this mapping to
        /// reach the raw rows.
        /// </summary>
        struct his_chart_para_t
        {
            /// <summary>
            /// True while the history view is the active mode; the code that sets this flag also
            /// clears rt_curve_para.status.
            /// </summary>
            public bool status;
            /// <summary>
            /// Number of points currently loaded into each curve's Values buffer.
            /// </summary>
            public int cache_qty;
            /// <summary>
            /// Table row index that Values[0] was read from.
            /// </summary>
            public int cache_index_in_dt;
            /// <summary>
            /// Seconds between table rows: the file's declared interval when it is positive,
            /// otherwise the interval measured from the time stamps.
            /// </summary>
            public double sample_interval;
            /// <summary>
            /// Row step used when filling the buffers; 1 draws every row, 3 draws every third row.
            /// </summary>
            public int interaval_mux;
            /// <summary>
            /// Count of ChartCurve slots in use, one per enabled channel, up to max_curve_cnt.
            /// </summary>
            public int vaild_cnt;
            /// <summary>
            /// Seconds per x-axis mark. A view spans ten marks; the mouse wheel keeps this at
            /// multiples of 15, and the axis editor clamps it to at least 5.
            /// </summary>
            public int mark_interval;
            /// <summary>
            /// Mark interval computed when the file is opened, wide enough for ten marks to cover
            /// the whole file; zooming out stops here.
            /// </summary>
            public int mark_interval_max;
            /// <summary>
            /// Row count of the table when the history view was built.
            /// </summary>
            public int his_data_total;
            public DateTime his_start;
            public DateTime his_end;
            /// <summary>
            /// Set when the row count exceeds frame_max_dataNum and rows have to be skipped to stay
            /// near that count.
            /// </summary>
            public bool over_data_flag;
        }
        his_chart_para_t his_chart_para;

        bool scoll_lock = false;

        /// <summary>
        /// State of the live view, with the same buffer layout as the history state: index k holds
        /// row cache_index_in_dt + k * interaval_mux. rt_patorl_curve_data_update appends at the
        /// end of the buffers.
        /// </summary>
        struct rt_curve_para_t
        {
            public bool status;
            public int cache_qty;
            public int cache_index_in_dt;
            /// <summary>
            /// Seconds between acquisitions, chosen from Data_Acquisition.collect_interval in
            /// rt_patorl_curve_init.
            /// </summary>
            public double sample_interval;
            public int interaval_mux;
            public int vaild_cnt;
            public int mark_interval;
            /// <summary>
            /// Rows per mark at the current sample interval, used to choose interaval_mux.
            /// </summary>
            public int mark_dot_cnt;
            /// <summary>
            /// Start of the time window currently shown; each update moves it forward so the newest
            /// screen of data stays in view.
            /// </summary>
            public DateTime start;
            public DateTime end;
            /// <summary>
            /// Live updates are skipped while this is nonzero; timer1_Tick counts it down once per
            /// 500 ms tick.
            /// </summary>
            public int lock_interval;    //用于锁定更改x轴坐标的时候暂停数据更新，可避免线程冲突
            /// <summary>
            /// False after an init that found no rows, so the first update with data sets the curve
            /// offsets, fits the y scales and selects the first list row; that update then sets it
            /// true.
            /// </summary>
            public bool data_first_flag;
        }

        private rt_curve_para_t rt_curve_para;

        //最大绘图线条数量
        public readonly int max_curve_cnt;
        //显示一页最多帧数
        private readonly int frame_max_dataNum;

        //Crosshair通道标题
        private charCurve_Label CharCurve_Label;

        //X轴标记间隔
        private int chart_mark_interval;

        //区间分析
        Crosshair Crosshair;
        /// <summary>
        /// Legend, shown while the cursor is over the plot and hidden when it leaves.
        /// </summary>
        ScottPlot.Renderable.Legend leg;

        /// <summary>
        /// Draggable span used by region analysis; span_label_display reads its X1 and X2 edges.
        /// </summary>
        HSpan vSpan;//区域分析框
        /// <summary>
        /// Annotation at the top-left corner that shows the region statistics text.
        /// </summary>
        Annotation Ann;
        /// <summary>
        /// Set by the span's Dragged event; MouseMove ignores movement while it is set, and MouseUp
        /// recomputes the statistics and clears it.
        /// </summary>
        bool isSpanDrag = false;

        //平移状态量
        private bool isMouseDown = false;
        /// <summary>
        /// Last mouse position during a press, used to turn vertical drag distance into a y-range
        /// shift.
        /// </summary>
        private Point previousLocation;

        //曲线绘图
        private chartCurve[] ChartCurve;

        //历史曲线滚动条
        int hSb_value;

        private System.ComponentModel.IContainer components = null;
        private Panel panel2;
        private Panel panel3;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private FormsPlot formsPlot1;
        private HScrollBar hScrollBar1;
        private GroupBox groupBox1;
        private Button btn_axis_set;
        private Label label2;
        private Label label1;
        private ContextMenuStrip contextMenuStrip_Chart;
        private ToolStripMenuItem 最佳纵坐标ToolStripMenuItem;
        private ToolStripMenuItem 保存图片ToolStripMenuItem;
        private NumericUpDown numericUpDown_axis_mux;
        private Button btn_Test;
        private Label label3;
        private Label label4;
        private TextBox txt_Ymax;
        private TextBox txt_Ymin;
        private Button btn_yasix_update;
        private CheckBox checkBox_All;
        private ToolStripMenuItem 区域分析ToolStripMenuItem;
        private ToolStripMenuItem 通道使能ToolStripMenuItem;
        private ToolStripMenuItem 自定义名称ToolStripMenuItem;
        private ToolStripMenuItem 实时暂停ToolStripMenuItem;
        private ToolStripMenuItem 坐标设置ToolStripMenuItem;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Reads the curve limit, sets a target of 1000 points per screen and creates the controls.
        /// The crosshair and legend handles are taken only after InitializeComponent, because
        /// formsPlot1 exists only from then on. Removing the default right-click handler stops
        /// ScottPlot's own right-click action from running alongside the attached context menu, and
        /// Plot_MouseWheel adds the zoom rules for each axis.
        /// </summary>
        public Wid_Chart()
        {
            max_curve_cnt = GlobalVar.maxCurveCnt;
            frame_max_dataNum = 1000;
            CharCurve_Label = new charCurve_Label();
            chart_mark_interval = 300;
            InitializeComponent();

            Crosshair = formsPlot1.Plot.AddCrosshair(0, 0);
            leg = formsPlot1.Plot.Legend();
            formsPlot1.RightClicked -= formsPlot1.DefaultRightClickEvent;
            formsPlot1.MouseWheel += Plot_MouseWheel;
        }

        /// <summary>
        /// Rebuilds the x tick labels from the current left edge of the view, using the mark
        /// interval of whichever mode is active. Twelve marks are generated, which covers a
        /// ten-mark screen; callers run this after changing the x limits and before Render.
        /// </summary>
        void Fix_Axis_Label()
        {
            DateTime dt = DateTime.FromOADate(formsPlot1.Plot.GetAxisLimits().XMin);
            if (his_chart_para.status)
                CharCurve_Label.charCurve_Label_setup(dt, his_chart_para.mark_interval, 12);
            else
                CharCurve_Label.charCurve_Label_setup(dt, rt_curve_para.mark_interval, 12);
            formsPlot1.Plot.XAxis.ManualTickPositions(CharCurve_Label.pose, CharCurve_Label.label);
        }
        /// <summary>
        /// Handles wheel zoom by cursor position. Left of the plot area (over the y axis) it zooms
        /// the y range: for each selected curve when DevInfo.file_universal_flag is set, otherwise
        /// the shared plot limits. Below the plot (over the x axis), and only in history mode, it
        /// changes the mark interval, which widens or narrows the time window around the cursor.
        /// Anywhere else, in universal mode only, it shifts the selected curve's y range by a
        /// sixteenth of its span.
        /// </summary>
        private void Plot_MouseWheel(object sender, MouseEventArgs e)
        {
            //缩放逻辑 
            int delta = e.Delta;

            // Cursor position in data units. x is an OLE date; in universal mode y lies in the
            // 0..1 range set by universal_pre_handler, so it acts as a fraction of the height.
            var xmouse = formsPlot1.GetMouseCoordinates().x;
            var ymouse = formsPlot1.GetMouseCoordinates().y;

            if (xmouse <= formsPlot1.Plot.GetAxisLimits().XMin)
            {
                if (ymouse <= formsPlot1.Plot.GetAxisLimits().YMax && ymouse >= formsPlot1.Plot.GetAxisLimits().YMin)
                {
                    if (DevInfo.file_universal_flag)
                    {
                        // Single or no selection: the first selected row is used, or row 0 when
                        // nothing is selected.
                        if (listView1.SelectedItems.Count <= 1)
                        {
                            int n = 0;
                            var curr_listView_item = listView1.SelectedItems;
                            if ((curr_listView_item != null) && (curr_listView_item.Count > 0))
                                n = curr_listView_item[0].Index;
                            // List rows and ChartCurve slots are built in the same order of
                            // enabled channels, so the row index is the curve slot. It falls back
                            // to 0 when it is beyond the active curve count.
                            if (his_chart_para.status)
                            {
                                if (n >= his_chart_para.vaild_cnt)
                                    n = 0;
                            }
                            else
                            {
                                if (n >= rt_curve_para.vaild_cnt)
                                    n = 0;
                            }

                            double limitsYMax, limitsYMin;
                            limitsYMax = ChartCurve[n].get_ymax();
                            limitsYMin = ChartCurve[n].get_ymin();
                            ListViewItem lvi = listView1.Items[n];
                            // The second column reads like "03 name", as built by listview_init.
                            // The text before the first space is the one-based channel number,
                            // used to look up that channel's decimal places in
                            // DevInfo.file_universal_dot; a failed parse or lookup leaves show_dot
                            // at 0.
                            string str = lvi.SubItems[1].Text;
                            int pos_s = str.IndexOf(' ');
                            string sub_str = str.Substring(0, pos_s);
                            int show_dot = 0;
                            try
                            {
                                int index = Convert.ToInt32(sub_str) - 1;
                                show_dot = DevInfo.file_universal_dot[index];
                            }
                            catch
                            {
                            }
                            // Smallest span allowed when zooming in: 10 divided by ten once per
                            // decimal place, so 2 places give 0.1 and 0 places give 10.
                            double dot_win = 10;
                            for (int m = 0; m < show_dot; m++)
                                dot_win /= 10;

                            // Rounding to the channel's displayed precision keeps the new limits
                            // on values the tick labels can show.
                            limitsYMax = Math.Round(limitsYMax, show_dot);
                            limitsYMin = Math.Round(limitsYMin, show_dot);

                            if (delta > 0)
                            {
                                // Zoom in halves the range: the new minimum is the old minimum
                                // plus half the range times the cursor fraction. A range of 0..100
                                // with the cursor at 0.5 gives 25..75. At or below the smallest
                                // span, the range is set to exactly that span above the minimum.
                                if ((limitsYMax - limitsYMin) > dot_win)
                                {
                                    dot_win = limitsYMax - limitsYMin;

                                    double yPos = dot_win * ymouse / 2 + limitsYMin;
                                    double zoom_yMax = yPos + dot_win / 2;
                                    ChartCurve[n].yAsix_set_val(yPos, zoom_yMax);
                                }
                                else
                                {
                                    ChartCurve[n].yAsix_set_val(limitsYMin, limitsYMin + dot_win);
                                }
                            }
                            else
                            {
                                // Zoom out is capped at 100000 times the smallest span (10000 at
                                // two decimals); a range at or above that cap is reset to the cap.
                                dot_win *= 100000;
                                if ((limitsYMax - limitsYMin) < dot_win)
                                {
                                    // The minimum drops by a fifth of the range, capped at the
                                    // span cap divided by 100, and the maximum is chosen so the
                                    // value under the cursor stays put. With 0..100 and the cursor
                                    // at 0.5, the minimum becomes -20 and the maximum (50 + 20) /
                                    // 0.5 - 20 = 120, which still puts 50 under the cursor.
                                    double yPos = (limitsYMax - limitsYMin) / 5;
                                    if (yPos > dot_win / 100) yPos = dot_win / 100;
                                    double min_zoom = limitsYMin - yPos;
                                    double real_max = ((limitsYMax - limitsYMin) * ymouse + limitsYMin - min_zoom) / ymouse + min_zoom;
                                    ChartCurve[n].yAsix_set_val(min_zoom, real_max);
                                }
                                else
                                {
                                    ChartCurve[n].yAsix_set_val(limitsYMin, limitsYMin + dot_win);
                                }
                            }
                            // Gives the shared y axis the selected curve's tick positions and
                            // labels, so it reads in that curve's units.
                            formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);
                        }
                        else  //多选
                        {
                            // Multi-select: each selected curve is zoomed with the same rules,
                            // except that zoom out widens each range to 1.5 times its span.
                            // Afterwards the axis shows the ticks of the last curve handled.
                            int n = 0;
                            for (int i = 0; i < listView1.SelectedItems.Count; i++)
                            {
                                var curr_listView_item = listView1.SelectedItems;
                                if ((curr_listView_item != null) && (curr_listView_item.Count > 0))
                                    n = curr_listView_item[i].Index;
                                if (his_chart_para.status)
                                {
                                    if (n >= his_chart_para.vaild_cnt)
                                        n = 0;
                                }
                                else
                                {
                                    if (n >= rt_curve_para.vaild_cnt)
                                        n = 0;
                                }

                                double limitsYMax, limitsYMin;
                                limitsYMax = ChartCurve[n].get_ymax();
                                limitsYMin = ChartCurve[n].get_ymin();
                                ListViewItem lvi = listView1.Items[n];
                                string str = lvi.SubItems[1].Text;
                                int pos_s = str.IndexOf(' ');
                                string sub_str = str.Substring(0, pos_s);
                                int show_dot = 0;
                                try
                                {
                                    int index = Convert.ToInt32(sub_str) - 1;
                                    show_dot = DevInfo.file_universal_dot[index];
                                }
                                catch
                                {
                                }
                                double dot_win = 10;
                                for (int m = 0; m < show_dot; m++)
                                    dot_win /= 10;

                                limitsYMax = Math.Round(limitsYMax, show_dot);
                                limitsYMin = Math.Round(limitsYMin, show_dot);

                                if (delta > 0)
                                {
                                    if ((limitsYMax - limitsYMin) > dot_win)
                                    {
                                        dot_win = limitsYMax - limitsYMin;

                                        double yPos = dot_win * ymouse / 2 + limitsYMin;
                                        double zoom_yMax = yPos + dot_win / 2;
                                        ChartCurve[n].yAsix_set_val(yPos, zoom_yMax);
                                    }
                                    else
                                    {
                                        ChartCurve[n].yAsix_set_val(limitsYMin, limitsYMin + dot_win);
                                    }
                                }
                                else
                                {
                                    dot_win *= 100000;
                                    if ((limitsYMax - limitsYMin) < dot_win)
                                    {
                                        // Zoom out to three halves of the range, lowering the
                                        // minimum by half the range times the cursor fraction:
                                        // 0..100 with the cursor at 0.5 becomes -25..125.
                                        double yPos = -(limitsYMax - limitsYMin) * ymouse / 2 + limitsYMin;
                                        double zoom_yMax = yPos + (limitsYMax - limitsYMin) * 3 / 2;
                                        ChartCurve[n].yAsix_set_val(yPos, zoom_yMax);
                                    }
                                    else
                                    {
                                        ChartCurve[n].yAsix_set_val(limitsYMin, limitsYMin + dot_win);
                                    }
                                }
                            }
                            formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);
                        }
                        formsPlot1.Render();
                    }
                    else
                    {
                        try
                        {
                            // Without per-curve scales the shared plot limits are zoomed, and
                            // DevInfo.file_patorl_Dot gives the precision.
                            var yMax = formsPlot1.Plot.GetAxisLimits().YMax;
                            var yMin = formsPlot1.Plot.GetAxisLimits().YMin;

                            int show_dot = 0;
                            try
                            {
                                show_dot = DevInfo.file_patorl_Dot;
                            }
                            catch
                            {
                            }

                            double dot_win = 10;
                            for (int m = 0; m < show_dot; m++)
                                dot_win /= 10;
                            yMax = Math.Round(yMax, show_dot);
                            yMin = Math.Round(yMin, show_dot);

                            // Cursor position as a fraction of the visible range: 0 at the bottom,
                            // 1 at the top.
                            double ycoef = (ymouse - yMin) / (yMax - yMin);

                            if (delta > 0)
                            {
                                double dot_test = yMax - yMin;
                                dot_test = Math.Round(dot_test, show_dot);
                                if (dot_test > dot_win)
                                {
                                    double yPos = (yMax - yMin) * ycoef / 2 + yMin;
                                    double zoom_yMax = yPos + (yMax - yMin) / 2;

                                    // Zoom in to 90% of the range, raising the minimum by a tenth
                                    // of the range times the cursor fraction: 0..100 with the
                                    // cursor at 50 becomes 5..95.
                                    yPos = (yMax - yMin) * ycoef / 10 + yMin;
                                    zoom_yMax = yPos + (yMax - yMin) * 9 / 10;

                                    yPos = Math.Round(yPos, show_dot);
                                    zoom_yMax = Math.Round(zoom_yMax, show_dot);
                                    formsPlot1.Plot.SetAxisLimitsY(yPos, zoom_yMax);
                                }
                                else
                                {
                                    // At or below the smallest span, the window is set to that
                                    // span ending at the current maximum.
                                    formsPlot1.Plot.SetAxisLimitsY(Math.Round(yMax - dot_win, show_dot), Math.Round(yMax, show_dot));
                                }
                            }
                            else
                            {
                                dot_win *= 100000;
                                if ((yMax - yMin) < dot_win)
                                {
                                    double yPos = -(yMax - yMin) * ycoef / 2 + yMin;
                                    double zoom_yMax = yPos + (yMax - yMin) * 3 / 2;

                                    // Zoom out to 110% of the range: 0..100 with the cursor at 50
                                    // becomes -5..105.
                                    yPos = -(yMax - yMin) * ycoef / 10 + yMin;
                                    zoom_yMax = yPos + (yMax - yMin) * 11 / 10;

                                    yPos = Math.Round(yPos, show_dot);
                                    zoom_yMax = Math.Round(zoom_yMax, show_dot);
                                    formsPlot1.Plot.SetAxisLimitsY(yPos, zoom_yMax);
                                }
                                else
                                {
                                    // A range at or above the cap is reset to the cap above the
                                    // current minimum.
                                    formsPlot1.Plot.SetAxisLimitsY(yMin, yMin + dot_win);
                                }
                            }
                            formsPlot1.Render();
                        }
                        catch{ }
                    }
                }
            }
            else
            if (ymouse <= formsPlot1.Plot.GetAxisLimits().YMin)
            {
                if ((his_chart_para.status) &&
                    xmouse <= formsPlot1.Plot.GetAxisLimits().XMax && xmouse >= formsPlot1.Plot.GetAxisLimits().XMin)
                {

                    if (!DevInfo.file_universal_flag)
                    {
                        // Locks the y range against ScottPlot's own interaction while the x scale
                        // changes; MouseDown lifts the lock again for dragging.
                        formsPlot1.Configuration.LockVerticalAxis = true; //横向缩放锁 
                        formsPlot1.Render();
                    }
                    // Region analysis is closed first, because its span would no longer match the
                    // rescaled window.
                    span_init(false);
                    int new_mark_interval;
                    if (delta > 0) //缩小
                    {
                        // Shrinks the mark interval to 80%, rounded down to a multiple of 15, with
                        // 15 as the floor: 300 becomes 240, 100 becomes 75, 20 becomes 15.
                        if (his_chart_para.mark_interval > 15)
                        {
                            new_mark_interval = (his_chart_para.mark_interval * 8 / 10);
                            new_mark_interval /= 15;
                            new_mark_interval *= 15;
                            if (new_mark_interval <= 15) new_mark_interval = 15;
                            Chart_change_mark(new_mark_interval, xmouse);
                            // Mirrors the new interval in the axis editor.
                            numericUpDown_axis_mux.Value = his_chart_para.mark_interval;
                        }
                    }
                    else if (delta < 0)//放大 
                    {
                        // Grows the interval by 15 seconds while a fifth of it is under 15
                        // (intervals below 75), otherwise by 20%. The result is rounded down to a
                        // multiple of 15 and clamped to 15..mark_interval_max: 60 becomes 75, 100
                        // becomes 120, 300 becomes 360.
                        if (his_chart_para.mark_interval < his_chart_para.mark_interval_max)
                        {
                            new_mark_interval = his_chart_para.mark_interval * 2 / 10;
                            if (new_mark_interval < 15) new_mark_interval = his_chart_para.mark_interval + 15;
                            else new_mark_interval = his_chart_para.mark_interval * 12 / 10;
                            new_mark_interval /= 15;
                            new_mark_interval *= 15;
                            if (new_mark_interval <= 15)
                                new_mark_interval = 15;
                            else if (new_mark_interval > his_chart_para.mark_interval_max)
                                new_mark_interval = his_chart_para.mark_interval_max;

                            Chart_change_mark(new_mark_interval, xmouse);
                            numericUpDown_axis_mux.Value = his_chart_para.mark_interval;
                        }
                    }
                    Fix_Axis_Label();
                    formsPlot1.Render();
                }
            }
            else  //在y轴
            {
                // Inside the plot in universal mode, the wheel shifts the selected curve's range
                // by a sixteenth of its span, up for positive delta and down otherwise: 0..160
                // becomes 10..170 or -10..150.
                if (DevInfo.file_universal_flag)
                {
                    int n = 0;
                    var curr_listView_item = listView1.SelectedItems;
                    if ((curr_listView_item != null) && (curr_listView_item.Count > 0))
                        n = curr_listView_item[0].Index;
                    if (his_chart_para.status)
                    {
                        if (n >= his_chart_para.vaild_cnt)
                            n = 0;
                    }
                    else
                    {
                        if (n >= rt_curve_para.vaild_cnt)
                            n = 0;
                    }
                    double limitsYMax, limitsYMin;
                    limitsYMax = ChartCurve[n].get_ymax();
                    limitsYMin = ChartCurve[n].get_ymin();
                    double zoom_pos = (limitsYMax - limitsYMin) / 16;
                    if (delta > 0)
                    {
                        ChartCurve[n].yAsix_set_val(limitsYMin + zoom_pos, limitsYMax + zoom_pos);
                    }
                    else
                    {
                        ChartCurve[n].yAsix_set_val(limitsYMin - zoom_pos, limitsYMax - zoom_pos);

                    }
                    formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);
                    formsPlot1.Render();
                }
            }
        }
        /// <summary>
        /// Rebuilds the channel list with one row per enabled channel, in channel order, stopping
        /// at GlobalVar.maxCurveCnt rows. The curve builders fill ChartCurve slots in the same
        /// order, so row indices match slots. The first cell shows the channel colour and the
        /// second reads like "03 name"; Plot_MouseWheel parses that number back.
        /// </summary>
        private void listview_init()
        {
            //添加ListView项
            listView1.Items.Clear(); //清空控件的所有项
            for (int i = 0; i < DevInfo.file_patrol_chn; i++)
            {
                if (GlobalVar.chart_para.curve_en[i])
                {
                    ListViewItem lvi = new ListViewItem();
                    // Without this the row style would override the first cell's own back colour.
                    lvi.UseItemStyleForSubItems = false;
                    lvi.SubItems[0].BackColor = GlobalVar.chart_para.curve_color[i];
                    lvi.SubItems.Add(((i + 1).ToString("00") + " " + GlobalVar.chart_para.curve_str[i]));
                    listView1.Items.Add(lvi);
                    if (listView1.Items.Count >= GlobalVar.maxCurveCnt)
                        break;
                }
            }
        }
        //添加一个竖线
        private void constLine_display()
        {
            // Adds a red, draggable vertical line at the middle of the current x range.
            var xmin = formsPlot1.Plot.GetAxisLimits().XMin;
            var xmax = formsPlot1.Plot.GetAxisLimits().XMax;
            var line = formsPlot1.Plot.AddVerticalLine((xmin + xmax) / 2d, color: Color.Red);
            line.DragEnabled = true;
        }
        //获取***选中通道如果null就返回为0的通道
        private int listview_get_select()
        {
            // Returns the first selected row, or 0 with no selection. It falls back to 0 when that
            // row is beyond the active mode's curve count; with neither mode active, the row is
            // returned unchecked.
            int n = 0;
            var curr_listView_item = listView1.SelectedItems;
            if ((curr_listView_item != null) && (curr_listView_item.Count > 0))
                n = curr_listView_item[0].Index;
            if (his_chart_para.status)
            {
                if (n >= his_chart_para.vaild_cnt)
                    n = 0;
            }
            else if(rt_curve_para.status)
                {
                if (n >= rt_curve_para.vaild_cnt)
                    n = 0;
            }
            return n;
        }
        //语言切换
        private void local_language_init()
        {
            // Applies English texts. Fixed controls use the resource key "Wid_Chart." plus the
            // member name; the loop then handles each top-level Label, Button or TextBox and each
            // direct child of any other top-level control by its Name. Controls inside groupBox1
            // sit two levels below the form (panel2, then groupBox1), beyond the loop's reach, so
            // label1 to label4 are set explicitly.
            try
            {
                Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.Caption");
                坐标设置ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.坐标设置ToolStripMenuItem");
                通道使能ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.通道使能ToolStripMenuItem");
                自定义名称ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.自定义名称ToolStripMenuItem");
                实时暂停ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.实时暂停ToolStripMenuItem");
                区域分析ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.区域分析ToolStripMenuItem");
                保存图片ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.保存图片ToolStripMenuItem");
                最佳纵坐标ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.最佳纵坐标ToolStripMenuItem");
                label1.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.label1");
                label2.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.label2");
                label3.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.label3");
                label4.Text = Properties.Resources.ResourceManager.GetString("Wid_Chart.label4");
                foreach (Control c in Controls)
                {
                    if (c is Label || c is Button || c is TextBox)
                    {
                        string str = Properties.Resources.ResourceManager.GetString("Wid_Chart." + c.Name);
                        if (str != "") c.Text = str;
                    }
                    else
                    {
                        foreach (Control c1 in c.Controls)
                        {
                            String str = Properties.Resources.ResourceManager.GetString("Wid_Chart." + c1.Name);
                            if (str != "") c1.Text = str;
                        }
                    }
                }
                // The edit buttons toggle on their own text, so their current Chinese state is
                // carried over: "编辑" maps to Edit and any other text to Confirm.
                if (btn_axis_set.Text == "编辑")
                    btn_axis_set.Text = "Edit";
                else
                    btn_axis_set.Text = "Confirm";
                if (btn_yasix_update.Text == "编辑")
                    btn_yasix_update.Text = "Edit";
                else
                    btn_yasix_update.Text = "Confirm";
            }
            catch { }
        }
        private void local_language_init_Zh()
        {
            // Mirror of local_language_init using keys prefixed "Zh_Wid_Chart_". The edit buttons
            // map Edit back to "编辑" and any other text to "确认".
            try
            {
                Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_Caption");
                坐标设置ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_坐标设置ToolStripMenuItem");
                通道使能ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_通道使能ToolStripMenuItem");
                自定义名称ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_自定义名称ToolStripMenuItem");
                实时暂停ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_实时暂停ToolStripMenuItem");
                区域分析ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_区域分析ToolStripMenuItem");
                保存图片ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_保存图片ToolStripMenuItem");
                最佳纵坐标ToolStripMenuItem.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_最佳纵坐标ToolStripMenuItem");
                label1.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_label1");
                label2.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_label2");
                label3.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_label3");
                label4.Text = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_label4");
                foreach (Control c in Controls)
                {
                    if (c is Label || c is Button || c is TextBox)
                    {
                        string str = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_" + c.Name);
                        if (str != "") c.Text = str;
                    }
                    else
                    {
                        foreach (Control c1 in c.Controls)
                        {
                            String str = Properties.Resources.ResourceManager.GetString("Zh_Wid_Chart_" + c1.Name);
                            if (str != "") c1.Text = str;
                        }
                    }
                }
                if (btn_axis_set.Text == "Edit")
                    btn_axis_set.Text = "编辑";
                else
                    btn_axis_set.Text = "确认";

                if (btn_yasix_update.Text == "Edit")
                    btn_yasix_update.Text = "编辑";
                else
                    btn_yasix_update.Text = "确认";
            }
            catch { }
        }
        //中英文控件加载及切换
        private void Wid_Chart_Load(object sender, EventArgs e)
        {
            // English texts are applied when GlobalVar.language is false; the y label set further
            // down is Chinese when it is true.
            if (!GlobalVar.language)
            {
                local_language_init();
                btn_axis_set.Text = "Edit";
                btn_yasix_update.Text = "Edit";
            }

            //设置所有控件以及状态显示
            listview_init();

            // Sets up an empty plot before any data: y from -2 to 2, a one-hour date axis, and
            // both axis locks on so ScottPlot's own dragging does not move the view. Colours come
            // from GlobalVar.chart_para.plot_color entries 0 to 5: figure and data backgrounds, x
            // and y grids, x and y axes.
            formsPlot1.Plot.SetAxisLimits(yMin: -2, yMax: 2);
            DateTime Time_now = DateTime.Now;
            DateTime Time_next = Time_now.AddHours(1);
            formsPlot1.Plot.XAxis.DateTimeFormat(true);
            formsPlot1.Plot.SetAxisLimits(xMin: Time_now.ToOADate(), xMax: Time_next.ToOADate());
            formsPlot1.Configuration.LockVerticalAxis = true; //横向缩放锁
            formsPlot1.Configuration.LockHorizontalAxis = true; //纵向缩放锁
            formsPlot1.Plot.XAxis.ManualTickSpacing(5, ScottPlot.Ticks.DateTimeUnit.Second); //5秒
            formsPlot1.Plot.XAxis.MajorGrid(color: System.Drawing.Color.FromArgb(100, Color.Black));
            formsPlot1.Plot.YAxis.MajorGrid(color: System.Drawing.Color.FromArgb(100, Color.Black));
            formsPlot1.Plot.Style(figureBackground: GlobalVar.chart_para.plot_color[0], dataBackground: GlobalVar.chart_para.plot_color[1]);
            formsPlot1.Plot.XAxis.MajorGrid(color: GlobalVar.chart_para.plot_color[2]);
            formsPlot1.Plot.YAxis.MajorGrid(color: GlobalVar.chart_para.plot_color[3]);
            formsPlot1.Plot.XAxis.Color(GlobalVar.chart_para.plot_color[4]);
            formsPlot1.Plot.YAxis.Color(GlobalVar.chart_para.plot_color[5]);

            // Creates every curve slot up front. rt_patorl_curve_init writes to all max_curve_cnt
            // slots, so it depends on this having run.
            ChartCurve = new chartCurve[max_curve_cnt];
            for (int i = 0; i < max_curve_cnt; i++)
                ChartCurve[i] = new chartCurve();

            // Publishes the window handle, so other code can address the custom messages handled
            // in WndProc to this form.
            GlobalVar.Chart_handler = (int)this.Handle;

            // Replaces the first x setup with 30-second marks: 1100 labels are generated, and the
            // view spans 11 marks, 330 seconds from now.
            chart_mark_interval = 30;
            CharCurve_Label.charCurve_Label_setup(Time_now, chart_mark_interval, 1100);
            formsPlot1.Plot.XAxis.ManualTickPositions(CharCurve_Label.pose, CharCurve_Label.label);

            formsPlot1.Plot.SetAxisLimits(xMin: Time_now.ToOADate(), xMax: Time_now.AddSeconds(chart_mark_interval * 11).ToOADate());
            if (GlobalVar.language)
                formsPlot1.Plot.YAxis.Label("单位:Hz");
            else
                formsPlot1.Plot.YAxis.Label("Unit: Hz");
            formsPlot1.Render();

            // Value is set while the layout's minimum of 15 still holds. The editor stays disabled
            // until btn_axis_set_Click enables it.
            numericUpDown_axis_mux.Value = 15;
            numericUpDown_axis_mux.Enabled = false;
            numericUpDown_axis_mux.Minimum = 15;

            txt_Ymin.Enabled = false;
            txt_Ymax.Enabled = false;
            checkBox_All.Enabled = false;
            // Minimum, maximum and value of 0 leave the scroll bar without range until history
            // data is loaded.
            hScrollBar1.Value = hScrollBar1.Minimum = hScrollBar1.Maximum = 0;
            formsPlot1.Plot.AxisScaleLock(enable: false);
        }
        void universal_pre_handler()
        {
            // Prepares the y axis before curves are drawn. Without per-curve scales the axis
            // returns to automatic ticks. With them, the plot's y limits are pinned to 0..1 and
            // universal_pos_handler applies the selected curve's ticks over them. The vertical
            // lock is set in both cases.
            if (!DevInfo.file_universal_flag)
            {
                formsPlot1.Configuration.LockVerticalAxis = true; //横向缩放锁 
                formsPlot1.Plot.YAxis.AutomaticTickPositions();
            }
            else
            {
                formsPlot1.Configuration.LockVerticalAxis = true; //纵向
                formsPlot1.Plot.SetAxisLimitsY(0, 1);
            }
        }
        void universal_pos_handler()
        {
            // In universal mode, calls yAsix_init_val and sets line width 1 on every active curve,
            // then draws the selected curve at width 3 and gives the y axis that curve's ticks,
            // unit and colour. Otherwise only the unit label is set, from
            // DevInfo.file_patorl_UINT. The unit text is DevInfo.unit_str indexed by the unit
            // code, with a Chinese or English prefix following GlobalVar.language.
            if (DevInfo.file_universal_flag)
            {

                universal_pre_handler();
                int n = 0;
                var curr_listView_item = listView1.SelectedItems;
                if ((curr_listView_item != null) && (curr_listView_item.Count > 0))
                    n = curr_listView_item[0].Index;
                if (his_chart_para.status)
                {
                    if (n >= his_chart_para.vaild_cnt)
                        n = 0;
                    for (int i = 0; i < his_chart_para.vaild_cnt; i++)
                    {
                        ChartCurve[i].yAsix_init_val();
                        ChartCurve[i].SignalPlot.LineWidth = 1;
                    }
                }
                else
                {
                    if (n >= rt_curve_para.vaild_cnt)
                        n = 0;
                    for (int i = 0; i < rt_curve_para.vaild_cnt; i++)
                    {
                        ChartCurve[i].yAsix_init_val();
                        ChartCurve[i].SignalPlot.LineWidth = 1;
                    }
                }
                ChartCurve[n].SignalPlot.LineWidth = 3;
                formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);

                if (GlobalVar.language)
                    formsPlot1.Plot.YAxis.Label("单位:" + DevInfo.unit_str[DevInfo.file_universal_UINT[ChartCurve[n].curve_index]]);
                else
                    formsPlot1.Plot.YAxis.Label("Unit:" + DevInfo.unit_str[DevInfo.file_universal_UINT[ChartCurve[n].curve_index]]);

                formsPlot1.Plot.YAxis.Color(GlobalVar.chart_para.curve_color[ChartCurve[n].curve_index]);
            }
            else
            { 
                if (GlobalVar.language)
                    formsPlot1.Plot.YAxis.Label("单位:" + DevInfo.unit_str[DevInfo.file_patorl_UINT]);
                else
                    formsPlot1.Plot.YAxis.Label("Unit:" + DevInfo.unit_str[DevInfo.file_patorl_UINT]);
            }
        }
        /// <summary>
        /// Sample interval in seconds of the history view, for callers outside this window.
        /// </summary>
        public double his_interval_get()
        {
            return his_chart_para.sample_interval;
        }
        //历史曲线打开绘制初始化
        private void Chart_Open_Init()
        {
            //清除历史绘图标志 
            //通过下面获取绘图基本参数
            //查找有效通道，从 dt_his_data 的 dataTable中获取需要显示的数据
            //更新绘图元件
          
            formsPlot1.Plot.Clear();
            // Builds the history view for a freshly loaded table. The plot is cleared, start and
            // end times and the sample interval are read from the rows, and a row step is chosen
            // so that about frame_max_dataNum points are drawn. One signal curve is then created
            // and filled per enabled channel, and the view opens on the first ten marks. Needs at
            // least two rows: the interval divides by the row count minus one, and the rate check
            // reads the row at index interaval_mux.
            universal_pre_handler();
            DateTime his_start = Convert.ToDateTime(DevInfo.dt_file_all.Rows[0]["SampleTIme"]);
       
            his_chart_para.his_start = his_start;
            his_chart_para.his_data_total = DevInfo.dt_file_all.Rows.Count;

            DateTime his_end = Convert.ToDateTime(DevInfo.dt_file_all.Rows[his_chart_para.his_data_total - 1]["SampleTIme"]);
            TimeSpan tSpan = his_end.Subtract(his_start);
            // Measured interval: 3600 rows spanning 3599 seconds give 1 second.
            double sampenterval = tSpan.TotalSeconds / (DevInfo.dt_file_all.Rows.Count - 1);

            // Measured interval in whole milliseconds, with 0.4 added before conversion: 1.0
            // second gives 1000.
            int sampenterval_dot3 = Convert.ToInt32(sampenterval * 1000 + 0.4); //实际采样时间间隔

            // A positive interval declared by the file overrides the measured one.
            if (DevInfo.file_sample_interval > 0.0f)
            {
                his_chart_para.sample_interval = DevInfo.file_sample_interval; //采样定义时间
            }
            else
            {
                his_chart_para.sample_interval = Convert.ToSingle(sampenterval_dot3) / 1000; //实际采样时间间隔
            }
            label3.Text = his_chart_para.sample_interval.ToString();

            // Start plus the measured interval times (rows - 1) works out to the last row's time
            // stamp.
            his_chart_para.his_end = his_start.AddSeconds(sampenterval * (DevInfo.dt_file_all.Rows.Count - 1));
            // Up to 1000 rows are drawn one to one. Above that, the row step is the row count
            // divided by 1000, rounded up: 2500 rows give a step of 3.
            if (his_chart_para.his_data_total <= frame_max_dataNum)
            {
                //数据量不超过最大限制，全部绘出，倍频为1
                his_chart_para.over_data_flag = false;
                his_chart_para.interaval_mux = 1;
            }
            else
            {
                //数据量超限，需要采样才能将数据量降低到范围内
                //倍频计算
                his_chart_para.interaval_mux = DevInfo.dt_file_all.Rows.Count / frame_max_dataNum;
                if (DevInfo.dt_file_all.Rows.Count % frame_max_dataNum > 0)
                    his_chart_para.interaval_mux++;
                his_chart_para.over_data_flag = true;
            }

            // Sample rates here are samples per day, because the x axis holds OLE dates: 8.64e11
            // ticks per day divided by the ticks in one step. This first rate, for a 10 ms step,
            // equals 100 per second.
            TimeSpan aTimeSpan = TimeSpan.FromSeconds(0.01);
            double tSampleRate_dot2 = 8.64e11 / aTimeSpan.Ticks;
            // Time of the row one step in. If it is less than 10 ms after the first row, the 10 ms
            // rate is used instead of the computed one.
            DateTime actual_start_sample_time = Convert.ToDateTime(DevInfo.dt_file_all.Rows[his_chart_para.interaval_mux]["SampleTIme"]);
            // Rate for one drawn step of interaval_mux intervals: 1-second rows at step 3 give
            // 8.64e11 / 3e7 = 28800 per day.
            aTimeSpan = TimeSpan.FromSeconds(his_chart_para.interaval_mux * his_chart_para.sample_interval);
            double tSampleRate = 8.64e11 / aTimeSpan.Ticks; //采样计算 

            //获取采样间隔在10毫秒及以下，采样间隔修正为10ms       
            if ((actual_start_sample_time.Subtract(his_start).TotalMilliseconds) < 10)
                tSampleRate = tSampleRate_dot2;

            his_chart_para.cache_qty = DevInfo.dt_file_all.Rows.Count / his_chart_para.interaval_mux; //缓冲区数据量

            //获取历史中有效数据通道数量，按绘图通道最大数量约束
            int vaild_line_cnt = DevInfo.file_patrol_chn;
            // Walks the channels in order, giving each enabled one the next curve slot and
            // recording its channel in curve_index. It stops when the slots or the enabled
            // channels run out; listview_init uses the same order, so list row i and slot i are
            // the same channel.
            if (vaild_line_cnt > max_curve_cnt)
                vaild_line_cnt = max_curve_cnt;
            int chart_n = -1;
            int SignalPlot_n = 0;
            for (int i = 0; i < vaild_line_cnt; i++)
            {
                int m; //找出下一个使能的通道
                for (m = chart_n + 1; m < DevInfo.file_patrol_chn; m++)
                {
                    if (GlobalVar.chart_para.curve_en[m])
                    {
                        break;
                    }
                }
                if (m == DevInfo.file_patrol_chn) { //已经到底了，没有下一个通道了
                    break;
                }
                chart_n = m; //获取下一个使能的有效通道

                ChartCurve[i] = new chartCurve();
                // Each slot gets a new 5000-entry buffer. The signal plot draws from this array,
                // so later refills change the picture without adding the plot again.
                ChartCurve[i].Values = new double[5000];
                ChartCurve[i].SignalPlot = formsPlot1.Plot.AddSignal(ChartCurve[i].Values, sampleRate: tSampleRate);
                 
                ChartCurve[i].SignalPlot.Color = GlobalVar.chart_para.curve_color[chart_n];
                ChartCurve[i].SignalPlot.Smooth = false;
                ChartCurve[i].SignalPlot.LineStyle = ScottPlot.LineStyle.Solid;
                ChartCurve[i].SignalPlot.MarkerShape = ScottPlot.MarkerShape.none;
                // OffsetX places buffer index 0 at the first row's time, and MaxRenderIndex limits
                // drawing to the filled part of the buffer.
                ChartCurve[i].SignalPlot.OffsetX = his_start.ToOADate();
                ChartCurve[i].SignalPlot.MaxRenderIndex = DevInfo.dt_file_all.Rows.Count / his_chart_para.interaval_mux - 1;
                ChartCurve[i].curve_index = chart_n;

                SignalPlot_n++;
            }
            his_chart_para.vaild_cnt = SignalPlot_n; //获取历史数据有效通道数量 

            leg = formsPlot1.Plot.Legend();
            his_chart_para.cache_index_in_dt = 0; //使用已经绘制数据的起始位置

            // Fills the buffers with every interaval_mux-th row; channel m's value is read from
            // table column m + 2.
            int k = 0; //指向缓冲区
            for (int i = 0; i < DevInfo.dt_file_all.Rows.Count; i += his_chart_para.interaval_mux)
            {
                for (int j = 0; j < his_chart_para.vaild_cnt; j++)
                {
                    int m = ChartCurve[j].curve_index;
                    ChartCurve[j].Values[k] = Convert.ToDouble(DevInfo.dt_file_all.Rows[i][m + 2]);
                }
                k++;
            }
            his_chart_para.cache_qty = k;    //已经用于绘图的数据量

            tSpan = his_chart_para.his_end.Subtract(his_chart_para.his_start);
            // Mark interval wide enough for ten marks to cover the file, in steps of 5 with 5 as
            // the floor: 3599 seconds gives (3599 + 24) / 50 = 72.46, converted to 72, times 5 =
            // 360.
            his_chart_para.mark_interval = Convert.ToInt32((tSpan.TotalSeconds + 24) / 50) * 5;
            if (his_chart_para.mark_interval < 5)
                his_chart_para.mark_interval = 5;
            // The minimum drops to 0 before the new maximum and value are set, so neither falls
            // outside the allowed range. It then rises to 5, the smallest interval the editor
            // accepts.
            numericUpDown_axis_mux.Minimum = 0;
            numericUpDown_axis_mux.Maximum = his_chart_para.mark_interval;
            numericUpDown_axis_mux.Value = numericUpDown_axis_mux.Maximum;
            numericUpDown_axis_mux.Minimum = 5;
            CharCurve_Label.charCurve_Label_setup(his_chart_para.his_start, his_chart_para.mark_interval, 1100);
            formsPlot1.Plot.XAxis.ManualTickPositions(CharCurve_Label.pose, CharCurve_Label.label);

            hScrollBar1.Value = hScrollBar1.Maximum = 0;
            his_chart_para.status = true; //显示历史曲线
            rt_curve_para.status = false; //关闭实时绘图 

            // Initial y range of 0..50, before universal_pos_handler applies per-curve scales, if
            // any.
            formsPlot1.Plot.SetAxisLimits(null, null, 0, 50);
            // The opening interval is also the limit for zooming out.
            his_chart_para.mark_interval_max = his_chart_para.mark_interval;
            numericUpDown_axis_mux.Maximum = his_chart_para.mark_interval_max;
            numericUpDown_axis_mux.Value = his_chart_para.mark_interval_max;
            // Clear removed the earlier crosshair, so a new one is added.
            Crosshair = formsPlot1.Plot.AddCrosshair(0, 0);
            universal_pos_handler();
            formsPlot1.Plot.SetAxisLimits(xMin: his_chart_para.his_start.ToOADate(), xMax: his_chart_para.his_start.AddSeconds(his_chart_para.mark_interval * 10).ToOADate());
            Fix_Axis_Label();
            formsPlot1.Render();

            // With per-curve scales, each curve's range is fitted to its visible data, rounded out
            // to tens (13..47 becomes 10..50) or set to ±5 around a flat line. Curves whose
            // maximum is at or above 90% of float's maximum are skipped, since such values are
            // shown as missing. The first row is then selected, and the selection handler is run
            // directly to apply it.
            if (DevInfo.file_universal_flag)
            {
                for (int i = 0; i < his_chart_para.vaild_cnt; i++)
                {
                    var yRange = ChartCurve[i].SignalPlot.GetYDataRange(xMin: formsPlot1.Plot.GetAxisLimits().XMin, xMax: formsPlot1.Plot.GetAxisLimits().XMax); 
                    double ymin = yRange.Item1;
                    double ymax = yRange.Item2;

                    if (ymax >= Single.MaxValue * 0.9)
                        continue;
                    if (ymin == ymax)
                        ChartCurve[i].yAsix_set_val((ymin - 5), (ymax + 5));
                    else
                        ChartCurve[i].yAsix_set_val(Floor10(ymin), Ceiling10(ymax));
                }
                listView1.SelectedIndices.Clear();
                listView1.SelectedIndices.Add(0);
                listView1_SelectedIndexChanged(listView1, EventArgs.Empty);
            }
        }
        //切换到历史曲线状态
        private void rt_to_his_Chart_Init()
        {
            // Turns the paused live view into a history view over the rows collected so far,
            // keeping the current x window. Interval, row step and mark interval are copied from
            // the live state, the curves are rebuilt for the enabled channels, and
            // Chart_His_reload refills the buffers around the window. The scroll bar is then
            // synced to the window.
            var xmin = formsPlot1.Plot.GetAxisLimits().XMin;
            var xmax = formsPlot1.Plot.GetAxisLimits().XMax;
            formsPlot1.Plot.Clear();
            universal_pre_handler();

            DateTime his_start = Convert.ToDateTime(DevInfo.dt_file_all.Rows[0]["SampleTIme"]);

            his_chart_para.his_start = his_start;
            his_chart_para.his_data_total = DevInfo.dt_file_all.Rows.Count;
            //实时曲线从线程刷新函数获取采样时间
            his_chart_para.sample_interval = rt_curve_para.sample_interval;
            his_chart_para.interaval_mux = rt_curve_para.interaval_mux;
            // End time assumes evenly spaced rows at the live interval.
            his_chart_para.his_end = his_start.AddSeconds(rt_curve_para.sample_interval * (DevInfo.dt_file_all.Rows.Count - 1));
            his_chart_para.mark_interval = rt_curve_para.mark_interval; //保持时间一致


            //获取有效数据通道数量，按绘图通道最大数量约束
            int vaild_line_cnt = DevInfo.file_patrol_chn;
            if (vaild_line_cnt > max_curve_cnt)
                vaild_line_cnt = max_curve_cnt;
            int chart_n = -1;
            int SignalPlot_n = 0;
            for (int i = 0; i < vaild_line_cnt; i++)
            {
                int m; //找出下一个使能的通道
                for (m = chart_n + 1; m < DevInfo.file_patrol_chn; m++)
                {
                    if (GlobalVar.chart_para.curve_en[m])
                    {
                        break;
                    }
                }
                if (m == DevInfo.file_patrol_chn)
                {
                    break; //已经到底了，没有下一个通道了
                }
                chart_n = m; //获取下一个使能的有效通道

                ChartCurve[i] = new chartCurve();
                ChartCurve[i].Values = new double[5000];
                ChartCurve[i].SignalPlot = formsPlot1.Plot.AddSignal(ChartCurve[i].Values, rt_curve_para.sample_interval * rt_curve_para.sample_interval);
                ChartCurve[i].SignalPlot.Color = GlobalVar.chart_para.curve_color[chart_n];
                ChartCurve[i].SignalPlot.Smooth = false;
                ChartCurve[i].SignalPlot.LineStyle = ScottPlot.LineStyle.Solid;
                ChartCurve[i].SignalPlot.LineWidth = 1;
                ChartCurve[i].SignalPlot.MarkerShape = ScottPlot.MarkerShape.none;
                ChartCurve[i].SignalPlot.OffsetX = his_start.ToOADate();
                ChartCurve[i].SignalPlot.MaxRenderIndex = DevInfo.dt_file_all.Rows.Count / his_chart_para.interaval_mux - 1;
                ChartCurve[i].curve_index = chart_n;
                SignalPlot_n++;
            }
            his_chart_para.vaild_cnt = SignalPlot_n; //获取历史数据有效通道数量
            // The saved window is restored before the reload, because the reload reads the x
            // limits to choose which rows to load.
            formsPlot1.Plot.SetAxisLimitsX(xmin, xmax);

            Chart_His_reload(his_chart_para.interaval_mux);
            scoll_val_update();
            Fix_Axis_Label();
            universal_pos_handler();
            formsPlot1.Render();


        }

        /// <summary>
        /// Rounds up to a multiple of ten after adding a margin of 5: 42 gives 50, 45 gives 50, 46
        /// gives 60.
        /// </summary>
        private static int CalculateNumberSimplified(float input)
        {
            double value = input + 5;

            // 使用Ceiling函数向上取整，然后乘以10
            int result = (int)Math.Ceiling(value / 10.0) * 10;

            return result;
        }
        /// <summary>
        /// Rounds down to a multiple of ten after subtracting 5: 3 gives -10, 15 gives 10.
        /// </summary>
        private static int CalculateNumberSimplified2(float input)
        {
            double value = input - 5;

            // 使用Floor函数向下取整，然后乘以10
            int result = (int)Math.Floor(value / 10.0) * 10;

            return result;
        }
        //历史曲线重新加载
        //new_mux 采用倍频更新
        private void Chart_His_reload(int new_mux)
        {
            //reload只需要载入当前窗口显示区域的波形并使用当前窗口的视图进行绘制 
            DateTime start_x_time = DateTime.FromOADate(formsPlot1.Plot.GetAxisLimits().XMin);
            // Reloads at most 3 * frame_max_dataNum points at row step new_mux around the current
            // view and retimes every curve. When the left edge is more than frame_max_dataNum
            // steps into the file, loading starts that many steps before it; near the file's end
            // it starts 3000 steps before the last row, so the buffer reaches the end. Starts are
            // rounded down to a multiple of the step. Example: step 2, 20000 rows, view on rows
            // 5000..7000 gives start 3000 and rows 3000, 3002, up to 8998.
            if (start_x_time < his_chart_para.his_start)
                start_x_time = his_chart_para.his_start;
            TimeSpan tSpan = start_x_time.Subtract(his_chart_para.his_start);
            // Row index of the left edge: elapsed seconds divided by the sample interval.
            int start_points_s = Convert.ToInt32(tSpan.TotalSeconds / his_chart_para.sample_interval);

            int start_points;
            if (start_points_s > frame_max_dataNum * new_mux)
            {
                start_x_time = DateTime.FromOADate(formsPlot1.Plot.GetAxisLimits().XMax);
                if (start_x_time > his_chart_para.his_end)
                    start_x_time = his_chart_para.his_end;

                int start_endsec = Convert.ToInt32(start_x_time.Subtract(his_chart_para.his_start).TotalSeconds / his_chart_para.sample_interval);
                if ((start_endsec + frame_max_dataNum * new_mux) < his_chart_para.his_data_total)
                {
                    start_points = start_points_s - frame_max_dataNum * new_mux;
                    start_points -= start_points % new_mux;
                }
                else
                {
                    if (his_chart_para.his_data_total > 3 * frame_max_dataNum * new_mux)
                    {
                        start_points = his_chart_para.his_data_total - 3 * frame_max_dataNum * new_mux;
                        start_points -= start_points % new_mux;
                    }
                    else
                    {
                        start_points = 0;
                    }
                }
            }
            else
            {
                start_points = 0;
            }
            his_chart_para.interaval_mux = new_mux;
            int k = 0; //指向缓冲区
            for (int i = start_points; i < DevInfo.dt_file_all.Rows.Count; i += his_chart_para.interaval_mux)
            {
                for (int j = 0; j < his_chart_para.vaild_cnt; j++)
                {
                    int m = ChartCurve[j].curve_index;
                    ChartCurve[j].Values[k] = Convert.ToDouble(DevInfo.dt_file_all.Rows[i][m + 2]);
                }
                k++;
                if (k >= 3 * frame_max_dataNum)
                    break;
            }
            his_chart_para.cache_index_in_dt = start_points;
            his_chart_para.cache_qty = k;
            // Buffer index 0 now sits at the time of row start_points, and one drawn step lasts
            // interaval_mux intervals, expressed per day as in Chart_Open_Init.
            double tOffsetX = his_chart_para.his_start.AddSeconds(start_points * his_chart_para.sample_interval).ToOADate();
            tSpan = TimeSpan.FromSeconds(his_chart_para.interaval_mux * his_chart_para.sample_interval);
            double tSampleRate = (8.64e11 / tSpan.Ticks);
            for (int j = 0; j < his_chart_para.vaild_cnt; j++)
            {
                ChartCurve[j].SignalPlot.OffsetX = tOffsetX;
                ChartCurve[j].SignalPlot.SampleRate = tSampleRate;
                ChartCurve[j].SignalPlot.MaxRenderIndex = k - 1;
            }
        }
        //历史曲线在当前的倍乘系数下根据窗口移动更新绘图数据
        private void Chart_His_move_reload()
        {
            // Keeps the row step and reloads only when the view leaves the loaded rows. Past the
            // left end, the load starts frame_max_dataNum steps before the left edge; past the
            // right end, twice that before the right edge. Since a load holds three times that
            // many steps, about one such margin lies beyond the edge that triggered it. Example:
            // step 1, loaded rows 3000..5999, view moved to 6100..6700: rows 4700..7699 are
            // loaded.
            bool reload_flag = false;
            DateTime start_x_time = DateTime.FromOADate(formsPlot1.Plot.GetAxisLimits().XMin);
            if (start_x_time < his_chart_para.his_start)
                start_x_time = his_chart_para.his_start;
            TimeSpan tSpan = start_x_time.Subtract(his_chart_para.his_start);
            int start_points_s = Convert.ToInt32(tSpan.TotalSeconds / his_chart_para.sample_interval);
            int start_points = 0;
            //判断缓存区数据是否满足绘图，如果不满足就重载
            if (start_points_s < his_chart_para.cache_index_in_dt)
            {
                reload_flag = true;
                if (start_points_s > frame_max_dataNum * his_chart_para.interaval_mux)
                {
                    start_points = start_points_s - frame_max_dataNum * his_chart_para.interaval_mux;
                    start_points -= start_points % his_chart_para.interaval_mux;
                }
                else
                {
                    start_points = 0;
                }
            }
            else
            {
                start_x_time = DateTime.FromOADate(formsPlot1.Plot.GetAxisLimits().XMax);
                if (start_x_time < his_chart_para.his_start)
                    start_x_time = his_chart_para.his_start;
                tSpan = start_x_time.Subtract(his_chart_para.his_start);
                start_points_s = Convert.ToInt32(tSpan.TotalSeconds / his_chart_para.sample_interval);
                // The loaded rows end at cache_index_in_dt + cache_qty * interaval_mux.
                if (start_points_s >= (his_chart_para.cache_index_in_dt + (his_chart_para.cache_qty * his_chart_para.interaval_mux)))
                {
                    reload_flag = true;
                    if (start_points_s > 2 * frame_max_dataNum * his_chart_para.interaval_mux)
                    {
                        start_points = start_points_s - 2 * frame_max_dataNum * his_chart_para.interaval_mux;
                        start_points -= start_points % his_chart_para.interaval_mux;
                    }
                    else
                    {
                        start_points = 0;
                    }
                }
            }
            if (reload_flag)
            {
                int k = 0; //指向缓冲区
                for (int i = start_points; i < DevInfo.dt_file_all.Rows.Count; i += his_chart_para.interaval_mux)
                {
                    for (int j = 0; j < his_chart_para.vaild_cnt; j++)
                    {
                        int m = ChartCurve[j].curve_index;
                        ChartCurve[j].Values[k] = Convert.ToDouble(DevInfo.dt_file_all.Rows[i][m + 2]);
                    }
                    k++;
                    if (k >= (3 * frame_max_dataNum))
                        break;
                }
                his_chart_para.cache_index_in_dt = start_points;
                his_chart_para.cache_qty = k;
                // The step is unchanged, so the sample rate stays; only the offset and the drawn
                // count are updated.
                double tOffsetX = his_chart_para.his_start.AddSeconds(start_points * his_chart_para.sample_interval).ToOADate();
                for (int j = 0; j < his_chart_para.vaild_cnt; j++)
                {
                    ChartCurve[j].SignalPlot.OffsetX = tOffsetX;
                    ChartCurve[j].SignalPlot.MaxRenderIndex = k - 1;
                }
            }
        }
        //刷新滚动条参数
        private void scoll_val_update()
        {
            // Maps the history window onto the scroll bar in units of drawn points. One screen
            // holds mark_interval * 10 / sample_interval / interaval_mux points and the file
            // his_data_total / interaval_mux; the maximum is the difference, and the value is the
            // left edge in points, clamped to the maximum. Example: 60-second marks, 1-second
            // rows, step 1, 3600 rows: 600 per screen, maximum 3000. With LargeChange 1 the bar
            // can reach its maximum; a file that fits on one screen gets no range.
            scoll_lock = true; //使用锁，避免程序触发滚动条滚动动作
            int Xaxis_dot_total = Convert.ToInt32((his_chart_para.mark_interval * 10 / his_chart_para.sample_interval) / his_chart_para.interaval_mux);
            int vaild_dot_total = his_chart_para.his_data_total / his_chart_para.interaval_mux;
            if (vaild_dot_total > Xaxis_dot_total)
            {
                hScrollBar1.Minimum = 0;
                hScrollBar1.Maximum = vaild_dot_total - Xaxis_dot_total;
                DateTime tempTime1 = DateTime.FromOADate(formsPlot1.Plot.GetAxisLimits().XMin);
                TimeSpan ts = tempTime1.Subtract(his_chart_para.his_start);

                int hsb_value = Convert.ToInt32(ts.TotalSeconds / his_chart_para.sample_interval / his_chart_para.interaval_mux);
                if (hsb_value < hScrollBar1.Maximum)
                    hScrollBar1.Value = hsb_value;
                else
                {
                    hScrollBar1.Value = hScrollBar1.Maximum;
                }
            }
            else
            {
                hScrollBar1.Minimum = 0;
                hScrollBar1.Maximum = 0;
                hScrollBar1.Value = 0;
            }
        }
        //切换历史曲线坐标密度
        private void Chart_change_mark(int new_mark_interval, double mid_pos)
        {
            // Applies a new history mark interval while keeping mid_pos (or the view's middle when
            // mid_pos is 0) at the same fraction of the screen. The new window is ten marks wide
            // and is pushed back inside his_start..his_end when it runs past either end, and tick
            // labels are regenerated for the whole file, at least 500 of them. Files of up to
            // frame_max_dataNum rows are only relabelled and moved, while larger ones may also
            // need a new row step. Nothing happens when the interval is unchanged.
            if (his_chart_para.status)
            {
                if (his_chart_para.his_data_total <= frame_max_dataNum)
                {
                    if (his_chart_para.mark_interval != new_mark_interval)
                    {
                        his_chart_para.mark_interval = new_mark_interval;
                        int mark_LabelCnt = Convert.ToInt32(his_chart_para.his_end.Subtract(his_chart_para.his_start).TotalSeconds / his_chart_para.mark_interval) + 10;
                        if (mark_LabelCnt < 500) mark_LabelCnt = 500;
                        CharCurve_Label.charCurve_Label_setup(his_chart_para.his_start, his_chart_para.mark_interval, mark_LabelCnt);
                        formsPlot1.Plot.XAxis.ManualTickPositions(CharCurve_Label.pose, CharCurve_Label.label);
                        var xCenter = (formsPlot1.Plot.GetAxisLimits().XMin + formsPlot1.Plot.GetAxisLimits().XMax) / 2;
                        if (mid_pos != 0)
                            xCenter = mid_pos;
                        DateTime tempTime1 = DateTime.FromOADate(xCenter);
                        // Start = center - new width × (center - old left) / old width. With a new
                        // width of 600 seconds and the cursor a quarter of the way across, the
                        // window starts 150 seconds before the cursor.
                        DateTime tempMinuteToStart = tempTime1.AddSeconds(-his_chart_para.mark_interval * 10 * (xCenter - formsPlot1.Plot.GetAxisLimits().XMin) / (formsPlot1.Plot.GetAxisLimits().XMax - formsPlot1.Plot.GetAxisLimits().XMin));
                        DateTime tempMinuteTo_End = tempMinuteToStart.AddSeconds(his_chart_para.mark_interval * 10);
                        // The end is clamped first and the start second, so the start stays at
                        // his_start when the file is shorter than the window.
                        if (his_chart_para.his_end < tempMinuteTo_End)
                        {
                            tempMinuteTo_End = his_chart_para.his_end;
                            tempMinuteToStart = tempMinuteTo_End.AddSeconds(-his_chart_para.mark_interval * 10);
                        }
                        if (his_chart_para.his_start > tempMinuteToStart)
                        {
                            tempMinuteToStart = his_chart_para.his_start;
                            tempMinuteTo_End = tempMinuteToStart.AddSeconds(his_chart_para.mark_interval * 10);
                        }
                        formsPlot1.Plot.SetAxisLimits(xMin: tempMinuteToStart.ToOADate(), xMax: tempMinuteTo_End.ToOADate());

                        int currEnd = ChartCurve[0].SignalPlot.GetPointNearestX(0).Item3;
                        scoll_val_update();                         
                    }
                }
                else
                {
                    if (his_chart_para.mark_interval != new_mark_interval)
                    {
                        his_chart_para.mark_interval = new_mark_interval;
                        int mark_LabelCnt = Convert.ToInt32(his_chart_para.his_end.Subtract(his_chart_para.his_start).TotalSeconds / his_chart_para.mark_interval) + 10;
                        if (mark_LabelCnt < 500) mark_LabelCnt = 500;
                        CharCurve_Label.charCurve_Label_setup(his_chart_para.his_start, his_chart_para.mark_interval, mark_LabelCnt);
                        formsPlot1.Plot.XAxis.ManualTickPositions(CharCurve_Label.pose, CharCurve_Label.label);
                        var xCenter = (formsPlot1.Plot.GetAxisLimits().XMin + formsPlot1.Plot.GetAxisLimits().XMax) / 2;
                        if (mid_pos != 0)
                            xCenter = mid_pos;
                        DateTime tempTime1 = DateTime.FromOADate(xCenter);
                        DateTime tempMinuteToStart = tempTime1.AddSeconds(-his_chart_para.mark_interval * 10 * (xCenter - formsPlot1.Plot.GetAxisLimits().XMin) / (formsPlot1.Plot.GetAxisLimits().XMax - formsPlot1.Plot.GetAxisLimits().XMin));
                        DateTime tempMinuteTo_End = tempMinuteToStart.AddSeconds(his_chart_para.mark_interval * 10);
                        if (his_chart_para.his_end < tempMinuteTo_End)
                        {
                            tempMinuteTo_End = his_chart_para.his_end;
                            tempMinuteToStart = tempMinuteTo_End.AddSeconds(-his_chart_para.mark_interval * 10);
                        }
                        if (his_chart_para.his_start > tempMinuteToStart)
                        {
                            tempMinuteToStart = his_chart_para.his_start;
                            tempMinuteTo_End = tempMinuteToStart.AddSeconds(his_chart_para.mark_interval * 10);
                        }
                        formsPlot1.Plot.SetAxisLimits(xMin: tempMinuteToStart.ToOADate(), xMax: tempMinuteTo_End.ToOADate());
                        // Raw rows in the new window divided by frame_max_dataNum give the step,
                        // at least 1: 360-second marks at 1-second rows give 3600 rows and step 3.
                        // The buffers are reloaded only when the step changes.
                        int start_sec_num = Convert.ToInt32(his_chart_para.mark_interval * 10 / his_chart_para.sample_interval);
                        int interval_reload = start_sec_num / frame_max_dataNum;
                        if (interval_reload <= 0)
                            interval_reload = 1;

                        if (interval_reload != his_chart_para.interaval_mux)
                        {
                            //切换采样倍数重新刷新数据，刷新窗口默认为满屏detal
                            Chart_His_reload(interval_reload);
                        }
                        scoll_val_update();
                    }
                }
            }
        }
        //更新实时绘图通道使能状态
        private void rt_chart_en_reload()
        {
            // Rebuilds the live curves after the channel enable set changes, keeping slot 0's
            // timing (rate, offset, last drawn index) and the current view. Slot 0 must already
            // have a signal plot from an earlier init. The buffers are refilled from the same
            // cached rows, cache_qty points starting at cache_index_in_dt, so the picture resumes
            // where it was, and the crosshair's horizontal line is hidden.
            int j, m = 0;
            var SampleRate = ChartCurve[0].SignalPlot.SampleRate;
            var OffsetX = ChartCurve[0].SignalPlot.OffsetX;
            var MaxRenderIndex = ChartCurve[0].SignalPlot.MaxRenderIndex;

            var xmin = formsPlot1.Plot.GetAxisLimits().XMin;
            var xmax = formsPlot1.Plot.GetAxisLimits().XMax;
            var ymin = formsPlot1.Plot.GetAxisLimits().YMin;
            var ymax = formsPlot1.Plot.GetAxisLimits().YMax;

            formsPlot1.Plot.Clear();
            Crosshair = formsPlot1.Plot.AddCrosshair(0, 0);
            Crosshair.HorizontalLine.IsVisible = false;

            int vaild_curve_cnt = DevInfo.file_patrol_chn;
            if (vaild_curve_cnt > max_curve_cnt)
                vaild_curve_cnt = max_curve_cnt;
            int i, n = -1;
            int SignalPlot_n = 0;
            for (i = 0; i < vaild_curve_cnt; i++)
            {
                for (n++; n < DevInfo.file_patrol_chn; n++)
                {
                    if (GlobalVar.chart_para.curve_en[n]) break;
                }
                if (n == DevInfo.file_patrol_chn) { break; }

                ChartCurve[i] = new chartCurve();
                ChartCurve[i].Values = new double[5000];
                ChartCurve[i].SignalPlot = formsPlot1.Plot.AddSignal(ChartCurve[i].Values, SampleRate);
                ChartCurve[i].SignalPlot.Color = GlobalVar.chart_para.curve_color[n];
                ChartCurve[i].SignalPlot.Smooth = false;
                ChartCurve[i].SignalPlot.LineStyle = ScottPlot.LineStyle.Solid;
                ChartCurve[i].SignalPlot.MarkerShape = ScottPlot.MarkerShape.none;
                ChartCurve[i].SignalPlot.OffsetX = OffsetX;
                ChartCurve[i].SignalPlot.MaxRenderIndex = MaxRenderIndex;
                ChartCurve[i].curve_index = n;
                SignalPlot_n++;
            }
            rt_curve_para.vaild_cnt = SignalPlot_n;
            leg = formsPlot1.Plot.Legend();

            int k = 0; //指向缓冲区 
            for (i = this.rt_curve_para.cache_index_in_dt; i < DevInfo.dt_file_all.Rows.Count; i += this.rt_curve_para.interaval_mux)
            {
                for (j = 0; j < rt_curve_para.vaild_cnt; j++)
                {
                    m = ChartCurve[j].curve_index;
                    ChartCurve[j].Values[k] = Convert.ToDouble(DevInfo.dt_file_all.Rows[i][m + 2]);
                }
                k++;
                if (k >= this.rt_curve_para.cache_qty)
                    break;
            }
            formsPlot1.Plot.SetAxisLimitsX(xmin, xmax);
            // Shared y limits are restored only without per-curve scales; with them,
            // universal_pos_handler reapplies the selected curve's axis.
            if (!DevInfo.file_universal_flag)
            {
                formsPlot1.Plot.SetAxisLimitsY(ymin, ymax);
            }
            else
            {
                universal_pos_handler();
            }
            formsPlot1.Render();
        }
        //更新历史数据通道使能
        private void his_chart_en_reload()
        {
            // History counterpart of rt_chart_en_reload. universal_pre_handler runs right after
            // the clear, so the y axis is prepared before the curves are rebuilt from the history
            // cache.
            int j, m = 0;
            //获取老数据
            var SampleRate = ChartCurve[0].SignalPlot.SampleRate;
            var OffsetX = ChartCurve[0].SignalPlot.OffsetX;
            var MaxRenderIndex = ChartCurve[0].SignalPlot.MaxRenderIndex;

            var xmin = formsPlot1.Plot.GetAxisLimits().XMin;
            var xmax = formsPlot1.Plot.GetAxisLimits().XMax;
            var ymin = formsPlot1.Plot.GetAxisLimits().YMin;
            var ymax = formsPlot1.Plot.GetAxisLimits().YMax;

            formsPlot1.Plot.Clear();
            universal_pre_handler();
            Crosshair = formsPlot1.Plot.AddCrosshair(0, 0);
            Crosshair.HorizontalLine.IsVisible = false;


            int vaild_curve_cnt = DevInfo.file_patrol_chn;
            if (vaild_curve_cnt > max_curve_cnt)
                vaild_curve_cnt = max_curve_cnt;
            int i, n = -1;

            int SignalPlot_n = 0;

            for (i = 0; i < vaild_curve_cnt; i++)
            {
                for (n++; n < DevInfo.file_patrol_chn; n++)
                {
                    if (GlobalVar.chart_para.curve_en[n]) break;
                }
                if (n == DevInfo.file_patrol_chn) { break; }


                ChartCurve[i] = new chartCurve();
                ChartCurve[i].Values = new double[5000];
                ChartCurve[i].SignalPlot = formsPlot1.Plot.AddSignal(ChartCurve[i].Values, SampleRate);
                ChartCurve[i].SignalPlot.Color = GlobalVar.chart_para.curve_color[n];
                ChartCurve[i].SignalPlot.Smooth = false;
                ChartCurve[i].SignalPlot.LineStyle = ScottPlot.LineStyle.Solid;
                ChartCurve[i].SignalPlot.MarkerShape = ScottPlot.MarkerShape.none;
                ChartCurve[i].SignalPlot.OffsetX = OffsetX;
                ChartCurve[i].SignalPlot.MaxRenderIndex = MaxRenderIndex;
                ChartCurve[i].curve_index = n;
                SignalPlot_n++;
            }
            his_chart_para.vaild_cnt = SignalPlot_n;
            leg = formsPlot1.Plot.Legend();

            int k = 0; //指向缓冲区 
            for (i = this.his_chart_para.cache_index_in_dt;
                 i < DevInfo.dt_file_all.Rows.Count;
                 i += this.his_chart_para.interaval_mux)
            {
                for (j = 0; j < his_chart_para.vaild_cnt; j++)
                {
                    m = ChartCurve[j].curve_index;
                    ChartCurve[j].Values[k] = Convert.ToDouble(DevInfo.dt_file_all.Rows[i][m + 2]);
                }
                k++;
                if (k >= this.his_chart_para.cache_qty)
                    break;
            }
            formsPlot1.Plot.SetAxisLimitsX(xmin, xmax);
            if (!DevInfo.file_universal_flag)
                formsPlot1.Plot.SetAxisLimitsY(ymin, ymax);
            else
            {
                universal_pos_handler();
            }
            formsPlot1.Render();
        }

        /// <summary>
        /// Dispatches the custom messages from the message class. Every message, handled or not, is
        /// passed to base.WndProc at the end.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // A file was loaded: the list and the history view are rebuilt, and the pause item is
            // disabled, since it only applies to live data.
            if (m.Msg == message.MEM_OPEN_FILE_FIN)//打开完成初始化
            {
                listview_init();
                Chart_Open_Init();
                his_chart_para.status = true;
                rt_curve_para.status = false;
                this.实时暂停ToolStripMenuItem.Enabled = false;
            }
            else if (m.Msg == message.MEM_CHAR_UPDATE_NAME)
            {
                // Channel names changed, so only the list text needs refreshing.
                listview_init();
            }
            else if (m.Msg == message.MEM_CHAR_UPDATE_EN)
            {
                // The enable set changed: the list is rebuilt, then the curves of whichever mode
                // is active.
                listview_init();
                if (his_chart_para.status)
                    his_chart_en_reload();
                else if (rt_curve_para.status)
                    rt_chart_en_reload();
            }
            else if (m.Msg == message.MEM_START_REC_CMD)
            {
                // Recording started: the view switches to live with a fresh mark interval, and the
                // pause item's text and the update lock are reset.
                listview_init();
                rt_patorl_curve_init(true);
                his_chart_para.status = false;
                rt_curve_para.status = true;
                this.实时暂停ToolStripMenuItem.Enabled = true;
                if (GlobalVar.language)
                    实时暂停ToolStripMenuItem.Text = "实时暂停";
                else
                    实时暂停ToolStripMenuItem.Text = "RTime Display Pause";
                rt_curve_para.lock_interval = 0;
            }
            else if (m.Msg == message.MEM_REC_UPDATE_CMD)
            {
                // New rows were recorded; they are appended unless updates are held by
                // lock_interval.
                if (rt_curve_para.lock_interval == 0)
                    rt_patorl_curve_data_update();
            }
            else if (m.Msg == message.MES_SAVE_PICTURE)
            {
                // Saves a 1024×768 PNG named 1.png, a relative path resolved against the process's
                // current directory.
                this.formsPlot1.Plot.SaveFig("1.png", 1024, 768);
            }
            else if (m.Msg == message.MES_PLOT_COLOR) //背景
            { 

                // Reapplies the colours from GlobalVar.chart_para.plot_color, in the same order as
                // Wid_Chart_Load.
                formsPlot1.Plot.Style(figureBackground: GlobalVar.chart_para.plot_color[0], dataBackground: GlobalVar.chart_para.plot_color[1]);     
                formsPlot1.Plot.XAxis.MajorGrid(color: GlobalVar.chart_para.plot_color[2]);
                formsPlot1.Plot.YAxis.MajorGrid(color: GlobalVar.chart_para.plot_color[3]);

                formsPlot1.Plot.XAxis.Color(GlobalVar.chart_para.plot_color[4]);
                formsPlot1.Plot.YAxis.Color(GlobalVar.chart_para.plot_color[5]);
            
                formsPlot1.Render();
            }
            else if (m.Msg == message.MES_LANG_CHANGE_CMD)//语言切换
            {
                // Language switch: the controls are retexted, and the Chinese and English unit
                // prefixes are swapped in the current y label.
                if (!GlobalVar.language)
                {
                    local_language_init();
                    var ylabel = formsPlot1.Plot.YAxis.AxisLabel.Label;
                    formsPlot1.Plot.YAxis.Label(ylabel.Replace("单位", "Unit"));
                }
                else
                {
                    local_language_init_Zh();
                    var ylabel = formsPlot1.Plot.YAxis.AxisLabel.Label;
                    formsPlot1.Plot.YAxis.Label(ylabel.Replace("Unit", "单位"));
                }
                formsPlot1.Render();
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Ends a press. If the span was dragged, its statistics are recomputed for the new edges;
        /// setting the vertical lock again undoes the unlock made in MouseDown.
        /// </summary>
        private void formsPlot1_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
            if (isSpanDrag)
            {
                span_label_display();
                isSpanDrag = false;
            }
            formsPlot1.Configuration.LockVerticalAxis = true; //横向缩放锁
            formsPlot1.Render();
        }
        //实时巡检曲线刷新
        private void rt_patorl_curve_init(bool start_flag)
        {
            // Resets the live view. A start_flag of true begins a new recording with 5-second
            // marks and fits the y scales to the data; false keeps the current mark interval (at
            // least 5), as after the axis editor or a resume. The row step is the smallest that
            // keeps a ten-mark screen within frame_max_dataNum points. The curves are rebuilt and
            // filled with up to that many points from the end of the table, and the view is placed
            // at the first loaded row.
            rt_curve_para.status = true;
            rt_curve_para.cache_qty = 0;
            rt_curve_para.cache_index_in_dt = 0;
            rt_curve_para.interaval_mux = 1;
            rt_curve_para.vaild_cnt = 0;
            // Collect-interval codes 0 to 3 map to 0.5, 1, 2 and 5 seconds; any other code maps to
            // 1 second.
            if (Data_Acquisition.collect_interval == 0)
                rt_curve_para.sample_interval = 0.5;
            else if (Data_Acquisition.collect_interval == 1)
                rt_curve_para.sample_interval = 1.0;
            else if (Data_Acquisition.collect_interval == 2)
                rt_curve_para.sample_interval = 2.0;
            else if (Data_Acquisition.collect_interval == 3)
                rt_curve_para.sample_interval = 5.0;
            else
                rt_curve_para.sample_interval = 1.0;
             
            if (start_flag)
            {
                rt_curve_para.mark_interval = 5;
            }
            else
            {
                if (rt_curve_para.mark_interval < 5)
                    rt_curve_para.mark_interval = 5;
            }
            // Rows per mark and the row step: 300-second marks at 0.5 seconds give 600 rows per
            // mark and 6000 per screen, and the loop stops at step 6, since 6000 / 6 = 1000 is not
            // above the limit.
            rt_curve_para.mark_dot_cnt = Convert.ToInt32(rt_curve_para.mark_interval / rt_curve_para.sample_interval); //变化的X轴包含的数据量
            rt_curve_para.interaval_mux = 1;
            if ((rt_curve_para.mark_dot_cnt * 10) > frame_max_dataNum)
            {
                do
                {
                    rt_curve_para.interaval_mux++;
                } while ((rt_curve_para.mark_dot_cnt * 10 / rt_curve_para.interaval_mux) > frame_max_dataNum);
            }

            //清除数据显示标志（非常重要，用于真正实现刷新绘图）
            for (int cnt = 0; cnt < max_curve_cnt; cnt++)
                ChartCurve[cnt].curve_visiable = false;
            formsPlot1.Plot.Clear();
            universal_pre_handler();
            int i, n;
            TimeSpan aTimeSpan = TimeSpan.FromSeconds(rt_curve_para.sample_interval * rt_curve_para.interaval_mux);
            double tSampleRate = 8.64e11 / aTimeSpan.Ticks;

            int vaild_curve_cnt = DevInfo.file_patrol_chn;
            if (vaild_curve_cnt > max_curve_cnt)
                vaild_curve_cnt = max_curve_cnt;
            int chart_n = -1;
            int SignalPlot_n = 0;
            for (int cnt = 0; cnt < vaild_curve_cnt; cnt++)
            {
                for (i = chart_n + 1; i < DevInfo.file_patrol_chn; i++)
                {
                    if (GlobalVar.chart_para.curve_en[i]) break;
                }
                if (i == DevInfo.file_patrol_chn)
                { break; }
                chart_n = i;
                 
                // Live slots keep their chartCurve objects and only get new buffers and signal
                // plots.
                ChartCurve[cnt].Values = new double[5000];
                ChartCurve[cnt].SignalPlot = formsPlot1.Plot.AddSignal(ChartCurve[cnt].Values, tSampleRate);
                ChartCurve[cnt].SignalPlot.Color = GlobalVar.chart_para.curve_color[chart_n];
                ChartCurve[cnt].SignalPlot.Smooth = false;
                ChartCurve[cnt].SignalPlot.LineStyle = ScottPlot.LineStyle.Solid;
                ChartCurve[cnt].SignalPlot.MarkerShape = ScottPlot.MarkerShape.none;
                // MinRenderIndex is reset here because rt_patorl_curve_data_update raises it to
                // draw only the newest screen.
                ChartCurve[cnt].SignalPlot.MinRenderIndex = 0;
                ChartCurve[cnt].SignalPlot.MaxRenderIndex = 100;
                ChartCurve[cnt].curve_index = chart_n;
                ChartCurve[cnt].curve_visiable = true;
                SignalPlot_n++;
            }
            rt_curve_para.vaild_cnt = SignalPlot_n;
            DateTime startDataTime = DateTime.Now; //没有数据则绘图起始时间就为当前时间
            rt_curve_para.data_first_flag = true;
            int k, j;
            // No rows yet: nothing is drawn and data_first_flag stays false, so the first update
            // finishes the setup.
            if (DevInfo.dt_file_all.Rows.Count == 0)   //有效数据点数量为0
            {
                rt_curve_para.cache_qty = 0; //待绘数据量
                rt_curve_para.data_first_flag = false;

            }
            else if (DevInfo.dt_file_all.Rows.Count < frame_max_dataNum * rt_curve_para.interaval_mux) //有效数据点数量小于绘图数量
            {
                //待绘图数据量
                for (k = 0; k < DevInfo.dt_file_all.Rows.Count; k += rt_curve_para.interaval_mux)
                {
                    for (i = 0; i < SignalPlot_n; i++)
                    {
                        n = ChartCurve[i].curve_index;
                        ChartCurve[i].Values[k / rt_curve_para.interaval_mux] = Convert.ToDouble(DevInfo.dt_file_all.Rows[k][n + 2]);
                    }
                }
                // With fewer rows than a full screen, every step from row 0 is loaded, and the
                // view starts at row 0's time, taken from column 1.
                startDataTime = Convert.ToDateTime(DevInfo.dt_file_all.Rows[0][1]);
                rt_curve_para.cache_qty = DevInfo.dt_file_all.Rows.Count / rt_curve_para.interaval_mux; //待绘数据量
            }
            else
            {

                // Otherwise the last frame_max_dataNum * interaval_mux rows are loaded, from a
                // start rounded down to a multiple of the step. Example: 5500 rows at step 2 start
                // at 5500 - 2000 = 3500 and load 1000 points.
                j = DevInfo.dt_file_all.Rows.Count - frame_max_dataNum * rt_curve_para.interaval_mux;
                j -= j % rt_curve_para.interaval_mux;
                for (k = j; k < DevInfo.dt_file_all.Rows.Count; k += rt_curve_para.interaval_mux)
                {
                    for (i = 0; i < SignalPlot_n; i++)
                    {
                        n = ChartCurve[i].curve_index;
                        ChartCurve[i].Values[(k - j) / rt_curve_para.interaval_mux] = Convert.ToDouble(DevInfo.dt_file_all.Rows[k][n + 2]);
                    }
                }
                startDataTime = Convert.ToDateTime(DevInfo.dt_file_all.Rows[j][1]);
                rt_curve_para.cache_index_in_dt = j;
                rt_curve_para.cache_qty = frame_max_dataNum; //待绘数据量
            }
            for (j = 0; j < rt_curve_para.vaild_cnt; j++)
            {
                ChartCurve[j].SignalPlot.OffsetX = startDataTime.ToOADate();
                if (rt_curve_para.cache_qty > 0)
                {
                    ChartCurve[j].SignalPlot.MaxRenderIndex = rt_curve_para.cache_qty - 1;
                }
                else
                {
                    ChartCurve[j].SignalPlot.MaxRenderIndex = 0;
                }
            }

            // Default y limits of -20..30, then ten marks of labels and a view starting at the
            // first loaded row.
            formsPlot1.Plot.SetAxisLimits(null, null, -20, 30);
            CharCurve_Label.charCurve_Label_setup(startDataTime, rt_curve_para.mark_interval, 1100);
            formsPlot1.Plot.XAxis.ManualTickPositions(CharCurve_Label.pose, CharCurve_Label.label);
            formsPlot1.Plot.SetAxisLimits(xMin: startDataTime.ToOADate(), xMax: startDataTime.AddSeconds(rt_curve_para.mark_interval * 10).ToOADate());
            rt_curve_para.start = startDataTime;
            rt_curve_para.end = startDataTime.AddSeconds(rt_curve_para.mark_interval * 10);
            Crosshair = formsPlot1.Plot.AddCrosshair(0, 0);
            universal_pos_handler();
            // Only a new recording that already has data fits each curve's own range to its
            // visible data, rounded out to tens and skipping values at or above 90% of float's
            // maximum.
            if (start_flag)
            { 
                if (rt_curve_para.data_first_flag)
                {
                    //y轴自动刷新
                    for (i = 0; i < rt_curve_para.vaild_cnt; i++)
                    {
                        var yRange = ChartCurve[i].SignalPlot.GetYDataRange(xMin: formsPlot1.Plot.GetAxisLimits().XMin, xMax: formsPlot1.Plot.GetAxisLimits().XMax);
                        double ymin = yRange.Item1;
                        double ymax = yRange.Item2;

                        if (ymax >= Single.MaxValue * 0.9)
                            continue;

                        ChartCurve[i].yAsix_set_val(Floor10(ymin), Ceiling10(ymax));
                            
                    }
                }
            }


            //滚动条隐藏
            hScrollBar1.Minimum = 0;
            // The live view has no scroll range.
            hScrollBar1.Maximum = 0;
            hScrollBar1.Value = 0;
            formsPlot1.Render();
            // Selects the first list row, so the list must hold at least one row here.
            listView1.Items[0].Selected = true;
            listView1.Items[0].Focused = true;
        }
        /// <summary>
        /// Rounds down to a multiple of ten: 13 gives 10, -13 gives -20.
        /// </summary>
        public static double Floor10( double value)
        {
            return Math.Floor(value/10) * 10;
        }
        /// <summary>
        /// Rounds up to a multiple of ten: 41 gives 50, -13 gives -10.
        /// </summary>
        public static double Ceiling10(double value)
        {
            return Math.Ceiling(value / 10) * 10;
        }
        //巡检数据更新
        private void rt_patorl_curve_data_update()
        {
            //获取当前待绘数据
            int step = rt_curve_para.interaval_mux;
            //读取上次绘图位置
            if (rt_curve_para.status == false) return;

            // Appends rows that arrived since the last call. overlap_dot is one screen of points
            // plus one, and the buffer grows to about twice that before it is restarted from the
            // last screen of rows, keeping its size bounded. Only the last overlap_dot points are
            // drawn, and the view is moved so they fill it.
            int start_point = rt_curve_para.cache_index_in_dt + rt_curve_para.cache_qty * step;
            if (start_point < DevInfo.dt_file_all.Rows.Count)
            {
                // Points per screen plus one: 5-second marks at 1-second rows and step 1 give 50 +
                // 1 = 51.
                int overlap_dot = Convert.ToInt32((rt_curve_para.mark_interval * 10 / rt_curve_para.sample_interval) / rt_curve_para.interaval_mux);
                ++overlap_dot; //由上次绘图扩展进入本次绘图 
                // A buffer holding more than two screens is restarted from the last overlap_dot *
                // interaval_mux rows, rounded down to the step, and the offset moves to that row's
                // time. Example: 1000 rows, overlap 51, step 1: the restart is at row 949.
                if (rt_curve_para.cache_qty > (2 * overlap_dot))
                {
                    //清空数据队列，保持画面数据平稳
                    start_point = DevInfo.dt_file_all.Rows.Count - overlap_dot * rt_curve_para.interaval_mux;
                    if (rt_curve_para.interaval_mux > 1)
                        start_point -= start_point % rt_curve_para.interaval_mux;
                    rt_curve_para.cache_index_in_dt = start_point;
                    rt_curve_para.cache_qty = 0;

                    rt_curve_para.start = Convert.ToDateTime(DevInfo.dt_file_all.Rows[start_point][1]); // signalplot1.OffsetX 更改为queue中的绘图起始时间
                    for (int j = 0; j < rt_curve_para.vaild_cnt; j++)
                    {
                        ChartCurve[j].SignalPlot.OffsetX = rt_curve_para.start.ToOADate();
                        ChartCurve[j].SignalPlot.MinRenderIndex = 0;
                    }
                }
                int i;
                // Copies rows at the step until the rows run out or the buffer holds two screens;
                // any remaining rows wait for the next message.
                do
                {
                    for (i = 0; i < rt_curve_para.vaild_cnt; i++)
                    {
                        ChartCurve[i].Values[rt_curve_para.cache_qty] = Convert.ToDouble(DevInfo.dt_file_all.Rows[start_point][2 + ChartCurve[i].curve_index]);
                    }

                    rt_curve_para.cache_qty++;
                    start_point += step;
                    if (rt_curve_para.cache_qty >= 2 * overlap_dot)
                        break;
                } while (start_point < DevInfo.dt_file_all.Rows.Count);
                // While the buffer still begins at row 0 and holds no more than a screen, the view
                // starts at the first row. Otherwise it starts overlap_dot points before the end
                // of the buffer, at that row's time from column 1.
                if (rt_curve_para.cache_qty <= overlap_dot &&
                    rt_curve_para.cache_index_in_dt == 0)
                {
                    rt_curve_para.start = Convert.ToDateTime(DevInfo.dt_file_all.Rows[0][1]);
                }
                else
                {
                    //窗口图形延拓
                    int start_in_dt = rt_curve_para.cache_index_in_dt + (rt_curve_para.cache_qty - overlap_dot) * rt_curve_para.interaval_mux;
                    rt_curve_para.start = Convert.ToDateTime(DevInfo.dt_file_all.Rows[start_in_dt][1]);
                }

                for (int j = 0; j < rt_curve_para.vaild_cnt; j++)
                {
                    // Drawing is limited to the last overlap_dot points.
                    ChartCurve[j].SignalPlot.MaxRenderIndex = rt_curve_para.cache_qty - 1;
                    if (rt_curve_para.cache_qty < overlap_dot)
                        ChartCurve[j].SignalPlot.MinRenderIndex = 0;
                    else
                        ChartCurve[j].SignalPlot.MinRenderIndex = rt_curve_para.cache_qty - overlap_dot;
                    if(!rt_curve_para.data_first_flag)
                        ChartCurve[j].SignalPlot.OffsetX = rt_curve_para.start.ToOADate();

                }
                // First data after an empty start: each curve's own range is fitted, ±5 around a
                // flat line, and the first list row is selected.
                if (!rt_curve_para.data_first_flag)
                {
                    //y轴自动刷新
                    for (i = 0; i < rt_curve_para.vaild_cnt; i++)
                    {
                        var yRange = ChartCurve[i].SignalPlot.GetYDataRange(xMin: formsPlot1.Plot.GetAxisLimits().XMin, xMax: formsPlot1.Plot.GetAxisLimits().XMax);
                        double ymin = yRange.Item1;
                        double ymax = yRange.Item2;
                        if (ymax >= Single.MaxValue * 0.9)
                            continue;
                        if(ymin == ymax)
                            ChartCurve[i].yAsix_set_val((ymin - 5), (ymax + 5)); 
                        else
                            ChartCurve[i].yAsix_set_val(Floor10(ymin), Ceiling10(ymax));
                    }
                    
                    listView1.Items[0].Selected = true;
                    listView1.Items[0].Focused = true;
                }
                // The view spans ten marks from the computed start.
                formsPlot1.Plot.SetAxisLimits(xMin: rt_curve_para.start.ToOADate(), xMax: rt_curve_para.start.AddSeconds(10 * rt_curve_para.mark_interval).ToOADate());
                Fix_Axis_Label();
                formsPlot1.Render();
                // Runs the selection handler once, so the text boxes and y axis reflect the newly
                // selected row.
                if(!rt_curve_para.data_first_flag)
                    listView1_SelectedIndexChanged(listView1, EventArgs.Empty);
                rt_curve_para.data_first_flag = true;
            }
        }

        private void formsPlot1_MouseMove(object sender, MouseEventArgs e)
        {
            // A span drag is in progress; MouseUp updates the statistics when it ends.
            if (isSpanDrag)
                return;
            Pixel mousePixel = new Pixel(e.X, e.Y);
            var ymouse = formsPlot1.GetMouseCoordinates().y;
            // The crosshair follows the cursor with a time label; fractional history intervals add
            // tenths of a second to the format.
            Crosshair.X = formsPlot1.Plot.GetCoordinateX(mousePixel.X);
            Crosshair.Y = ymouse;
            Crosshair.IsVisibleY = false;
            Crosshair.IsDateTimeX = true;
            Crosshair.StringFormatX = "HH:mm:ss";
            int cnt = 0;
            if (!isMouseDown)
            {
                if (rt_curve_para.status)
                    cnt = rt_curve_para.vaild_cnt;
                else if (his_chart_para.status)
                {
                    if (his_chart_para.sample_interval != (int)his_chart_para.sample_interval)
                        Crosshair.StringFormatX = "HH:mm:ss.f";
                    cnt = his_chart_para.vaild_cnt;
                }
                // Each curve's legend entry shows its value at the point nearest the crosshair.
                // That value is "--" at or above 90% of float's maximum; without per-curve scales
                // it is "OL" above 3000 and "--" at exactly -300. Otherwise it is formatted
                // through DevInfo.dot_str with the channel's decimal places.
                for (int n = 0; n < cnt; n++)
                {
                    if (ChartCurve[n] != null && ChartCurve[n].SignalPlot != null)
                    {
                        int index = ChartCurve[n].SignalPlot.GetPointNearestX(Crosshair.X).Item3;
                        double lable_val = ChartCurve[n].Values[index];
                        if (lable_val >= Single.MaxValue * 0.9)
                            ChartCurve[n].SignalPlot.Label = GlobalVar.chart_para.curve_str[ChartCurve[n].curve_index] + ": --";
                        else if ((lable_val > 3000) && (!DevInfo.file_universal_flag))
                        {
                            ChartCurve[n].SignalPlot.Label = GlobalVar.chart_para.curve_str[ChartCurve[n].curve_index] + ": OL";
                        }
                        else if ((lable_val == -300) && (!DevInfo.file_universal_flag))
                        {
                            ChartCurve[n].SignalPlot.Label = GlobalVar.chart_para.curve_str[ChartCurve[n].curve_index] + ": --";
                        }
                        else
                        {
                            if (!DevInfo.file_universal_flag)
                            {
                                ChartCurve[n].SignalPlot.Label = GlobalVar.chart_para.curve_str[ChartCurve[n].curve_index] + ":" + lable_val.ToString(DevInfo.dot_str[DevInfo.file_patorl_Dot]);
                            }
                            else
                            {
                                ChartCurve[n].SignalPlot.Label = GlobalVar.chart_para.curve_str[ChartCurve[n].curve_index] + ":" + lable_val.ToString(DevInfo.dot_str[DevInfo.file_universal_dot[ChartCurve[n].curve_index]]);
                            }

                        }
                    }
                }
                formsPlot1.Render();
            } 
            // With the button held in universal mode, vertical movement shifts the selected
            // curves' ranges by the distance as a fraction of the plot height, times each range's
            // span. Dragging down a tenth of the height turns 0..100 into 10..110, so the trace
            // moves down with the cursor.
            if (isMouseDown)
            {
                if (DevInfo.file_universal_flag)
                {
                    double zoom_move = (double)(e.Y - previousLocation.Y) / formsPlot1.Plot.Height;
                    previousLocation = e.Location;
                    double limitsYMax1, limitsYMin1;
                    if (listView1.SelectedItems.Count <= 1)
                    {
                        int n = listview_get_select();
                        limitsYMax1 = ChartCurve[n].get_ymax();
                        limitsYMin1 = ChartCurve[n].get_ymin();
                        if (zoom_move != 0)
                        {
                            zoom_move = (limitsYMax1 - limitsYMin1) * zoom_move;
                            limitsYMax1 += zoom_move;
                            limitsYMin1 += zoom_move;
                            ChartCurve[n].yAsix_set_val((limitsYMin1), (limitsYMax1));
                            formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);
                            formsPlot1.Render();
                        }
                    }
                    else  //多选
                    {
                        for (int i = 0; i < listView1.SelectedItems.Count; i++)
                        {
                            int n = listView1.SelectedItems[i].Index;
                            limitsYMax1 = ChartCurve[n].get_ymax();
                            limitsYMin1 = ChartCurve[n].get_ymin();
                            double yPos = (limitsYMax1 - limitsYMin1) * zoom_move;
                            limitsYMax1 += yPos;
                            limitsYMin1 += yPos;
                            ChartCurve[n].yAsix_set_val((limitsYMin1), (limitsYMax1));
                            formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);
                        }
                        formsPlot1.Render();
                    }
                }
            }
        }

        private void formsPlot1_MouseEnter(object sender, EventArgs e)
        {
            // Crosshair and legend are shown only while the cursor is over the plot.
            Crosshair.IsVisible = true;
            leg.IsVisible = true;
             
        }

        private void formsPlot1_MouseLeave(object sender, EventArgs e)
        {
            // Clearing isMouseDown here stops a drag when the cursor leaves with the button still
            // held.
            Crosshair.IsVisible = false;
            leg.IsVisible = false;
            isMouseDown = false;
        }

        private void btn_axis_set_Click(object sender, EventArgs e)
        {
            // Two-step editor for the mark interval: the first click enables the number box and
            // turns the button into confirm, and the second applies the value. The state is read
            // from the button text, in either language.
            int n;
            if (his_chart_para.status) //历史数据
            {
                if (btn_axis_set.Text == "编辑" || btn_axis_set.Text == "Edit")
                {
                    if(GlobalVar.language) btn_axis_set.Text = "确定";
                    else btn_axis_set.Text = "Confirm";
                    numericUpDown_axis_mux.Enabled = true;
                }
                else
                {
                    if (GlobalVar.language) btn_axis_set.Text = "编辑";
                    else btn_axis_set.Text = "Edit";
                    numericUpDown_axis_mux.Enabled = false;
                    numericUpDown_axis_mux.Minimum = 5;
                    // History: the value is clamped to 5..mark_interval_max and applied around the
                    // middle of the view.
                    try
                    {
                        n = Convert.ToInt32(this.numericUpDown_axis_mux.Value);
                        if (n > his_chart_para.mark_interval_max)
                            n = his_chart_para.mark_interval_max;
                        else if (n <= 5)
                            n = 5;
                        numericUpDown_axis_mux.Value = n;
                        Chart_change_mark(n, 0);
                        formsPlot1.Render();
                    }
                    catch { }
                }
            }
            else if (rt_curve_para.status) //实时巡检
            {
                if (btn_axis_set.Text == "编辑" || btn_axis_set.Text == "Edit")
                {
                    if (GlobalVar.language) btn_axis_set.Text = "确定";
                    else btn_axis_set.Text = "Confirm";
                    numericUpDown_axis_mux.Enabled = true;
                    numericUpDown_axis_mux.Minimum = 5;
                    numericUpDown_axis_mux.Value = rt_curve_para.mark_interval;
                    // Live: the upper bound is the interval at which ten marks cover all rows so
                    // far, at least 5. For example, 1200 rows at 0.5 seconds give 60.
                    if (DevInfo.dt_file_all.Rows.Count > 0)
                    {
                        int max_val = Convert.ToInt32((DevInfo.dt_file_all.Rows.Count) * rt_curve_para.sample_interval / 10);
                        if(max_val < 5) max_val = 5;
                        numericUpDown_axis_mux.Maximum = max_val;
                    }
                    else
                    {
                        numericUpDown_axis_mux.Maximum = 5;
                    }
                }
                else
                {
                    if (GlobalVar.language) btn_axis_set.Text = "编辑";
                    else btn_axis_set.Text = "Edit";
                    numericUpDown_axis_mux.Enabled = false;
                    try
                    {
                        // The confirmed interval restarts the live view without resetting the
                        // marks to 5.
                        n = Convert.ToInt32(this.numericUpDown_axis_mux.Value);
                        if (n <= 1)
                            n = 1;
                        this.rt_curve_para.mark_interval = n;
                        rt_patorl_curve_init(false);
                    }
                    catch { }
                }
            }
        }

        private void 最佳纵坐标ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //求纵坐标的最大值
            if (!DevInfo.file_universal_flag)
            {
                // Without per-curve scales, the y limits fit the minimum and maximum of each
                // enabled channel's column "CH" plus its one-based number over the whole table,
                // read as float and ignoring values at or above 90% of float's maximum. The flags
                // let the first valid value replace the starting 0 and 50. Limits are padded by 5
                // and rounded out to tens: 3..42 gives -10..50; with one row or fewer, 0..50
                // becomes -10..60.
                float ymax = 50;
                float ymin = 0;

                bool flag1 = false;
                bool flag2 = false;
                for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                {
                    if (GlobalVar.chart_para.curve_en[i])
                    {
                        if (DevInfo.dt_file_all.Rows.Count > 1)
                        {
                            var column = DevInfo.dt_file_all.AsEnumerable();
                            var cha = "CH" + (i+1);
                            float temp = column.Max(row => row.Field<float>(cha));
                            if (temp < Single.MaxValue * 0.9)
                            {
                                if (temp > ymax || !flag1)
                                {
                                    ymax = temp;
                                    flag1 = true;
                                }
                            }
                            temp = column.Min(row => row.Field<float>(cha));
                            if (temp < Single.MaxValue * 0.9)
                            {
                                if (ymin > temp || !flag2)
                                {
                                    ymin = temp;
                                    flag2 = true;
                                }
                            }
                        }
                    }
                }
                formsPlot1.Plot.SetAxisLimits(null, null, CalculateNumberSimplified2(ymin), CalculateNumberSimplified(ymax));
            }
            else
            {
                // With per-curve scales, only the selected curve is fitted, to its data inside the
                // visible x range, widened by half its span on each side: 10..20 becomes 5..25. A
                // flat line at 0 gives 0..1, and one at -10 gives -15..-5. Nothing changes if the
                // maximum is at or above 90% of float's maximum.
                int n = 0; 
                var curr_listView_item = listView1.SelectedItems;
                if ((curr_listView_item != null) && (curr_listView_item.Count > 0))
                    n = curr_listView_item[0].Index;
                if (his_chart_para.status)
                {
                    if (n >= his_chart_para.vaild_cnt)
                        n = 0;
                }
                else
                {
                    if (n >= rt_curve_para.vaild_cnt)
                        n = 0;
                }
                 
                var yymin = ChartCurve[n].SignalPlot.GetYDataRange(xMin: formsPlot1.Plot.GetAxisLimits().XMin, xMax: formsPlot1.Plot.GetAxisLimits().XMax).Item1;
                var yymax = ChartCurve[n].SignalPlot.GetYDataRange(xMin: formsPlot1.Plot.GetAxisLimits().XMin, xMax: formsPlot1.Plot.GetAxisLimits().XMax).Item2;
                if (yymax >= Single.MaxValue * 0.9)
                    return;
                double yMin, yMax;
           
                if (yymax <= yymin)
                {
                    if (yymin == 0)
                    {
                        yMin = 0;
                        yMax = 1;
                    }
                    else if (yymin > 0)
                    {
                        yMin = yymin / 2;
                        yMax = yMin * 3 / 2;
                    }
                    else
                    {
                        yMax = yymin / 2;
                        yMin = yymin * 3 / 2;
                    } 
                    
                }
                else
                {
                    yMin = yymin - (yymax - yymin) / 2;
                    yMax = yymax + (yymax - yymin) / 2;
                }

                // The y axis then takes that curve's ticks, unit and colour.
                ChartCurve[n].yAsix_set_val(yMin, yMax);
                formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);
                if (GlobalVar.language)
                    formsPlot1.Plot.YAxis.Label("单位:" + DevInfo.unit_str[DevInfo.file_universal_UINT[ChartCurve[n].curve_index]], color: GlobalVar.chart_para.curve_color[ChartCurve[n].curve_index]);
                else
                    formsPlot1.Plot.YAxis.Label("Unit:" + DevInfo.unit_str[DevInfo.file_universal_UINT[ChartCurve[n].curve_index]], color: GlobalVar.chart_para.curve_color[ChartCurve[n].curve_index]);

                formsPlot1.Plot.YAxis.Color(GlobalVar.chart_para.curve_color[ChartCurve[n].curve_index]);
            }
            formsPlot1.Render();
        }

        private void 保存图片ToolStripMenuItem_Click(object sender, EventArgs e)
        { 
            SaveFileDialog saveFileDialog = new SaveFileDialog(); 
            saveFileDialog.Filter = "PNG File|*.PNG";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is passed straight to SaveFig.
                this.formsPlot1.Plot.SaveFig(saveFileDialog.FileName);
            }
        }

        private void btn_chn_en_Click(object sender, EventArgs e)
        {
            // When the dialog returns OK, the list and the active mode's curves are rebuilt from
            // the current enable flags.
            chnEn en1 = new chnEn();
            if (en1.ShowDialog() == DialogResult.OK)
            {
                listview_init();
            
                if (his_chart_para.status)
                {

                    his_chart_en_reload();
                }
                else if (rt_curve_para.status)
                {
                    rt_chart_en_reload();
                }
            }
            en1.Dispose();
        }

        private void btn_chn_name_Click(object sender, EventArgs e)
        {
            // When the dialog returns OK, only the list text is refreshed.
            ChnName chnname = new ChnName();
            if (chnname.ShowDialog() == DialogResult.OK)
            {
                listview_init();
            }
        }

        private void btn_rt_stop_Click(object sender, EventArgs e)
        {
            // Pause and resume work only while acquisition is running. Pausing turns the live data
            // into a history view that can be scrolled and analysed; resuming rebuilds the live
            // view and draws any rows that arrived in the meantime.
            if (Data_Acquisition.data_collect_start)
            {
                if (rt_curve_para.status)
                {

                    rt_curve_para.status = false;
                    his_chart_para.status = true;
                    rt_to_his_Chart_Init();
                    if (GlobalVar.language)
                        实时暂停ToolStripMenuItem.Text = "实时恢复";
                    else
                        实时暂停ToolStripMenuItem.Text = "RTime Display Continue";

                }
                else if (his_chart_para.status)
                {
                    rt_curve_para.status = true;
                    his_chart_para.status = false;
                    rt_patorl_curve_init(false);
                    this.rt_patorl_curve_data_update();
                    if (GlobalVar.language)
                        实时暂停ToolStripMenuItem.Text = "实时暂停";
                    else
                        实时暂停ToolStripMenuItem.Text = "RTime Display Pause";
                }

            }
        }
        //按钮微调测试按键
        private void btn_Test_Click(object sender, EventArgs e)
        {
            // Shifts the y limits up by 2% of the range; the button is hidden in the layout.
            double zoom_move = 0.02;
            var ymax = formsPlot1.Plot.GetAxisLimits().YMax;
            var ymin = formsPlot1.Plot.GetAxisLimits().YMin;
            zoom_move = (ymax - ymin) * zoom_move;
            ymax += zoom_move;
            ymin += zoom_move;
            formsPlot1.Plot.SetAxisLimitsY(ymin, ymax);
            formsPlot1.Render();
        }
        //平移状态
        private void vSpan_Dragged(object sender, EventArgs e)
        {
            // Flags the drag so MouseMove and MouseUp treat it as a span drag.
            isSpanDrag = true;
        }
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing to show before any rows exist.
            if (DevInfo.dt_file_all.Rows.Count <= 0)
                return;
            // With exactly one row selected, universal_pos_handler highlights its curve in
            // universal mode. Its range limits are shown in the text boxes, formatted with that
            // channel's places from DevInfo.file_universal_dot.
            if (listView1.SelectedItems.Count == 1)
            {
                universal_pos_handler();
                formsPlot1.Render();
                int n = listview_get_select();
                string format = DevInfo.dot_str[DevInfo.file_universal_dot[ChartCurve[n].curve_index]];
                txt_Ymax.Text = ChartCurve[n].get_ymax().ToString(format);
                txt_Ymin.Text = ChartCurve[n].get_ymin().ToString(format);

            }

            // Region statistics follow the selected channel.
            if (区域分析ToolStripMenuItem.Checked)
            {
                span_label_display();
            }
        }

        private void formsPlot1_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the press for dragging. Without per-curve scales the vertical lock is
            // lifted, so ScottPlot's own drag can move the y range until MouseUp locks it again.
            isMouseDown = true;
            previousLocation = e.Location;
            if ((!DevInfo.file_universal_flag) && (formsPlot1.Configuration.LockVerticalAxis))
            {
                formsPlot1.Configuration.LockVerticalAxis = false;
                formsPlot1.Render();
            }
                
        }

        private void btn_yasix_update_Click(object sender, EventArgs e)
        {
            int n;
            string format;
            // Two-step y-range editor, toggled like btn_axis_set_Click. With per-curve scales, the
            // first click loads the selected curve's limits. The second applies the typed range to
            // that curve, to every selected curve, or, with All checked, to every active curve,
            // also storing it in GlobalVar.chart_para for each channel. Text that does not parse,
            // or a maximum not above the minimum, changes nothing, but the button still returns to
            // its edit state.
            if (DevInfo.file_universal_flag)
            {
                if (his_chart_para.status || rt_curve_para.status)
                {
                    n = listview_get_select();
                    if (btn_yasix_update.Text == "编辑" || btn_yasix_update.Text == "Edit")
                    {
                        if (GlobalVar.language)
                            btn_yasix_update.Text = "确定";
                        else
                            btn_yasix_update.Text = "Confirm";
                        txt_Ymin.Enabled = true;
                        txt_Ymax.Enabled = true;
                        checkBox_All.Enabled = true;
                        checkBox_All.Checked = false;

                        format = DevInfo.dot_str[DevInfo.file_universal_dot[ChartCurve[n].curve_index]];
                         txt_Ymax.Text = ChartCurve[n].get_ymax().ToString(format);
                        txt_Ymin.Text = ChartCurve[n].get_ymin().ToString(format);
                    }
                    else
                    {
                        if (GlobalVar.language)
                            btn_yasix_update.Text = "编辑";
                        else
                            btn_yasix_update.Text = "Edit";
                        txt_Ymin.Enabled = false;
                        txt_Ymax.Enabled = false;
                        checkBox_All.Enabled = false;
                        try
                        {
                            double ymax, ymin;
                            ymax = Convert.ToDouble(txt_Ymax.Text);
                            ymin = Convert.ToDouble(txt_Ymin.Text);
                            if (ymax > ymin)
                            {
                                if (checkBox_All.Checked)
                                {
                                    int max_n = his_chart_para.status ? his_chart_para.vaild_cnt : rt_curve_para.vaild_cnt;
                                    for (int i1 = 0; i1 < max_n; i1++)
                                    {
                                        ChartCurve[i1].yAsix_set_val(ymin, ymax);
                                    }
                                    for (int i1 = 0; i1 < DevInfo.file_patrol_chn; i1++)
                                    {
                                        GlobalVar.chart_para.Ymax[i1] = ymax;
                                        GlobalVar.chart_para.Ymin[i1] = ymin;
                                    }

                                }
                                else
                                {
                                    if (listView1.SelectedItems.Count <= 1)
                                        ChartCurve[n].yAsix_set_val(ymin, ymax);
                                    else//多选模式
                                    {
                                        for (int i = 0; i < listView1.SelectedItems.Count; i++)
                                        {
                                            n = listView1.SelectedItems[i].Index;
                                            ChartCurve[n].yAsix_set_val(ymin, ymax);
                                        }
                                    }
                                }
                                // The axis shows the ticks of curve n, the last one set.
                                formsPlot1.Plot.YAxis.ManualTickPositions(ChartCurve[n].yPose, ChartCurve[n].yLabel);
                                formsPlot1.Render();
                            }
                        }
                        catch { }

                    }
                }
            }
            else
            {
                // Without per-curve scales the shared plot limits are edited directly, and the All
                // box is hidden.
                if (his_chart_para.status || rt_curve_para.status)
                {
                    checkBox_All.Visible = false;
                    n = listview_get_select();
                    if (btn_yasix_update.Text == "编辑" || btn_yasix_update.Text == "Edit")
                    {
                        if (GlobalVar.language)
                            btn_yasix_update.Text = "确定";
                        else
                            btn_yasix_update.Text = "Confirm";
                        txt_Ymin.Enabled = true;
                        txt_Ymax.Enabled = true;
                        format = DevInfo.dot_str[DevInfo.file_patorl_Dot];
                        txt_Ymax.Text = formsPlot1.Plot.GetAxisLimits().YMax.ToString(format);
                        txt_Ymin.Text = formsPlot1.Plot.GetAxisLimits().YMin.ToString(format);
                    }
                    else
                    {
                        if (GlobalVar.language)
                            btn_yasix_update.Text = "编辑";
                        else
                            btn_yasix_update.Text = "Edit";
                        txt_Ymin.Enabled = false;
                        txt_Ymax.Enabled = false;
                        checkBox_All.Enabled = false;
                        try
                        {
                            double ymax, ymin;
                            ymax = Convert.ToDouble(txt_Ymax.Text);
                            ymin = Convert.ToDouble(txt_Ymin.Text);
                            if (ymax > ymin)
                            {
                                formsPlot1.Plot.SetAxisLimitsY(ymin, ymax);
                                formsPlot1.Render();
                            }
                        }
                        catch { }
                    }
                }
            }


        }

        //区域分析初始化
        private void span_init(bool status)
        {
            // false hides the span and annotation and unchecks the menu item. true adds a new
            // annotation at the top-left corner and a draggable span over the middle fifth of the
            // view, so 0..100 gives 40..60; Ymax is reused there to hold the right x limit.
            if (!status)
            {
                //隐藏区域分析框
                if (vSpan != null)
                {
                    vSpan.IsVisible = false;
                }
                if (Ann != null)
                    Ann.IsVisible = false;
                 
                区域分析ToolStripMenuItem.Checked = false;
            }
            else
            {
                double Xmin, Ymax;
                Xmin = formsPlot1.Plot.GetAxisLimits().XMin;
                Ymax = formsPlot1.Plot.GetAxisLimits().YMax;
                Ann = formsPlot1.Plot.AddAnnotation("", Xmin, Ymax);
                Xmin = formsPlot1.Plot.GetAxisLimits().XMin;
                Ymax = formsPlot1.Plot.GetAxisLimits().XMax;
                vSpan = formsPlot1.Plot.AddHorizontalSpan(Xmin + (Ymax - Xmin) * 0.4, Ymax - (Ymax - Xmin) * 0.4);
                vSpan.Dragged += vSpan_Dragged;
                vSpan.DragEnabled = true;
                //展示区域分析界面
                vSpan.IsVisible = true;
                Ann.IsVisible = true;
            }
        }
        //区域分析获取显示内容
        private void span_label_display()
        {
            // Builds the region statistics for the selected channel. The span edges become buffer
            // indices on slot 0's signal, then table rows via cache_index_in_dt + interaval_mux *
            // index: cache start 3000, step 2 and index 10 give row 3020. Maximum, minimum and
            // mean cover every raw row between the edges, not only the drawn points, and each
            // extreme is reported with the time from column 1 of its row.
            int start_point, end_point; //距离bar起始位置的采样点偏移量
            int i;
            double temp1;
            double average;
            double max, min;
            int n;
            n = listview_get_select();
            start_point = ChartCurve[0].SignalPlot.GetPointNearestX(vSpan.X1).Item3;
            start_point = his_chart_para.cache_index_in_dt + his_chart_para.interaval_mux * start_point;
            string ann_str = "通道号：" + GlobalVar.chart_para.curve_str[ChartCurve[n].curve_index] + "\n";
            ann_str += (("左边界:" + DevInfo.dt_file_all.Rows[start_point][2 + ChartCurve[n].curve_index].ToString()) + "," + (DevInfo.dt_file_all.Rows[start_point][1].ToString()) + "\n");
            end_point = ChartCurve[0].SignalPlot.GetPointNearestX(vSpan.X2).Item3;
            end_point = his_chart_para.cache_index_in_dt + his_chart_para.interaval_mux * end_point;
            ann_str += (("右边界:" + (DevInfo.dt_file_all.Rows[end_point][2 + ChartCurve[n].curve_index]).ToString()) + "," + (DevInfo.dt_file_all.Rows[end_point][1].ToString()) + "\n");

            int max_n, min_n;

            max_n = start_point;
            min_n = start_point;
            average = 0;
            max = Convert.ToDouble(DevInfo.dt_file_all.Rows[start_point][2 + ChartCurve[n].curve_index]);
            min = max;
            for (i = start_point; i <= end_point; i++)
            {
                temp1 = Convert.ToDouble(DevInfo.dt_file_all.Rows[i][2 + ChartCurve[n].curve_index]);
                average += temp1;
                if (temp1 > max) { max = temp1; max_n = i; }
                else
                if (temp1 < min) { min = temp1; min_n = i; }

            }
            // Mean over end - start + 1 rows.
            average = average / (end_point - start_point + 1);
            ann_str += (("最大值:" + max.ToString("F2")) + "," + (DevInfo.dt_file_all.Rows[max_n][1].ToString()) + "\n");
            ann_str += (("最小值:" + min.ToString("F2")) + "," + (DevInfo.dt_file_all.Rows[min_n][1].ToString()) + "\n");
            ann_str += ("平均值:" + average.ToString("F2") + "\n");

            Ann.Label = ann_str;
            this.formsPlot1.Render();
        }
        //区域分析菜单
        private void 区域分析ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Region analysis toggles only in the history view; elsewhere the item is forced off.
            if (his_chart_para.status )
            {
                区域分析ToolStripMenuItem.Checked = !区域分析ToolStripMenuItem.Checked;
            }
            else
                区域分析ToolStripMenuItem.Checked = false;
            if (!区域分析ToolStripMenuItem.Checked)
            {
                span_init(false);
            }
            else
            {
                span_init(status: true);
                span_label_display();
                this.formsPlot1.Render();
            }
        }

        private void 坐标设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //设置坐标
            this.groupBox1.Visible = !this.groupBox1.Visible;
            // The menu check mark follows the visibility of the axis editor.
            坐标设置ToolStripMenuItem.Checked = this.groupBox1.Visible;
        }

        private void formsPlot1_Load(object sender, EventArgs e)
        {
   
        }

        /// <summary>
        /// Runs every 500 ms and counts lock_interval down toward 0 while the live view is active.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (rt_curve_para.status)
            {
                if (rt_curve_para.lock_interval > 0)
                    rt_curve_para.lock_interval--;
            }
        }
        //历史曲线滚动条载入
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // Moves the history window to the scroll value, counted in drawn points from
            // his_start: value 300 at 1-second rows and step 2 starts 600 seconds in. Region
            // analysis is closed, the buffers are reloaded if the window left them, and the labels
            // are rebuilt.
            if (his_chart_para.status)
            {
                span_init(false);
                DateTime times = his_chart_para.his_start;
                int hsb_value = hScrollBar1.Value;
                times = times.AddSeconds(hsb_value * his_chart_para.sample_interval * his_chart_para.interaval_mux);
                formsPlot1.Plot.SetAxisLimitsX(times.ToOADate(), times.AddSeconds(10 * his_chart_para.mark_interval).ToOADate());
                Chart_His_move_reload();
                Fix_Axis_Label();
                formsPlot1.Render();
            }
        }

        /// <summary>
        /// Disposing the components container also disposes the context menu and the timer, which
        /// were created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the layout: a left panel with the channel list beneath a hidden axis editor
        /// group, the plot filling the right panel with the context menu attached, a bottom scroll
        /// bar with LargeChange 1, and an enabled 500 ms timer. Event handlers are wired here, and
        /// the mark editor starts at 15 with steps of 15.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel2 = new System.Windows.Forms.Panel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBox_All = new System.Windows.Forms.CheckBox();
            this.txt_Ymax = new System.Windows.Forms.TextBox();
            this.txt_Ymin = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btn_Test = new System.Windows.Forms.Button();
            this.numericUpDown_axis_mux = new System.Windows.Forms.NumericUpDown();
            this.btn_yasix_update = new System.Windows.Forms.Button();
            this.btn_axis_set = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.formsPlot1 = new ScottPlot.FormsPlot();
            this.contextMenuStrip_Chart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.坐标设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.通道使能ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.自定义名称ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.实时暂停ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.区域分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.保存图片ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.最佳纵坐标ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_axis_mux)).BeginInit();
            this.panel3.SuspendLayout();
            this.contextMenuStrip_Chart.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.listView1);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(150, 844);
            this.panel2.TabIndex = 1;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 283);
            this.listView1.Margin = new System.Windows.Forms.Padding(2);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(150, 561);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Color";
            this.columnHeader1.Width = 30;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 200;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.checkBox_All);
            this.groupBox1.Controls.Add(this.txt_Ymax);
            this.groupBox1.Controls.Add(this.txt_Ymin);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.btn_Test);
            this.groupBox1.Controls.Add(this.numericUpDown_axis_mux);
            this.groupBox1.Controls.Add(this.btn_yasix_update);
            this.groupBox1.Controls.Add(this.btn_axis_set);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(150, 283);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "坐标简易设置";
            this.groupBox1.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(78, 214);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 15);
            this.label3.TabIndex = 1;
            this.label3.Text = "label3";
            this.label3.Visible = false;
            // 
            // checkBox_All
            // 
            this.checkBox_All.AutoSize = true;
            this.checkBox_All.Location = new System.Drawing.Point(22, 211);
            this.checkBox_All.Name = "checkBox_All";
            this.checkBox_All.Size = new System.Drawing.Size(50, 19);
            this.checkBox_All.TabIndex = 7;
            this.checkBox_All.Text = "All";
            this.checkBox_All.UseVisualStyleBackColor = true;
            // 
            // txt_Ymax
            // 
            this.txt_Ymax.Location = new System.Drawing.Point(77, 176);
            this.txt_Ymax.Name = "txt_Ymax";
            this.txt_Ymax.Size = new System.Drawing.Size(55, 24);
            this.txt_Ymax.TabIndex = 6;
            // 
            // txt_Ymin
            // 
            this.txt_Ymin.Location = new System.Drawing.Point(16, 176);
            this.txt_Ymin.Name = "txt_Ymin";
            this.txt_Ymin.Size = new System.Drawing.Size(55, 24);
            this.txt_Ymin.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 145);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 15);
            this.label4.TabIndex = 5;
            this.label4.Text = "纵坐标设置";
            // 
            // btn_Test
            // 
            this.btn_Test.Location = new System.Drawing.Point(112, 22);
            this.btn_Test.Margin = new System.Windows.Forms.Padding(2);
            this.btn_Test.Name = "btn_Test";
            this.btn_Test.Size = new System.Drawing.Size(26, 25);
            this.btn_Test.TabIndex = 4;
            this.btn_Test.Text = "T";
            this.btn_Test.UseVisualStyleBackColor = true;
            this.btn_Test.Visible = false;
            this.btn_Test.Click += new System.EventHandler(this.btn_Test_Click);
            // 
            // numericUpDown_axis_mux
            // 
            this.numericUpDown_axis_mux.Increment = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numericUpDown_axis_mux.Location = new System.Drawing.Point(22, 59);
            this.numericUpDown_axis_mux.Margin = new System.Windows.Forms.Padding(2);
            this.numericUpDown_axis_mux.Minimum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numericUpDown_axis_mux.Name = "numericUpDown_axis_mux";
            this.numericUpDown_axis_mux.Size = new System.Drawing.Size(88, 24);
            this.numericUpDown_axis_mux.TabIndex = 3;
            this.numericUpDown_axis_mux.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_axis_mux.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // btn_yasix_update
            // 
            this.btn_yasix_update.Location = new System.Drawing.Point(16, 240);
            this.btn_yasix_update.Margin = new System.Windows.Forms.Padding(2);
            this.btn_yasix_update.Name = "btn_yasix_update";
            this.btn_yasix_update.Size = new System.Drawing.Size(116, 26);
            this.btn_yasix_update.TabIndex = 2;
            this.btn_yasix_update.Text = "编辑";
            this.btn_yasix_update.UseVisualStyleBackColor = true;
            this.btn_yasix_update.Click += new System.EventHandler(this.btn_yasix_update_Click);
            // 
            // btn_axis_set
            // 
            this.btn_axis_set.Location = new System.Drawing.Point(16, 102);
            this.btn_axis_set.Margin = new System.Windows.Forms.Padding(2);
            this.btn_axis_set.Name = "btn_axis_set";
            this.btn_axis_set.Size = new System.Drawing.Size(116, 26);
            this.btn_axis_set.TabIndex = 2;
            this.btn_axis_set.Text = "编辑";
            this.btn_axis_set.UseVisualStyleBackColor = true;
            this.btn_axis_set.Click += new System.EventHandler(this.btn_axis_set_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(119, 64);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "秒";
            this.label2.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "横坐标（格）";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.formsPlot1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(150, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1044, 844);
            this.panel3.TabIndex = 2;
            // 
            // formsPlot1
            // 
            this.formsPlot1.ContextMenuStrip = this.contextMenuStrip_Chart;
            this.formsPlot1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formsPlot1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.formsPlot1.Location = new System.Drawing.Point(0, 0);
            this.formsPlot1.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.formsPlot1.Name = "formsPlot1";
            this.formsPlot1.Size = new System.Drawing.Size(1044, 844);
            this.formsPlot1.TabIndex = 0;
            this.formsPlot1.Load += new System.EventHandler(this.formsPlot1_Load);
            this.formsPlot1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.formsPlot1_MouseDown);
            this.formsPlot1.MouseEnter += new System.EventHandler(this.formsPlot1_MouseEnter);
            this.formsPlot1.MouseLeave += new System.EventHandler(this.formsPlot1_MouseLeave);
            this.formsPlot1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.formsPlot1_MouseMove);
            this.formsPlot1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.formsPlot1_MouseUp);
            // 
            // contextMenuStrip_Chart
            // 
            this.contextMenuStrip_Chart.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip_Chart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.坐标设置ToolStripMenuItem,
            this.通道使能ToolStripMenuItem,
            this.自定义名称ToolStripMenuItem,
            this.实时暂停ToolStripMenuItem,
            this.区域分析ToolStripMenuItem,
            this.保存图片ToolStripMenuItem,
            this.最佳纵坐标ToolStripMenuItem});
            this.contextMenuStrip_Chart.Name = "contextMenuStrip_Chart";
            this.contextMenuStrip_Chart.Size = new System.Drawing.Size(137, 158);
            // 
            // 坐标设置ToolStripMenuItem
            // 
            this.坐标设置ToolStripMenuItem.Name = "坐标设置ToolStripMenuItem";
            this.坐标设置ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.坐标设置ToolStripMenuItem.Text = "坐标设置";
            this.坐标设置ToolStripMenuItem.Click += new System.EventHandler(this.坐标设置ToolStripMenuItem_Click);
            // 
            // 通道使能ToolStripMenuItem
            // 
            this.通道使能ToolStripMenuItem.Name = "通道使能ToolStripMenuItem";
            this.通道使能ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.通道使能ToolStripMenuItem.Text = "通道使能";
            this.通道使能ToolStripMenuItem.Click += new System.EventHandler(this.btn_chn_en_Click);
            // 
            // 自定义名称ToolStripMenuItem
            // 
            this.自定义名称ToolStripMenuItem.Name = "自定义名称ToolStripMenuItem";
            this.自定义名称ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.自定义名称ToolStripMenuItem.Text = "自定义名称";
            this.自定义名称ToolStripMenuItem.Click += new System.EventHandler(this.btn_chn_name_Click);
            // 
            // 实时暂停ToolStripMenuItem
            // 
            this.实时暂停ToolStripMenuItem.Name = "实时暂停ToolStripMenuItem";
            this.实时暂停ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.实时暂停ToolStripMenuItem.Text = "实时暂停";
            this.实时暂停ToolStripMenuItem.Click += new System.EventHandler(this.btn_rt_stop_Click);
            // 
            // 区域分析ToolStripMenuItem
            // 
            this.区域分析ToolStripMenuItem.Name = "区域分析ToolStripMenuItem";
            this.区域分析ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.区域分析ToolStripMenuItem.Text = "区域分析";
            this.区域分析ToolStripMenuItem.Click += new System.EventHandler(this.区域分析ToolStripMenuItem_Click);
            // 
            // 保存图片ToolStripMenuItem
            // 
            this.保存图片ToolStripMenuItem.Name = "保存图片ToolStripMenuItem";
            this.保存图片ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.保存图片ToolStripMenuItem.Text = "保存图片";
            this.保存图片ToolStripMenuItem.Click += new System.EventHandler(this.保存图片ToolStripMenuItem_Click);
            // 
            // 最佳纵坐标ToolStripMenuItem
            // 
            this.最佳纵坐标ToolStripMenuItem.Name = "最佳纵坐标ToolStripMenuItem";
            this.最佳纵坐标ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.最佳纵坐标ToolStripMenuItem.Text = "最佳纵坐标";
            this.最佳纵坐标ToolStripMenuItem.Click += new System.EventHandler(this.最佳纵坐标ToolStripMenuItem_Click);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.LargeChange = 1;
            this.hScrollBar1.Location = new System.Drawing.Point(150, 823);
            this.hScrollBar1.Maximum = 0;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(1044, 21);
            this.hScrollBar1.TabIndex = 1;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Wid_Chart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1194, 844);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Wid_Chart";
            this.Text = "实时曲线";
            this.Load += new System.EventHandler(this.Wid_Chart_Load);
            this.panel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_axis_mux)).EndInit();
            this.panel3.ResumeLayout(false);
            this.contextMenuStrip_Chart.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
