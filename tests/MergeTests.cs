/*
 * Checks the merge forms for daily data and special analyses. click invokes a private handler on a
 * form through reflection. While the handler's dialogs are modal, a timer types a path into the
 * Mono file dialog, picks which side wins in FormB2MergeMethodSelect and records the text of each
 * message box. makeBook writes a test workbook, and header builds column headings in the same form
 * the import reads. The tests then query the merged records through TestFolder.Scalar.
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
    public class MergeTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static object field(object o, string name)
        {
            Type t = o.GetType();
            // This walks up the base types until the field is found, so a field declared on a base
            // class is still reached. A name that never matches ends in a null type and throws.
            while (t.GetField(name, Any) == null) { t = t.BaseType; }
            return t.GetField(name, Any).GetValue(o);
        }

        /// <summary>
        /// フォームの処理を呼ぶ。開いたファイル選択画面にはpathを入れ、マージ方法選択画面では選んでOK、
        /// メッセージボックスは文言を控えて閉じる。
        /// </summary>
        private static List<string> click(Form form, string handler, string path = null, bool systemWins = true)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied to a list because closing a message box during the
                // loop changes Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "DialogForm")
                    {
                        // The dialog form's owner field holds the FileDialog, whose private file
                        // name box and open button are used directly.
                        object dialog = field(f, "owner");
                        ((ComboBox)field(dialog, "fileNameComboBox")).Text = path;
                        ((Button)field(dialog, "openSaveButton")).PerformClick();
                    }
                    else if (f is FormB2MergeMethodSelect)
                    {
                        // systemWins picks the radio button that keeps the database values (システム)
                        // or the one that takes the file's values (ファイル).
                        f.Controls.OfType<RadioButton>().First(r => r.Text.StartsWith(systemWins ? "システム" : "ファイル")).Checked = true;
                        f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    }
                    else if (f.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)field(f, "msgbox_text"));
                        f.Close();
                    }
                }
            };
            timer.Start();
            // The handler gets a null sender and returns once its dialogs have closed. Only then
            // is the timer stopped.
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { null, EventArgs.Empty });
            timer.Stop();
            return messages;
        }

        /// <summary>
        /// 列名の見出し（取込ファイルの1行目の形）
        /// </summary>
        private static string header(string name)
        {
            ColumnConfig cc = ColumnsConfigSet.getSet[ColumnsConfigSet.nameToIndex(name)];
            // When the unit is empty the heading is the bare header text. Otherwise the unit goes
            // on a second line, as in the import file's first row.
            return cc.unit == "" ? cc.HeaderText : cc.HeaderText + "\n" + cc.unit;
        }

        private static string makeBook(string sheetName, object[,] cells)
        {
            // The file is named after the sheet in the current directory, so two books with the
            // same sheet name overwrite each other.
            string path = Path.Combine(Environment.CurrentDirectory, sheetName + ".xlsx");
            using (XLWorkbook wb = new XLWorkbook())
            {
                IXLWorksheet ws = wb.AddWorksheet(sheetName);
                for (int r = 0; r < cells.GetLength(0); r++)
                {
                    for (int c = 0; c < cells.GetLength(1); c++)
                    {
                        // A null entry leaves the cell empty, which is how the blank rows and
                        // missing values are made.
                        if (cells[r, c] != null) { ws.Cell(r + 1, c + 1).Value = cells[r, c]; }
                    }
                }
                wb.SaveAs(path);
            }
            return path;
        }

        [Fact]
        public void MergeKeepsOrTakesFileValuesAndAddsNewDays()
        {
            using (TestFolder.WithTables())
            {
                // The existing April 1 record has pump 1 = 100 and no pump 2 value.
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, wv_pumpjou_1) VALUES ('A市', '第一', '2020-04-01 00:00:00', 100);");
                //空行が2つあっても重複扱いにしない
                string path = makeBook("data", new object[,] {
                    { "測定日", "管理者", "処理場", header("wv_pumpjou_1"), header("wv_pumpjou_2"), header("uryou") },
                    { new DateTime(2020, 4, 1), "A市", "第一", 120, 50, 5 },
                    { null, null, null, null, null, null },
                    { null, null, null, null, null, null },
                    { "2020/04/02", "A市", "第一", 80, null, 0 } });

                // Both choices run against the same database. The first keeps 100 and adds pump 2
                // = 50 from the file, giving a total of 150. The second takes 120 from the file,
                // giving 120 + 50 = 170.
                foreach (bool systemWins in new[] { true, false })
                {
                    using (FormB1MergeData form = new FormB1MergeData())
                    {
                        form.Show();
                        Assert.Empty(click(form, "button1_Click", path, systemWins));
                        Assert.Empty(click(form, "button2_Click"));
                        Assert.True(form.finInport);
                    }
                    Assert.Equal(systemWins ? 150.0 : 170.0, TestFolder.Scalar("SELECT wv_pumpjou_all FROM suishitsu_kanri WHERE sokutei_dt = '2020-04-01 00:00:00' AND wv_pumpjou_1 = " + (systemWins ? 100 : 120) + ";"));
                }
                // The new April 2 row comes from a text date and has 0 mm of rain, so it is judged
                // fine.
                Assert.Equal("○", TestFolder.Scalar("SELECT seiten FROM suishitsu_kanri WHERE sokutei_dt = '2020-04-02 00:00:00' AND wv_pumpjou_all = 80;"));
            }
        }

        [Fact]
        public void SpecialAnalysisFillsTheDaysColumns()
        {
            using (TestFolder.WithTables())
            {
                //同じ日の削除済みの行（先に入っている）には書かない
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, del_flg) VALUES ('A市', '第一', '2020-04-01 00:00:00', 1);");
                // The active record already holds 9 in analysis 2. Because the file's analysis 2
                // column is empty, the merge must leave it null, and the deleted record with the
                // same key must stay untouched.
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, bod_exbunseki_2) VALUES ('A市', '第一', '2020-04-01 00:00:00', 9);");
                // Rows 1 to 3 hold the key, row 5 the analysis headings, row 6 their names and row
                // 7 the BOD values.
                string path = makeBook("special_analysis", new object[,] {
                    { "管理者", "A市", null }, { "処理場", "第一", null }, { "測定日", new DateTime(2020, 4, 1), null }, { null, null, null },
                    { null, "別途分析1", "別途分析2" },
                    { "名称", "放流口", "流入渠" },
                    { "BOD", 3.14, null } });

                using (FormC1MergeSpecialAnalysis form = new FormC1MergeSpecialAnalysis())
                {
                    form.Show();
                    Assert.Empty(click(form, "button1_Click", path));
                    Assert.Empty(click(form, "button2_Click"));
                    Assert.True(form.finInport);
                }
                // Exactly one undeleted record matches, with 3.14 stored as 3.1 and analysis 2
                // cleared.
                Assert.Equal(1L, TestFolder.Scalar("SELECT COUNT(*) FROM suishitsu_kanri WHERE del_flg IS NULL AND name_exbunseki_1 = '放流口' AND bod_exbunseki_1 = 3.1 AND name_exbunseki_2 = '流入渠' AND bod_exbunseki_2 IS NULL;"));
            }
        }

        [Fact]
        public void SpecialAnalysisRefusesADayWithoutRecord()
        {
            using (TestFolder.WithTables())
            {
                string path = makeBook("special_analysis", new object[,] {
                    { "管理者", "A市" }, { "処理場", "第一" }, { "測定日", "2020/04/01" }, { null, null },
                    { null, "別途分析1" },
                    { "BOD", 3 } });

                using (FormC1MergeSpecialAnalysis form = new FormC1MergeSpecialAnalysis())
                {
                    form.Show();
                    // With no record for that manager, plant and date, loading stops with the
                    // message and the import button stays disabled.
                    Assert.Equal(new[] { "システム内に管理者、処理場、測定日を同じくするデータが存在しないので読込できません" }, click(form, "button1_Click", path));
                    Assert.False(form.Controls["button2"].Enabled);
                }
            }
        }
    }
}
