/*
 * Loads rows from the "data" sheet of a chosen .xlsx workbook into a read-only grid, combines each
 * row with any live suishitsu_kanri record that has the same kanrisya, syorijou and sokutei_dt,
 * and then writes the combined rows to the SQLite database. The grid's columns are built once at
 * load from ccSet, one per entry and in the same order, so a grid column index and a ccSet index
 * name the same field; both the load and the merge rely on this. button1_Click checks and fills
 * the grid and enables button2 only when no check threw. button2_Click then purges flagged
 * records, inserts or updates every grid row in one transaction, and runs the seiten update once
 * per kanrisya/syorijou pair. Cell colours record where each value came from: white for the
 * database, green for the file, red for the value that stopped the load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;
using System.IO;
using System.Drawing;
using ClosedXML.Excel;

namespace WindowsFormsApplication1

{
    public partial class FormB1MergeData : Form
    {
        /// <summary>
        /// Column definitions; the grid gets one column per entry in this order, so grid cell i,
        /// reader column i and ccSet[i] refer to the same field wherever the code indexes by
        /// position.
        /// </summary>
        private List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;
        /// <summary>
        /// Filled only in button2_Click after the commit, with the kanrisya/syorijou pairs found in
        /// the grid; each entry gets one seiten update.
        /// </summary>
        private List<KanrisyaSyorijou> kanrisyaSyorijouList = new List<KanrisyaSyorijou>();
        /// <summary>
        /// Header and cell back colours used by dataGridViewSort: the ASC pair for an ascending
        /// sort, the DESC pair for a descending one.
        /// </summary>
        private Color sortColumnHeaderBackColorASC = Color.FromArgb(230, 230, 162);
        private Color sortColumnHeaderBackColorDESC = Color.FromArgb(198, 198, 230);
        private Color sortColumnBackColorASC = Color.FromArgb(255, 255, 180);
        private Color sortColumnBackColorDESC = Color.FromArgb(220, 220, 255);
        /// <summary>
        /// label1 text colour after a load that passed every check; errorColor is used both for
        /// label1 after a failure and for the cell whose value stopped the load.
        /// </summary>
        private Color correctColor = Color.FromArgb(0, 0, 255);
        private Color errorColor = Color.FromArgb(255, 0, 0);
        /// <summary>
        /// Cell back colours that mark origin: fromDBColor for values copied from an existing
        /// record, fromFileColor for values taken from the workbook and for the key cells of rows
        /// that have no record yet.
        /// </summary>
        private Color fromDBColor = Color.FromArgb(255, 255, 255);
        private Color fromFileColor = Color.FromArgb(200, 255, 150);

        /// <summary>
        /// InitializeComponent only creates the controls; the data columns are added by the Load
        /// handler, so the grid has no columns until the form is shown.
        /// </summary>
        public FormB1MergeData()
        {
            InitializeComponent();
        }

        //Form6から受け取るための変数
        public bool finInport { get; set; }//インポートが終了

        //コンストラクタ
        #region

        //フォームロード時
        private void Form6ImportFile_Load(object sender, EventArgs e)
        {
            //DataGridViewTempを初期化
            dataGridViewTempInitialize();
        }

        #endregion

        //主要メソッド
        #region

        //DataGridViewTempを初期化
        private void dataGridViewTempInitialize()
        {
            //DataGridVieを点滅させないようにプロパティ（DoubleBuffered）をTrueに変更
            typeof(DataGridView).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dataGridViewTemp, true, null);

            //「ヘッダーのスタイルを～」の有効・無効、ヘッダーの高さ（DataGridViewはヘッダーの色を直接設定するため、必ず"false"にしておく）
            dataGridViewTemp.EnableHeadersVisualStyles = false;
            // Runs once from the Load handler. A header height of 34 leaves room for the two-line
            // headers of columns that carry a unit; headers are coloured directly by the sort
            // code, which is why visual header styles are turned off just above.
            dataGridViewTemp.ColumnHeadersHeight = 34;

            {
                // The array only holds each column while it is configured; every column is added
                // to the grid inside the loop, so grid column i is built from ccSet[i].
                DataGridViewTextBoxColumn[] dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn[ccSet.Count];

                int i = 0;//ccSetインデックス
                // The column value type follows the format string: empty means String, N0 means
                // Int32, N1 to N5 mean Decimal, and a format starting with yyyy/MM/dd means
                // DateTime; any other format keeps the String default.
                foreach (ColumnConfig c in ccSet)
                {
                    //列の格納形式を指定
                    //変数の作成
                    Type valType = Type.GetType("System.String");

                    //型の指定
                    if (c.Format == "")
                    {
                        valType = Type.GetType("System.String");
                    }
                    else if (c.Format == "N0")
                    {
                        valType = Type.GetType("System.Int32");
                    }
                    else if (c.Format == "N1")
                    {
                        valType = Type.GetType("System.Decimal");
                    }
                    else if (c.Format == "N2")
                    {
                        valType = Type.GetType("System.Decimal");
                    }
                    else if (c.Format == "N3")
                    {
                        valType = Type.GetType("System.Decimal");
                    }
                    else if (c.Format == "N4")
                    {
                        valType = Type.GetType("System.Decimal");
                    }
                    else if (c.Format == "N5")
                    {
                        valType = Type.GetType("System.Decimal");
                    }
                    else if (c.Format.Substring(0, 10) == "yyyy/MM/dd")
                    {
                        valType = Type.GetType("System.DateTime");
                    }

                    //列を作成
                    dataGridViewTextBoxColumn[i] = new DataGridViewTextBoxColumn();
                    dataGridViewTextBoxColumn[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    dataGridViewTextBoxColumn[i].Resizable = DataGridViewTriState.False;
                    dataGridViewTextBoxColumn[i].ReadOnly = true;
                    dataGridViewTextBoxColumn[i].HeaderText = c.HeaderText;
                    // A column with a unit gets the unit on a second header line and keeps the
                    // wrapping set in the designer's header style; without a unit wrapping is
                    // turned off so the name stays on one line.
                    if (!string.IsNullOrEmpty(c.unit))
                    {
                        //単位がある場合は表題名に追加
                        dataGridViewTextBoxColumn[i].HeaderText += "\n" + c.unit;
                    }
                    else
                    {
                        //単位がない場合はヘッダーを折り返さない
                        dataGridViewTextBoxColumn[i].HeaderCell.Style.WrapMode = DataGridViewTriState.False;
                    }
                    dataGridViewTextBoxColumn[i].HeaderCell.Style.Alignment = 
                        DataGridViewContentAlignment.MiddleCenter;
                    dataGridViewTextBoxColumn[i].Name = c.Name;
                    // NotSortable is temporary; once widths are applied every column is switched
                    // to Programmatic.
                    dataGridViewTextBoxColumn[i].SortMode = DataGridViewColumnSortMode.NotSortable;

                    //Visibleの設定
                    if(c.Visible == false || c.calculatedDecimal == true || c.calculatedString == true)
                    {
                        //Visible指定があればその指定で非表示にする
                        dataGridViewTextBoxColumn[i].Visible = false;
                    }
                    else
                    {
                        //指定がない場合は表示にする
                        dataGridViewTextBoxColumn[i].Visible = true;
                    }

                    //列の表示形式をセット
                    dataGridViewTextBoxColumn[i].DefaultCellStyle.Alignment = c.Alignment;
                    // The same Format string is compared literally in button1_Click and
                    // button2_Click to choose how a value is parsed and stored, so changing it in
                    // ccSet changes storage as well as display.
                    dataGridViewTextBoxColumn[i].DefaultCellStyle.Format = c.Format;

                    //TypeとDefaultCellStyleがおかしいと、DataGridView内の計算で障害が出るため
                    //ここでNullValueを指定している
                    dataGridViewTextBoxColumn[i].DefaultCellStyle.NullValue = null;

                    //列の格納タイプを指定
                    dataGridViewTextBoxColumn[i].ValueType = valType;

                    //追加
                    dataGridViewTemp.Columns.Add(dataGridViewTextBoxColumn[i]);

                    i++;
                }
            }
            //幅・スタイルを設定
            dataGridViewTemp.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
            // AutoResizeColumns first sizes every column to its header; an entry with a non-zero
            // Width then overrides that, so a Width of 0 means the header-fitted width.
            foreach (ColumnConfig c in ccSet)
            {
                if (c.Width != 0) { dataGridViewTemp.Columns[c.Name].Width = c.Width; }//WidthがあるものはWidthを適用
            }

            //管理者・処理場の表示
            dataGridViewTemp.Columns["kanrisya"].Visible = true;
            // These overrides come after the ccSet-driven visibility, so kanrisya and syorijou
            // show and input_dt stays hidden whatever their Visible flags say.
            dataGridViewTemp.Columns["syorijou"].Visible = true;
            dataGridViewTemp.Columns["input_dt"].Visible = false;

            //やっぱりSortModeを変える
            foreach(DataGridViewColumn c in dataGridViewTemp.Columns)
            {
                // Programmatic mode means a header click does not sort by itself; sorting happens
                // only through dataGridViewSort. Freezing sokutei_dt just after also freezes every
                // column to its left, so they stay in view while scrolling sideways.
                c.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            //測定日列を固定
            dataGridViewTemp.Columns["sokutei_dt"].Frozen = true;
        }
        #endregion

        //DataGridView処理
        #region

        //列を表示した際に発生
        private void dataGridViewTemp_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            //列数が多いためFillWeightを最小にする
            e.Column.FillWeight = 1;
        }

        //ヘッダーを左クリック
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only left clicks sort. Clicking the column that is already sorted flips its
            // direction; clicking any other column, or clicking when nothing is sorted, sorts
            // ascending. Example: right after a successful load sokutei_dt is already ascending,
            // so the first click on it sorts it descending.
            if (e.Button == MouseButtons.Left)
            {
                //クリックした列(sortbutton)を取得
                DataGridViewColumn sortColumn = dataGridViewTemp.Columns[e.ColumnIndex];

                //並び替えられているかの判定
                DataGridViewColumn sortedColumn = dataGridViewTemp.SortedColumn;
                bool sortASC;
                if(sortedColumn != null)
                {
                    if(sortedColumn == sortColumn)
                    {
                        //マウスクリックした列 = すでに並び替えられている列
                        if(dataGridViewTemp.SortOrder == SortOrder.Ascending)
                        {
                            //昇順に並んでいればか降順に並び替えるためのBoolをnoにセットする
                            sortASC = false;
                        }
                        else
                        {
                            //降順に並んでいれば昇順に並び替えるためのBoolにyesをセットする
                            sortASC = true;
                        }
                    }
                    else
                    {
                        //並び替えられている列でない場合はなんでも同じ
                        sortASC = true;
                    }
                }
                else
                {
                    //すでに並び替えがない場合は昇順に並び替えるためのBoolにyesをセットする
                    sortASC = true;
                }

                // The sort call also recolours the headers, so the highlight always follows the
                // last click.
                dataGridViewSort(dataGridViewTemp, sortColumn, sortASC);
            }
        }

        //dataGridViewをソートするさいの共通メソッド
        private void dataGridViewSort(DataGridView e,
            DataGridViewColumn sortColumn, bool sortASC)
        {
            // Sorts the grid by one column and marks it: that column gets the ASC or DESC header
            // and cell colours, and every other column is reset to the grid's default header and
            // cell back colour, so at most one column is highlighted. Colours set on single cells
            // during loading take precedence over a column's DefaultCellStyle, so origin and error
            // colours stay visible inside the sorted column.
            if (sortASC)
            {
                e.Sort(sortColumn, System.ComponentModel.ListSortDirection.Ascending);

                //ソートした列に色をつける
                sortColumn.HeaderCell.Style.BackColor = sortColumnHeaderBackColorASC;
                sortColumn.DefaultCellStyle.BackColor = sortColumnBackColorASC;
            }
            else
            {
                e.Sort(sortColumn, System.ComponentModel.ListSortDirection.Descending);

                //ソートした列に色をつける
                sortColumn.HeaderCell.Style.BackColor = sortColumnHeaderBackColorDESC;
                sortColumn.DefaultCellStyle.BackColor = sortColumnBackColorDESC;
            }

            foreach (DataGridViewColumn c in e.Columns)
            {
                if (c != sortColumn)
                {
                    c.HeaderCell.Style.BackColor = e.ColumnHeadersDefaultCellStyle.BackColor;
                    c.DefaultCellStyle.BackColor = e.DefaultCellStyle.BackColor;
                }
            }
        }

        //行が更新されるとき
        private void dataGridViewTemp_RowPrePaint(object sender,
            DataGridViewRowPrePaintEventArgs e)
        {
            //選択したセルをnullにする
            dataGridViewTemp.CurrentCell = null;
        }

        #endregion

        //ボタン処理
        #region

        //ファイル選択ボタン
        private void button1_Click(object sender, EventArgs e)
        {
            // Lets the user pick an .xlsx workbook and rebuilds the preview from it. Every
            // confirmed selection starts from an empty grid and a disabled merge button, so
            // button2 can only be used on rows that were all read without a thrown check.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            ofd.Filter = "Excel ブック(*.xlsx)|*.xlsx";
            ofd.FilterIndex = 1;
            ofd.Title = "マージファイル選択";
            ofd.RestoreDirectory = true;
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Rows from an earlier pick are dropped before the file is opened, so after a
                // failure the grid holds only the rows read up to the failing one.
                dataGridViewTemp.Rows.Clear();

                // 1-based worksheet row of the data line being read.
                int rowNo1;

                label6.Text = ofd.FileName;

                button2.Enabled = false;

                // The dialog already checked that the file exists; if it is missing now, nothing
                // else happens and the grid stays empty.
                if (!string.IsNullOrEmpty(ofd.FileName) && File.Exists(ofd.FileName))
                {
                    FormA2ProgressSplash formA2ProgressSplash = new FormA2ProgressSplash();
                    formA2ProgressSplash.Owner = this;

                    // Paired with ResumeLayout in the finally block, which runs on every exit from
                    // the try, including the cancel return and every thrown check.
                    dataGridViewTemp.SuspendLayout();

                    //ファイル選択時のチェック
                    try
                    {
                        // FileShare.ReadWrite lets the workbook be opened while another process
                        // holds it open for writing; access is read-only, and the stream and
                        // workbook are disposed when the using block ends.
                        using (var file = new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (var workbook = new XLWorkbook(file, XLEventTracking.Disabled))
                        {
                            // Only the sheet named "data" is read; a missing sheet ends the load
                            // through the generic catch, which shows this message.
                            if (!workbook.TryGetWorksheet("data", out var worksheet)) { throw new Exception("このエクセルファイルにはシート「data」がありません\nデータが入ったシートの名前は「data」にしてください"); }
                            {
                                // The header scan covers columns 1 through the last used column;
                                // headerText and headerccIndex are 0-based, so index cc belongs to
                                // worksheet column cc + 1.
                                int lastColumnNo = worksheet.LastColumnUsed().ColumnNumber();
                                var headerText = new string[lastColumnNo];
                                var headerccIndex = new int[lastColumnNo];

                                //ヘッダーからいろいろ情報取得
                                for (int cc = 0; cc < lastColumnNo; cc++)
                                {
                                    headerText[cc] = worksheet.Cell(1, cc + 1).Value.ToString();
                                    // Maps a header cell to a ccSet index; -1 is treated below as
                                    // a column to ignore, so workbook columns with unknown headers
                                    // are skipped rather than rejected.
                                    headerccIndex[cc] = ColumnsConfigSet.headerTextAndUnitToIndex(headerText[cc]);
                                }

                                //必須項目チェック
                                int sokutei_dtColumnNo = Array.IndexOf(headerText, "測定日") + 1;
                                // Array.IndexOf returns -1 for an absent header, so adding 1
                                // yields a 1-based worksheet column with 0 as the missing marker.
                                // Example: a required header in the third column gives index 2 and
                                // column 3. If a header appears twice, its first occurrence is
                                // used.
                                if (sokutei_dtColumnNo == 0)
                                {
                                    throw new Exception("このエクセルファイルには測定日の列がありません");
                                }
                                int kanrisyaColumnNo = Array.IndexOf(headerText, "管理者") + 1;
                                if (kanrisyaColumnNo == 0)
                                {
                                    throw new Exception("このエクセルファイルには管理者の列がありません");
                                }
                                int syorijouColumnNo = Array.IndexOf(headerText, "処理場") + 1;
                                if (syorijouColumnNo == 0)
                                {
                                    throw new Exception("このエクセルファイルには処理場の列がありません");
                                }

                                {
                                    //オプション確認
                                    FormB2MergeMethodSelect formB2MergeMethodSelect = new FormB2MergeMethodSelect()
                                    {
                                        Owner = this,
                                        StartPosition = FormStartPosition.CenterParent
                                    };
                                    // The method dialog is modal and is shown before any data row
                                    // is read; both of its results are copied before it is
                                    // disposed.
                                    formB2MergeMethodSelect.ShowDialog();

                                    bool option_ok = formB2MergeMethodSelect.okClick;
                                    bool prioritizeSystemData = formB2MergeMethodSelect.prioritizeSystemData;

                                    formB2MergeMethodSelect.Dispose();

                                    // Returning here still runs the finally block, which closes
                                    // the never-shown splash and resumes layout; the grid stays
                                    // empty and button2 stays disabled.
                                    if (!option_ok) { return; };//オプションでキャンセル


                                    //最終行を条件に従って格納
                                    formA2ProgressSplash.Show();
                                    formA2ProgressSplash.Refresh();
                                    formA2ProgressSplash.ProgressMessage = "ファイル読込準備中";
                                    // All reading runs on the UI thread, so DoEvents is what lets
                                    // the splash repaint; it also lets other queued UI events run
                                    // during the load.
                                    Application.DoEvents();
                                    // The last row comes from the sokutei_dt column alone, so rows
                                    // after the last dated cell are not read even if other columns
                                    // hold data there.
                                    int lastrowno = worksheet.Column(sokutei_dtColumnNo).LastCellUsed().Address.RowNumber;

                                    // ks holds one key per accepted row to detect repeats of the
                                    // same kanrisya, syorijou and day within the file;
                                    // add_row_count counts accepted rows that have no live record.
                                    List<string> ks = new List<string>();
                                    int add_row_count = 0;//今回新規追加の行
                                    // Row 1 is the header, so data starts at row 2. Progress
                                    // example: with lastrowno 11 the message runs from 1/10 to
                                    // 10/10.
                                    for (rowNo1 = 2; rowNo1 <= lastrowno; rowNo1++)
                                    {
                                        formA2ProgressSplash.ProgressMessage =
                                                        "データファイル読込中（" + ((decimal)rowNo1 - 1).ToString()
                                                        + "/" + ((decimal)lastrowno - 1).ToString() + "）";
                                        System.Windows.Forms.Application.DoEvents();

                                        string sokutei_dtSTR = worksheet.Cell(rowNo1, sokutei_dtColumnNo).Value.ToString();
                                        string settedDateSTR = "";
                                        string kanrisya = worksheet.Cell(rowNo1, kanrisyaColumnNo).Value.ToString();
                                        string syorijou = worksheet.Cell(rowNo1, syorijouColumnNo).Value.ToString();
                                        DateTime sokutei_dt;
                                        // A row is taken only when its date parses and both key
                                        // cells are non-empty; any other row is skipped without a
                                        // message and without affecting either row count.
                                        if (DateTime.TryParse(sokutei_dtSTR, out sokutei_dt)
                                            && worksheet.Cell(rowNo1, kanrisyaColumnNo).Value.ToString() != ""
                                            && worksheet.Cell(rowNo1, syorijouColumnNo).Value.ToString() != "")
                                        {
                                            // The date is cut to midnight of the same day: the
                                            // text form is what the lookup below compares with
                                            // sokutei_dt, and the reparsed DateTime is what the
                                            // grid cell holds, so a cell with a time of day still
                                            // maps to that day's record.
                                            settedDateSTR = sokutei_dt.ToString("yyyy-MM-dd") + " 00:00:00";

                                            sokutei_dt = DateTime.Parse(settedDateSTR);//DateTime.Parse(sokutei_dtSTRの値によってはDate 00:00:00にならないため。

                                            //行の追加
                                            dataGridViewTemp.Rows.Add();

                                            //入力済の値を代入
                                            int newRowNo = dataGridViewTemp.Rows.Count - 1;

                                            //システムデータをdataGridViewTempに格納
                                            Func<bool> dbToDataGridViewTempAndHasRow = () =>
                                            {
                                                //システムにデータがあるか確認
                                                using (SQLiteConnection db = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                                {
                                                    // Opens its own connection for each row, outside any
                                                    // transaction. It returns false when no record with
                                                    // del_flg NULL matches; otherwise it copies the
                                                    // record's values into the new grid row, and if
                                                    // several records match, each is copied in turn so
                                                    // the last one's values remain.
                                                    db.Open();

                                                    using (SQLiteCommand command = db.CreateCommand())
                                                    {
                                                        command.CommandText =
                                                            "SELECT * FROM suishitsu_kanri " +
                                                            "WHERE kanrisya = @kanrisya " +
                                                            "AND syorijou = @syorijou " +
                                                            "AND sokutei_dt = @sokutei_dt " +
                                                            "AND del_flg IS NULL;";
                                                        // kanrisya and syorijou are bound as read from the
                                                        // file, sokutei_dt as the midnight text built above.
                                                        command.Parameters.Add(new SQLiteParameter("@kanrisya", kanrisya));
                                                        command.Parameters.Add(new SQLiteParameter("@syorijou", syorijou));
                                                        command.Parameters.Add(new SQLiteParameter("@sokutei_dt", settedDateSTR));
                                                        using (var rdr = command.ExecuteReader())
                                                        {
                                                            if (!rdr.HasRows)
                                                            {
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                // Reader column colNo is paired with ccSet[colNo]
                                                                // and grid cell colNo, so the table's SELECT *
                                                                // column order has to match ccSet for values to land
                                                                // in the right grid column.
                                                                while (rdr.Read())
                                                                {
                                                                    //すでにデータがあれば格納する
                                                                    for (var colNo = 0; colNo < ccSet.Count; colNo++)
                                                                    {
                                                                        //管理者、処理場、測定日はskip
                                                                        if (ccSet[colNo].Name == "kanrisya") { continue; }
                                                                        if (ccSet[colNo].Name == "syorijou") { continue; }
                                                                        if (ccSet[colNo].Name == "sokutei_dt") { continue; }

                                                                        //計算結果もskip
                                                                        if (ccSet[colNo].calculatedDecimal) { continue; }
                                                                        // Key cells are already set from the file, and
                                                                        // calculated columns are not filled from the
                                                                        // database, so neither is overwritten here.
                                                                        if (ccSet[colNo].calculatedString) { continue; }

                                                                        // A NULL column leaves the grid cell as it is, so a
                                                                        // value already copied from the file survives where
                                                                        // the record has none.
                                                                        if (!rdr.IsDBNull(colNo))
                                                                        {
                                                                            // N0 to N5 columns are read as decimals and passed
                                                                            // through decConvFromDB with the column format
                                                                            // before they are shown; every other column is read
                                                                            // as text.
                                                                            if (ccSet[colNo].Format == "N0" ||
                                                                                ccSet[colNo].Format == "N1" ||
                                                                                ccSet[colNo].Format == "N2" ||
                                                                                ccSet[colNo].Format == "N3" ||
                                                                                ccSet[colNo].Format == "N4" ||
                                                                                ccSet[colNo].Format == "N5")
                                                                            {
                                                                                dataGridViewTemp.Rows[newRowNo].
                                                                                    Cells[colNo].Value =
                                                                                    FunctionForDatabase.decConvFromDB(rdr.GetDecimal(colNo), ccSet[colNo].Format);
                                                                                dataGridViewTemp.Rows[newRowNo].
                                                                                    Cells[colNo].Style.BackColor =
                                                                                    fromDBColor;
                                                                            }
                                                                            else
                                                                            {
                                                                                // An empty string from the database is treated like
                                                                                // NULL: it neither writes the cell nor marks it as
                                                                                // coming from the database.
                                                                                if (rdr.GetString(colNo) != "")
                                                                                {
                                                                                    dataGridViewTemp.Rows[newRowNo].
                                                                                    Cells[colNo].Value =
                                                                                        rdr.GetString(colNo);

                                                                                    dataGridViewTemp.Rows[newRowNo].
                                                                                        Cells[colNo].Style.BackColor =
                                                                                        fromDBColor;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Reached only when at least one record matched.
                                                return true;
                                            };

                                            //ファイルデータをdataGridViewTempに格納
                                            Action fileToDataGridViewTemp = () =>
                                            {
                                                // Walks every header column of the current worksheet
                                                // row. Key columns were already written, unmatched
                                                // headers are ignored, calculated columns and empty
                                                // cells are skipped, and every other value is
                                                // checked against its ccSet entry before it is
                                                // written to the grid cell found by name. The first
                                                // invalid value marks its cell red, stores the raw
                                                // text and throws, which ends the whole load.
                                                for (int colNo = 0; colNo < lastColumnNo; colNo++)
                                                {
                                                    //管理者、処理場、測定日はきちんと読込まれないとおかしいのでここでは除外
                                                    if (colNo == kanrisyaColumnNo - 1) continue;
                                                    if (colNo == syorijouColumnNo - 1) continue;
                                                    if (colNo == sokutei_dtColumnNo - 1) continue;

                                                    int ccSetIndex = headerccIndex[colNo];
                                                    if (ccSetIndex > -1)
                                                    {
                                                        bool calcD = ccSet[ccSetIndex].calculatedDecimal;
                                                        bool calcS = ccSet[ccSetIndex].calculatedString;
                                                        string ccName = ccSet[ccSetIndex].Name;
                                                        string ccFormat = ccSet[ccSetIndex].Format;
                                                        string ccInputType = ccSet[ccSetIndex].inputType;
                                                        // From here on every cell is handled as text;
                                                        // numbers are parsed back from it below.
                                                        string val = worksheet.Cell(rowNo1, colNo + 1).Value.ToString();
                                                        if (!calcD && !calcS && !string.IsNullOrEmpty(val))//計算と空以外
                                                        {
                                                            if (ccFormat == "N0" || ccFormat == "N1" ||
                                                                ccFormat == "N2" || ccFormat == "N3" ||
                                                                ccFormat == "N4" || ccFormat == "N5")
                                                            {
                                                                decimal v;
                                                                // A numeric column's text must parse as a decimal;
                                                                // it is rounded by roundingByName for this column
                                                                // name, and the rounded value is compared with the
                                                                // column's Minimum and Maximum. Only a value inside
                                                                // that range is stored, as a decimal, with the file
                                                                // colour.
                                                                if (decimal.TryParse(val, out v))
                                                                {
                                                                    //データの最低最大値と指定の桁数に応じて四捨五入
                                                                    v = ColumnsConfigSet.roundingByName(v, ccName);

                                                                    //最大最低の確認
                                                                    if (v < ccSet[ccSetIndex].Minimum)
                                                                    {
                                                                        // The raw cell text, not the rounded value, goes
                                                                        // into the red cell so the grid shows what the
                                                                        // workbook held; columnNoToLetter turns the 1-based
                                                                        // column into the letter part of the cell reference
                                                                        // in the message.
                                                                        dataGridViewTemp.Rows[newRowNo].Cells[ccName].Style.BackColor =
                                                                            errorColor;
                                                                        dataGridViewTemp.Rows[newRowNo].Cells[ccName].Value = val;
                                                                        throw new Exception(
                                                                            "数値データの列の値が下限以下の行があります" +
                                                                            "\nセル：" + FunctionForExcel.columnNoToLetter(colNo + 1) + rowNo1.ToString() +
                                                                            "\n値：" + val);
                                                                    }
                                                                    else if (v > ccSet[ccSetIndex].Maximum)
                                                                    {
                                                                        dataGridViewTemp.Rows[newRowNo].Cells[ccName].Style.BackColor =
                                                                            errorColor;
                                                                        dataGridViewTemp.Rows[newRowNo].Cells[ccName].Value = val;
                                                                        throw new Exception(
                                                                            "数値データの列の値が上限以上の行があります" +
                                                                            "\nセル：" + FunctionForExcel.columnNoToLetter(colNo + 1) + rowNo1.ToString() +
                                                                            "\n値：" + val);
                                                                    }

                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Value = v;

                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Style.BackColor =
                                                                        fromFileColor;
                                                                }
                                                                else
                                                                {
                                                                    //数値データの列に数値以外が入っている場合
                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Style.BackColor =
                                                                        errorColor;
                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Value = val;
                                                                    throw new Exception(
                                                                        "数値データの列の値が数値でない行があります" +
                                                                        "\nセル：" + FunctionForExcel.columnNoToLetter(colNo + 1) + rowNo1.ToString() +
                                                                        "\n値：" + val);
                                                                }
                                                            }
                                                            else if (ccInputType == "ComboBox")
                                                            {
                                                                // A ComboBox column accepts only an exact match with
                                                                // one of the comma-separated entries in Items; the
                                                                // comparison is case- and space-sensitive, so a
                                                                // trailing space in the cell fails it.
                                                                if (Array.IndexOf(ccSet[ccSetIndex].Items.Split(','), val) > -1)
                                                                {
                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Value = val;

                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Style.BackColor =
                                                                        fromFileColor;
                                                                }
                                                                else
                                                                {
                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Value = val;

                                                                    dataGridViewTemp.Rows[newRowNo].Cells[ccName].Style.BackColor =
                                                                        errorColor;
                                                                    throw new Exception(
                                                                        "選択データの列に選択対象外の値が入っている行があります" +
                                                                        "\nセル：" + FunctionForExcel.columnNoToLetter(colNo + 1) + rowNo1.ToString() +
                                                                        "\n値：" + val);

                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Any other input type is stored as text without a
                                                                // check.
                                                                dataGridViewTemp.Rows[newRowNo].Cells[ccName].Value = val;

                                                                dataGridViewTemp.Rows[newRowNo].Cells[ccName].Style.BackColor =
                                                                    fromFileColor;
                                                            }
                                                        }
                                                    }
                                                }
                                            };

                                            //管理者、処理場、測定日を格納
                                            dataGridViewTemp.Rows[newRowNo].Cells["kanrisya"].Value = kanrisya;
                                            // The key cells are filled before either source is
                                            // copied because both copy routines skip these three
                                            // columns.
                                            dataGridViewTemp.Rows[newRowNo].Cells["syorijou"].Value = syorijou;
                                            dataGridViewTemp.Rows[newRowNo].Cells["sokutei_dt"].Value = sokutei_dt;

                                            //オプション
                                            bool dbDataIsExist;
                                            // The order decides which source wins: each routine
                                            // writes a cell only when it has a value, so the one
                                            // that runs second replaces the first wherever it has
                                            // data. With system data preferred, a file value
                                            // survives only where the record holds NULL or empty
                                            // text.
                                            if (prioritizeSystemData == true)//システムデータの優先
                                            {
                                                fileToDataGridViewTemp();
                                                dbDataIsExist = dbToDataGridViewTempAndHasRow();
                                            }
                                            else//ファイルデータの優先
                                            {
                                                dbDataIsExist = dbToDataGridViewTempAndHasRow();
                                                fileToDataGridViewTemp();

                                            }

                                            //新規追加のセルを塗る
                                            if (dbDataIsExist == false)
                                            {
                                                // A row with no live record is new; its three key
                                                // cells are painted green so new rows stand apart
                                                // from merged ones.
                                                dataGridViewTemp.Rows[newRowNo].Cells["kanrisya"].Style.BackColor =
                                                    fromFileColor;
                                                dataGridViewTemp.Rows[newRowNo].Cells["syorijou"].Style.BackColor =
                                                    fromFileColor;
                                                dataGridViewTemp.Rows[newRowNo].Cells["sokutei_dt"].Style.BackColor =
                                                    fromFileColor;

                                                //新規追加の行数をカウント
                                                add_row_count++;
                                            }

                                            //管理者、処理場、測定日が重複しているかどうかを確認
                                            string ksKey = kanrisya + "\n" + syorijou + "\n" + sokutei_dt.ToString("yyyy-MM-dd");
                                            // The key joins kanrisya, syorijou and the day with
                                            // newlines. A second row with the same key stops the
                                            // load, although that row was already added and
                                            // filled. Matching is exact text, so two spellings of
                                            // a name count as different keys.
                                            if (ks.Contains(ksKey))
                                            {
                                                //ファイル内で重複している場合

                                                dataGridViewTemp.Rows[dataGridViewTemp.Rows.Count - 1].Cells["sokutei_dt"].Style.BackColor = errorColor;
                                                throw new Exception(
                                                    "管理者、処理場、測定日が同じ既存のデータがファイル内に存在します" +
                                                    "\n測定日：" + sokutei_dt.ToString("yyyy-MM-dd"));
                                            }
                                            else
                                            {
                                                //ファイル内では重複していない場合
                                                ks.Add(ksKey);
                                            }
                                        }
                                    }
                                    // Reached only if no check threw. Example: 8 accepted rows of
                                    // which 3 had no record give a label of 5 to merge and 3 to
                                    // add. A file whose rows were all skipped ends with the
                                    // no-rows message instead.
                                    if (dataGridViewTemp.RowCount > 0)
                                    {
                                        label1.Text =
                                            string.Format("マージできます（マージ：{0}行　新規追加：{1}行）　マージボタンを押してください", dataGridViewTemp.RowCount - add_row_count, add_row_count);
                                        label1.ForeColor = correctColor;
                                        // The only place the merge button is enabled.
                                        button2.Enabled = true;
                                    }
                                    else
                                    {
                                        throw new Exception("マージできる行がありません");
                                    }
                                }
                            }
                        }

                        //ソートを掛ける

                        DataGridViewColumn sortColumn = dataGridViewTemp.Columns["sokutei_dt"];
                        // After a successful load the grid is sorted ascending by sokutei_dt,
                        // which also highlights that column; a failed or cancelled load skips this
                        // and keeps file order.
                        dataGridViewSort(dataGridViewTemp, sortColumn, true);

                        dataGridViewTemp.CurrentCell = null;

                        return;
                    }
                    catch (FormatException formatEx)
                    {
                        // FileFormatException derives from FormatException, so it is caught here
                        // and told apart by its type name; other format errors show their own
                        // message. Both branches set the same label text.
                        if (formatEx.GetType().ToString() == "System.IO.FileFormatException")
                        {
                            label1.Text = "マージできません。ファイルを修正するか他のファイルを選択してください";
                            label1.ForeColor = errorColor;
                            MessageBox.Show("有効なエクセルファイルではありません");
                        }
                        else
                        {
                            label1.Text = "マージできません。ファイルを修正するか他のファイルを選択してください";
                            label1.ForeColor = errorColor;
                            MessageBox.Show(formatEx.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every check above throws a plain Exception, so the validation messages
                        // reach the user from here.
                        label1.Text = "マージできません。ファイルを修正するか他のファイルを選択してください";
                        label1.ForeColor = errorColor;
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // Runs on every exit from the try; Activate brings this form to the front
                        // again after the splash closes.
                        dataGridViewTemp.ResumeLayout();
                        formA2ProgressSplash.Close();
                        formA2ProgressSplash.Dispose();
                        this.Activate();
                    }
                }
            }
            return;
        }

        //マージボタン
        private void button2_Click(object sender, EventArgs e)
        {
            //コントロール無効
            button1.Enabled = false;
            // All three buttons are disabled for the merge and are not re-enabled in this method.
            button2.Enabled = false;
            button3.Enabled = false;

            //使用済みIDフィールドを掃除
            using (SQLiteConnection dbD = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                dbD.Open();
                try
                {
                    using (SQLiteCommand command = dbD.CreateCommand())
                    {
                        // Records flagged del_flg = 1 are removed for good before the merge, so
                        // the key lookup below, which has no del_flg filter, cannot match a record
                        // carrying that flag.
                        command.CommandText =
                            "DELETE FROM suishitsu_kanri WHERE del_flg = 1;"; //標準実行　削除済みのデータ
                        command.ExecuteNonQuery();
                    }

                    using (SQLiteCommand command = dbD.CreateCommand())
                    {
                        // VACUUM runs on this separate connection before the transaction is
                        // opened, since SQLite does not allow VACUUM inside an open transaction.
                        command.CommandText =
                            "VACUUM;"; //データベースファイルをクリーンナップ
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    // A failure here shows the message and returns before any row is written.
                    MessageBox.Show(ex.Message); return;
                }
                finally
                {
                    dbD.Close();
                }
            }

            // One timestamp for the whole merge, so every inserted or updated record gets the same
            // input_dt.
            string input_dt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            using (SQLiteConnection db = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                db.Open();
                // Every insert and update shares this transaction, so a failure on any row rolls
                // back all rows; the seiten step runs only after Commit.
                using (SQLiteTransaction transaction = db.BeginTransaction())
                {
                    FormA2ProgressSplash formA2ProgressSplash = new FormA2ProgressSplash();
                    formA2ProgressSplash.Owner = this;
                    formA2ProgressSplash.Show();
                    formA2ProgressSplash.Refresh();
                    formA2ProgressSplash.ProgressMessage = "データファイルマージ準備中";
                    Application.DoEvents();

                    try
                    {
                        int n = 0;
                        // Rows are taken in current grid order, which may be a sort the user
                        // chose; each row is matched only by its own keys.
                        foreach (DataGridViewRow row in dataGridViewTemp.Rows)
                        {
                            n++;

                            formA2ProgressSplash.ProgressMessage =
                                "データファイルマージ命令発行中（" + n.ToString() + "/" + dataGridViewTemp.RowCount.ToString() + "）";
                            System.Windows.Forms.Application.DoEvents();

                            // Stays -1 unless a record with the same three keys is found or
                            // inserted.
                            int id = -1;

                            //管理者、処理場、測定日で同じものがあるか検索
                            using (SQLiteCommand command = db.CreateCommand())//データベースへの命令に直接記入されるパラメータを作成
                            {
                                // Unlike the lookup in button1_Click, this one has no del_flg
                                // filter and binds sokutei_dt as the DateTime held in the grid
                                // rather than the midnight text; the first matching record's id is
                                // used.
                                command.CommandText =
                                    "SELECT id FROM suishitsu_kanri WHERE kanrisya = @kanrisya " +
                                    "AND syorijou = @syorijou " +
                                    "AND sokutei_dt = @sokutei_dt;";
                                command.Parameters.Add(new SQLiteParameter("@kanrisya", row.Cells["kanrisya"].Value));
                                command.Parameters.Add(new SQLiteParameter("@syorijou", row.Cells["syorijou"].Value));
                                command.Parameters.Add(new SQLiteParameter("@sokutei_dt", row.Cells["sokutei_dt"].Value));
                                using (var rdr = command.ExecuteReader())
                                {
                                    if (rdr.Read())
                                    {
                                        if (!rdr.IsDBNull(0))
                                        {
                                            //存在したらそのidをidにセット
                                            id = rdr.GetInt32(0);
                                        }
                                    }
                                }
                            }

                            //もしdataGridViewTempの行のid値が-1だったら
                            if (id < 1)
                            {
                                // With no record found, a row holding only the keys and input_dt
                                // is inserted and its id is read back through last_insert_rowid on
                                // the same connection, so the update step treats new and existing
                                // records alike.
                                using (SQLiteCommand command = db.CreateCommand())//データベースへの命令に直接記入されるパラメータを作成
                                {
                                    command.CommandText =
                                        "INSERT INTO suishitsu_kanri" +
                                        "(kanrisya, syorijou, sokutei_dt, input_dt) " +
                                        "VALUES(@kanrisya, @syorijou, @sokutei_dt, @input_dt);";

                                    //パラメータセットして
                                    command.Parameters.Add(new SQLiteParameter("@kanrisya", row.Cells["kanrisya"].Value));
                                    command.Parameters.Add(new SQLiteParameter("@syorijou", row.Cells["syorijou"].Value));
                                    command.Parameters.Add(new SQLiteParameter("@sokutei_dt", row.Cells["sokutei_dt"].Value));
                                    command.Parameters.Add(new SQLiteParameter("@input_dt", input_dt));

                                    command.ExecuteNonQuery();
                                }

                                using (SQLiteCommand command = db.CreateCommand())//データベースへの命令に直接記入されるパラメータを作成
                                {
                                    command.CommandText =
                                        "SELECT id FROM suishitsu_kanri WHERE ROWID = last_insert_rowid();";
                                    using (var rdr = command.ExecuteReader())
                                    {
                                        if (rdr.Read())
                                        {
                                            if (!rdr.IsDBNull(0))
                                            {
                                                id = rdr.GetInt32(0);
                                            }
                                        }
                                    }
                                }
                            }

                            // Only a positive id is updated; if neither lookup nor insert produced
                            // one, the row is passed over.
                            if (id > 0)
                            {
                                //ccSet.Countを分割して全部書いていく。

                                int partSize = 900;//1パーツの列数

                                // Columns are written in chunks of at most 900 SET assignments per
                                // UPDATE, each bound as its own parameter, which keeps the
                                // parameter count of one statement bounded for wide tables.
                                int partNo;//パーツNo
                                // The loop runs floor(Count / 900) + 1 times. Example: 120 ccSet
                                // entries give one part covering indexes 1 to 119; 1800 entries
                                // give parts 0, 1 and 2, and part 2 breaks at once on index 1801
                                // and, having no assignment, sends no UPDATE.
                                for (partNo = 0;
                                    partNo <= (int)Math.Floor((decimal)ccSet.Count / (decimal)partSize);
                                    partNo++)
                                {
                                    int pNo = 0;
                                    using (SQLiteCommand command = db.CreateCommand())
                                    {
                                        string commandST = "UPDATE suishitsu_kanri SET ";
                                        string commandST1 = "";
                                        string commandST2 = " WHERE id = @id;";

                                        // Part 0 always sets input_dt, so even a row with no other
                                        // values refreshes it; later parts start with pNo 0 and
                                        // need at least one value to send a statement.
                                        if (partNo == 0)
                                        {
                                            //最初のパーツの場合は、input_dtを入れる
                                            commandST1 += "input_dt = @input_dt";
                                            command.Parameters.Add(new SQLiteParameter("@input_dt", input_dt));
                                            pNo++;
                                        }
                                        for (int part_ccSetIndex = 1; part_ccSetIndex <= partSize; part_ccSetIndex++)
                                        {
                                            //最後のパーツの途中でループ脱出
                                            if (partNo * partSize + part_ccSetIndex >= ccSet.Count) { break; }

                                            // The ccSet index is partNo * partSize +
                                            // part_ccSetIndex; because the inner loop starts at 1,
                                            // part 0 begins at index 1.
                                            ColumnConfig pcc = ccSet[partNo * partSize + part_ccSetIndex];
                                            // A null val adds no assignment, so a blank grid cell
                                            // leaves the stored column unchanged rather than
                                            // clearing it. id, del_flg, the keys, input_dt and
                                            // seiten are never taken from the grid.
                                            string val = null;

                                            //管理者・処理場・測定日・データ入力日は除外
                                            if (pcc.Name == "id"
                                                || pcc.Name == "del_flg"
                                                || pcc.Name == "kanrisya"
                                                || pcc.Name == "syorijou"
                                                || pcc.Name == "sokutei_dt"
                                                || pcc.Name == "input_dt"
                                                || pcc.Name == "seiten") { continue; }

                                            // Calculated decimal columns are recomputed from the
                                            // grid row by calc2ndDecimal with this row's kanrisya
                                            // and syorijou, converted by decConvForDB for the
                                            // column format and written as text; a null result
                                            // writes nothing. Calculated string columns are never
                                            // written here.
                                            if (pcc.calculatedDecimal)
                                            {
                                                //計算値
                                                string valNon = null;

                                                decimal? calcVal = Calculate2ndValue.calc2ndDecimal(
                                                    row.Cells["kanrisya"].Value.ToString(),
                                                    row.Cells["syorijou"].Value.ToString(), pcc.Name, row);
                                                calcVal = FunctionForDatabase.decConvForDB(calcVal, pcc.Format);

                                                if (calcVal != null)
                                                {
                                                    valNon = calcVal.ToString();
                                                }

                                                //val変数にセット
                                                val = valNon;
                                            }
                                            else if (pcc.calculatedString)
                                            {
                                                //特になにもしない」
                                            }
                                            else
                                            {
                                                //計算値じゃない場合
                                                if (row.Cells[pcc.Name].Value != null)
                                                {
                                                    string cellVal = row.Cells[pcc.Name].Value.ToString();

                                                    if (cellVal != null)
                                                    {
                                                        //入力形式を場合分け
                                                        if (pcc.inputType == "DateTimePicker")//DATETIMEピッカー
                                                        {
                                                            // DateTimePicker columns are reparsed from the cell
                                                            // text and written in a fixed yyyy-MM-dd layout: the
                                                            // date-only format becomes midnight of that day, the
                                                            // format with time keeps the time. Any other format,
                                                            // or text that does not parse, gives null and leaves
                                                            // the column unchanged.
                                                            string valNon = null;

                                                            DateTime d;
                                                            if (!string.IsNullOrEmpty(cellVal) && DateTime.TryParse(cellVal, out d))
                                                            {
                                                                //dateの場合
                                                                if (pcc.Format == "yyyy/MM/dd ddd")
                                                                {
                                                                    valNon =
                                                                d.ToString("yyyy-MM-dd") + " 00:00:00";
                                                                }
                                                                else if (pcc.Format == "yyyy/MM/dd ddd HH:mm:ss")//dateTimeだった場合の処理
                                                                {
                                                                    valNon =
                                                                d.ToString("yyyy-MM-dd HH:mm:ss");
                                                                }
                                                            }

                                                            val = valNon;
                                                        }
                                                        else if (pcc.inputType == "NumericUpDown")//NumericUpDown
                                                        {
                                                            string valNon = null;

                                                            decimal d;
                                                            // NumericUpDown columns are reparsed from text and
                                                            // converted by decConvForDB for the format; text
                                                            // that does not parse writes nothing.
                                                            if (!string.IsNullOrEmpty(cellVal) && decimal.TryParse(cellVal, out d))
                                                            {
                                                                valNon = FunctionForDatabase.decConvForDB(d, pcc.Format).ToString();
                                                            }
                                                            val = valNon;
                                                        }
                                                        else//それ以外
                                                        {
                                                            // All other input types are written as the cell text
                                                            // unchanged.
                                                            val = cellVal;
                                                        }
                                                    }
                                                }
                                            }

                                            if (val != null)
                                            {
                                                // A separator goes before every assignment but the
                                                // first. pNo counts assignments, so in part 0
                                                // input_dt already took position 0 and the first
                                                // column becomes @p1 after a comma. Example: two
                                                // values in part 0 give SET input_dt = @input_dt, x
                                                // = @p1, y = @p2.
                                                if (pNo > 0)
                                                {
                                                    commandST1 += ", ";
                                                }
                                                commandST1 += pcc.Name + " = @p" + pNo.ToString();
                                                command.Parameters.Add(new SQLiteParameter("@p" + pNo.ToString(), val));
                                                pNo++;
                                            }

                                        }

                                        // A part with no assignment sends no statement, since SET
                                        // with an empty list is not valid SQL.
                                        if (pNo > 0)
                                        {
                                            command.CommandText = commandST + commandST1 + commandST2;
                                            command.Parameters.Add(new SQLiteParameter("@id", id));
                                            command.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }

                        }

                        //データベースへ格納終了
                        formA2ProgressSplash.ProgressMessage = "データベース格納中";
                        Application.DoEvents();
                        // Commit comes before the seiten step; from here on an error no longer
                        // undoes the merged rows.
                        transaction.Commit();

                        //管理者処理場の晴天日を判定
                        formA2ProgressSplash.ProgressMessage = "晴天日判定中";
                        Application.DoEvents();

                        // Collects kanrisya/syorijou pairs from every grid row; whether two pairs
                        // count as the same is decided by KanrisyaSyorijou's equality through
                        // List.Contains. The casts expect string cells, which the load writes for
                        // both keys.
                        for (int i = 0; i < dataGridViewTemp.RowCount; i++)
                        {
                            DataGridViewRow r = dataGridViewTemp.Rows[i];
                            KanrisyaSyorijou kanrisyaSyorijou =
                                new KanrisyaSyorijou((string)r.Cells["kanrisya"].Value, (string)r.Cells["syorijou"].Value);
                            if (!kanrisyaSyorijouList.Contains(kanrisyaSyorijou)) { kanrisyaSyorijouList.Add(kanrisyaSyorijou); }
                        }

                        foreach (KanrisyaSyorijou k in kanrisyaSyorijouList)
                        {
                            // Runs once per collected pair, after the commit and outside the
                            // transaction.
                            FunctionForDatabase.judgeSeitenUpdateDB(k.kanrisya, k.syorijou);
                        }
                    }
                    catch (Exception ex)
                    {
                        //コミット後（晴天日判定中）の例外ではロールバックしない
                        if (transaction.Connection != null) { transaction.Rollback(); }
                        // Any error, including one from the seiten step, is shown, and the method
                        // then goes on to set finInport and close the form.
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        formA2ProgressSplash.Close();
                        formA2ProgressSplash.Dispose();
                        this.Activate();
                        db.Close();
                    }
                }
            }
            // Set on every path that reaches this line, which includes a merge that raised an
            // error.
            finInport = true;
            Close();
        }

        //キャンセルボタン
        private void button3_Click(object sender, EventArgs e)
        {
            // Closing here writes nothing to the database and leaves finInport at its default
            // false.
            Close();
        }
        #endregion
    }
}
