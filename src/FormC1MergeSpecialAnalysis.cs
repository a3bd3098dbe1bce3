/*
 * Imports per-site special analysis results from an Excel workbook into records that already exist
 * in the suishitsu_kanri table. On load, the grid gets one column for each of the three key fields
 * and one for each configuration entry whose header starts with 別分1. Choosing a file reads the
 * special_analysis sheet into one grid row per numbered site column and checks each value against
 * the column configuration. The first bad value stops the read and paints that cell red. Reading
 * is enabled only after a full, error-free check. It then writes every row back in a single
 * transaction, sets finInport and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Data.SQLite;
using ClosedXML.Excel;

namespace WindowsFormsApplication1
{
    public partial class FormC1MergeSpecialAnalysis : Form
    {
        /// <summary>
        /// Becomes true only at the end of button2_Click, just before the form closes, so it stays
        /// false when the form is left through button3 or the window's close box.
        /// </summary>
        public bool finInport
        {
            get; set;
        }
        /// <summary>
        /// Shared column configuration list. Code here reaches entries by position through cc.index
        /// and ColumnsConfigSet.nameToIndex, so each entry's index is expected to match its
        /// position in the list.
        /// </summary>
        List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;
        List<KanrisyaSyorijou> kanrisyaSyorijouList = new List<KanrisyaSyorijou>();
        Color sortColumnHeaderBackColorASC = Color.FromArgb(230, 230, 162);
        Color sortColumnHeaderBackColorDESC = Color.FromArgb(198, 198, 230);
        Color sortColumnBackColorASC = Color.FromArgb(255, 255, 180);
        Color sortColumnBackColorDESC = Color.FromArgb(220, 220, 255);
        /// <summary>
        /// Blue marks the status label when the file checked out; red marks the status label and
        /// any offending grid cells on failure.
        /// </summary>
        Color correctColor = Color.FromArgb(0, 0, 255);
        Color errorColor = Color.FromArgb(255, 0, 0);
        Color fromDBColor = Color.FromArgb(255, 255, 255);
        Color fromFileColor = Color.FromArgb(200, 255, 150);
        public FormC1MergeSpecialAnalysis()
        {
            InitializeComponent();
        }

        private void Form6ImportFile_Load(object sender, EventArgs e)
        {
            dataGridViewTempInitialize();
        }
        /// <summary>
        /// Builds the grid's columns from ccSet and keeps only the three key columns and the 別分1
        /// item columns. Header text, unit line, alignment, format and value type all come from the
        /// configuration entry.
        /// </summary>
        private void dataGridViewTempInitialize()
        {
            //DataGridView DB Double Buffer 処理
            typeof(DataGridView).GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dataGridViewTemp, true, null);


            // Header styles can only use the custom colours and wrap settings once visual styles
            // are switched off.
            dataGridViewTemp.EnableHeadersVisualStyles = false;
            dataGridViewTemp.ColumnHeadersHeight = 34;


            DataGridViewTextBoxColumn[] cols = new DataGridViewTextBoxColumn[ccSet.Count];
            int i = 0;
            foreach (ColumnConfig cc in ccSet)
            {
                // The length test guards the three-character Substring below, so shorter header
                // texts are skipped and never become columns.
                if (cc.HeaderText.Length > 2)
                {
                    if (cc.Name == "kanrisya" || cc.Name == "syorijou" || cc.Name == "sokutei_dt" || cc.HeaderText.Substring(0, 3) == "別分1")
                    {
                        cols[i] = new DataGridViewTextBoxColumn();
                        cols[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        cols[i].Resizable = DataGridViewTriState.False;
                        cols[i].ReadOnly = true;

                        // The 別分1 prefix is stripped for display, and the stripped text is also
                        // what button1_Click looks for in column A of the sheet.
                        cols[i].HeaderText = cc.HeaderText.Replace("別分1", "");
                        if (!string.IsNullOrEmpty(cc.unit))
                        {
                            cols[i].HeaderText += "\n" + cc.unit;
                        }
                        else
                        {
                            // Without a unit there is no second header line, so wrapping is turned
                            // off to keep the header on one line.
                            cols[i].HeaderCell.Style.WrapMode = DataGridViewTriState.False;
                        }
                        cols[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        cols[i].Name = cc.Name;
                        cols[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                        cols[i].DefaultCellStyle.Alignment = cc.Alignment;
                        cols[i].DefaultCellStyle.Format = cc.Format;
                        cols[i].DefaultCellStyle.NullValue = null;
                        // The value type follows the display format. An empty format gives String,
                        // N0 gives Int32, N1 to N5 give Decimal, and a format beginning yyyy/MM/dd
                        // gives DateTime.
                        Type vType = Type.GetType("System.String");
                        if (cc.Format == "")
                        {
                            vType = Type.GetType("System.String");
                        }
                        else if (cc.Format == "N0")
                        {
                            vType = Type.GetType("System.Int32");
                        }
                        else if (cc.Format == "N1")
                        {
                            vType = Type.GetType("System.Decimal");
                        }
                        else if (cc.Format == "N2")
                        {
                            vType = Type.GetType("System.Decimal");
                        }
                        else if (cc.Format == "N3")
                        {
                            vType = Type.GetType("System.Decimal");
                        }
                        else if (cc.Format == "N4")
                        {
                            vType = Type.GetType("System.Decimal");
                        }
                        else if (cc.Format == "N5")
                        {
                            vType = Type.GetType("System.Decimal");
                        }
                        else if (cc.Format.Substring(0, 10) == "yyyy/MM/dd")
                        {
                            vType = Type.GetType("System.DateTime");
                        }
                        cols[i].ValueType = vType;

                        dataGridViewTemp.Columns.Add(cols[i]);
                        i++;
                    }
                }
            }



            //自動調整
            dataGridViewTemp.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
            // Header-based autosizing runs first, and then the three key columns get their
            // configured widths.
            dataGridViewTemp.Columns["kanrisya"].Width = ccSet[ColumnsConfigSet.nameToIndex("kanrisya")].Width;
            dataGridViewTemp.Columns["syorijou"].Width = ccSet[ColumnsConfigSet.nameToIndex("syorijou")].Width;
            dataGridViewTemp.Columns["sokutei_dt"].Width = ccSet[ColumnsConfigSet.nameToIndex("sokutei_dt")].Width;
            // name_exbunseki_1 must exist among the configured 別分1 columns, because this line and
            // the Frozen line below index it by name.
            dataGridViewTemp.Columns["name_exbunseki_1"].Width = 80;
            foreach (DataGridViewColumn dgvc in dataGridViewTemp.Columns)
            {
                // Sets a 50-pixel floor so that narrow headers still leave room for values.
                if (dgvc.Width < 50)
                {
                    dgvc.Width = 50;
                }
            }






            // This overrides the NotSortable set per column above, so header clicks no longer sort
            // on their own and sorting has to be done in code.
            foreach (var col in dataGridViewTemp.Columns)
            {
                ((DataGridViewColumn)col).SortMode = DataGridViewColumnSortMode.Programmatic;
            }


            // Freezing this column keeps it and the columns to its left visible during horizontal
            // scrolling.
            dataGridViewTemp.Columns["name_exbunseki_1"].Frozen = true;

        }

        /// <summary>
        /// Lowering each column's FillWeight from the default of 100 keeps the grid's total fill
        /// weight below its 65535 limit when many configured columns are added.
        /// </summary>
        private void dataGridViewTemp_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            e.Column.FillWeight = 1;

        }



        /// <summary>
        /// Clearing the current cell on every row paint keeps any cell from showing the
        /// current-cell highlight.
        /// </summary>
        private void dataGridViewTemp_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            //Current CellのDataGridViewCellStyleを解除する。
            dataGridViewTemp.CurrentCell = null;

        }

        /// <summary>
        /// Validates a chosen workbook and loads it into the grid. Reading stays disabled unless
        /// every site column passes. Rows added before a failure stay visible, with the bad cell in
        /// red.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            ofd.Filter = "Excel ブック(*.xlsx)|*.xlsx";
            ofd.FilterIndex = 1;
            ofd.Title = "別途分析ファイル選択";
            ofd.RestoreDirectory = true;
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;

            //ダイアログを表示する
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Earlier results are cleared and reading is disabled before any checks, so a
                // failed check never leaves a stale, enabled import.
                dataGridViewTemp.Rows.Clear();
                label1.Text = "ファイル：" + ofd.FileName;
                button2.Enabled = false;
                if (string.IsNullOrEmpty(ofd.FileName) || !System.IO.File.Exists(ofd.FileName))
                {
                    return;
                }

                FormA2ProgressSplash f2 = new FormA2ProgressSplash();
                f2.Owner = this;
                this.dataGridViewTemp.SuspendLayout();
                try
                {
                    // FileShare.ReadWrite lets the workbook be opened while another program still
                    // holds it.
                    using (var stream = new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var xlbook = new XLWorkbook(stream, XLEventTracking.Disabled))
                    {
                        IXLWorksheet sheet;
                        if (!xlbook.TryGetWorksheet("special_analysis", out sheet))
                        {
                            throw new Exception("このエクセルファイルにはシート「special_analysis」がありません" + "\n" + "データが入ったシートの名前は「special_analysis」にしてください");
                        }
                        {
                            // Cells B1, B2 and B3 hold the key shared by every site column:
                            // kanrisya, syorijou and the measurement date.
                            string kanrisya = sheet.Cell(1, 2).Value.ToString();
                            string syorijou = sheet.Cell(2, 2).Value.ToString();
                            string sDate = sheet.Cell(3, 2).Value.ToString();
                            DateTime dt;
                            string sokuteiDT = "";

                            // A parsable date becomes the midnight string used in queries, and dt
                            // is re-parsed from it so the grid shows the date with no time part.
                            // An unparsable date leaves sokuteiDT empty, so the existence query
                            // below finds nothing and the read fails.
                            if (DateTime.TryParse(sDate, out dt))
                            {
                                sokuteiDT = dt.ToString("yyyy-MM-dd") + " 00:00:00";
                                dt = DateTime.Parse(sokuteiDT);
                            }

                            int lastRowNum = sheet.LastRowUsed().RowNumber();
                            // The array is sized one past the last used row so that each index
                            // equals its sheet row number. Entries 0 to 5 stay null because item
                            // names start at row 6.
                            string[] itemNameOnTemp = new string[lastRowNum + 1];
                            for (int row = 6; row <= lastRowNum; row++)
                            {
                                itemNameOnTemp[row] = sheet.Cell(row, 1).Value.ToString();
                            }

                            // Site column n must sit at sheet column n+1 with a row 5 header of
                            // exactly 別途分析n. For example, column C must read 別途分析2. A column whose
                            // header does not match is skipped without an error.
                            for (int col = 1; col <= MaxSizeConfig.maxSpecialAnalysis; col++)
                            {
                                if (sheet.Cell(5, col + 1).Value.ToString() == ("別途分析" + col.ToString()))
                                {
                                    dataGridViewTemp.Rows.Add();

                                    int rowindex = dataGridViewTemp.Rows.Count - 1;

                                    dataGridViewTemp.Rows[rowindex].HeaderCell.Value = "別途分析" + col.ToString();

                                    dataGridViewTemp.Rows[rowindex].Cells["kanrisya"].Value = kanrisya;
                                    dataGridViewTemp.Rows[rowindex].Cells["syorijou"].Value = syorijou;
                                    dataGridViewTemp.Rows[rowindex].Cells["sokutei_dt"].Value = dt;

                                    // The existence check runs again for every accepted site
                                    // column even though the key is the same each time. A missing
                                    // record paints the key cells red and aborts the whole read.
                                    using (SQLiteConnection cn = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn.Open();
                                        using (SQLiteCommand cm = cn.CreateCommand())
                                        {
                                            cm.CommandText = "SELECT * FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya = @kanrisya"
                                                + " AND syorijou = @syorijou"
                                                + " AND sokutei_dt = @sokutei_dt;";
                                            cm.Parameters.Add(new SQLiteParameter("@kanrisya", kanrisya));
                                            cm.Parameters.Add(new SQLiteParameter("@syorijou", syorijou));
                                            cm.Parameters.Add(new SQLiteParameter("@sokutei_dt", sokuteiDT));

                                            using (SQLiteDataReader dr = cm.ExecuteReader())
                                            {
                                                if (dr.Read())
                                                {
                                                    if (dr.IsDBNull(0))
                                                    {
                                                        dataGridViewTemp.Rows[rowindex].Cells["kanrisya"].Style.BackColor = errorColor;
                                                        dataGridViewTemp.Rows[rowindex].Cells["syorijou"].Style.BackColor = errorColor;
                                                        dataGridViewTemp.Rows[rowindex].Cells["sokutei_dt"].Style.BackColor = errorColor;
                                                        throw new Exception("システム内に管理者、処理場、測定日を同じくするデータが存在しないので読込できません");
                                                    }
                                                }
                                                else
                                                {
                                                    dataGridViewTemp.Rows[rowindex].Cells["kanrisya"].Style.BackColor = errorColor;
                                                    dataGridViewTemp.Rows[rowindex].Cells["syorijou"].Style.BackColor = errorColor;
                                                    dataGridViewTemp.Rows[rowindex].Cells["sokutei_dt"].Style.BackColor = errorColor;
                                                    throw new Exception("システム内に管理者、処理場、測定日を同じくするデータが存在しないので読込できません");
                                                }
                                            }
                                        }
                                    }


                                    // Fills the new row's item cells. Each 別分1 configuration entry
                                    // is matched to a sheet row by its stripped header text.
                                    foreach (ColumnConfig cc in ccSet)
                                    {
                                        if (cc.HeaderText.Length > 2)
                                        {
                                            if (cc.HeaderText.Substring(0, 3) == "別分1")
                                            {
                                                int rowNum = Array.IndexOf(itemNameOnTemp, cc.HeaderText.Replace("別分1", ""));
                                                // IndexOf returns -1 when the item is not listed in
                                                // column A, and then the cell stays empty. Any real
                                                // match is at row 6 or later, so any result above 0
                                                // is a hit.
                                                if (rowNum > 0)
                                                {
                                                    string v = sheet.Cell(rowNum, col + 1).Value.ToString();

                                                    // Numeric formats are parsed and rounded before the
                                                    // range check, so the check sees the rounded value.
                                                    // A blank cell is stored as null and is not an
                                                    // error.
                                                    if (cc.Format == "N0" || cc.Format == "N1" || cc.Format == "N2" || cc.Format == "N3" || cc.Format == "N4" || cc.Format == "N5")
                                                    {
                                                        if (string.IsNullOrEmpty(v))
                                                        {
                                                            dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = null;
                                                        }
                                                        else
                                                        {
                                                            decimal vDec;
                                                            if (decimal.TryParse(v, out vDec))
                                                            {
                                                                vDec = ColumnsConfigSet.roundingByName(vDec, cc.Name);
                                                                if (vDec < ccSet[cc.index].Minimum)
                                                                {
                                                                    // The raw text is put in the cell before throwing,
                                                                    // so the user sees the offending value in red. The
                                                                    // message gives the cell's Excel address, built from
                                                                    // col+1 and rowNum.
                                                                    dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = v;
                                                                    dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Style.BackColor = errorColor;
                                                                    throw new Exception("数値データの列の値が下限以下の行があります" + "\n" + "セル：" + FunctionForExcel.columnNoToLetter(col + 1) + rowNum.ToString() + "\n" + "値：" + v);
                                                                }
                                                                else if (vDec > ccSet[cc.index].Maximum)
                                                                {
                                                                    dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = v;
                                                                    dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Style.BackColor = errorColor;
                                                                    throw new Exception("数値データの列の値が上限以上の行があります" + "\n" + "セル：" + FunctionForExcel.columnNoToLetter(col + 1) + rowNum.ToString() + "\n" + "値：" + v);
                                                                }
                                                                else
                                                                {
                                                                    dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = vDec;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = v;
                                                                dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Style.BackColor = errorColor;
                                                                throw new Exception("数値データの列の値が数値でない行があります" + "\n" + "セル：" + FunctionForExcel.columnNoToLetter(col + 1) + rowNum.ToString() + "\n" + "値：" + v);
                                                            }
                                                        }
                                                    }
                                                    else if (cc.inputType == "ComboBox")
                                                    {
                                                        // Values are matched exactly against the comma-split
                                                        // Items list. An empty cell passes only if that list
                                                        // has an empty entry, such as from a trailing comma.
                                                        if (Array.IndexOf(ccSet[cc.index].Items.Split(','), v) > -1)
                                                        {
                                                            dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = v;
                                                        }
                                                        else
                                                        {
                                                            dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = v;
                                                            dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Style.BackColor = errorColor;
                                                            throw new Exception("選択データの列に選択対象外の値が入っている行があります" + "\n" + "セル：" + FunctionForExcel.columnNoToLetter(col + 1) + rowNum.ToString() + "\n" + "値：" + v);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Any other input type is copied as text without
                                                        // validation.
                                                        dataGridViewTemp.Rows[rowindex].Cells[cc.Name].Value = v;
                                                    }

                                                }
                                            }
                                        }
                                    }


                                }
                            }
                            // Reaching this point means every accepted site column passed, and the
                            // row count is reported as the number of sites ready to read.
                            if (dataGridViewTemp.RowCount > 0)
                            {
                                label2.Text = string.Format("読込できます（{0}箇所）　読込ボタンを押してください", dataGridViewTemp.RowCount);
                                label2.ForeColor = correctColor;
                                button2.Enabled = true;
                            }
                            else
                            {
                                throw new Exception("読込できる行がありません");
                            }
                        }
                    }
                }
                catch (System.FormatException ex)
                {
                    // The type name is compared as a string to tell an unreadable workbook apart
                    // from other FormatExceptions. Only that case gets a fixed message instead of
                    // the exception text.
                    if (ex.GetType().ToString() == "System.IO.FileFormatException")
                    {
                        label2.Text = "読込できません。ファイルを修正するか他のファイルを選択してください";
                        label2.ForeColor = errorColor;
                        MessageBox.Show("有効なエクセルファイルではありません");
                    }
                    else
                    {
                        label2.Text = "読込できません。ファイルを修正するか他のファイルを選択してください";
                        label2.ForeColor = errorColor;
                        MessageBox.Show(ex.Message);
                    }
                }
                catch (System.Exception ex)
                {
                    label2.Text = "読込できません。ファイルを修正するか他のファイルを選択してください";
                    label2.ForeColor = errorColor;
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Runs on success and on every failure path, undoing SuspendLayout and
                    // discarding the progress form. Activate brings this form back to the front.
                    dataGridViewTemp.ResumeLayout();
                    f2.Close();
                    f2.Dispose();
                    Activate();
                }


            }
        }

        /// <summary>
        /// Writes each grid row into its matching suishitsu_kanri record inside one transaction.
        /// Whatever the outcome, it closes the form with finInport set.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            button1.Enabled = false;
            button2.Enabled = false;
            button3.Enabled = false;

            FormA2ProgressSplash f2 = new FormA2ProgressSplash();
            f2.Owner = this;
            f2.Show();
            f2.Refresh();
            f2.ProgressMessage = "別途分析ファイル読込中";
            // One timestamp is taken before the loop, so every updated record gets the same
            // input_dt.
            string dtTouroku = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            using (SQLiteConnection cn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                cn.Open();
                // All rows share this transaction. A failure on any row rolls back the updates
                // already made for earlier rows.
                using (SQLiteTransaction tran = cn.BeginTransaction())
                {
                    try
                    {
                        foreach (DataGridViewRow row in dataGridViewTemp.Rows)
                        {
                            // The record is looked up again here because the database may have
                            // changed since the file was checked. An id below 1 means no live
                            // record matched.
                            int id = -1;
                            using (SQLiteCommand cm = cn.CreateCommand())
                            {
                                cm.CommandText = "SELECT id FROM suishitsu_kanri"
                                    + " WHERE kanrisya = @kanrisya"
                                    + " AND syorijou = @syorijou"
                                    + " AND sokutei_dt = @sokutei_dt"
                                    + " AND del_flg IS NULL;";
                                cm.Parameters.Add(new SQLiteParameter("@kanrisya", row.Cells["kanrisya"].Value));
                                cm.Parameters.Add(new SQLiteParameter("@syorijou", row.Cells["syorijou"].Value));
                                cm.Parameters.Add(new SQLiteParameter("@sokutei_dt", row.Cells["sokutei_dt"].Value));

                                using (SQLiteDataReader dr = cm.ExecuteReader())
                                {
                                    //存在チェック
                                    if (dr.Read() && !dr.IsDBNull(0))
                                    {
                                        id = dr.GetInt32(0);
                                    }
                                }
                            }
                            if (id < 1)
                            {
                                throw new Exception("システム内に管理者、処理場、測定日を同じくするデータが存在しないので読込できません");
                            }

                            // The row header 別途分析n gives the site number n as a string. For
                            // example, 別途分析3 gives 3.
                            string bi = row.HeaderCell.Value.ToString().Replace("別途分析", "");
                            using (SQLiteCommand cm = cn.CreateCommand())
                            {
                                string baseUpdSql = "UPDATE suishitsu_kanri SET ";
                                string setUpdSql = "";
                                string tailUpdSql = " WHERE id = @id;";

                                setUpdSql += "input_dt = @input_dt";
                                cm.Parameters.Add(new SQLiteParameter("@input_dt", dtTouroku));


                                // Builds one UPDATE that sets input_dt plus one assignment per
                                // item column. Parameters are named after the grid column index,
                                // so names stay unique within the statement.
                                for (int col = 0; col < dataGridViewTemp.Columns.Count; col++)
                                {
                                    string colName = dataGridViewTemp.Columns[col].Name;

                                    if (colName != "kanrisya" && colName != "syorijou" && colName != "sokutei_dt")
                                    {

                                        // The item column's last character is replaced by the site
                                        // number. For example, name_exbunseki_1 on the 別途分析3 row
                                        // becomes name_exbunseki_3. That name must exist in ccSet,
                                        // which supplies the input type and format used below.
                                        string sqlItemName = colName.Substring(0, colName.Length - 1) + bi;
                                        string v = null;
                                        if (row.Cells[col].Value != null)
                                        {
                                            v = row.Cells[col].Value.ToString();
                                        }

                                        ColumnConfig cc = ccSet[ColumnsConfigSet.nameToIndex(sqlItemName)];

                                        string vForDB = null;
                                        if (!string.IsNullOrEmpty(v))
                                        {
                                            if (cc.inputType == "DateTimePicker")
                                            {
                                                string dtput = null;
                                                DateTime dt;
                                                if (!string.IsNullOrEmpty(v))
                                                {
                                                    if (DateTime.TryParse(v, out dt))
                                                    {
                                                        // A date only gets a value for these two formats.
                                                        // Any other format, or text that does not parse,
                                                        // leaves dtput null, so NULL is written.
                                                        if (cc.Format == "yyyy/MM/dd ddd")
                                                        {
                                                            dtput = dt.ToString("yyyy-MM-dd") + " 00:00:00";
                                                        }
                                                        else if (cc.Format == "yyyy/MM/dd ddd HH:mm:ss")
                                                        {
                                                            dtput = dt.ToString("yyyy-MM-dd HH:mm:ss");
                                                        }
                                                    }
                                                }
                                                vForDB = dtput;
                                            }
                                            else if (cc.inputType == "NumericUpDown")
                                            {
                                                string numput = null;
                                                decimal num;
                                                if (!string.IsNullOrEmpty(v))
                                                {
                                                    if (decimal.TryParse(v, out num))
                                                    {
                                                        // Parsed numbers are converted for storage using the
                                                        // column's format. Text that does not parse leaves
                                                        // numput null, so NULL is written.
                                                        numput = FunctionForDatabase.decConvForDB(num, cc.Format).ToString();
                                                    }
                                                }
                                                vForDB = numput;
                                            }
                                            else
                                            {
                                                vForDB = v;
                                            }
                                        }

                                        // Empty values are still assigned, writing NULL. Every
                                        // item column for that site is therefore overwritten, not
                                        // just the ones filled in the file.
                                        setUpdSql += ", " + sqlItemName + " = @p" + col.ToString();
                                        cm.Parameters.Add(new SQLiteParameter("@p" + col.ToString(), vForDB));

                                    }
                                }
                                cm.CommandText = baseUpdSql + setUpdSql + tailUpdSql;
                                cm.Parameters.Add(new SQLiteParameter("@id", id));
                                // The number of affected rows is not checked. A record removed
                                // between the lookup and this update makes no change and raises no
                                // error.
                                cm.ExecuteNonQuery();
                            }

                        }
                        tran.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        // The message is shown and the method carries on, so the form still closes
                        // and finInport is still set to true after a rollback.
                        tran.Rollback();
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        cn.Close();
                    }
                }
            }
            f2.Close();
            f2.Dispose();

            finInport = true;
            this.Close();

        }

        /// <summary>
        /// Closes the form without writing anything, leaving finInport false.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }







        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null test is what guards this
            // call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region フォーム デザイナーで生成されたコード
        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormC1MergeSpecialAnalysis));
            this.dataGridViewTemp = new DataGridView();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTemp)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewTemp
            // 
            this.dataGridViewTemp.AllowUserToAddRows = false;
            this.dataGridViewTemp.AllowUserToDeleteRows = false;
            this.dataGridViewTemp.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.dataGridViewTemp.BorderStyle = BorderStyle.None;
            this.dataGridViewTemp.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dataGridViewTemp.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTemp.ColumnHeadersHeight = 34;
            this.dataGridViewTemp.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewTemp.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewTemp.Location = new Point(0, 85);
            this.dataGridViewTemp.Margin = new Padding(0, 5, 0, 0);
            this.dataGridViewTemp.MultiSelect = false;
            this.dataGridViewTemp.Name = "dataGridViewTemp";
            this.dataGridViewTemp.ReadOnly = true;
            this.dataGridViewTemp.RowHeadersWidth = 100;
            this.dataGridViewTemp.RowTemplate.Height = 21;
            this.dataGridViewTemp.RowTemplate.Resizable = DataGridViewTriState.False;
            this.dataGridViewTemp.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTemp.Size = new Size(1008, 514);
            this.dataGridViewTemp.TabIndex = 100;
            this.dataGridViewTemp.TabStop = false;
            this.dataGridViewTemp.ColumnAdded += new DataGridViewColumnEventHandler(this.dataGridViewTemp_ColumnAdded);
            this.dataGridViewTemp.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.dataGridViewTemp_RowPrePaint);
            // 
            // button1
            // 
            this.button1.BackColor = Color.White;
            this.button1.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button1.Location = new Point(9, 10);
            this.button1.Name = "button1";
            this.button1.Size = new Size(85, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "ファイル選択";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.BackColor = Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(220)))), ((int)(((byte)(240)))));
            this.button2.Enabled = false;
            this.button2.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button2.Location = new Point(130, 10);
            this.button2.Name = "button2";
            this.button2.Size = new Size(85, 25);
            this.button2.TabIndex = 1;
            this.button2.Text = "読込";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.BackColor = Color.White;
            this.button3.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button3.Location = new Point(221, 10);
            this.button3.Name = "button3";
            this.button3.Size = new Size(85, 25);
            this.button3.TabIndex = 2;
            this.button3.Text = "キャンセル";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new Point(9, 40);
            this.label1.Name = "label1";
            this.label1.Size = new Size(68, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "ファイル：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new Point(9, 61);
            this.label2.Name = "label2";
            this.label2.Size = new Size(164, 18);
            this.label2.TabIndex = 2;
            this.label2.Text = "ファイルを選択してください";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new Point(312, 14);
            this.label3.Name = "label3";
            this.label3.Size = new Size(608, 18);
            this.label3.TabIndex = 2;
            this.label3.Text = "システムのデータにファイルの分析結果を統合します（システム内の同日の分析結果は全箇所上書きされます）";
            // 
            // FormC1MergeSpecialAnalysis
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(1008, 601);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridViewTemp);
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new Size(1024, 600);
            this.Name = "FormC1MergeSpecialAnalysis";
            this.ShowInTaskbar = false;
            this.Text = "別途分析ファイル読込";
            this.Load += new EventHandler(this.Form6ImportFile_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTemp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        /// <summary>
        /// button1 picks and checks a file. button2 starts disabled and is enabled only after a
        /// clean check; it writes the rows. button3 closes the form without writing.
        /// </summary>
        private Button button1;
        private Button button2;
        private Button button3;
        private Label label1;
        private Label label2;
        private Label label3;
        /// <summary>
        /// Read-only grid with one row per accepted site column. Its row header holds 別途分析n, which
        /// button2_Click uses to pick the target database columns.
        /// </summary>
        private DataGridView dataGridViewTemp;








        private System.ComponentModel.IContainer components;
    }



}
