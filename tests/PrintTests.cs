/*
 * Checks printing, print-column settings and Excel output. call invokes private instance methods
 * through reflection. The first test fills the static PrintContainer and pages a
 * Form30PrintPreviewBase onto a bitmap twice. The second saves a column choice with
 * Form7SettingPrintFormPreMake and reads it back through Form31PrintPreviewPrintForm. The third
 * exports a one-row grid to Excel while a timer completes the save dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Without the Public flag, call only finds non-public instance methods.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;

        static object call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        // メイン画面と同じ一覧表（全列）
        static DataGridView mainGrid()
        {
            Form1 form1 = new Form1();
            // The main form is never shown. dataGridViewInitialize alone builds the full set of
            // grid columns.
            call(form1, "dataGridViewInitialize");
            return (DataGridView)typeof(Form1).GetField("dataGridView1", Any).GetValue(form1);
        }

        static Form31PrintPreviewPrintForm form31(DataGridView grid, ComboBox c1, ComboBox c2, string printForm)
        {
            Form31PrintPreviewPrintForm form = new Form31PrintPreviewPrintForm { dataGridView1 = grid, comboBox1 = c1, comboBox2 = c2 };
            // viewPrintPreview sets PrintContainer.printColumnsNo from the named print form, and
            // the next test reads that list.
            call(form, "viewPrintPreview", printForm);
            return form;
        }

        [Fact]
        public void DatalistPagesHoldEveryRowAndPrintStartsAgain()
        {
            // Turning off the new-row placeholder makes the row count exactly 80.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("sokutei_dt", "測定日");
            grid.Columns.Add("kion", "気温");
            for (int i = 0; i < 80; i++) grid.Rows.Add(new DateTime(2024, 4, 1).AddDays(i), 10.5m);
            // Form30 reads its data and layout from these static PrintContainer members, so they
            // are set before the form is built.
            PrintContainer.printType = "Datalist";
            PrintContainer.dataGridView1 = grid;
            PrintContainer.comboBox1 = new ComboBox();
            PrintContainer.comboBox2 = new ComboBox();
            PrintContainer.printColumnsNo = new List<int> { 0, 1 };
            PrintContainer.printWidth = 200;

            using (Form30PrintPreviewBase form = new Form30PrintPreviewBase())
            using (Bitmap bmp = new Bitmap(850, 1100))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                FieldInfo rowNo = typeof(Form30PrintPreviewBase).GetField("printRowNo", Any);
                List<int> pages = new List<int>();
                // Printing twice checks that BeginPrint resets printRowNo. The second run must
                // start from the top and produce the same page count.
                for (int run = 0; run < 2; run++)
                {
                    call(form, "printDocument1_BeginPrint", null, new PrintEventArgs());
                    PrintPageEventArgs e;
                    int n = 0;
                    do
                    {
                        e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                        call(form, "printDocument1_PrintPage", null, e);
                        n++;
                        // After the first page, between 1 and 79 rows have been printed, so the 80
                        // rows really span several pages.
                        if (n == 1) Assert.InRange((int)rowNo.GetValue(form), 1, 79);
                    } while (e.HasMorePages && n < 20);
                    // At the end of each run, printRowNo equals the row count, so every row was
                    // printed.
                    Assert.Equal(80, rowNo.GetValue(form));
                    pages.Add(n);
                }
                Assert.InRange(pages[0], 2, 19);
                Assert.Equal(pages[0], pages[1]);
            }
        }

        [Fact]
        public void ColumnsSavedByForm7AreForm31Choice()
        {
            using (TestFolder.WithTables())
            {
                DataGridView grid = mainGrid();
                Form7SettingPrintFormPreMake form7 = new Form7SettingPrintFormPreMake { dgv = grid, winSplash = new FormA1OpeningSplash() };
                call(form7, "makeInputForm");
                form7.printFormNo = 6;
                // setInputForm loads print form 6 into the checkboxes built by makeInputForm.
                // button1_Click then saves the two checked columns and the name.
                call(form7, "setInputForm");
                ((CheckBox)form7.Controls.Find("kion", true)[0]).Checked = true;
                ((CheckBox)form7.Controls.Find("wv_houryuu", true)[0]).Checked = true;
                form7.Controls["printFormName"].Text = "テスト帳票";
                call(form7, "button1_Click", null, EventArgs.Empty);

                form31(grid, new ComboBox(), new ComboBox(), "printform6");
                // The date column comes before the two checked columns in Form31's list.
                Assert.Equal(new[] { "sokutei_dt", "kion", "wv_houryuu" }, PrintContainer.printColumnsNo.ConvertAll(i => grid.Columns[i].Name));
                Assert.Equal("テスト帳票", TestFolder.Scalar("SELECT name FROM print_form_setting WHERE form_no = 6;"));
            }
        }

        [Fact]
        public void ExcelOutputWritesHeadersAndCellsOfTheForm()
        {
            using (TestFolder folder = TestFolder.WithTables())
            {
                DataGridView grid = mainGrid();
                object[] values = new object[grid.ColumnCount];
                // Every cell starts as DBNull, so only the date, fine mark and temperature have
                // values.
                for (int i = 0; i < values.Length; i++) values[i] = DBNull.Value;
                values[grid.Columns["sokutei_dt"].Index] = new DateTime(2024, 4, 1);
                values[grid.Columns["seiten"].Index] = "○";
                values[grid.Columns["kion"].Index] = 12.5m;
                grid.Rows.Add(values);
                // Columns for print form 6 are chosen directly in the settings table, without
                // going through Form7.
                TestFolder.Scalar("UPDATE suishitsu_kanri_setting SET printform6 = 1 WHERE column_name IN ('seiten', 'kion');");
                ComboBox c1 = new ComboBox();
                c1.Items.Add(new KanrisyaSyorijou("A市", "第一"));
                c1.SelectedIndex = 0;
                ComboBox c2 = new ComboBox();
                c2.Items.Add(new SelectableMonth(2024, 4));
                c2.SelectedIndex = 0;
                Form31PrintPreviewPrintForm form = form31(grid, c1, c2, "printform6");
                string path = Path.Combine(folder.Path, "out.xlsx");

                // Monoの保存ダイアログは作業フォルダへ移ってファイル名を入れて保存、完了のメッセージはOKで閉じる
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f.GetType().GetField("msgbox_text", Any) != null)
                        {
                            f.DialogResult = DialogResult.OK;
                            return;
                        }
                        if (f.AcceptButton != null)
                        {
                            foreach (Control c in f.Controls)
                            {
                                // MWFFileView is moved to the test folder and the editable file
                                // name box is set to out.xlsx, so the dialog saves there.
                                if (c.GetType().Name == "MWFFileView") c.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(c, new object[] { null, folder.Path });
                                if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = "out.xlsx";
                            }
                            // The accept click is deferred so the tick returns before the dialog's
                            // modal loop ends.
                            f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick));
                            return;
                        }
                    }
                };
                timer.Start();
                call(form, "outputExcel", null, EventArgs.Empty);
                timer.Stop();

                using (XLWorkbook wb = new XLWorkbook(path))
                {
                    IXLWorksheet ws = wb.Worksheet(1);
                    // The temperature heading carries its unit on a second line, and its value
                    // uses the one-decimal number format.
                    Assert.Equal(new[] { "測定日", "晴天", "気温\n[℃]" }, new[] { ws.Cell(1, 1).GetString(), ws.Cell(1, 2).GetString(), ws.Cell(1, 3).GetString() });
                    Assert.Equal(new DateTime(2024, 4, 1), ws.Cell(2, 1).GetDateTime());
                    Assert.Equal("○", ws.Cell(2, 2).GetString());
                    Assert.Equal(12.5, ws.Cell(2, 3).GetDouble());
                    Assert.Equal("#,##0.0", ws.Cell(2, 3).Style.NumberFormat.Format);
                    // Row 3 is empty because the grid held one data row.
                    Assert.True(ws.Cell(3, 1).IsEmpty());
                }
            }
        }
    }
}
