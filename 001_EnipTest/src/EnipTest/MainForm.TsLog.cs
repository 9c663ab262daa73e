/*
 * Polls device readings into a text panel on a timer, sends single output commands, and reads or
 * clears the device event journal using Modbus-style frames. The timer drives print_data and the
 * chart routines while the shared started flag is set, and restores the idle UI once it clears.
 * The three device-command handlers share one sequence: OpenDevice, build a frame in a 256-byte
 * buffer whose first byte is 1 and whose second is the function code, call WriteModbus then
 * ReadModbus on the same buffer, and CloseDevice on every exit path. The journal reader fetches
 * the record count, reads records in batches through read_ts_records and renders them into
 * dgTSLog. Tab selection sets the show_* flags that decide which extra panels print_data and
 * timer_Tick refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using System.Net.Sockets;

using Steema.TeeChart;
using Steema.TeeChart.Styles;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Net.NetworkInformation;

namespace EnipTest {
    public partial class MainForm : Form {
        /// <summary>
        /// Rebuilds the whole status text from the latest modbusData at most once per 100 ms. It
        /// then refreshes the DIO and statistics panels if their tabs are selected. text_update
        /// holds the time of the last refresh and startTime the start of the run.
        /// </summary>
        private void print_data() {
            DateTime now = DateTime.Now;
            TimeSpan diff = now.Subtract(text_update);

            // A negative difference means the system clock went back. Resetting text_update to now
            // makes the next check see a difference near zero, so this call returns and refreshes
            // resume 100 ms later instead of stalling until the clock catches up.
            if (diff.TotalMilliseconds < 0) {
                text_update = DateTime.Now;
            }

            now = DateTime.Now;
            diff = now.Subtract(text_update);

            // Throttle: calls arriving within 100 ms of the last refresh leave the text box
            // unchanged.
            if (diff.TotalMilliseconds < 100.0) {
                return;
            }

            text_update = DateTime.Now;
            // startTime minus now is negative while running, so negating it gives the elapsed
            // milliseconds.
            TimeSpan startdiff = startTime.Subtract(DateTime.Now);

            long delta = -(int)startdiff.TotalMilliseconds;
            int speed;
            // Average throughput in bytes per second over the whole run. For example, 30,000 bytes
            // sent plus 20,000 read after a delta of 10,000 ms gives 50,000*1000/10,000 = 5000. A
            // zero delta is handled separately to avoid dividing by zero.
            if (delta != 0) {
                speed = (int)((bytesSent + bytesRead) * 1000 / (delta));
            } else {
                speed = 0;
            }

            StringBuilder output = new StringBuilder();
            output.AppendFormat("отправлено:\t {0}", bytesSent);
            output.AppendLine();
            output.AppendFormat("принято:\t\t {0}", bytesRead);
            output.AppendLine();
            output.AppendFormat("ошибок передачи:\t {0}", sumErrorCount);
            output.AppendLine();
            output.AppendFormat("средняя скорость:\t {0} байт/c", speed);
            output.AppendLine();

            output.AppendLine();
            // Values are tab-separated into three columns: voltages get two decimals, currents
            // four and powers one.
            output.AppendFormat("Ua\t{0:0.00}\t\tUab\t{1:0.00}\t\tIa\t{2:0.0000}", modbusData.Ua, modbusData.Uab, modbusData.Ia);
            output.AppendLine();
            output.AppendFormat("Ub\t{0:0.00}\t\tUbc\t{1:0.00}\t\tIb\t{2:0.0000}", modbusData.Ub, modbusData.Ubc, modbusData.Ib);
            output.AppendLine();
            output.AppendFormat("Uc\t{0:0.00}\t\tUca\t{1:0.00}\t\tIc\t{2:0.0000}", modbusData.Uc, modbusData.Uca, modbusData.Ic);
            output.AppendLine();
            output.AppendFormat("U \t{0:0.00}\t\tU  \t{1:0.00}\t\tI \t{2:0.0000}", modbusData.U, modbusData.Ul, modbusData.I);
            output.AppendLine();

            output.AppendLine();
            output.AppendFormat("Pa\t{0:0.0}\t\tQa\t{1:0.0}\t\tSa\t{2:0.0}", modbusData.Pa, modbusData.Qa, modbusData.Sa);
            output.AppendLine();
            output.AppendFormat("Pb\t{0:0.0}\t\tQb\t{1:0.0}\t\tSb\t{2:0.0}", modbusData.Pb, modbusData.Qb, modbusData.Sb);
            output.AppendLine();
            output.AppendFormat("Pc\t{0:0.0}\t\tQc\t{1:0.0}\t\tSc\t{2:0.0}", modbusData.Pc, modbusData.Qc, modbusData.Sc);
            output.AppendLine();
            output.AppendFormat("P \t{0:0.0}\t\tQ \t{1:0.0}\t\tS \t{2:0.0}", modbusData.P, modbusData.Q, modbusData.S);
            output.AppendLine();

            output.AppendLine();
            output.AppendFormat("Ua1\t{0:0.00}\t\tUab1\t{1:0.00}\t\tIa1\t{2:0.0000}", modbusData.Ua1, modbusData.Uab1, modbusData.Ia1);
            output.AppendLine();
            output.AppendFormat("Ub1\t{0:0.00}\t\tUbc1\t{1:0.00}\t\tIb1\t{2:0.0000}", modbusData.Ub1, modbusData.Ubc1, modbusData.Ib1);
            output.AppendLine();
            output.AppendFormat("Uc1\t{0:0.00}\t\tUca1\t{1:0.00}\t\tIc1\t{2:0.0000}", modbusData.Uc1, modbusData.Uca1, modbusData.Ic1);
            output.AppendLine();
            output.AppendFormat("U1 \t{0:0.00}\t\tU1  \t{1:0.00}\t\tI1 \t{2:0.0000}", modbusData.U1, modbusData.Ul1, modbusData.I1);
            output.AppendLine();

            output.AppendLine();
            output.AppendFormat("Pa1\t{0:0.0}\t\tQa1\t{1:0.0}\t\tSa1\t{2:0.0}", modbusData.Pa1, modbusData.Qa1, modbusData.Sa1);
            output.AppendLine();
            output.AppendFormat("Pb1\t{0:0.0}\t\tQb1\t{1:0.0}\t\tSb1\t{2:0.0}", modbusData.Pb1, modbusData.Qb1, modbusData.Sb1);
            output.AppendLine();
            output.AppendFormat("Pc1\t{0:0.0}\t\tQc1\t{1:0.0}\t\tSc1\t{2:0.0}", modbusData.Pc1, modbusData.Qc1, modbusData.Sc1);
            output.AppendLine();
            output.AppendFormat("P1 \t{0:0.0}\t\tQ1 \t{1:0.0}\t\tS1 \t{2:0.0}", modbusData.P1, modbusData.Q1, modbusData.S1);
            output.AppendLine();

            // angle_type selects the label and precision of the four angle rows. A value of 1
            // gives tg, 2 gives φ with two decimals, and any other value keeps cos with three
            // decimals.
            String ang;            //cos or tg or phi
            String cos_form = "{0:0.000}";    //Cos formatting
            ang = "cos";
            if (device.angle_type == 1) {
                ang = "tg"; //TG

            }
            if (device.angle_type == 2) {
                ang = "φ";                    //PHI in degrees
                cos_form = "{0:0.00}";
            }

            output.AppendLine();
            // The label and the {0} placeholder are spliced into the format string at runtime.
            // cos_form must therefore keep argument index 0, and the energy value stays at {1}.
            output.AppendFormat(ang + "(A) \t" + cos_form + "\t\tWakt+  \t{1:0.0}", modbusData.cosa, modbusData.WPp);
            output.AppendLine();
            output.AppendFormat(ang + "(B) \t" + cos_form + "\t\tWakt-  \t{1:0.0}", modbusData.cosb, modbusData.WPm);
            output.AppendLine();
            output.AppendFormat(ang + "(C) \t" + cos_form + "\t\tWreakt+\t{1:0.0}", modbusData.cosc, modbusData.WQp);
            output.AppendLine();
            output.AppendFormat(ang + " ср.\t" + cos_form + "\t\tWreakt-\t{1:0.0}", modbusData.cos, modbusData.WQm);
            output.AppendLine();

            output.AppendLine();
            output.AppendFormat("F\t{0:0.000}\t\tT\t{1:0.0}", modbusData.F, modbusData.T);
            output.AppendLine();

            output.AppendLine();
            output.AppendFormat("Kнес.U\t{0:0.000}\t\tU0\t{1:0.00}\t\tI0\t{2:0.000}", modbusData.KuU, modbusData.Up0, modbusData.Ip0);
            output.AppendLine();
            output.AppendFormat("Kнес.I\t{0:0.000}\t\tU1\t{1:0.00}\t\tI1\t{2:0.000}", modbusData.KuI, modbusData.Up1, modbusData.Ip1);
            output.AppendLine();
            output.AppendFormat("Kиск.U\t{0:0.000}\t\tU2\t{1:0.00}\t\tI2\t{2:0.000}", modbusData.KdU, modbusData.Up2, modbusData.Ip2);
            output.AppendLine();
            output.AppendFormat("Kиск.I\t{0:0.000}", modbusData.KdI);
            output.AppendLine();
            output.AppendFormat("THD\t{0:0.000}", modbusData.THD);
            output.AppendLine();

            output.AppendLine();
            // The extra rows depend on the code in currentDevice. 0xE202 and 0xE2E2 share one
            // layout, 0xE203 shows the same E_Ua/E_Ub/E_Uc fields under L labels, and any other
            // code prints a notice instead.
            switch (currentDevice) {
                case 0xE202:
                case 0xE2E2:
                    output.AppendFormat("ЭНМВ-2\t Ua\t{0:0.00}\t\tUb\t{1:0.00}\t\tUc\t{2:0.00}", modbusData.E_Ua, modbusData.E_Ub, modbusData.E_Uc);
                    output.AppendLine();
                    output.AppendFormat("ЭНМВ-2\t I0\t{0:0.0000}\t\tU0\t{1:0.00}", modbusData.E_I0, modbusData.E_U0);
                    output.AppendLine();
                    break;
                case 0xE203:
                    output.AppendFormat("La\t{0:0.00}\t\tLb\t{1:0.00}\t\tLc\t{2:0.00}", modbusData.E_Ua, modbusData.E_Ub, modbusData.E_Uc);
                    output.AppendLine();
                    break;
                default:
                    output.AppendLine("Тип устройства не определен (функция print_data)");
                    break;
            }
            output.AppendLine();

            // stamp is passed as a string, so the {0:0} format has no effect on it. The device
            // milliseconds follow after a colon, padded to three digits, so 7 shows as 007.
            output.AppendFormat("Метка времени UTC:\t{0:0}:{1:000}\tСдвиг, мс: {2:0}", stamp.ToString(), modbusData.ms, delta_ms);
            output.AppendLine();

            tbStatus.Text = output.ToString();

            // print_dio and print_stat run only when tabControl1_SelectedIndexChanged has marked
            // their tab as selected, and only on calls that passed the 100 ms throttle above.
            if (show_dio) {
                print_dio();
            }

            if (show_statistic) {
                print_stat();
            }
        }

        /// <summary>
        /// Periodic UI refresh. While started is false, it restores the idle UI once and keeps
        /// redrawing the selected chart. While started is true, it refreshes the text panel and the
        /// charts on each tick.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e) {
            if (!started) {
                // The button caption serves as a marker of whether the idle UI has been restored,
                // so the block below runs once per stop rather than on every tick.
                if (btnStartTest.Text != "Старт") {
                    btnStartTest.Text = "Старт";

                    foreach (Button b in buttons) {
                        b.Enabled = true;
                    }
                    btCfg.Enabled = true;
                    // A stop after three failed exchanges comes here without the Stop click's close.
                    btUpdate.Enabled = true;
                    CloseDevice();
                    // Device selection is re-enabled only for TCP connections without automatic
                    // scanning.
                    if (mainCfg.connect == formConfig.Connect.cbTCP && !mainCfg.autoscan) {
                        cbDevice.Enabled = true;
                    }
                }

                // Chart modes strictly between GraphModeCurveU and GraphModeNet use draw_graph,
                // and GraphModeNet uses draw_net_stat. Other modes are not redrawn while idle.
                if (graph_mode > GraphModeCurveU && graph_mode < GraphModeNet) {
                    draw_graph();
                } else if (graph_mode == GraphModeNet) {
                    draw_net_stat();
                }

                return;
            }

            print_data();

            // draw_curve runs only while the graph tab is open and the mode is below GraphModeU.
            if (show_graph && graph_mode < GraphModeU) {
                draw_curve();
            }

            if ((graph_mode > GraphModeCurveU) && (graph_mode < GraphModeNet)) {
                draw_graph();
            } else if (graph_mode == GraphModeNet) {
                draw_net_stat();
            }

            return;
        }

        /// <summary>
        /// Clearing started after the base handler makes the next timer tick take the idle branch.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e) {
            base.OnFormClosing(e);
            started = false;
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }

        /// <summary>
        /// Device-change notifications trigger a rescan only while idle and in USB mode. Every
        /// message, this one included, still goes on to the base handler.
        /// </summary>
        protected override void WndProc(ref Message msg) {
            switch (msg.Msg) {
                case WM_DEVICECHANGE:
                    Trace.WriteLine(msg);
                    if (!started && mainCfg.connect == formConfig.Connect.cnUSB) {
                        scanDevices();
                    }
                    break;
            }

            base.WndProc(ref msg);
        }

        /// <summary>
        /// Switches chart drawing between anti-aliased and high-speed smoothing according to
        /// cbAAGraph.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e) {
            if (cbAAGraph.Checked) {
                this.tChart1.Graphics3D.SmoothingMode = SmoothingMode.AntiAlias;
            } else {
                this.tChart1.Graphics3D.SmoothingMode = SmoothingMode.HighSpeed;
            }
        }

        /// <summary>
        /// Sends one output command for the clicked button and appends the outcome to tbTULog. The
        /// button's position in buttons sets the command: even positions are ON, odd ones OFF, and
        /// i/2+1 numbers the pair, so i = 3 logs as OFF2.
        /// </summary>
        private void btTU_Click(object sender, EventArgs e) {
            byte[] buff = new byte[256];
            int n, len;
            int i;

            // Only the first ten entries of buttons are searched. A sender not among them leaves i
            // at 10, and the click is ignored before the device is opened.
            for (i = 0; i < 10; i++) {
                if (buttons[i] == sender) {
                    break;
                }
            }

            if (i == 10) {
                return;
            }

            try {
                OpenDevice();
            } catch (System.Exception exp) {
                MessageBox.Show(exp.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            byte tu = (byte)i;

            // Devices of type "normal" with softVer below 0x01000003 get a standard
            // write-single-coil frame: function 5, coil address tu and value 0xFF00. All others
            // get a function 101 frame carrying the command index, an optional 0x10 flag and the
            // time byte.
            if (device.type == "normal" && device.softVer < 0x01000003) {
                buff[0] = 1;
                buff[1] = 5;
                buff[2] = 0;
                buff[3] = tu;
                buff[4] = 0xFF;
                buff[5] = 0;

                len = 6;
            } else {
                int p = 0;

                buff[p++] = 1;
                buff[p++] = 101;
                buff[p++] = 0x9C;
                buff[p++] = 0x41;

                buff[p++] = 0;
                buff[p++] = 1;
                buff[p++] = 2;

                buff[p++] = (byte)i;
                if (rbSetTU.Checked) {
                    // rbSetTU sets bit 4 on the command byte just written; p - 1 points back at
                    // that byte.
                    buff[p - 1] |= 0x10;
                }

                // The udTimeTU value is cast to a byte, so only 0 to 255 is sent unchanged.
                buff[p++] = (byte)udTimeTU.Value;

                len = p;
            }

            string tustr = "ТУ ";
            if (i % 2 == 0) {
                tustr += "ON";
            } else {
                tustr += "OFF";
            }
            tustr += (i / 2 + 1).ToString();
            tustr += ":\t ";

            // Each failure path closes the device before logging, so this handler never leaves the
            // connection open.
            if (WriteModbus(buff, len) == false) {
                CloseDevice();
                tbTULog.Text += tustr + "Не удалось отправить запрос\r\n";
                return;
            }

            if (ReadModbus(buff, out n) == false) {
                CloseDevice();
                tbTULog.Text += tustr + "Не удалось принять ответ\r\n";
                return;
            }

            CloseDevice();

            // A set high bit in the returned function code marks a Modbus exception response, with
            // the exception code in byte 2. Codes 1, 2 and 4 have their own messages, and any
            // other code is logged as a number.
            if ((buff[1] & 0x80) != 0) {
                if (1 == buff[2]) {
                    tbTULog.Text += tustr + "Ошибка ТУ (Команда на принята)\r\n";
                } else if (2 == buff[2]) {
                    tbTULog.Text += tustr + "Ошибка ТУ (Некорректный адрес в запросе)\r\n";
                } else if (4 == buff[2]) {
                    tbTULog.Text += tustr + "Ошибка ТУ (Не удалось выполнить ТУ)\r\n";
                } else {
                    tbTULog.Text += tustr + "Ошибка ТУ (" + buff[2].ToString() + ")\r\n";
                }
            } else {
                tbTULog.Text += tustr + "Выполнено\r\n";
            }
        }

        /// <summary>
        /// Moves the caret to the end so the newest log line stays in view.
        /// </summary>
        private void tbTULog_TextChanged(object sender, EventArgs e) {
            tbTULog.SelectionStart = tbTULog.Text.Length;
            tbTULog.ScrollToCaret();
        }

        /// <summary>
        /// Reads quanity journal records, starting at record number read_count, with one Modbus
        /// function 20 request. It decodes them into rec starting at index read_count and advances
        /// read_count on success. The device must already be open, and the caller closes it. Any
        /// framing error shows a message and returns false without advancing read_count.
        /// </summary>
        private bool read_ts_records(DIO.TTSrec[] rec, ref int read_count, int quanity) {
            byte[] buff = new byte[256];
            int n, len;
            int i, N_data;

            // Определяем количество байт, которые будут переданы для каждого события
            if (device.softVer >= 0x02000006) {
                N_data = 16;
            } else {
                N_data = 12;
            }

            // Создаем запрос чтения файловых записей (функция 20)
            buff[0] = 1;
            buff[1] = 20;
            // Each sub-request is 7 bytes: reference type 6, file number 0, the 16-bit record
            // number high byte first, and the record length in 16-bit words (N_data/2, which is 8
            // or 6).
            buff[2] = (byte)(7 * quanity);

            len = 3;
            for (i = 0; i < quanity; i++) {
                buff[len++] = 6;
                buff[len++] = 0;
                buff[len++] = 0;
                buff[len++] = (byte)((read_count + i) >> 8);
                buff[len++] = (byte)(read_count + i);
                buff[len++] = 0;
                buff[len++] = (byte)(N_data / 2);

                // The guard fires once the request reaches 250 bytes. 3 + 7*35 = 248 passes, while
                // 36 records would give 255 and are refused.
                if (len >= 250) {
                    MessageBox.Show("Некорретный запрос", "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }

            if (WriteModbus(buff, len) == false) {
                return false;
            }

            if (ReadModbus(buff, out n) == false) {
                return false;
            }

            // Проверяем длину полученного ответа
            if (n != quanity * (N_data + 2) + 5) {
                MessageBox.Show("Некорретная длина ответа", "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            // Разбираем данные
            // Пропускаем заголовок ответа
            i = 3;
            for (int j = read_count; j < (read_count + quanity); j++) {
                // The per-record length byte counts the reference byte plus the data, so it must
                // equal N_data + 1.
                if (buff[i++] != N_data + 1) {
                    MessageBox.Show("Не удалось разобрать ответ", "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }

                if (buff[i++] != 6) {
                    MessageBox.Show("Не удалось разобрать ответ", "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }

                // Multi-byte fields inside a record are little-endian, unlike the record numbers
                // in the request, which are sent high byte first.
                rec[j].DIO = (uint)(buff[i++]);
                rec[j].DIO |= (uint)(buff[i++] << 8);
                rec[j].DIO |= (uint)(buff[i++] << 16);
                rec[j].DIO |= (uint)(buff[i++] << 24);

                if (device.softVer >= 0x02000006) {
                    rec[j].quality = buff[i++];
                    rec[j].quality |= (uint)(buff[i++] << 8);
                    rec[j].quality |= (uint)(buff[i++] << 16);
                    rec[j].quality |= (uint)(buff[i++] << 24);
                } else {
                    rec[j].quality = 0xFFFFFFFF; // no quality word before 2.0.0.6: every channel counts as valid
                }

                // Firmware below 0x01030005 packs the event into a 16-bit word. Bits 15, 14 and 13
                // are the three flags, and the low 5 bits are an index that is mapped to a type by
                // range. For example, ind = 0x800A sets flagOFF and gives index 10: a TS event
                // with reserv 2.
                if (device.softVer < 0x01030005) {
                    int ind = buff[i++];
                    ind |= (ushort)(buff[i++] << 8);

                    if ((ind & 0x8000) != 0) {
                        rec[j].flagOFF = 1;
                    }

                    if ((ind & 0x4000) != 0) {
                        rec[j].flagExtUnsync = 1;
                    }

                    if ((ind & 0x2000) != 0) {
                        rec[j].flagExtNoTime = 1;
                    }

                    rec[j].index = ind & 0x1f;

                    if (rec[j].index < 8) {
                        rec[j].ID = (int)DIO.TDIOID.idTU;
                        rec[j].reserv = rec[j].index;
                    } else if (rec[j].index < 16) {
                        rec[j].ID = (int)DIO.TDIOID.idTS;
                        rec[j].reserv = rec[j].index - 8;
                    } else if (rec[j].index < 22) {
                        rec[j].ID = (int)DIO.TDIOID.idSetpoint;
                    } else {
                        rec[j].ID = (int)DIO.TDIOID.idTS;
                        rec[j].reserv = 128;    // ON или OFF для неисправностей канала передачи данных ИРО
                    }
                } else {
                    // Newer firmware uses two bytes. The first holds the type in bits 0-2 and the
                    // index in bits 3-7; the second holds the three flags in bits 0-2 and reserv
                    // in bits 3-7. For example, a first byte of 0x1A gives type 2 and index 3.
                    rec[j].ID = buff[i] & 0x07;
                    rec[j].index = buff[i] >> 3;
                    i++;

                    rec[j].flagOFF = ((buff[i] & 0x01) == 0) ? 0 : 1;
                    rec[j].flagExtUnsync = ((buff[i] & 0x02) == 0) ? 0 : 1;
                    rec[j].flagExtNoTime = ((buff[i] & 0x04) == 0) ? 0 : 1;

                    rec[j].reserv = buff[i] >> 3;
                    i++;
                }

                // Миллисекунды
                rec[j].ms = buff[i++];
                rec[j].ms |= (ushort)(buff[i++] << 8);
                // Bit 15 of the millisecond word marks an unreliable time. It is stripped along
                // with the other upper bits, leaving 0 to 1023, so 0x8123 sets flagTimeBad and
                // leaves 291.
                if ((rec[j].ms & 0x8000) != 0) {
                    rec[j].flagTimeBad = 1;
                }
                rec[j].ms &= 0x3FF;

                // Секунды
                rec[j].sec = (uint)(buff[i++]);
                rec[j].sec |= (uint)(buff[i++] << 8);
                rec[j].sec |= (uint)(buff[i++] << 16);
                rec[j].sec |= (uint)(buff[i++] << 24);
            }
            read_count += quanity;

            return true;
        }

        /// <summary>
        /// Reads the event journal. It asks for the record count, fetches every record, loads the
        /// DIO configuration and fills dgTSLog with one coloured row per event.
        /// </summary>
        private void btReadTSLog_Click(object sender, EventArgs e) {
            byte[] buff = new byte[256];
           
            buff[0] = 1;
            buff[1] = 3;
            buff[2] = 0xEA;
            buff[3] = 0x63; // Регистр 0xEA63 - чтение объема журнала событий ТС
            buff[4] = 0;
            buff[5] = 1;
            // Запрос 1 слова

            int len = 6;

            int n;
            int count;
            try {
                OpenDevice();
            } catch (System.Exception exp) {
                MessageBox.Show(exp.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            if (WriteModbus(buff, len) == false) {
                CloseDevice();
                return;
            }

            if (ReadModbus(buff, out n) == false) {
                CloseDevice();
                return;
            }

            // The register value arrives high byte first in bytes 3 and 4, after the address,
            // function and byte-count bytes.
            count = buff[3];
            count <<= 8;
            count |= buff[4];

            // The count is capped at 200 records for firmware from 0x02000006 and at 300 before
            // it. Both caps fit within the 512-entry ts_rec array.
            if (device.softVer >= 0x02000006) {
                if (count > 200) {
                    count = 200;
                }
            } else {
                if (count > 300) {
                    count = 300;
                }
            }

            // An empty journal replaces the table with a single full-width column holding a
            // notice.
            if (count == 0) {
                dgTSLog.Rows.Clear();

                dgTSLog.Columns.Clear();
                dgTSLog.Columns.Add("cl1", "");

                dgTSLog.Rows.Add();
                dgTSLog.Rows[0].Cells[0].Value = "Журнал ТС пуст";

                dgTSLog.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                CloseDevice();

                return;
            }

            dgTSLog.Columns.Clear();
            dgTSLog.Columns.Add("clTS1", "№");
            dgTSLog.Columns.Add("clTS2", "Событие");
            dgTSLog.Columns.Add("clTS3", "Описание");
            dgTSLog.Columns.Add("clTS4", "Метка времени UTC");
            dgTSLog.Columns.Add("clTS5", "Состояние ТС");
            dgTSLog.Columns.Add("clTS5", "Флаги ТС");

            dgTSLog.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgTSLog.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgTSLog.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgTSLog.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgTSLog.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgTSLog.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            dgTSLog.Columns[0].Width = 50;
            dgTSLog.Columns[1].Width = 80;
            dgTSLog.Columns[2].Width = 100;
            dgTSLog.Columns[3].Width = 150;
            dgTSLog.Columns[4].Width = 90;
            dgTSLog.Columns[5].Width = 80;

            dgTSLog.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
            dgTSLog.Columns[1].SortMode = DataGridViewColumnSortMode.Automatic;
            dgTSLog.Columns[2].SortMode = DataGridViewColumnSortMode.Automatic;
            dgTSLog.Columns[3].SortMode = DataGridViewColumnSortMode.Automatic;
            dgTSLog.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgTSLog.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable;

            // Sized above the larger count cap, so the indexes written by read_ts_records stay in
            // range.
            DIO.TTSrec[] ts_rec = new DIO.TTSrec[512];

            dgTSLog.Rows.Clear();
            dgTSLog.Update();

            int read_count = 0;
            // Records are fetched 10 at a time, with the remainder (1 to 10
            // records) in one last request. Example with a batch of 8 and 25 records: 8, 8, 8,
            // then 1. The batch size must not exceed 35 because of the request length check in
            // read_ts_records.
            while ((count - read_count) > 10) {
                if (!read_ts_records(ts_rec, ref read_count, 10)) {
                    CloseDevice();
                    return;
                }
            }

            // Any remainder left by the loop is fetched in one final request sized to exactly the
            // missing records.
            if (read_count < count) {
                if (!read_ts_records(ts_rec, ref read_count, count - read_count)) {
                    CloseDevice();
                    return;
                }
            }

            // read_dio_config is called before CloseDevice, so it uses the still-open connection.
            // The get_dio_name calls below show names from that configuration.
            read_dio_config();

            CloseDevice();

            // Rows are built outside the grid and added with one AddRange call at the end.
            DataGridViewRow[] rows = new DataGridViewRow[count];

            object[] cells = new object[6];

            for (int j = 0; j < count; j++) {
                rows[j] = new DataGridViewRow();

                // Record seconds are counted from UtcStart, and the milliseconds are shown
                // separately after a colon.
                DateTime timestamp = UtcStart;
                timestamp = timestamp.AddSeconds(ts_rec[j].sec);

                string flags = "";

                if (ts_rec[j].flagOFF != 0) {
                    flags += "ENIP OFF! ";
                }

                if (ts_rec[j].flagExtNoTime != 0) {
                    flags += "No time! ";
                }

                if (ts_rec[j].flagExtUnsync != 0) {
                    flags += "ExtDev Unsync! ";
                }

                // Shift binds tighter than &, so this tests the quality bit at the event's own
                // index. Older firmware sets quality to all ones, so this flag never appears for
                // it.
                if ((1 << ts_rec[j].index & ts_rec[j].quality) == 0) {
                    flags += "DIO Invalid! ";
                }

                string state_str = "0x" + Convert.ToString(ts_rec[j].DIO, 16).PadLeft(8, '0');
                // The event's ON/OFF state is the bit at index in the 32-bit DIO snapshot, which
                // is also shown whole in hex. For example, index 4 with DIO 0x00000010 gives "DIO5
                // -> ON".
                string index_str = ((1 << ts_rec[j].index & ts_rec[j].DIO) != 0) ? "ON" : "OFF";
                string ev_str = "DIO" + (ts_rec[j].index + 1).ToString() + " -> " + index_str;
                string[] diag_name = new string[] { "ErrADC", "ErrEth", "ErrRTC", "ErrBat", "ErrPass", "ErrBus", "ErrSync", "ErrExtDev", "ErrExtTU" };
                string diag_str = "";
                // Diagnostic events take their name from the low 4 bits of reserv and their state
                // from bit 4. Values 9 to 15 have no name and show " Error". For example, reserv
                // 0x12 gives " ErrRTC -> ON".
                if (ts_rec[j].ID == (int)DIO.TDIOID.idDiagnostic) {
                    int e_index = ts_rec[j].reserv & 0x0f;
                    if (e_index < diag_name.Length) {
                        diag_str = " " + diag_name[e_index] + " -> " + ((ts_rec[j].reserv & 0x10) == 0 ? "OFF" : "ON");
                    } else {
                        diag_str = " Error";
                    }
                }

                cells[0] = j + 1;
                cells[1] = ev_str;
                // A non-empty diag_str replaces the configured DIO name in the description column.
                cells[2] = (diag_str == "") ? get_dio_name(ts_rec[j].index) : diag_str;
                cells[3] = string.Format("{0:0}:{1:000}", timestamp.ToString(), ts_rec[j].ms);
                cells[4] = state_str;
                cells[5] = flags;

                // RcbEvent rows reuse the record fields: flagOFF picks Integrity (0) or GI, and
                // index+1 gives the RCB number. The flags text is dropped, so the row is coloured
                // by the type switch below rather than grey.
                if (ts_rec[j].ID == (int)DIO.TDIOID.idRcbEvent) {
                    cells[1] = "RcbEvent";
                    string txt;
                    if (ts_rec[j].flagOFF == 0) {
                        txt = "Integrity. ";
                    } else {
                        txt = "GI. ";
                    }
                    txt += "RCB: " + (ts_rec[j].index + 1).ToString();
                    cells[2] = txt;
                    cells[5] = "";
                    flags = "";
                }

                rows[j].CreateCells(dgTSLog, cells);

                foreach (DataGridViewCell cell in rows[j].Cells) {
                    // Any flag turns the whole row grey. Otherwise the colour depends on the event
                    // type: idNone is always blue, unknown types are grey, and the other types use
                    // one tone for ON and a greener tone for OFF.
                    if (flags != "") {
                        cell.Style.BackColor = Color.FromArgb(210, 210, 210);
                        continue;
                    }
                    switch (ts_rec[j].ID) {
                        case (int)DIO.TDIOID.idNone:
                            cell.Style.BackColor = Color.FromArgb(127, 207, 255);
                            break;
                        case (int)DIO.TDIOID.idTU:
                            if (index_str == "ON") {
                                cell.Style.BackColor = Color.FromArgb(223, 64, 64);
                            } else {
                                cell.Style.BackColor = Color.FromArgb(64, 223, 64);
                            }
                            break;
                        case (int)DIO.TDIOID.idTS:
                            if (index_str == "ON") {
                                cell.Style.BackColor = Color.FromArgb(255, 127, 144);
                            } else {
                                cell.Style.BackColor = Color.FromArgb(127, 255, 144);
                            }
                            break;
                        case (int)DIO.TDIOID.idSetpoint:
                            if (index_str == "ON") {
                                cell.Style.BackColor = Color.FromArgb(255, 127, 0);
                            } else {
                                cell.Style.BackColor = Color.FromArgb(127, 255, 0);
                            }
                            break;
                        case (int)DIO.TDIOID.idLogic:
                            if (index_str == "ON") {
                                cell.Style.BackColor = Color.FromArgb(255, 95, 96);
                            } else {
                                cell.Style.BackColor = Color.FromArgb(95, 255, 96);
                            }
                            break;
                        case (int)DIO.TDIOID.idGOOSE:
                            if (index_str == "ON") {
                                cell.Style.BackColor = Color.FromArgb(165, 0, 96);
                            } else {
                                cell.Style.BackColor = Color.FromArgb(0, 165, 96);
                            }
                            break;
                        case (int)DIO.TDIOID.idDiagnostic:
                            if (index_str == "ON") {
                                cell.Style.BackColor = Color.FromArgb(224, 95, 48);
                            } else {
                                cell.Style.BackColor = Color.FromArgb(95, 224, 48);
                            }
                            break;
                        default:
                            cell.Style.BackColor = Color.FromArgb(210, 210, 210);
                            break;
                    }
                }
            }

            dgTSLog.Rows.AddRange(rows);
        }

        /// <summary>
        /// Sets the show_* flags by comparing the selected tab's Name with fixed strings, so the
        /// tab names must match them. Only the flag for the selected tab ends up true.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e) {
            if (tabControl1.SelectedTab.Name == "tabPageDIO") {
                show_dio = true;
            } else {
                show_dio = false;
            }

            if (tabControl1.SelectedTab.Name == "tabPageGraph") {
                show_graph = true;
            } else {
                show_graph = false;
            }

            if (tabControl1.SelectedTab.Name == "tabPageStat") {
                show_statistic = true;
            } else {
                show_statistic = false;
            }

            if (tabControl1.SelectedTab.Name == "tabPageService") {
                show_service = true;
            } else {
                show_service = false;
            }

            // The graph settings button is visible only on the graph tab.
            btGraphCfg.Visible = show_graph;
        }

        /// <summary>
        /// Clears the event journal by writing register 0xEA63 with function 6, after Authorize
        /// with the configured password. The reply content is not examined, and the table is reset
        /// to the empty notice only when both the write and the read succeed.
        /// </summary>
        private void btClearTSLog_Click(object sender, EventArgs e) {
            byte[] buff = new byte[256];

            buff[0] = 1;
            buff[1] = 6;
            buff[2] = 0xEA;
            buff[3] = 0x63; // Запись в регистр 0xEA63 - очистить журнал событий ТС
            // The register value is the two bytes 'E' and 'S', sent high byte first.
            buff[4] = (byte) 'E';
            buff[5] = (byte) 'S';

            int len = 6;

            int n;
            try {
                OpenDevice();
            } catch (System.Exception exp) {
                MessageBox.Show(exp.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            try {
                // Authorize runs on the open connection before the write. If it throws, the device
                // is closed before the message is shown.
                Authorize(mainCfg.pass);
            } catch (System.Exception exp) {
                CloseDevice();
                MessageBox.Show(exp.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            if (WriteModbus(buff, len) == false) {
                CloseDevice();
                return;
            }

            if (ReadModbus(buff, out n) == false) {
                CloseDevice();
                return;
            }

            CloseDevice();

            dgTSLog.Rows.Clear();

            dgTSLog.Columns.Clear();
            dgTSLog.Columns.Add("cl1", "");

            dgTSLog.Rows.Add();
            dgTSLog.Rows[0].Cells[0].Value = "Журнал ТС пуст";

            dgTSLog.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }
    }
}
