/*
 * Main window for browsing water-quality records held in SQLite. On load it makes sure the tables
 * and setting rows exist, builds the grid columns from the column definitions, and creates the
 * print-column settings form once for reuse. Two combo boxes then drive a fixed refresh chain:
 * dataSelectConstruction refills the manager/plant list and calls monthSelectConstruction, which
 * refills the month list and calls dataGridViewFill. Each step detaches its combo box's
 * SelectedIndexChanged handler while refilling, so the chain runs once per refresh. Menu handlers
 * open dialogs and restart the chain when a dialog reports new or changed data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Column definitions shared by grid construction and filling; dataGridViewFill reads
        /// reader column i for ccSet[i], so this order must match the column order returned by
        /// SELECT * on suishitsu_kanri.
        /// </summary>
        List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;
        /// <summary>
        /// Backing list for comboBox1; one entry per manager/plant pair that has undeleted rows.
        /// </summary>
        BindingList<KanrisyaSyorijou> KSCBItem = new BindingList<KanrisyaSyorijou>();
        /// <summary>
        /// Backing list for comboBox2; months of the selected plant, newest first.
        /// </summary>
        BindingList<SelectableMonth> SMCBItem = new BindingList<SelectableMonth>();

        /// <summary>
        /// 帳票印刷列設定フォーム（起動時に生成しておき、使い回す）
        /// </summary>
        Form7SettingPrintFormPreMake form7;

        public Form1()
        {
            InitializeComponent();
            //帳票ごとの列設定メニュー
            for (int i = 1; i <= MaxSizeConfig.maxPrintForm; i++)
            {
                // One submenu item per print form, numbered from 1 to maxPrintForm inclusive.
                ToolStripMenuItem item = new ToolStripMenuItem("帳票" + i.ToString());
                // The number is stored in Tag so the single shared handler can tell which form was
                // chosen.
                item.Tag = i;
                item.Click += new EventHandler(this.printFormSettingMenu_Click);
                printFormSettingMenu.DropDownItems.Add(item);
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            FormA1OpeningSplash winSplash = new FormA1OpeningSplash();
            winSplash.Show();
            winSplash.ProgressMessage = "データベース準備中";
            // Lets the splash paint its message before the blocking database work starts.
            Application.DoEvents();

            //テーブルと設定の行が無ければ作る
            FunctionForDatabase.createTables();
            // Runs after createTables, because these rows go into the tables it creates.
            FunctionForDatabase.setPrintFormRow();
            FunctionForDatabase.setSuishitsuKanriRow();
            SyorijouConfigSet.presetSyorijouConfigSet();

            winSplash.ProgressMessage = "一覧表生成中";
            // Columns are built before form7 is handed the grid, so form7 sees the full column
            // set.
            dataGridViewInitialize();

            //帳票印刷列設定フォームを先に作っておく
            form7 = new Form7SettingPrintFormPreMake();
            form7.dgv = dataGridView1;
            form7.winSplash = winSplash;
            form7.preMake = true;
            // ShowDialog returns only once form7 is closed; the instance is kept rather than
            // disposed and reopened by printFormSettingMenu_Click.
            form7.ShowDialog();

            // DisplayMember is set before DataSource so the lists show selectionName from the
            // first binding.
            comboBox1.DisplayMember = "selectionName";
            comboBox1.DataSource = KSCBItem;
            comboBox2.DisplayMember = "selectionName";
            comboBox2.DataSource = SMCBItem;
            // Handlers are attached only after binding, so setting DataSource does not start the
            // refresh chain; dataSelectConstruction then runs it once explicitly.
            comboBox1.SelectedIndexChanged += new EventHandler(this.dataSelect_SelectedIndexChanged);
            comboBox2.SelectedIndexChanged += new EventHandler(this.monthSelect_SelectedIndexChanged);
            dataSelectConstruction();

            // The splash stays up until the lists and grid are filled.
            winSplash.Close();
            winSplash.Dispose();
            this.Activate();
        }

        /// <summary>
        /// 一覧表の列を列定義から作る
        /// </summary>
        private void dataGridViewInitialize()
        {
            // Clearing first lets this be called again without duplicating columns.
            dataGridView1.Columns.Clear();
            foreach (ColumnConfig cc in ccSet)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.Name = cc.Name;
                column.HeaderText = cc.HeaderText;
                if (!string.IsNullOrEmpty(cc.unit))
                {
                    // The unit goes on a second header line; the designer's fixed 40-pixel header
                    // height leaves room for two lines.
                    column.HeaderText += "\n" + cc.unit;
                }
                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                column.Width = cc.Width;
                column.FillWeight = 1;
                // Sorting is disabled so rows stay in the query's sokutei_dt order.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.DefaultCellStyle.Format = cc.Format;
                column.DefaultCellStyle.Alignment = cc.Alignment;
                column.Visible = cc.Visible;
                dataGridView1.Columns.Add(column);
            }
        }

        /// <summary>
        /// データのある管理者・処理場を選択リストに入れ直す
        /// </summary>
        private void dataSelectConstruction()
        {
            // The old selection is captured before Clear empties the list.
            KanrisyaSyorijou selected = (KanrisyaSyorijou)comboBox1.SelectedItem;
            // Detached so Clear and the index assignment below do not each trigger
            // monthSelectConstruction.
            comboBox1.SelectedIndexChanged -= new EventHandler(this.dataSelect_SelectedIndexChanged);
            KSCBItem.Clear();
            using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // GROUP BY yields one row per manager/plant pair; rows with del_flg set are
                    // excluded.
                    cmd.CommandText = "SELECT kanrisya, syorijou FROM suishitsu_kanri WHERE del_flg IS NULL GROUP BY kanrisya, syorijou ORDER BY kanrisya, syorijou;";
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            KSCBItem.Add(new KanrisyaSyorijou(reader.GetString(0), reader.GetString(1)));
                        }
                    }
                }
            }
            //前の選択が無ければ先頭を選ぶ
            comboBox1.SelectedIndex = selected != null && KSCBItem.Contains(selected) ? KSCBItem.IndexOf(selected) : KSCBItem.Count > 0 ? 0 : -1;
            // Reattached only after the new index is set; monthSelectConstruction is then called
            // exactly once.
            comboBox1.SelectedIndexChanged += new EventHandler(this.dataSelect_SelectedIndexChanged);
            monthSelectConstruction();
        }

        /// <summary>
        /// 選択中の処理場のデータのある月を選択リストに入れ直す
        /// </summary>
        private void monthSelectConstruction()
        {
            SelectableMonth selected = (SelectableMonth)comboBox2.SelectedItem;
            KanrisyaSyorijou ks = (KanrisyaSyorijou)comboBox1.SelectedItem;
            // Detached for the same reason as comboBox1 in dataSelectConstruction.
            comboBox2.SelectedIndexChanged -= new EventHandler(this.monthSelect_SelectedIndexChanged);
            SMCBItem.Clear();
            // With no plant selected, the month list stays empty and the grid ends up cleared.
            if (ks != null)
            {
                using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // substr(sokutei_dt, 1, 7) takes the yyyy-MM prefix of the stored
                        // timestamp text, giving one row per month; DESC puts the newest month
                        // first.
                        cmd.CommandText = "SELECT DISTINCT substr(sokutei_dt, 1, 7) AS ym FROM suishitsu_kanri WHERE kanrisya=@kanrisya AND syorijou=@syorijou AND del_flg IS NULL ORDER BY ym DESC;";
                        cmd.Parameters.AddWithValue("@kanrisya", ks.kanrisya);
                        cmd.Parameters.AddWithValue("@syorijou", ks.syorijou);
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string ym = reader.GetString(0);
                                // Characters 0–3 are the year and 5–6 the month, skipping the
                                // dash; int.Parse throws if the prefix is not numeric.
                                SMCBItem.Add(new SelectableMonth(int.Parse(ym.Substring(0, 4)), int.Parse(ym.Substring(5, 2))));
                            }
                        }
                    }
                }
            }
            // Defaults to the newest month; the loop below moves to the previously selected year
            // and month if it is still present.
            comboBox2.SelectedIndex = SMCBItem.Count > 0 ? 0 : -1;
            for (int i = 0; selected != null && i < SMCBItem.Count; i++)
            {
                if (SMCBItem[i].year == selected.year && SMCBItem[i].month == selected.month)
                {
                    comboBox2.SelectedIndex = i;
                }
            }
            comboBox2.SelectedIndexChanged += new EventHandler(this.monthSelect_SelectedIndexChanged);
            // Called directly, because the handler was detached while the index changed.
            dataGridViewFill();
        }

        /// <summary>
        /// 選択中の処理場・月のデータを一覧表に表示する
        /// </summary>
        private void dataGridViewFill()
        {
            // Cleared before the null checks, so a missing selection leaves an empty grid.
            dataGridView1.Rows.Clear();
            KanrisyaSyorijou ks = (KanrisyaSyorijou)comboBox1.SelectedItem;
            SelectableMonth sm = (SelectableMonth)comboBox2.SelectedItem;
            if (ks == null || sm == null)
            {
                return;
            }
            // The range is half-open from the 1st of the month to the 1st of the next; AddMonths
            // handles the year rollover, so month 12 ends at January of the following year.
            DateTime st = new DateTime(sm.year, sm.month, 1);
            using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM suishitsu_kanri WHERE kanrisya=@kanrisya AND syorijou=@syorijou AND sokutei_dt>=@st AND sokutei_dt<@ed AND del_flg IS NULL ORDER BY sokutei_dt;";
                    cmd.Parameters.AddWithValue("@kanrisya", ks.kanrisya);
                    cmd.Parameters.AddWithValue("@syorijou", ks.syorijou);
                    // Compared as text; this only orders correctly because the fixed-width,
                    // zero-padded format sorts the same way as time.
                    cmd.Parameters.AddWithValue("@st", st.ToString("yyyy-MM-dd HH:mm:ss"));
                    cmd.Parameters.AddWithValue("@ed", st.AddMonths(1).ToString("yyyy-MM-dd HH:mm:ss"));
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // One value per column definition; the reader must return at least
                            // ccSet.Count columns.
                            object[] values = new object[ccSet.Count];
                            for (int i = 0; i < ccSet.Count; i++)
                            {
                                if (reader.IsDBNull(i))
                                {
                                    values[i] = DBNull.Value;
                                }
                                else if (ccSet[i].Format.StartsWith("N"))
                                {
                                    // Columns with an N numeric format go through decConvFromDB
                                    // with that format.
                                    values[i] = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(reader, i), ccSet[i].Format);
                                }
                                else if (ccSet[i].Format.StartsWith("yyyy"))
                                {
                                    // Stored as text and parsed, so the column's yyyy… Format is
                                    // applied to a DateTime value.
                                    values[i] = DateTime.Parse(reader.GetString(i));
                                }
                                else
                                {
                                    values[i] = reader.GetValue(i);
                                }
                            }
                            dataGridView1.Rows.Add(values);
                        }
                    }
                }
            }
        }

        private void dataSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new plant changes which months exist, so the month list is rebuilt, which also
            // refills the grid.
            monthSelectConstruction();
        }

        private void monthSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            dataGridViewFill();
        }

        //データインポート
        private void dataImportMenu_Click(object sender, EventArgs e)
        {
            using (Form6ImportData form = new Form6ImportData())
            {
                form.ShowDialog(this);
                // The lists are rebuilt only when the dialog reports that an import finished.
                if (form.finInport) { dataSelectConstruction(); }
            }
        }

        //データファイルマージ
        private void dataMergeMenu_Click(object sender, EventArgs e)
        {
            using (FormB1MergeData form = new FormB1MergeData() { StartPosition = FormStartPosition.CenterParent })
            {
                form.ShowDialog(this);
                if (form.finInport) { dataSelectConstruction(); }
            }
        }

        //別途分析ファイル読込
        private void specialAnalysisMergeMenu_Click(object sender, EventArgs e)
        {
            using (FormC1MergeSpecialAnalysis form = new FormC1MergeSpecialAnalysis() { StartPosition = FormStartPosition.CenterParent })
            {
                form.ShowDialog(this);
                if (form.finInport) { dataSelectConstruction(); }
            }
        }

        //帳票印刷（一覧表と選択中の処理場・年月を渡す）
        private void printMenu_Click(object sender, EventArgs e)
        {
            using (Form31PrintPreviewPrintForm form = new Form31PrintPreviewPrintForm())
            {
                // The live controls are passed, so the print form reads the grid rows and the
                // current selections directly.
                form.dataGridView1 = dataGridView1;
                form.comboBox1 = comboBox1;
                form.comboBox2 = comboBox2;
                form.ShowDialog(this);
            }
        }

        //月報出力
        private void monthlyReportMenu_Click(object sender, EventArgs e)
        {
            using (FormD1MonthlyReportSelect form = new FormD1MonthlyReportSelect())
            {
                form.ShowDialog(this);
            }
        }

        //年報出力
        private void annualReportMenu_Click(object sender, EventArgs e)
        {
            using (FormD2AnnualReportSelect form = new FormD2AnnualReportSelect())
            {
                form.ShowDialog(this);
            }
        }

        //年度毎集計出力
        private void yearDataMenu_Click(object sender, EventArgs e)
        {
            using (FormD4YearDataSelect form = new FormD4YearDataSelect())
            {
                form.ShowDialog(this);
            }
        }

        //帳票印刷列設定（起動時に作っておいたフォームを帳票番号を指定して開く）
        private void printFormSettingMenu_Click(object sender, EventArgs e)
        {
            // Tag holds the boxed int set in the constructor; preMake is cleared so this opening
            // is not treated as the startup one.
            form7.printFormNo = (int)((ToolStripMenuItem)sender).Tag;
            form7.preMake = false;
            form7.ShowDialog(this);
        }

        //晴天日判定雨量設定（選択中の処理場）。変更されたら晴天日を再判定する
        private void seitenJudgeMenu_Click(object sender, EventArgs e)
        {
            KanrisyaSyorijou ks = (KanrisyaSyorijou)comboBox1.SelectedItem;
            // Nothing opens when no plant is selected.
            if (ks == null)
            {
                return;
            }
            using (Form8SettingSeitenJudge form = new Form8SettingSeitenJudge())
            {
                form.kanrisya = ks.kanrisya;
                form.syorijou = ks.syorijou;
                form.ShowDialog(this);
                if (form.changed)
                {
                    // Sunny-day judgement is redone for this plant only, then the lists and grid
                    // are rebuilt to show the result.
                    FunctionForDatabase.judgeSeitenUpdateDB(ks.kanrisya, ks.syorijou);
                    dataSelectConstruction();
                }
            }
        }
    }
}
