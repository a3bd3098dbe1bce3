/*
 * Checks the monthly report and fiscal-year data exports. ClickOk shows the form and invokes
 * button1_Click through reflection. While that runs, a timer moves the Mono save dialog to the
 * target folder, types the file name and presses save, then records and confirms each message box.
 * The tests insert records, open the written workbook and check cells, including deleted,
 * out-of-range and other-plant rows that must be left out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class ReportD4D1Tests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// フォームを開いてOKを押す。Monoの保存ダイアログはsavePathのフォルダに移ってその名前で保存を押し、
        /// メッセージボックスは文言を記録してOKを押す（どちらも入れ子のダイアログになるのでBeginInvokeで）。
        /// </summary>
        static List<string> ClickOk(Form form, string savePath)
        {
            List<string> messages = new List<string>();
            form.Show();
            // DoEvents lets the shown form handle its pending messages before OK is pressed.
            Application.DoEvents();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.GetType().Name == "DialogForm")
                        {
                            // The dialog form's owner is the FileDialog. Its private mwfFileView
                            // and fileNameComboBox are used to choose the folder and the name.
                            object fd = f.GetType().GetField("owner", Any).GetValue(f);
                            object view = typeof(FileDialog).GetField("mwfFileView", Any).GetValue(fd);
                            view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetDirectoryName(savePath) });
                            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(fd)).Text = Path.GetFileName(savePath);
                            // The save is deferred with BeginInvoke because the save dialog is a
                            // nested modal loop.
                            f.BeginInvoke((Action)(() => typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Any).Invoke(fd, new object[] { null, EventArgs.Empty })));
                        }
                        else if (f.GetType().Name == "MessageBoxForm" && f.Visible)
                        {
                            messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                            f.BeginInvoke((Action)(() => f.GetType().GetMethod("OkClick", Any).Invoke(f, new object[] { null, EventArgs.Empty })));
                        }
                    }
                };
                timer.Start();
                // This call returns after the save dialog and the completion message have both
                // been answered. Leaving the using block then disposes the timer.
                form.GetType().GetMethod("button1_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
            }
            form.Close();
            return messages;
        }

        static void Insert(string values)
        {
            // The caller supplies one or more value tuples in this column order.
            TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, del_flg, seiten, uryou, wv_ryuunyuu, wv_houryuu) VALUES " + values);
        }

        [Fact]
        public void MonthlyReportWritesDayRowsAndMonthTotals()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                // 4/2は削除行、5/1は範囲外、処理場2は別の処理場
                Insert("('管理A','処理場1','2023-04-01 00:00:00',NULL,'○',0,1000,950),"
                     + "('管理A','処理場1','2023-04-02 00:00:00',1,'○',0,5000,5000),"
                     + "('管理A','処理場1','2023-04-03 00:00:00',NULL,NULL,12.5,3000,2900),"
                     + "('管理A','処理場1','2023-04-30 00:00:00',NULL,'○',0,2000,1900),"
                     + "('管理A','処理場1','2023-05-01 00:00:00',NULL,'○',0,9000,9000),"
                     + "('管理A','処理場2','2023-04-01 00:00:00',NULL,'○',1,7000,7000)");
                string path = Path.Combine(folder.Path, "月報.xlsx");

                Assert.Equal(new[] { "月報の出力が完了しました" }, ClickOk(new FormD1MonthlyReportSelect(), path));

                using (XLWorkbook wb = new XLWorkbook(path))
                {
                    IXLWorksheet ws = wb.Worksheet("月報");
                    Assert.Equal("2023年4月", ws.Cell("A1").GetString());
                    Assert.Equal("管理A　処理場1", ws.Cell("C1").GetString());
                    // Day N lands in row N + 3, so April 1 is row 4 and April 30 is row 33.
                    Assert.Equal(new DateTime(2023, 4, 30), ws.Cell("A33").GetDateTime());
                    Assert.Equal("○", ws.Cell("B4").GetString());
                    Assert.Equal(1000.0, ws.Cell("D4").GetDouble());
                    // D5 is empty because the April 2 row is deleted.
                    Assert.True(ws.Cell("D5").IsEmpty());
                    Assert.Equal(12.5, ws.Cell("C6").GetDouble());
                    Assert.Equal(1900.0, ws.Cell("E33").GetDouble());
                    // B35 is 2, counting the fine days April 1 and April 30. D35 is 6000, from
                    // inflows 1000 + 3000 + 2000.
                    Assert.Equal(2.0, ws.Cell("B35").GetDouble());
                    Assert.Equal(6000.0, ws.Cell("D35").GetDouble());
                    // C36 is the mean rain (0 + 12.5 + 0) / 3 = 4.17, shown as 4.2. E36 is the
                    // mean outflow (950 + 2900 + 1900) / 3 = 1916.7, shown as 1917.
                    Assert.Equal(4.2, ws.Cell("C36").GetDouble());
                    Assert.Equal(1917.0, ws.Cell("E36").GetDouble());
                }
            }
        }

        [Fact]
        public void YearDataWritesFiscalYearFigures()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                // 5/1は削除行、処理場2は別の処理場。余剰汚泥濃度は量で重み付け：(100*0.8+300*0.95)/400=0.9125
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, del_flg, seiten, wv_ryuunyuu, ov_yojou, oc_yojou, dt_nousyukuki_8) VALUES "
                    + "('管理A','処理場1','2023-04-01 00:00:00',NULL,'○',1000,100,0.8,10),"
                    + "('管理A','処理場1','2023-05-01 00:00:00',1,'○',5000,500,3,24),"
                    + "('管理A','処理場1','2023-10-15 00:00:00',NULL,NULL,3000,300,0.95,14.5),"
                    + "('管理A','処理場1','2024-03-31 00:00:00',NULL,'○',2000,NULL,NULL,NULL),"
                    + "('管理A','処理場2','2023-04-01 00:00:00',NULL,'○',7000,100,5,24)");
                string path = Path.Combine(folder.Path, "年度毎集計.xlsx");

                Assert.Equal(new[] { "年度毎集計データの出力が完了しました" }, ClickOk(new FormD4YearDataSelect(), path));

                using (XLWorkbook wb = new XLWorkbook(path))
                {
                    IXLWorksheet ws = wb.Worksheet("年度毎集計");
                    Assert.Equal("2023年度", ws.Cell("A1").GetString());
                    Assert.Equal("管理A　処理場1", ws.Cell("C1").GetString());
                    // D17 is the fiscal-year inflow total 1000 + 3000 + 2000. The deleted May row
                    // and 処理場2 are left out.
                    Assert.Equal(6000.0, ws.Cell("D17").GetDouble());
                    Assert.Equal(2000.0, ws.Cell("D18").GetDouble());
                    Assert.Equal(3000.0, ws.Cell("D19").GetDouble());
                    // The weighted concentration 0.9125 appears rounded to two decimals.
                    Assert.Equal(0.91, ws.Cell("D26").GetDouble());
                    Assert.Equal(2.0, ws.Cell("K83").GetDouble());
                    // K84 is 24.5, which is 10 + 14.5 from the two undeleted rows of this plant
                    // that have a value.
                    Assert.Equal(24.5, ws.Cell("K84").GetDouble());
                }
            }
        }

        [Fact]
        public void MonthlyReportWithoutTemplateShowsMessage()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                Insert("('管理A','処理場1','2023-04-01 00:00:00',NULL,'○',0,1000,950)");
                // Deleting monthly_report.xlsx from the test folder's Template directory makes the
                // export stop with a message, and no report file is written.
                File.Delete(Path.Combine(folder.Path, "Template", "monthly_report.xlsx"));
                string path = Path.Combine(folder.Path, "月報.xlsx");

                Assert.Equal(new[] { "テンプレートファイルがありません" }, ClickOk(new FormD1MonthlyReportSelect(), path));
                Assert.False(File.Exists(path));
            }
        }

        [Fact]
        public void EmptyDatabaseOpensWithOkDisabled()
        {
            using (TestFolder.WithTables())
            {
                foreach (Form form in new Form[] { new FormD1MonthlyReportSelect(), new FormD4YearDataSelect() })
                {
                    form.Show();
                    Application.DoEvents();
                    // button1 is a private field, so it is read through reflection rather than
                    // through Controls.
                    Assert.False(((Button)form.GetType().GetField("button1", Any).GetValue(form)).Enabled);
                    form.Close();
                }
            }
        }
    }
}
