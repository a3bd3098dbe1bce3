/*
 * Checks that Form6ImportData loads an Excel workbook, rejects bad input and writes rows and the
 * rain thresholds into the database. makeFile builds a workbook with a data sheet and a settings
 * sheet. runWithDialogs calls one of the form's private click handlers through reflection. While
 * that handler's modal loop runs, a WinForms timer fills in the file dialog and closes message
 * boxes. Each test calls button1_Click first, which loads and validates the file. Only then does
 * it call button2_Click, which stores the data, and afterwards it queries the database through
 * TestFolder.Scalar.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class Form6ImportDataTests
    {
        // 2処理場×4日、2処理場目のあとに空行2つ（読み飛ばす行）
        static string makeFile(string path, decimal uryouA2)
        {
            using (XLWorkbook wb = new XLWorkbook())
            {
                IXLWorksheet ws = wb.AddWorksheet("data");
                string[] head = { "測定日", "管理者", "処理場", "雨量\n[mm]", "P場1流入量\n[m3/日]", "P場2流入量\n[m3/日]" };
                for (int c = 0; c < head.Length; c++) ws.Cell(1, c + 1).Value = head[c];
                // Only the first plant's day 2 (index 1) takes the caller's value, and the second
                // plant's day 2 (index 5) is fixed at 12 mm. So passing 1000 lands in cell D3,
                // which the refusal test expects.
                decimal[] uryou = { 0, uryouA2, 0, 0, 0, 12, 0, 0 };
                for (int r = 0; r < 8; r++)
                {
                    // r 0..3 go to rows 2..5 and r 4..7 go to rows 8..11, which leaves rows 6 and
                    // 7 empty for the import to skip.
                    int row = r < 4 ? r + 2 : r + 4;
                    // r % 4 gives each plant the same four days, April 1 to 4.
                    ws.Cell(row, 1).Value = new DateTime(2020, 4, 1).AddDays(r % 4);
                    ws.Cell(row, 2).Value = "A市";
                    ws.Cell(row, 3).Value = r < 4 ? "第一" : "第二";
                    ws.Cell(row, 4).Value = uryou[r];
                    // Column 5 is 100 + r and column 6 is always 10. For the first plant's day 2
                    // (r = 1) that is 101 + 10 = 111, the wv_pumpjou_all the first test expects.
                    ws.Cell(row, 5).Value = 100 + r;
                    ws.Cell(row, 6).Value = 10;
                }
                IXLWorksheet ws2 = wb.AddWorksheet("uten_judge_uryou_setting");
                string[] head2 = { "管理者", "処理場", "雨天条件(当日)", "雨天条件(1日前)", "雨天条件(2日前)", "初沈諸指標" };
                // The two plants differ only in the day-before threshold, 15 for the first and 10
                // for the second. Against that, the second plant's 12 mm on day 2 is judged
                // differently from the first plant.
                string[][] rows = { head2, new[] { "A市", "第一", "1", "15", "30", "流入水量" }, new[] { "A市", "第二", "1", "10", "30", "流入水量" } };
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < head2.Length; c++) ws2.Cell(r + 1, c + 1).Value = rows[r][c];
                wb.SaveAs(path);
            }
            return path;
        }

        // モーダルのファイル選択にpathを入れて開き、メッセージボックスはOKで閉じてその文を返す
        static string runWithDialogs(Form6ImportData form, string handler, string path)
        {
            string message = "";
            // A System.Windows.Forms.Timer ticks on the UI message loop, so it keeps firing inside
            // the modal loops that the invoked handler opens.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Message box forms are recognised by having a private msgbox_text field.
                    // Setting DialogResult ends their modal loop, and the text is collected so the
                    // test can assert on it.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        message += text.GetValue(f);
                        f.DialogResult = DialogResult.OK;
                        // Only one form is handled per tick, and later ticks deal with whatever
                        // opens next.
                        return;
                    }
                    // Any other open form with an AcceptButton, other than the form under test, is
                    // treated as the file selection dialog.
                    if (f.AcceptButton != null && f != form)
                    {
                        // Mono のファイル選択：ファイル名欄に入れて開く（Tick の外で押す）
                        setFileName(f, path);
                        f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick));
                        return;
                    }
                }
            };
            timer.Start();
            // The handler gets a null sender and returns only after every dialog it opened has
            // been closed. If the handler name is misspelled, GetMethod returns null and the call
            // throws.
            typeof(Form6ImportData).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            // Disposing the timer stops further ticks before the next call builds a new one.
            timer.Dispose();
            return message;
        }

        static void setFileName(Control parent, string path)
        {
            foreach (Control c in parent.Controls)
            {
                // Only an exact ComboBox in DropDown style counts, which is the editable file name
                // box. The recursion reaches boxes nested inside panels.
                if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = path;
                setFileName(c, path);
            }
        }

        [Fact]
        public void ImportStoresRowsCalculatedColumnAndSeiten()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                string path = makeFile(Path.Combine(folder.Path, "in.xlsx"), 20);
                Form6ImportData form = new Form6ImportData();
                form.Show();
                // An empty string means button1_Click showed no message box, so the file passed
                // validation.
                Assert.Equal("", runWithDialogs(form, "button1_Click", path));
                runWithDialogs(form, "button2_Click", path);

                Assert.True(form.finInport);
                // Eight records come from the eight data rows, so the two blank rows were not
                // stored.
                Assert.Equal(8L, TestFolder.Scalar("SELECT COUNT(*) FROM suishitsu_kanri;"));
                Assert.Equal(111.0, TestFolder.Scalar("SELECT wv_pumpjou_all FROM suishitsu_kanri WHERE syorijou='第一' AND sokutei_dt='2020-04-02 00:00:00';"));
                // 第一：2日目が雨（20mm）→2・3日目は雨天、4日目は晴天（2日前30mm未満）
                Assert.Equal("○,,,○", TestFolder.Scalar("SELECT group_concat(ifnull(seiten,''), ',') FROM (SELECT seiten FROM suishitsu_kanri WHERE syorijou='第一' ORDER BY sokutei_dt);"));
                // 第二：2日目12mmは設定シートの1日前10mm以上なので3日目も雨天
                Assert.Equal("○,,,○", TestFolder.Scalar("SELECT group_concat(ifnull(seiten,''), ',') FROM (SELECT seiten FROM suishitsu_kanri WHERE syorijou='第二' ORDER BY sokutei_dt);"));
                // The day-before threshold of 10 from the second plant's settings row is stored in
                // uten_ll_uryou_day1.
                Assert.Equal(10.0, TestFolder.Scalar("SELECT uten_ll_uryou_day1 FROM uten_judge_uryou_setting WHERE syorijou='第二';"));
            }
        }

        [Fact]
        public void ValueAboveMaximumIsRefused()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                // A rain value of 1000 for the first plant's day 2 goes over the upper limit. It
                // sits in cell D3, column D for rain and row 3 for r = 1.
                string path = makeFile(Path.Combine(folder.Path, "in.xlsx"), 1000);
                Form6ImportData form = new Form6ImportData();
                form.Show();
                string message = runWithDialogs(form, "button1_Click", path);

                Assert.StartsWith("数値データの列の値が上限以上の行があります\nセル：D3", message);
                DataGridView grid = (DataGridView)form.Controls["dataGridViewTemp"];
                // Grid row index 1 is the second data row, the same record as sheet row 3, and it
                // is coloured red.
                Assert.Equal(Color.FromArgb(255, 0, 0), grid.Rows[1].Cells["uryou"].Style.BackColor);
                Assert.False(((Button)form.Controls["button2"]).Enabled);
                form.Close();
            }
        }

        [Fact]
        public void SettingsSheetWithoutSyorijouIsRefused()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                string path = makeFile(Path.Combine(folder.Path, "in.xlsx"), 20);
                using (XLWorkbook wb = new XLWorkbook(path))
                {
                    // Overwriting the B1 header removes the plant column from the settings sheet
                    // while leaving the data sheet intact.
                    wb.Worksheet("uten_judge_uryou_setting").Cell(1, 2).Value = "場所";
                    wb.Save();
                }
                Form6ImportData form = new Form6ImportData();
                form.Show();
                string message = runWithDialogs(form, "button1_Click", path);

                Assert.Equal("このエクセルファイルの設定シートには処理場の列がありません", message);
                Assert.Equal("インポートできません。ファイルを修正するか他のファイルを選択してください", form.Controls["label1"].Text);
                Assert.False(((Button)form.Controls["button2"]).Enabled);
                form.Close();
            }
        }
    }
}
