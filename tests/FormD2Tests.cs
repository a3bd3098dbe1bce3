/*
 * Checks the annual report export of FormD2AnnualReportSelect. PressOk points the Mono save
 * dialog's desktop folder at the test folder and then clicks OK. A timer completes the save dialog
 * and collects the text of each message box. The tests then open the written workbook with
 * ClosedXML and check the monthly figures, or check the disabled button and the missing-template
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class FormD2Tests
    {
        /// <summary>
        /// 年報出力画面を開いてOKを押す。保存ダイアログは既定のファイル名で作業フォルダに保存し、
        /// メッセージボックスは文言を集めて閉じる。
        /// </summary>
        static List<string> PressOk(TestFolder folder)
        {
            // Monoの保存ダイアログは前回のフォルダかデスクトップ（XDG_DESKTOP_DIR）で開くので、
            // 既定のファイル名の前に作業フォルダを付けて保存する
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", folder.Path);
            List<string> messages = new List<string>();
            // seen makes each dialog be handled on one tick only. Without it, the open save dialog
            // would be filled and clicked again on every later tick.
            HashSet<Form> seen = new HashSet<Form>();
            using (FormD2AnnualReportSelect form = new FormD2AnnualReportSelect())
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (!seen.Add(f)) continue;
                        if (f.GetType().Name == "DialogForm")
                        {
                            foreach (Control c in f.Controls)
                                if (c is ComboBox && c.Text.EndsWith(".xlsx")) c.Text = Path.Combine(folder.Path, c.Text);
                            foreach (Control c in f.Controls)
                                if (c.Text == "Save") f.BeginInvoke((Action)((Button)c).PerformClick);
                        }
                        else if (f.GetType().Name == "MessageBoxForm")
                        {
                            // The message text is read from the message box's private msgbox_text
                            // field, and the box is closed afterwards so the export can continue.
                            messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                            f.BeginInvoke((Action)f.Close);
                        }
                    }
                };
                form.Show();
                timer.Start();
                ((Button)form.Controls.Find("button1", true)[0]).PerformClick();
            }
            // Clearing the variable keeps later tests from opening dialogs in this test's folder.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
            return messages;
        }

        [Fact]
        public void ExportWritesMonthFiguresOfThePlant()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                // Plant 東 has two April days (100 fine, 200 not fine) and 31 March 2024 (50), all
                // in fiscal 2023. Plant 西 is a separate plant whose 1000 must not appear in the
                // checked file.
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, seiten, wv_ryuunyuu, name_pumpjou_1) VALUES " +
                    "('市','東','2023-04-03 00:00:00','○',100,'第一'), ('市','東','2023-04-10 00:00:00',NULL,200,NULL), " +
                    "('市','東','2024-03-31 00:00:00',NULL,50,NULL), ('市','西','2023-04-05 00:00:00','○',1000,NULL);");

                Assert.Equal(new[] { "年報の出力が完了しました" }, PressOk(folder));
                // The default file name carries the manager, the plant and the fiscal year.
                using (XLWorkbook wb = new XLWorkbook(Path.Combine(folder.Path, "年報_市_東_2023年度.xlsx")))
                {
                    IXLWorksheet ws = wb.Worksheet("流入水量");
                    // Row 7 is April and row 18 is March. April gives a total of 100 + 200 = 300,
                    // a mean of 150 and one fine day. The fine-day year total of 100 comes only
                    // from the April 3 row.
                    Assert.Equal(300m, ws.Cell(7, 16).GetValue<decimal>()); //4月の合計
                    Assert.Equal(150m, ws.Cell(7, 17).GetValue<decimal>()); //4月の平均
                    Assert.Equal(1m, ws.Cell(7, 21).GetValue<decimal>());   //4月の晴天日数
                    Assert.Equal(50m, ws.Cell(18, 16).GetValue<decimal>()); //3月の合計
                    Assert.Equal(100m, ws.Cell(7, 26).GetValue<decimal>()); //晴天日の年計
                    //名前の無いポンプ場の見出しを消しても、名前のあるポンプ場の名前は残る
                    Assert.Equal("第一", wb.Worksheet("薬品等使用量2").Cell(4, 26).GetString());
                }
            }
        }

        [Fact]
        public void EmptyDatabaseDisablesOk()
        {
            using (TestFolder.WithTables())
            using (FormD2AnnualReportSelect form = new FormD2AnnualReportSelect())
            {
                form.Show();
                // With no records in the database, OK is disabled as soon as the form is shown.
                Assert.False(((Button)form.Controls.Find("button1", true)[0]).Enabled);
            }
        }

        [Fact]
        public void MissingTemplateShowsMessage()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt) VALUES ('市','東','2023-04-03 00:00:00');");
                // The Template folder is looked up relative to the current directory. Removing it
                // makes the export stop with a message and write no workbook.
                if (Directory.Exists("Template")) Directory.Delete("Template", true);

                Assert.Equal(new[] { "テンプレートファイルがありません" }, PressOk(folder));
                Assert.Empty(Directory.GetFiles(folder.Path, "*.xlsx"));
            }
        }
    }
}
