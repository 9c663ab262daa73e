/*
 * Renders the form's live views: a chart of the latest 80 waveform samples, a decimated time trend
 * of phase values from the Points ring buffer, a network throughput chart derived from cumulative
 * byte counters, a grid of discrete channel states, and a text statistics report. The three chart
 * methods share one chart with ten series, the timestamp graph_update that throttles redraws, and
 * the flag graph_clear. Whichever chart method runs first after graph_clear is set reconfigures
 * series visibility, titles and axes, then zeroes the flag; the trend and throughput views also
 * empty Points then. draw_graph and draw_net_stat map the fractions GraphLeft and GraphInterval to
 * the same window of Points. print_dio and print_stat only format data held in modbusData,
 * statistic, device and the DIO configuration into controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Net.Sockets;
using DIO;
using Modbus;
using Microsoft.Office.Interop.Excel;
using Steema.TeeChart;

namespace EnipTest {
    public partial class MainForm : Form {
        /// <summary>
        /// Counters for one statistics snapshot as print_stat reads them: uptime in seconds,
        /// rs_in/rs_out entries 0 to 3, conversion times in tenths of a microsecond and cycle times
        /// in 5 µs steps.
        /// </summary>
        public struct Stat {
            public ulong rx, tx;
            public double rx_pps, tx_pps, rx_pps_max, rx_pps_min, tx_pps_max, tx_pps_min;
            public ulong[] rs_in, rs_out;
            public ulong eth_in, eth_out;
            public uint ts_count, tu_count, last_error;
            public ushort main_cycle_time_max, main_cycle_time_av;
            public ulong adc_error_cnt;
            public ushort conv_time_av, conv_time_max;
            public long uptime;
            /// <summary>
            /// Zeroes every counter and allocates rs_in and rs_out with rs_count entries.
            /// print_stat reads entries 0 to 3, so a Stat it shows needs rs_count of at least 4;
            /// the default parameterless struct value leaves both arrays null.
            /// </summary>
            public Stat(int rs_count) {
                rx = tx = 0;
                ts_count = tu_count = last_error = 0;
                uptime = 0;
                main_cycle_time_max = main_cycle_time_av = 0;
                adc_error_cnt = 0;
                conv_time_av = conv_time_max = 0;
                rx_pps = tx_pps = rx_pps_max = rx_pps_min = tx_pps_max = tx_pps_min = 0;
                eth_in = eth_out = 0;
                rs_in = new ulong[rs_count];
                rs_out = new ulong[rs_count];
                for (int i = 0; i < rs_count; i++)
                    rs_in[i] = rs_out[i] = 0;
            }
        }

        /// <summary>
        /// Number of channels print_dio scans; channel i maps to bit i of the 32-bit mask
        /// modbusData.TC.
        /// </summary>
        public const int DIO_COUNT = 32;

        /// <summary>
        /// Draws the current 80-sample buffer of three phases as curves around a zero line, with a
        /// symmetric left axis that rescales only on sizeable peak changes.
        /// </summary>
        void draw_curve() {
            tChart1.Series[1].Active = cbGraphA.Checked;
            tChart1.Series[2].Active = cbGraphB.Checked;
            tChart1.Series[3].Active = cbGraphC.Checked;

            // If the clock moved backwards, graph_update would lie in the future and block redraws
            // until the clock caught up; resetting it restarts the throttle.
            if ((DateTime.Now.Subtract(graph_update)).TotalMilliseconds < 0)
                graph_update = DateTime.Now;

            // Redraws at most every 50 ms, a fixed limit unlike the trend views, which use
            // udGraphUpdTm.
            if ((DateTime.Now.Subtract(graph_update)).TotalMilliseconds < 50)
                return;

            graph_update = DateTime.Now;

            Stopwatch sw = new Stopwatch();
            sw.Reset();
            sw.Start();

            // First call after graph_clear: empties all ten series, keeps only the zero line
            // (series 0) and the phase curves (1 to 3) in play, and fixes the bottom axis to the
            // 80 slots 0..79.
            if (graph_clear != 0) {
                for (int i = 0; i < 10; ++i)
                    tChart1.Series[i].Clear();
                tChart1.Series[0].Active = true;
                tChart1.Series[4].Active = false;
                tChart1.Series[5].Active = false;
                tChart1.Series[6].Active = false;
                tChart1.Series[7].Active = false;
                tChart1.Series[8].Active = false;
                tChart1.Series[9].Active = false;
                if (graph_mode == GraphModeCurveI) {
                    tChart1.Series[1].Title = "Ia";
                    tChart1.Series[2].Title = "Ib";
                    tChart1.Series[3].Title = "Ic";
                }
                else {
                    tChart1.Series[1].Title = "Ua";
                    tChart1.Series[2].Title = "Ub";
                    tChart1.Series[3].Title = "Uc";
                }

                tChart1.Axes.Left.Automatic = false;
                tChart1.Axes.Left.MinimumOffset = 20;
                tChart1.Axes.Bottom.Automatic = false;
                tChart1.Axes.Bottom.Minimum = 0;
                tChart1.Axes.Bottom.Maximum = 79;
                tChart1.Axes.Left.Increment = 1;
                tChart1.Axes.Left.Labels.Style = AxisLabelStyle.Value;
                tChart1.Axes.Left.Labels.ValueFormat = "0";

                graph_clear = 0;
            }
            tChart1.Axes.Left.Grid.Style = DashStyle.Dot;
            tChart1.Axes.Bottom.Grid.Style = DashStyle.Dot;

            // BeginUpdate here and EndUpdate at the end bracket the rebuild of all four series.
            tChart1.Series[0].BeginUpdate();
            tChart1.Series[1].BeginUpdate();
            tChart1.Series[2].BeginUpdate();
            tChart1.Series[3].BeginUpdate();
            // Series 0 is a horizontal line at 0 across the full 0..79 range, the baseline of the
            // bipolar plot.
            tChart1.Series[0].Clear();
            tChart1.Series[0].Add(0, 0);
            tChart1.Series[0].Add(79, 0);
            tChart1.Series[1].Clear();
            tChart1.Series[2].Clear();
            tChart1.Series[3].Clear();

            float[] x1_p = new float[80];
            float[] x2_p = new float[80];
            float[] x3_p = new float[80];
            int[] index = new int[80];

            // Reverses the order: slot x takes points[channel, 79 - x], so points[*, 79] is drawn
            // at x = 0 and points[*, 0] at x = 79.
            for (int i = 0; i < 80; ++i) {
                index[i] = i;
                x1_p[i] = points[0, 79 - i];
                x2_p[i] = points[1, 79 - i];
                x3_p[i] = points[2, 79 - i];
            }
            
            tChart1.Series[1].Add(index, x1_p);
            tChart1.Series[2].Add(index, x2_p);
            tChart1.Series[3].Add(index, x3_p);

            // The left axis is ±curr_value2. Step k is 100 when the peak exceeds 1000, else 10,
            // and a value rounds up to the next multiple of k strictly above it (250 with k = 10
            // gives 260).
            float max_value2, curr_value2, k;
            if (max_value > 1000) k = 100;
            else k = 10;
            curr_value2 = ((int)(old_max_value  / k) + 1) * k;
            max_value2  = ((int)(max_value  / k) + 1) * k;
            // old_max_value follows max_value only when they differ by more than one step k, which
            // keeps the scale steady. Example: old 430, new 437, k 10: difference 7, axis stays
            // ±440; new 445 differs by 15, so old becomes 445 and the axis is ±450.
            if (max_value > old_max_value) {
                if (max_value - old_max_value > k) {
                    old_max_value = max_value;
                    curr_value2 = max_value2;
                }
            }
            else {
                if (old_max_value - max_value > k) {
                    old_max_value = max_value;
                    curr_value2 = max_value2;
                }
            }

            tChart1.Axes.Left.Maximum = curr_value2;
            tChart1.Axes.Left.Minimum = -curr_value2;

            tChart1.Series[0].EndUpdate();
            tChart1.Series[1].EndUpdate();
            tChart1.Series[2].EndUpdate();
            tChart1.Series[3].EndUpdate();

            sw.Stop();
            // This view always shows 80 points and has no min/max figures, so those labels keep
            // only their captions.
            lbPointsCnt.Text = "Число точек: 80";
            lbDrawTime.Text = string.Format("Время отрисовки, мс: {0:0.0}", sw.Elapsed.TotalMilliseconds);
            lbMaxValue.Text =  "Максимум:";
            lbMinValue.Text =  "Минимум:";
        }

        /// <summary>
        /// Draws the time trend of the selected quantity: three phases on series 4 to 6 and an
        /// average or total on series 7, decimated to the chart width and with hysteresis on the
        /// vertical bounds.
        /// </summary>
        void draw_graph() {
            // Setup runs before the throttle check, so a mode change is configured on the very
            // next call even inside the update interval.
            if (graph_clear != 0) {
                for (int i = 0; i < 10; ++i)
                    tChart1.Series[i].Clear();
                tChart1.Series[0].Active = false;
                tChart1.Series[1].Active = false;
                tChart1.Series[2].Active = false;
                tChart1.Series[3].Active = false;
                tChart1.Series[8].Active = false;
                tChart1.Series[9].Active = false;
                // In frequency mode series 0 is a horizontal reference at 50; it is seeded with
                // one point here and stretched below over the drawn span.
                if (graph_mode == GraphModeF) {
                    tChart1.Series[0].Active = true;
                    tChart1.Series[0].Add(DateTime.Now, 50);
                }
                tChart1.Axes.Bottom.Automatic = true;
                // Zeroing the bounds and emptying the ring buffer makes the trend start over from
                // new samples after every mode change.
                MaxValue = 0;
                MinValue = 0;

                Points.Index = 0;
                Points.Count = 0;

                // Series 4 to 6 carry phases A to C and series 7 the average or sum; F and T have
                // a single quantity, so only series 7 is titled.
                switch (graph_mode) {
                    case GraphModeU: tChart1.Series[4].Title = "Ua, В"; tChart1.Series[5].Title = "Ub, В"; tChart1.Series[6].Title = "Uc, В"; tChart1.Series[7].Title = "Uср, В"; break;
                    case GraphModeUl: tChart1.Series[4].Title = "Uab, В"; tChart1.Series[5].Title = "Ubc, В"; tChart1.Series[6].Title = "Uca, В"; tChart1.Series[7].Title = "Ulср, В"; break;
                    case GraphModeI: tChart1.Series[4].Title = "Ia, А"; tChart1.Series[5].Title = "Ib, А"; tChart1.Series[6].Title = "Ic, А"; tChart1.Series[7].Title = "Iср, А"; break;
                    case GraphModeP: tChart1.Series[4].Title = "Pa, Вт"; tChart1.Series[5].Title = "Pb, Вт"; tChart1.Series[6].Title = "Pc, Вт"; tChart1.Series[7].Title = "Pсум, Вт"; break;
                    case GraphModeQ: tChart1.Series[4].Title = "Qa, Вар"; tChart1.Series[5].Title = "Qb, Вар"; tChart1.Series[6].Title = "Qc, Вар"; tChart1.Series[7].Title = "Qсум, Вар"; break;
                    case GraphModeS: tChart1.Series[4].Title = "Sa, ВА"; tChart1.Series[5].Title = "Sb, ВА"; tChart1.Series[6].Title = "Sc, ВА"; tChart1.Series[7].Title = "Sсум, ВА"; break;
                    case GraphModeF: tChart1.Series[7].Title = "F, Гц"; break;
                    case GraphModeT: tChart1.Series[7].Title = "T, °C"; break;
                }

                tChart1.Axes.Left.Maximum = MaxValue;
                tChart1.Axes.Left.Minimum = MinValue;
                tChart1.Axes.Left.MinimumOffset = 20;
                tChart1.Axes.Left.Increment = 0.001;
                tChart1.Axes.Bottom.Labels.Style = AxisLabelStyle.Value;
                tChart1.Axes.Bottom.Labels.DateTimeFormat = "HH:mm:ss";
                tChart1.Axes.Left.Labels.Style = AxisLabelStyle.Value;
                // These range checks depend on the numeric order of the GraphMode constants: modes
                // from GraphModeU to GraphModeUl get two decimals, GraphModeP to GraphModeS one.
                if (graph_mode >= GraphModeU && graph_mode <= GraphModeUl) {
                tChart1.Axes.Left.Labels.ValueFormat = "0.00";
                 } else
                    if (graph_mode == GraphModeI || graph_mode == GraphModeF) {
                        tChart1.Axes.Left.Labels.ValueFormat = "0.000";

                    } else 
                        if (graph_mode >= GraphModeP && graph_mode <= GraphModeS) {
                            tChart1.Axes.Left.Labels.ValueFormat = "0.0";
                        }  else
                            if (graph_mode == GraphModeT) {
                                tChart1.Axes.Left.Labels.ValueFormat = "0.0";
                            }

                graph_clear = 0;
            }

            double graph_interval;
            // Before started is set the interval is a fixed 1000 ms; afterwards it follows
            // udGraphUpdTm, taken as milliseconds.
            double update_time = 1000.0;
            if (started) update_time = (double)udGraphUpdTm.Value;
            // Same clock-backwards guard as in draw_curve.
            if ((DateTime.Now.Subtract(graph_update)).TotalMilliseconds < 0)
                graph_update = DateTime.Now;

            if ((DateTime.Now.Subtract(graph_update)).TotalMilliseconds < update_time)
                return;

            graph_update = DateTime.Now;

            Stopwatch sw = new Stopwatch();
            sw.Reset();
            sw.Start();

            tChart1.Series[4].BeginUpdate();
            tChart1.Series[5].BeginUpdate();
            tChart1.Series[6].BeginUpdate();
            tChart1.Series[7].BeginUpdate();
            if (graph_mode == GraphModeF)
                tChart1.Series[0].BeginUpdate();

            // In F and T modes only series 7 is shown, whatever the checkboxes say; otherwise each
            // series follows its checkbox.
            tChart1.Series[4].Active = cbGraphA.Checked && graph_mode != GraphModeF && graph_mode != GraphModeT;
            tChart1.Series[5].Active = cbGraphB.Checked && graph_mode != GraphModeF && graph_mode != GraphModeT;
            tChart1.Series[6].Active = cbGraphC.Checked && graph_mode != GraphModeF && graph_mode != GraphModeT;
            tChart1.Series[7].Active = cbGraphSumm.Checked || graph_mode == GraphModeF || graph_mode == GraphModeT;
            tChart1.Series[4].Clear();
            tChart1.Series[5].Clear();
            tChart1.Series[6].Clear();
            tChart1.Series[7].Clear();
            if (graph_mode == GraphModeF)
                tChart1.Series[0].Clear();

            // The window holds Points.Count * GraphInterval samples, and Ind is its newest one,
            // from which the loop walks back in time. Example: Count 1000, Index 1000, GraphLeft
            // 0.25, GraphInterval 0.5 give draw_count 500 and Ind = 1000 - 250 - 1 = 749, so
            // samples 749 down to 250 are drawn.
            graph_interval = GraphInterval;
            int draw_count = (int)(Points.Count * graph_interval);
            int Ind = Points.Index - (int)(Points.Count * (1 - (GraphLeft + graph_interval))) - 1;
            // Ring wrap-around; one correction each way covers an Ind within one Points.Max of the
            // buffer range.
            if (Ind < 0)
                Ind += Points.Max;
            if (Ind >= Points.Max)
                Ind -= Points.Max;

            // Samples per bucket: draw_count over the number of buckets that fit (axis width in
            // pixels divided by udPoingCnt), plus one. Example: 500 samples, a 500-pixel axis and
            // udPoingCnt 1 give 500 / 500 + 1 = 2.
            uint interval = (uint)(draw_count / (tChart1.Axes.Bottom.IAxisSize / (double)udPoingCnt.Value) + 1);
            if (interval == 0) interval = 1;

            int Count = Ind;
            DateTime min_time, prev_time;
            // min_time keeps the newest sample's time; prev_time ends as the time of the oldest
            // bucket, so their difference below is the drawn span.
            min_time = prev_time = Points.Time[Ind];

            // Each bucket yields two points, hence twice the axis width as capacity.
            List<float> plot_max_A = new List<float>(tChart1.Axes.Bottom.IAxisSize * 2);
            List<float> plot_max_B = new List<float>(tChart1.Axes.Bottom.IAxisSize * 2);
            List<float> plot_max_C = new List<float>(tChart1.Axes.Bottom.IAxisSize * 2);
            List<float> plot_max_S = new List<float>(tChart1.Axes.Bottom.IAxisSize * 2);
            List<DateTime> plot_time = new List<DateTime>(tChart1.Axes.Bottom.IAxisSize * 2);

            // Min/max decimation: each bucket of interval samples becomes its maximum and then its
            // minimum at one time stamp, a vertical stroke that keeps short peaks visible however
            // many samples share a pixel.
            while (draw_count != 0) {
                int max_A = int.MinValue;
                int min_A = int.MaxValue;
                int max_B = int.MinValue;
                int min_B = int.MaxValue;
                int max_C = int.MinValue;
                int min_C = int.MaxValue;
                int max_S = int.MinValue;
                int min_S = int.MaxValue;
                // A bucket is stamped with the time of its first, newest, sample.
                prev_time = Points.Time[Ind];
                for (uint i = 0; i < interval; ++i) {
                    if (Points.A[Ind] > max_A)
                        max_A = Points.A[Ind];
                    if (Points.B[Ind] > max_B)
                        max_B = Points.B[Ind];
                    if (Points.C[Ind] > max_C)
                        max_C = Points.C[Ind];
                    if (Points.S[Ind] > max_S)
                        max_S = Points.S[Ind];

                    if (Points.A[Ind] < min_A)
                        min_A = Points.A[Ind];
                    if (Points.B[Ind] < min_B)
                        min_B = Points.B[Ind];
                    if (Points.C[Ind] < min_C)
                        min_C = Points.C[Ind];
                    if (Points.S[Ind] < min_S)
                        min_S = Points.S[Ind];

                    // Ind stops moving once draw_count reaches zero, so the last bucket re-reads
                    // the oldest sample for its remaining iterations, which leaves its max and min
                    // unchanged, and the outer loop then ends.
                    if (draw_count != 0) {
                        --draw_count;
                        if (draw_count != 0) {
                            --Ind;
                            if (Ind < 0)
                                Ind = Points.Max - 1;
                        }
                        --Count;
                        if (Count < 0)
                            Count = Points.Max - 1;
                    }
                }

                // Points.K scales the stored integer samples to the plotted values.
                plot_max_A.Add(max_A * Points.K);
                plot_max_A.Add(min_A * Points.K);
                plot_max_B.Add(max_B * Points.K);
                plot_max_B.Add(min_B * Points.K);
                plot_max_C.Add(max_C * Points.K);
                plot_max_C.Add(min_C * Points.K);
                plot_max_S.Add(max_S * Points.K);
                plot_max_S.Add(min_S * Points.K);
                plot_time.Add(prev_time);
                plot_time.Add(prev_time);
            }

            // Points were collected newest first, so x holds descending times.
            float[] y1 = plot_max_A.ToArray();
            float[] y2 = plot_max_B.ToArray();
            float[] y3 = plot_max_C.ToArray();
            float[] y4 = plot_max_S.ToArray();
            DateTime[] x = plot_time.ToArray();
            tChart1.Series[4].Add(x, y1);
            tChart1.Series[5].Add(x, y2);
            tChart1.Series[6].Add(x, y3);
            tChart1.Series[7].Add(x, y4);
            // Stretches the 50 reference line over the drawn span; skipped when nothing was drawn.
            if (graph_mode == GraphModeF && x.Length != 0) {
                tChart1.Series[0].Add(x[0], 50);
                tChart1.Series[0].Add(x[x.Length - 1], 50);
            }

            // Tick spacing is expressed in days of the date-time axis: one second for spans under
            // 10 minutes, one minute under 2 hours, one hour otherwise.
            double range_ms = min_time.Subtract(prev_time).TotalMilliseconds;
            if (range_ms < 10 * 60 * 1000) {         // менее 10 минут
                tChart1.Axes.Bottom.Labels.DateTimeFormat = "HH:mm:ss";
                tChart1.Axes.Bottom.Increment = 1.0 / 24 / 60 / 60;
            }
            else 
                if (range_ms < 2 * 60 * 60 * 1000) {         // менее 2 часов
                    tChart1.Axes.Bottom.Labels.DateTimeFormat = "HH:mm";
                    tChart1.Axes.Bottom.Increment = 1.0 / 24 / 60;
                }
                else {
                    tChart1.Axes.Bottom.Labels.DateTimeFormat = "dd-MM HH:mm";
                    tChart1.Axes.Bottom.Increment = 1.0 / 24;
                }

            // Seeds curr_max from the first active series, or MaxValue when none is active, so the
            // checks below only ever raise it with values from active series.
            double curr_max, curr_min;
            if (tChart1.Series[4].Active)
                curr_max = tChart1.Series[4].MaxYValue();
            else
                if (tChart1.Series[5].Active)
                    curr_max = tChart1.Series[5].MaxYValue();
                else
                    if (tChart1.Series[6].Active)
                        curr_max = tChart1.Series[6].MaxYValue();
                    else
                        if (tChart1.Series[7].Active)
                            curr_max = tChart1.Series[7].MaxYValue();
                        else
                            curr_max = MaxValue; 
            if (tChart1.Series[4].Active && tChart1.Series[4].MaxYValue() > curr_max)
                curr_max = tChart1.Series[4].MaxYValue();
            if (tChart1.Series[5].Active && tChart1.Series[5].MaxYValue() > curr_max)
                curr_max = tChart1.Series[5].MaxYValue();
            if (tChart1.Series[6].Active && tChart1.Series[6].MaxYValue() > curr_max)
                curr_max = tChart1.Series[6].MaxYValue();
            if (tChart1.Series[7].Active && tChart1.Series[7].MaxYValue() > curr_max)
                curr_max = tChart1.Series[7].MaxYValue();

            // Same seeding for the minimum.
            if (tChart1.Series[4].Active)
                curr_min = tChart1.Series[4].MinYValue();
            else
                if (tChart1.Series[5].Active)
                    curr_min = tChart1.Series[5].MinYValue();
            else
                if (tChart1.Series[6].Active)
                    curr_min = tChart1.Series[6].MinYValue();
            else
                if (tChart1.Series[7].Active)
                    curr_min = tChart1.Series[7].MinYValue();
            else
                    curr_min = MinValue;

            if (tChart1.Series[4].Active && tChart1.Series[4].MinYValue() < curr_min)
                curr_min = tChart1.Series[4].MinYValue();
            if (tChart1.Series[5].Active && tChart1.Series[5].MinYValue() < curr_min)
                curr_min = tChart1.Series[5].MinYValue();
            if (tChart1.Series[6].Active && tChart1.Series[6].MinYValue() < curr_min)
                curr_min = tChart1.Series[6].MinYValue();
            if (tChart1.Series[7].Active && tChart1.Series[7].MinYValue() < curr_min)
                curr_min = tChart1.Series[7].MinYValue();

            // The margin is delta * 100: 2 units normally, 0.1 in frequency mode.
            double delta = 0.02;
            if (graph_mode == GraphModeF)
                delta = 0.001;

            // The top bound jumps to curr_max plus the margin as soon as data exceed it, but
            // shrinks only when it sits more than a margin above the data. Example: MaxValue 10
            // and curr_max 10.5 give 12.5; a later curr_max of 9 leaves 3.5 > 2, so MaxValue
            // becomes 11.
            if (curr_max > MaxValue)  {
                MaxValue += curr_max - MaxValue + delta * 100;
                tChart1.Axes.Left.Maximum = MaxValue;                
            } else {
                if (MaxValue - curr_max > delta * 100)  {
                    MaxValue = curr_max + delta * 100;
                    tChart1.Axes.Left.Maximum = MaxValue;
                }
            }

            // Mirror of the rule above for the bottom bound.
            if (curr_min < MinValue) {
                MinValue -= ((MinValue - curr_min) + delta * 100);
                tChart1.Axes.Left.Minimum = MinValue;                
            } else {
                if (curr_min - MinValue > delta * 100) {
                    MinValue = curr_min - delta * 100;
                    tChart1.Axes.Left.Minimum = MinValue;
                }
            }

            tChart1.Series[4].EndUpdate();
            tChart1.Series[5].EndUpdate();
            tChart1.Series[6].EndUpdate();
            tChart1.Series[7].EndUpdate();
            if (graph_mode == GraphModeF)
                tChart1.Series[0].EndUpdate();

            sw.Stop();
            // Shows the stored sample count, the time spent on this redraw and the current bounds.
            lbPointsCnt.Text = "Число точек: " + Points.Count.ToString();
            lbDrawTime.Text = string.Format("Время отрисовки, мс: {0:0.0}", sw.Elapsed.TotalMilliseconds);
            lbMaxValue.Text = string.Format("Максимум: {0:0.0}", MaxValue);
            lbMinValue.Text = string.Format("Минимум: {0:0.0}", MinValue);
        }

        /// <summary>
        /// Plots transmit and receive rates in bits per second from the cumulative counters
        /// Points.tx and Points.rx, using the same window of the ring buffer as draw_graph.
        /// </summary>
        void draw_net_stat() {
            if ((DateTime.Now.Subtract(graph_update)).TotalMilliseconds < 0)
                graph_update = DateTime.Now;

            // Always throttled by udGraphUpdTm, whether or not started is set.
            if ((DateTime.Now.Subtract(graph_update)).TotalMilliseconds < (double)udGraphUpdTm.Value)
                return;
            graph_update = DateTime.Now;

            // Setup shows only series 8 and 9, fixes the left axis from 0 in bits per second,
            // empties the ring buffer and returns, so data appear from the next accepted call.
            if (graph_clear != 0) {
                for (int i = 0; i < 10; ++i)
                    tChart1.Series[i].Clear();
                tChart1.Series[0].Active = false;
                tChart1.Series[1].Active = false;
                tChart1.Series[2].Active = false;
                tChart1.Series[3].Active = false;
                tChart1.Series[4].Active = false;
                tChart1.Series[5].Active = false;
                tChart1.Series[6].Active = false;
                tChart1.Series[7].Active = false;
                tChart1.Series[8].Active = true;
                tChart1.Series[9].Active = true;

                tChart1.Axes.Left.Automatic = false;
                tChart1.Axes.Left.MinimumOffset = 0;
                tChart1.Axes.Left.Minimum = 0;
                tChart1.Axes.Left.Maximum = 1;
                tChart1.Axes.Left.Title.Text = "бит/с";
                tChart1.Axes.Bottom.Automatic = true;
                tChart1.Axes.Bottom.Labels.Style = AxisLabelStyle.Value;
                tChart1.Axes.Bottom.Labels.DateTimeFormat = "HH:mm:ss";
                tChart1.Axes.Left.Labels.Style = AxisLabelStyle.Value;
                tChart1.Axes.Left.Labels.ValueFormat = "0";
                Points.Index = 0;
                Points.Count = 0;
                graph_clear = 0;
                return;
            }
            // With fewer than three samples there is too little history to form rates.
            if (Points.Count < 3)
                return;

            tChart1.Series[8].BeginUpdate();
            tChart1.Series[9].BeginUpdate();
            tChart1.Series[8].Clear();
            tChart1.Series[9].Clear();

            double max_value = 0;
            double graph_interval = GraphInterval;
            // Same window arithmetic as in draw_graph: draw_count samples ending at the newest
            // windowed sample Ind.
            int draw_count = (int)(Points.Count * graph_interval);
            int Ind = Points.Index - (int)(Points.Count * (1 - (GraphLeft + graph_interval))) - 1;

            if (Ind < 0)
                Ind += Points.Max;
            if (Ind >= Points.Max)
                Ind -= Points.Max;

            // The newest windowed sample is the first reference every rate is measured from.
            ulong rx_old = Points.rx[Ind];
            ulong tx_old = Points.tx[Ind];
            DateTime time_old = Points.Time[Ind];

            // That reference is consumed, so Ind and draw_count step past it.
            Ind -= 1;
            if (Ind < 0)
                Ind = Points.Max - 1;
            draw_count -= 1;
            int draw_count_tmp = draw_count;

            // Samples per plotted point: window size times udPoingCnt over the axis width, at
            // least 1. It is truncated to int when stepping, so a value of 1.6 advances one sample
            // at a time.
            double interval = (double)draw_count * (double)udPoingCnt.Value / tChart1.Axes.Bottom.IAxisSize;
            if (interval <= 1) interval = 1;
            for (int i = 0; i < draw_count_tmp; ++i) {
                // Stops when fewer samples remain than one step; the for bound only caps the
                // iterations.
                if (draw_count < interval) break;

                draw_count -= (int)interval;
                if (draw_count <= 0) break;

                Ind -= (int)interval;
                if (Ind < 0)
                    Ind += Points.Max;

                // Byte difference between the reference and the older sample over the seconds
                // between them, truncated to a whole ulong, times 8. Example: 1500 bytes over 0.5
                // s give 3000 bytes/s, plotted as 24000 bit/s.
                double rx = 8 * (ulong)((rx_old - Points.rx[Ind]) / (time_old.Subtract(Points.Time[Ind])).TotalSeconds);
                double tx = 8 * (ulong)((tx_old - Points.tx[Ind]) / (time_old.Subtract(Points.Time[Ind])).TotalSeconds);
                // The current sample becomes the reference for the next, older one.
                time_old = Points.Time[Ind];
                rx_old = Points.rx[Ind];
                tx_old = Points.tx[Ind];

                // Series 8 carries transmit and series 9 receive, each plotted at the older
                // sample's time.
                tChart1.Series[8].Add(time_old, tx);
                tChart1.Series[9].Add(time_old, rx);
                if (rx > max_value) max_value = rx;
                if (tx > max_value) max_value = tx;
             }

            // The left axis tops at the largest rate drawn, 0 if none was.
            tChart1.Axes.Left.Maximum = max_value;
            tChart1.Series[8].EndUpdate();
            tChart1.Series[9].EndUpdate();

            lbPointsCnt.Text = "Число точек: " + Points.Count.ToString();
            lbDrawTime.Text = "";
            lbMaxValue.Text = "";
            lbMinValue.Text = "";
        }

        /// <summary>
        /// Updates the state and quality columns of dgDIO for each enabled channel, rewriting a
        /// cell only when its shown value changed, tracked through lastDIOState and lastACTS.
        /// </summary>
        void print_dio() {
            for (int i = 0; i < DIO_COUNT; i++) {
                // Unconfigured or disabled channels are never touched, so their rows keep whatever
                // they last showed.
                if (diocfg[i].control.id == DIO.TDIOID.idNone || diocfg[i].control.enabled == 0)
                    continue;

                int state = (((uint)modbusData.TC & ((uint)1 << i)) != 0) ? 1 : 0;

                /* Повторяющиеся сообщения не выводим */
                if (lastDIOState[i].state != state) {
                    lastDIOState[i].state = state;
                    DataGridViewCell cell = dgDIO.Rows[i].Cells[2];
                    string msg = state == 0 ? "OFF" : "ON";
                    // TS channels with nonzero hw and power_type get the reading newACTS[hw_ts] in
                    // volts appended; with power_type -1 only when that reading is nonzero. An
                    // hw_ts at or past lastACTS.Length gets no suffix.
                    if (diocfg[i].control.id == DIO.TDIOID.idTS && diocfg[i].ts.hw != 0 && diocfg[i].ts.power_type != 0) {
                        int hw_ts = diocfg[i].ts.hw_ts;
                        if (hw_ts < lastACTS.Length) {
                            if ((diocfg[i].ts.power_type == -1 && newACTS[hw_ts] != 0) ||
                                 (diocfg[i].ts.power_type != -1)) {
                                msg = msg + " " + newACTS[hw_ts].ToString() + "V";
                            }
                        }
                    }
                    cell.Value = msg;

                    // ON is painted red, OFF green.
                    if (state == 1) {
                        cell.Style.BackColor = Color.FromArgb(255, 16, 16);
                    }
                    else {
                        cell.Style.BackColor = Color.FromArgb(16, 255, 16);
                    }
                }

                // A voltage change rewrites the text even when the state is unchanged, without
                // touching the colour; lastACTS records the shown reading so the same value is not
                // rewritten next call.
                if (diocfg[i].control.id == DIO.TDIOID.idTS && diocfg[i].ts.hw != 0 && diocfg[i].ts.power_type != 0) {
                    int hw_ts = diocfg[i].ts.hw_ts;
                    if (hw_ts < lastACTS.Length && lastACTS[hw_ts] != newACTS[hw_ts]) {
                        string msg = (((uint)modbusData.TC & ((uint)1 << i)) == 0) ? "OFF" : "ON";
                        if ((diocfg[i].ts.power_type == -1 && newACTS[hw_ts] != 0) ||
                             (diocfg[i].ts.power_type != -1)) {
                            msg = msg + " " + newACTS[hw_ts].ToString() + "V";
                        }
                        dgDIO.Rows[i].Cells[2].Value = msg;
                        lastACTS[hw_ts] = newACTS[hw_ts];
                    }
                }
                // Quality 0 shows Invalid; quality 1 gets the row's normal background, light blue
                // on even and white on odd channels; any other value is painted red.
                int quality = newDIOState[i].quality;
                if (lastDIOState[i].quality != quality) {
                    lastDIOState[i].quality = quality;
                    DataGridViewCell cell = dgDIO.Rows[i].Cells[3];
                    cell.Value = (quality == 0) ? "Invalid" : "OK";
                    if (quality == 1) {
                        if ((i & 0x01) == 0) {
                            cell.Style.BackColor = Color.FromArgb(220, 240, 255);
                        }
                        else {
                            cell.Style.BackColor = Color.FromArgb(255, 255, 255);
                        }
                    }
                    else {
                        cell.Style.BackColor = Color.FromArgb(255, 64, 64);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the statistics report in tbStat: uptime, byte counters per port, TS and TU
        /// counts, timing figures, the ADC error count on qualifying devices, and the decoded
        /// diagnostic bits.
        /// </summary>
        void print_stat() {
            StringBuilder msg = new StringBuilder();
            // Message i is printed when bit i of modbusData.diagnostic is set; the nine messages
            // cover bits 0 to 8.
            string[] diag_msgs = { "Неисправность АЦП/Отсутствие внешнего питания", "Неисправность микросхемы Ethernet", "Неисправность внутренних часов", "Напряжение батареи меньше 2,5 В", "Превышено число попыток ввода пароля", "Нарушена связь между платами CPU и 2-Ethernet", "Отсутствует синхронизация времени", "Ошибка опроса внешних устройств", "Неисправность внешнего ТУ" };

            msg.AppendLine();
            // uptime holds seconds; converting to ticks lets TimeSpan split it into days, hours,
            // minutes and seconds.
            TimeSpan sp = new TimeSpan(statistic.uptime * TimeSpan.TicksPerSecond);
            msg.Append("UpTime:\t");
            msg.AppendFormat("{0}д {1:00}ч {2:00}м {3:00}с", sp.Days, sp.Hours, sp.Minutes, sp.Seconds);
            msg.AppendLine();
            msg.AppendLine();

            msg.AppendLine("            \t байт принято        \t\t байт отправлено");
            // {0,25:n0} right-aligns in 25 characters with group separators. Entries 0 to 2 of
            // rs_in/rs_out are ports 1 to 3 and entry 3 is USB, so both arrays need at least four
            // entries.
            msg.AppendFormat("порт 1:   \t {0,25:n0} \t {1,25:n0}", statistic.rs_in[0], statistic.rs_out[0]);
            msg.AppendLine();
            msg.AppendFormat("порт 2:   \t {0,25:n0} \t {1,25:n0}", statistic.rs_in[1], statistic.rs_out[1]);
            msg.AppendLine();
            msg.AppendFormat("порт 3:   \t {0,25:n0} \t {1,25:n0}", statistic.rs_in[2], statistic.rs_out[2]);
            msg.AppendLine();
            msg.AppendFormat("Ethernet: \t {0,25:n0} \t {1,25:n0}", statistic.eth_in, statistic.eth_out);
            msg.AppendLine();
            msg.AppendFormat("USB:      \t {0,25:n0} \t {1,25:n0}", statistic.rs_in[3], statistic.rs_out[3]);
            msg.AppendLine();
            msg.AppendLine();

            msg.AppendFormat("ТС:\t {0}", statistic.ts_count);
            msg.AppendLine();
            msg.AppendFormat("ТU:\t {0}", statistic.tu_count);
            msg.AppendLine();
            msg.AppendLine();

            // Conversion times are stored in tenths of a microsecond (123 prints 12.3) and cycle
            // times in 5 µs steps (40 prints 200).
            msg.AppendFormat("Среднее время на преобразования:     \t {0:0.0} \t мкс", statistic.conv_time_av / 10.0);
            msg.AppendLine();
            msg.AppendFormat("Максимальное время на преобразования:\t {0:0.0} \t мкс", statistic.conv_time_max / 10.0);
            msg.AppendLine();
            msg.AppendFormat("Среднее время цикла:                 \t {0}   \t мкс", statistic.main_cycle_time_av * 5);
            msg.AppendLine();
            msg.AppendFormat("Максимальное время цикла:            \t {0}   \t мкс", statistic.main_cycle_time_max * 5);
            msg.AppendLine();
            msg.AppendLine();
            // && binds tighter than ||, so the ADC error line appears for type "normal" with
            // softVer from 0x01020005 or type "kp" with softVer from 0x01010502, compared as plain
            // integers.
            if (device.type == "normal" && device.softVer >= 0x01020005 || device.type == "kp" && device.softVer >= 0x01010502) {
                msg.AppendFormat("Ошибок АЦП:     \t {0}", (int)statistic.adc_error_cnt);
                msg.AppendLine();
                msg.AppendLine();
            }
            msg.AppendLine("Диагностика:");
            for (int i = 0; i < diag_msgs.Length; i++) {
                if ((modbusData.diagnostic & (1 << i)) != 0)
                    msg.AppendFormat("\t{0}\r\n", diag_msgs[i]);
            }
            // The no-errors line needs diagnostic to be exactly 0; if only bits above 8 are set,
            // neither a message nor this line is printed.
            if(modbusData.diagnostic == 0)
                msg.AppendLine("\tНет ошибок");
            tbStat.Text = msg.ToString();

        }
    }
}
