/*
 * Reads an .xlsx workbook chosen by the user into a read-only preview grid, then writes the
 * previewed rows and any per-plant settings to the SQLite database. button1_Click loads the "data"
 * sheet row by row and checks each value against the column configuration in ccSet. The first bad
 * value, or a manager/plant/measurement-date combination already in the database or earlier in the
 * file, stops the read with a message. An optional "uten_judge_uryou_setting" sheet fills the
 * second grid. The import button is enabled only as the last step of a successful read.
 * button2_Click confirms changed settings, upserts them, purges deleted rows, inserts every
 * preview row in one transaction and reruns the fine-weather judgement for each affected
 * manager/plant pair.
 */
namespace WindowsFormsApplication1
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Linq;
    using ClosedXML.Excel;
    using System.Windows.Forms;
    using System.Data;
    using System.Data.SQLite;
    using System.Collections.Generic;

    public partial class Form6ImportData : Form
    {
        /// <summary>
        /// Column configuration shared by the grid and the import. Its order sets the preview
        /// column order, and the indexes returned by ColumnsConfigSet.headerTextAndUnitToIndex are
        /// used directly as positions in this list.
        /// </summary>
        List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;
        /// <summary>
        /// Distinct manager/plant pairs collected after the commit, so that the fine-weather
        /// judgement runs once per pair rather than once per row. Contains relies on
        /// KanrisyaSyorijou's equality.
        /// </summary>
        List<KanrisyaSyorijou> kanrisyaSyorijouList = new List<KanrisyaSyorijou>();

        //ソート用
        Color sortColumnHeaderBackColorASC = Color.FromArgb(230, 230, 162);
        /// <summary>
        /// Header tint for a descending sort. dataGridViewSort applies either the ASC pair or the
        /// DESC pair to the sorted column.
        /// </summary>
        Color sortColumnHeaderBackColorDESC = Color.FromArgb(198, 198, 230);
        /// <summary>
        /// Cell backgrounds for the sorted column. Every other column is reset to the grid
        /// defaults, so only one column is tinted at a time.
        /// </summary>
        Color sortColumnBackColorASC = Color.FromArgb(255, 255, 180);
        Color sortColumnBackColorDESC = Color.FromArgb(220, 220, 255);

        //行色用
        Color correctColor = Color.FromArgb(0, 0, 255);
        /// <summary>
        /// Used as the background of the offending cell before a validation exception is thrown,
        /// and as the label1 text colour when a read fails. correctColor is the label colour on
        /// success.
        /// </summary>
        Color errorColor = Color.FromArgb(255, 0, 0);

        /// <summary>
        /// Set to true only at the end of button2_Click, just before the form closes. It stays
        /// false when the form is closed through button3, through the window's close box, or after
        /// a cancelled settings confirmation.
        /// </summary>
        public bool finInport { get; set; }
        /// <summary>
        /// Only runs the designer setup. The grid columns are built later, in the Load handler.
        /// </summary>
        public Form6ImportData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds both grids' columns before any file can be chosen. button1_Click and
        /// button2_Click look cells up by these column names ("sokutei_dt", "kanrisya",
        /// "lluryouDay0", "calcSource1" and so on), so the names must already exist.
        /// </summary>
        private void Form6ImportFile_Load(object sender, EventArgs e)
        {
            dataGridViewTempInitialize();
            dataGridViewSeitenInitialize();
        }

        //テンプレ用のDataGridViewの設定
        private void dataGridViewTempInitialize()
        {
            //ちらつき低減
            typeof(DataGridView).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dataGridViewTemp, true, null);

            //vsを無効化(ヘッダーの背景色を指定できるようにする)
            dataGridViewTemp.EnableHeadersVisualStyles = false;

            //DatGridViewヘッダーの高さ
            dataGridViewTemp.ColumnHeadersHeight = 34;

            //列を追加し設定
            DataGridViewTextBoxColumn[] column = new DataGridViewTextBoxColumn[ccSet.Count];

            // Keeps the array slot in step with the foreach over ccSet, so column[i] belongs to
            // the i-th configuration entry.
            int i = 0;
            foreach (var item in ccSet)
            {
                //変数宣言
                column[i] = new DataGridViewTextBoxColumn();
                // Fixed, non-resizable widths. Widths come from the auto-size pass and the
                // configured Width further down.
                column[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;//オートサイズしない
                column[i].Resizable = DataGridViewTriState.False;//リサイズしない
                column[i].ReadOnly = true;
                column[i].HeaderText = item.HeaderText;

                //ヘッダー名
                if (!string.IsNullOrEmpty(item.unit))
                {
                    // Puts the unit on a second header line. This relies on the header style from
                    // the designer, which has wrapping turned on.
                    column[i].HeaderText += "\n" + item.unit;
                }
                else
                {
                    // A header with no unit has wrapping turned off, so a long name stays on one
                    // line instead of breaking.
                    column[i].HeaderCell.Style.WrapMode = DataGridViewTriState.False;
                }
                // Centres the header text horizontally, the same for every column.
                column[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;//列名の文字寄せ（横）
                // The rest of the form finds cells by this Name, as in Cells[colName] and
                // Columns["sokutei_dt"], not by the header text.
                column[i].Name = item.Name;

                // This is temporary. Once all columns are added, the loop further down switches
                // every column to Programmatic.
                column[i].SortMode = DataGridViewColumnSortMode.NotSortable;//ソートなし

                //列非表示
                if (!item.Visible || item.calculatedDecimal || item.calculatedString)
                {
                    // Calculated columns are hidden because the read stores null in them. Their
                    // values are computed during the import by Calculate2ndValue.
                    column[i].Visible = false;
                }
                else
                {
                    // Visible only when the configuration says so and the column is not
                    // calculated.
                    column[i].Visible = true;
                }

                // Alignment and display format come from the configuration. Format affects typed
                // cell values such as decimals and DateTimes.
                column[i].DefaultCellStyle.Alignment = item.Alignment; //列の文字寄せ（横）
                column[i].DefaultCellStyle.Format = item.Format; //書式設定
                column[i].DefaultCellStyle.NullValue = null; //null時。""だと""が表示される。

                //列の型
                Type type = Type.GetType("System.String");
                // Picks ValueType from Format: "" gives String, "N0" gives Int32, "N1" to "N5"
                // give Decimal, a format starting with "yyyy/MM/dd" gives DateTime, and any other
                // format keeps String. For example, a decimal 1.5 in an "N2" column displays as
                // 1.50.
                if (item.Format == "")
                {
                    type = Type.GetType("System.String");
                }
                else if (item.Format == "N0")
                {
                    type = Type.GetType("System.Int32");
                }
                else if (item.Format == "N1")
                {
                    type = Type.GetType("System.Decimal");
                }
                else if (item.Format == "N2")
                {
                    type = Type.GetType("System.Decimal");
                }
                else if (item.Format == "N3")
                {
                    type = Type.GetType("System.Decimal");
                }
                else if (item.Format == "N4")
                {
                    type = Type.GetType("System.Decimal");
                }
                else if (item.Format == "N5")
                {
                    type = Type.GetType("System.Decimal");
                }
                else if (item.Format.Substring(0, 10) == "yyyy/MM/dd")
                {
                    type = Type.GetType("System.DateTime");
                }
                // The ValueType is assigned before the column is added, so it is in effect once
                // the column is part of the grid.
                column[i].ValueType = type;

                //対象列をDataGridViewに追加
                dataGridViewTemp.Columns.Add(column[i]);
                // Moves to the next array slot for the next configuration entry.
                i++;
            }

            //①幅調整：調整
            dataGridViewTemp.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);

            //②ColumnsConfigで定めている幅へ変更
            foreach (var item in ccSet)
            {
                // A zero Width keeps the header-fitted width from the step above.
                if (item.Width != 0)
                {
                    dataGridViewTemp.Columns[item.Name].Width = item.Width;
                }
            }

            // Forces manager and plant visible and input_dt hidden, whatever the configuration's
            // Visible flags set in the loop above.
            dataGridViewTemp.Columns["kanrisya"].Visible = true;
            dataGridViewTemp.Columns["syorijou"].Visible = true;
            dataGridViewTemp.Columns["input_dt"].Visible = false;

            foreach (DataGridViewColumn item in dataGridViewTemp.Columns)
            {
                // With Programmatic, clicking a header does not sort by itself. Sorting happens
                // only through dataGridView1_ColumnHeaderMouseClick and dataGridViewSort.
                item.SortMode = DataGridViewColumnSortMode.Programmatic;//プログラムでのみソート可
            }

            // A frozen column stays in view during horizontal scrolling. DataGridView also freezes
            // every column displayed to its left.
            dataGridViewTemp.Columns["sokutei_dt"].Frozen = true;
        }

        //列がdataGridViewTempに追加されたときの処理
        private void dataGridViewTemp_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // DataGridView limits the sum of FillWeight over all columns to 65535. With the
            // default of 100 per column, that limit is passed once there are more than 655
            // columns, so every added column gets 1.
            e.Column.FillWeight = 1.0F;
        }

        //DataGridViewヘッダークリック時に該当列の行をソート
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a left click sorts.
            if (e.Button == MouseButtons.Left)
            {
                // Uses the column under the clicked header.
                var column = dataGridViewTemp.Columns[e.ColumnIndex];

                //昇順にするか
                bool ascSort;
                // Clicking the column that is already sorted ascending sorts it descending, and
                // clicking it again sorts ascending. A different column, or a grid that has not
                // been sorted yet, always starts ascending.
                if (dataGridViewTemp.SortedColumn != null)
                {
                    if (dataGridViewTemp.SortedColumn == column)
                    {
                        if (dataGridViewTemp.SortOrder == SortOrder.Ascending)
                        {
                            ascSort = false;
                        }
                        else
                        {
                            ascSort = true;
                        }
                    }
                    else
                    {
                        ascSort = true;
                    }
                }
                else
                {
                    ascSort = true;
                }

                // Sorts and recolours through the shared helper, which button1_Click also uses
                // after a read.
                dataGridViewSort(dataGridViewTemp, column, ascSort);
            }
        }

        //指定したdataGridViewの指定した列を昇順か降順にソート
        private void dataGridViewSort(DataGridView e, DataGridViewColumn sortColumn, bool sortASC)
        {
            //昇順ソート
            if (sortASC == true)
            {
                // Sort compares the cell values. This is why typed values such as decimal and
                // DateTime sort numerically and by date rather than as text.
                e.Sort(sortColumn, System.ComponentModel.ListSortDirection.Ascending);
                // The header tint shows which column is sorted and in which direction.
                sortColumn.HeaderCell.Style.BackColor = sortColumnHeaderBackColorASC;//ヘッダ色
                sortColumn.DefaultCellStyle.BackColor = sortColumnBackColorASC;//セルの色
            }
            //降順にする
            else
            {
                // Descending branch, with the DESC colour pair.
                e.Sort(sortColumn, System.ComponentModel.ListSortDirection.Descending);
                sortColumn.HeaderCell.Style.BackColor = sortColumnHeaderBackColorDESC;//ヘッダ色
                sortColumn.DefaultCellStyle.BackColor = sortColumnBackColorDESC;//セルの色
            }

            //ソートに使った列以外の色をリセット
            foreach (DataGridViewColumn item in e.Columns)
            {
                // Every column except the sorted one goes back to the grid's default header and
                // cell background.
                if (item != sortColumn)
                {
                    // Only one column keeps a tint, even after sorting by a different column.
                    item.HeaderCell.Style.BackColor = e.ColumnHeadersDefaultCellStyle.BackColor;
                    item.DefaultCellStyle.BackColor = e.DefaultCellStyle.BackColor;
                }
            }
        }

        //セルが選択状態にならないようにするイベントハンドラ
        private void dataGridViewTemp_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            //CurrentCell = nullで選択状態を解除する。
            dataGridViewTemp.CurrentCell = null;
        }
        /// <summary>
        /// Clears CurrentCell before each settings row paints, so no row in the settings grid
        /// appears selected.
        /// </summary>
        private void dataGridViewSeiten_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            //CurrentCell = nullで選択状態を解除する。
            dataGridViewSetting.CurrentCell = null;
        }

        //設定用のDataGridViewの設定
        private void dataGridViewSeitenInitialize()
        {
            //ちらつき低減
            typeof(DataGridView).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dataGridViewSetting, true, null);

            //vsを無効化(ヘッダーの背景色を指定できるようにする)
            dataGridViewSetting.EnableHeadersVisualStyles = false;

            //Monoでは行の高さ21だと列のフォント（9pt）の文字が描かれないため1広げる
            dataGridViewSetting.RowTemplate.Height = 22;

            //テキストタイプの列を追加し設定
            dataGridViewSetting.Columns.Add(makeColumn("kanrisya", "管理者", 80, DataGridViewContentAlignment.MiddleLeft));
            // The two key columns. button2_Click reads them back by the names "kanrisya" and
            // "syorijou".
            dataGridViewSetting.Columns.Add(makeColumn("syorijou", "処理場", 140, DataGridViewContentAlignment.MiddleLeft));

            // Adds three rain-condition columns named lluryouDay0, lluryouDay1 and lluryouDay2.
            // Their order matches rows[2] to rows[4], built when the settings sheet is read.
            for (int i = 0; i < 3; i++) //0:当日,1:1日前,2:2日前
            {
                var day = "";
                if (i == 0)
                {
                    day = "当日";
                }
                else
                {
                    // For example, i = 2 produces the "2日前" suffix used in the header.
                    day = i.ToString() + "日前";
                }
                // The header wraps on "\r\n", so the day in brackets shows on a second line.
                dataGridViewSetting.Columns.Add(makeColumn("lluryouDay" + i.ToString(), "雨天条件\r\n(" + day + ")", 60, DataGridViewContentAlignment.MiddleRight));
            }

            // Adds one column per calculation-source label, named calcSource1 to calcSourceN. The
            // names are 1-based because j is incremented before use, matching CalcSourceNos and
            // getCalcSourceList(i).
            List<string> CalcSourceLList = SyorijouConfigSelectList.getCalcSourceLList();
            int j = 0;
            foreach (var item in CalcSourceLList)
            {
                j++;
                dataGridViewSetting.Columns.Add(makeColumn("calcSource" + j.ToString(), item, 80, DataGridViewContentAlignment.MiddleLeft));
            }

            // Freezing column 1 also freezes column 0, so manager and plant stay in view while
            // scrolling.
            dataGridViewSetting.Columns[1].Frozen = true;
        }

        //要素(列、セル)の作成
        private DataGridViewTextBoxColumn makeColumn(string name, string text, int width, DataGridViewContentAlignment defCSA)
        {
            // This first instance is replaced straight away by the one built in the initializer
            // below.
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();

            // The nested HeaderCell = { Style = { ... } } and DefaultCellStyle = { ... }
            // initializers set properties on the existing objects rather than creating new ones.
            column = new DataGridViewTextBoxColumn
            {

                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,//オートサイズしない
                Resizable = DataGridViewTriState.False,//リサイズしない
                ReadOnly = true,
                HeaderText = text,
                HeaderCell =
                {
                    Style =
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter,//列名の文字寄せ（横）
                        Font = new Font("Meiryo UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)))
                    }
                },
                Name = name,

                SortMode = DataGridViewColumnSortMode.NotSortable,//ソートなし

                DefaultCellStyle =
                {
                    Alignment = defCSA,  //寄せ
                    NullValue = null, //null時。""だと""が表示される。
                    Font = new Font("Meiryo UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)))
                },
                Width = width
            };

            // The caller adds the column to dataGridViewSetting.
            return column;
        }

        /// <summary>
        /// Chooses a workbook and rebuilds both previews from it. On success it sorts by
        /// measurement date and enables the import button. Any exception stops the read, leaves the
        /// rows added so far with the offending cell in red, shows the message and keeps the import
        /// button disabled.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            //OpenFileDialogクラスのインスタンスを作成
            OpenFileDialog ofd = new OpenFileDialog();

            //はじめのフォルダを指定する（デスクトップを初期に）
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            //[ファイルの種類]ボックスに表示される選択肢を指定する
            ofd.Filter = @"Excel ブック(*.xlsx)|*.xlsx";

            //[ファイルの種類]で最初に選択されるものを指定する。"Excel ブック"が選択されているようにする
            ofd.FilterIndex = 1;

            //タイトルを設定する
            ofd.Title = "インポートファイル選択";

            //ダイアログボックスを閉じる前に現在のディレクトリを復元するようにする
            ofd.RestoreDirectory = true;

            //ユーザーが存在しないファイルを指定した時、警告する
            ofd.CheckFileExists = true;

            //ユーザーが存在しないパスのファイルを指定した時に警告を表示する
            ofd.CheckPathExists = true;

            //ダイアログを表示する
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Clears the old preview and disables import before reading, so a failed read
                // cannot leave an earlier preview ready to import.
                dataGridViewTemp.Rows.Clear();
                dataGridViewSetting.Rows.Clear();
                // label6 shows the chosen path, whether or not the read succeeds.
                label6.Text = ofd.FileName;

                button2.Enabled = false;//インポート不可

                // After the dialog's own existence checks, this is a last guard that returns
                // quietly with both grids empty.
                if (string.IsNullOrEmpty(ofd.FileName) || !File.Exists(ofd.FileName))
                {
                    return;
                }

                // A new splash is made for each read and closed and disposed in the finally block.
                FormA2ProgressSplash progressForm = new FormA2ProgressSplash();
                // Owned by this form, so it stays in front of it.
                progressForm.Owner = this;//常に手前に
                progressForm.Show();
                progressForm.Refresh();
                progressForm.ProgressMessage = "ファイル読込準備中";
                // Reading runs on the UI thread, so DoEvents is what lets the splash repaint its
                // message.
                Application.DoEvents();//画面を処理可能にする

                //ユーザーがファイルを開いた時、その内容を表示する
                dataGridViewTemp.SuspendLayout();
                // Layout is suspended for both grids. The finally block resumes it on every path.
                dataGridViewSetting.SuspendLayout();
                try
                {
                    // FileShare.ReadWrite allows the workbook to be opened even while another
                    // process has it open for writing.
                    using (System.IO.FileStream file = new System.IO.FileStream(ofd.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    using (XLWorkbook wb = new XLWorkbook(file, XLEventTracking.Disabled))
                    {
                        IXLWorksheet ws;
                        // The data must be on a sheet named exactly "data". Otherwise the
                        // exception goes to the general catch, and its message is shown.
                        if (!wb.TryGetWorksheet("data", out ws))
                        {
                            throw new Exception("このエクセルファイルにはシート「data」がありません" + "\n" + "データが入ったシートの名前は「data」にしてください");
                        }

                        {
                            // The header row spans every column up to the last used column of the
                            // sheet.
                            var LastColumnNo = ws.LastColumnUsed().ColumnNumber();

                            // headerText[d] holds the row-1 text of sheet column d + 1.
                            // headerTextToIndex[d] holds its ccSet position, or a negative value
                            // when the header matches no configured column; such a column is then
                            // ignored.
                            var headerText = new string[LastColumnNo];
                            var headerTextToIndex = new int[LastColumnNo];
                            for (int d = 0; d < LastColumnNo; d++)
                            {
                                headerText[d] = ws.Cell(1, d + 1).Value.ToString();
                                headerTextToIndex[d] = ColumnsConfigSet.headerTextAndUnitToIndex(headerText[d]);
                            }

                            // IndexOf returns -1 when the header is missing, so adding 1 gives 0
                            // for "missing" and otherwise the 1-based sheet column. For example, a
                            // header at array index 2 gives sheet column 3.
                            var sokuteiDTNo = Array.IndexOf(headerText, "測定日") + 1;
                            if (sokuteiDTNo == 0)
                            {
                                throw new Exception("このエクセルファイルには測定日の列がありません");
                            }

                            // Same 1-based lookup for the manager header, which must match "管理者"
                            // exactly.
                            var kanrisyaNo = Array.IndexOf(headerText, "管理者") + 1;
                            if (kanrisyaNo == 0)
                            {
                                throw new Exception("このエクセルファイルには管理者の列がありません");
                            }

                            // Same for the plant header.
                            var syorijouNo = Array.IndexOf(headerText, "処理場") + 1;
                            if (syorijouNo == 0)
                            {
                                throw new Exception("このエクセルファイルには処理場の列がありません");
                            }

                            // The last row is taken from the measurement-date column only. Rows
                            // below it that have data only in other columns are never read.
                            var LastRowNo = ws.Column(sokuteiDTNo).LastCellUsed().Address.RowNumber;

                            // Holds one key per accepted row, used to find repeated
                            // manager/plant/date combinations within the file.
                            var sokuteiDTList = new List<string>();

                            // Row 1 is the header, so data starts at row 2. The progress shows j -
                            // 1 out of LastRowNo - 1, that is, rows 1 to N of the data.
                            for (int j = 2; j <= LastRowNo; j++)
                            {
                                progressForm.ProgressMessage = "データファイル読込中（" + ((decimal)j - 1).ToString() + "/" + ((decimal)LastRowNo - 1).ToString() + "）";
                                Application.DoEvents();//画面を処理可能にする

                                var sokuteiDTSTR = ws.Cell(j, sokuteiDTNo).Value.ToString();
                                DateTime sokuteiDT;

                                //シート上の管理者、処理場
                                var sokuteiDTSTRinserted = "";
                                var kanrisyaInASpreadSheet = "";
                                var syorijouInASpreadSheet = "";
                                // A row is taken only if its date parses and both its manager and
                                // plant cells are non-empty. Any other row is skipped without an
                                // error and without adding a grid row.
                                if (DateTime.TryParse(sokuteiDTSTR, out sokuteiDT)
                                    && ws.Cell(j, kanrisyaNo).Value.ToString() != "" 
                                    && ws.Cell(j, syorijouNo).Value.ToString() != "")
                                {
                                    // The date is reduced to midnight, as "yyyy-MM-dd 00:00:00".
                                    // That same string is used as the database query parameter and
                                    // in the in-file key, so a time of day in the cell never makes
                                    // two readings on the same day count as different.
                                    sokuteiDTSTRinserted = sokuteiDT.ToString("yyyy-MM-dd") + " 00:00:00";
                                    sokuteiDT = DateTime.Parse(sokuteiDTSTRinserted);//比較する際に内容が完全が同じになるようにする

                                    // The row is added before its cells are filled. An exception
                                    // partway through therefore leaves this partial row as the
                                    // last one, with the bad cell in red.
                                    dataGridViewTemp.Rows.Add();
                                    var tgt = dataGridViewTemp.Rows.Count - 1;
                                    // The date cell holds a DateTime, which is why the column's
                                    // DateTime ValueType sorts it by date.
                                    dataGridViewTemp.Rows[tgt].Cells["sokutei_dt"].Value = sokuteiDT;

                                    // Visits every sheet column except the date column. A column
                                    // whose header maps to no ccSet entry is ignored.
                                    for (int i = 0; i < LastColumnNo; i++)
                                    {
                                        if (i != sokuteiDTNo - 1)
                                        {
                                            // Looks up the ccSet position for this sheet column,
                                            // worked out once from the header row.
                                            var headerTextToIndexNo = headerTextToIndex[i];

                                            if (headerTextToIndexNo > -1)
                                            {
                                                // These configuration fields decide which of the
                                                // four branches below handles the cell.
                                                var calculatedDecimal = ccSet[headerTextToIndexNo].calculatedDecimal;
                                                var calculatedString = ccSet[headerTextToIndexNo].calculatedString;
                                                var colName = ccSet[headerTextToIndexNo].Name;
                                                var colFormat = ccSet[headerTextToIndexNo].Format;
                                                var colInputType = ccSet[headerTextToIndexNo].inputType;

                                                // The raw cell text. Each branch below either
                                                // converts it or stores it unchanged.
                                                var val = ws.Cell(j, i + 1).Value.ToString();

                                                // Calculated columns are stored as null even if the
                                                // sheet has values for them. The import computes
                                                // them instead.
                                                if (calculatedDecimal || calculatedString)
                                                {
                                                    dataGridViewTemp.Rows[tgt].Cells[colName].Value = null;
                                                }
                                                else if (colFormat == "N0" || colFormat == "N1" || colFormat == "N2" || colFormat == "N3" || colFormat == "N4" || colFormat == "N5")
                                                {
                                                    // An empty numeric cell is allowed and stored as
                                                    // null.
                                                    if (string.IsNullOrEmpty(val))
                                                    {
                                                        dataGridViewTemp.Rows[tgt].Cells[colName].Value = null;
                                                    }
                                                    else
                                                    {
                                                        decimal temp;
                                                        // Parsing uses the current culture. The value is
                                                        // rounded by column before the range check, so the
                                                        // bounds apply to the rounded number.
                                                        if (decimal.TryParse(val, out temp))
                                                        {
                                                            temp = ColumnsConfigSet.roundingByName(temp, colName);

                                                            // The comparisons are strict, so a value exactly
                                                            // equal to Minimum or Maximum is accepted. On
                                                            // failure the original text is kept in the cell and
                                                            // the message gives the sheet address, built from
                                                            // column i + 1 and row j.
                                                            if (temp < ccSet[headerTextToIndexNo].Minimum)
                                                            {
                                                                dataGridViewTemp.Rows[tgt].Cells[colName].Value = val;
                                                                dataGridViewTemp.Rows[tgt].Cells[colName].Style.BackColor = errorColor;
                                                                throw new Exception("数値データの列の値が下限以下の行があります" + "\n" +
                                                                                    "セル：" + FunctionForExcel.columnNoToLetter(i + 1) + j.ToString() + "\n" +
                                                                                    "値：" + val);
                                                            }
                                                            else if (temp > ccSet[headerTextToIndexNo].Maximum)
                                                            {
                                                                dataGridViewTemp.Rows[tgt].Cells[colName].Value = val;
                                                                dataGridViewTemp.Rows[tgt].Cells[colName].Style.BackColor = errorColor;
                                                                throw new Exception("数値データの列の値が上限以上の行があります" + "\n" +
                                                                                    "セル：" + FunctionForExcel.columnNoToLetter(i + 1) + j.ToString() +"\n" +
                                                                                    "値：" + val);
                                                            }
                                                            else
                                                            {
                                                                // The rounded decimal is stored, so the "N" format
                                                                // and the sort both work on the number.
                                                                dataGridViewTemp.Rows[tgt].Cells[colName].Value = temp;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Text that does not parse as a number shows up red
                                                            // in the preview, and the read stops.
                                                            dataGridViewTemp.Rows[tgt].Cells[colName].Value = val;
                                                            dataGridViewTemp.Rows[tgt].Cells[colName].Style.BackColor = errorColor;
                                                            throw new Exception("数値データの列の値が数値でない行があります" + "\n" +
                                                                                "セル：" + FunctionForExcel.columnNoToLetter(i + 1) + j.ToString() +"\n" +
                                                                                "値：" + val);
                                                        }
                                                    }
                                                }
                                                else if (colInputType == "ComboBox")
                                                {
                                                    // The value must exactly equal one of the
                                                    // comma-separated Items entries. There is no
                                                    // trimming, so an entry with a space after the comma
                                                    // only matches text with that space. An empty cell
                                                    // passes only if Items contains an empty entry.
                                                    if (Array.IndexOf(ccSet[headerTextToIndexNo].Items.Split(','), val) > -1)
                                                    {
                                                        dataGridViewTemp.Rows[tgt].Cells[colName].Value = val;
                                                    }
                                                    else
                                                    {
                                                        dataGridViewTemp.Rows[tgt].Cells[colName].Value = val;
                                                        dataGridViewTemp.Rows[tgt].Cells[colName].Style.BackColor = errorColor;
                                                        throw new Exception("選択データの列に選択対象外の値が入っている行があります" + "\n" +
                                                                            "セル：" + FunctionForExcel.columnNoToLetter(i + 1) + j.ToString() + "\n" +
                                                                            "値：" + val);
                                                    }
                                                }
                                                else
                                                {
                                                    // Any other column is stored as text. The manager
                                                    // and plant values are captured here, from the
                                                    // columns configured as "kanrisya" and "syorijou",
                                                    // for the two duplicate checks below.
                                                    dataGridViewTemp.Rows[tgt].Cells[colName].Value = val;
                                                    if (colName == "kanrisya")
                                                    {
                                                        kanrisyaInASpreadSheet = val;
                                                    }
                                                    if (colName == "syorijou")
                                                    {
                                                        syorijouInASpreadSheet = val;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //取り込まない行は重複確認もしない
                                    continue;
                                }

                                // Opens a new connection for each accepted row. It looks for a
                                // non-deleted record (del_flg IS NULL) with the same manager,
                                // plant and date. sokutei_dt is compared as the "yyyy-MM-dd
                                // 00:00:00" text built above.
                                using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                {
                                    conn.Open(); //接続開始

                                    using (SQLiteCommand command = conn.CreateCommand())
                                    {
                                        command.CommandText = "SELECT * FROM suishitsu_kanri WHERE kanrisya = @kanrisya AND syorijou = @syorijou"
                                                                                                 + " AND sokutei_dt = @sokutei_dt AND del_flg IS NULL;";
                                        command.Parameters.Add(new SQLiteParameter("@kanrisya", kanrisyaInASpreadSheet));
                                        command.Parameters.Add(new SQLiteParameter("@syorijou", syorijouInASpreadSheet));
                                        command.Parameters.Add(new SQLiteParameter("@sokutei_dt", sokuteiDTSTRinserted));
                                        using (SQLiteDataReader reader = command.ExecuteReader())
                                        {
                                            if (reader.HasRows)
                                            {
                                                // Marks the date cell of the row just added, which
                                                // is always the last grid row at this point.
                                                dataGridViewTemp.Rows[dataGridViewTemp.Rows.Count - 1].Cells["sokutei_dt"].Style.BackColor = errorColor;
                                                throw new Exception("管理者、処理場、測定日が同じ既存のデータがシステム内に存在します" + "\n" +
                                                                    "測定日：" + sokuteiDT.ToString("yyyy-MM-dd"));
                                            }
                                        }
                                    }
                                }

                                // 管理者、処理場、測定日の組で比較する（処理場が違えば同じ日付でもよい）
                                var sokuteiDTKey = kanrisyaInASpreadSheet + "\n" + syorijouInASpreadSheet + "\n" + sokuteiDTSTRinserted;
                                // The key joins the three parts with "\n", so a manager "A" with
                                // plant "BC" cannot collide with manager "AB" and plant "C". The
                                // same plant may appear on the same date under another manager.
                                if (sokuteiDTList.Contains(sokuteiDTKey))
                                {
                                    dataGridViewTemp.Rows[dataGridViewTemp.Rows.Count - 1].Cells["sokutei_dt"].Style.BackColor = errorColor;
                                    throw new Exception("管理者、処理場、測定日が同じ既存のデータがファイル内に存在します" + "\n" +
                                                        "測定日：" + sokuteiDT.ToString("yyyy-MM-dd"));
                                }
                                else
                                {
                                    // The first occurrence is recorded. A later row with the same
                                    // key throws above.
                                    sokuteiDTList.Add(sokuteiDTKey);
                                }

                            }

                            // Reaching this point means every row added passed all checks. A sheet
                            // with no acceptable rows is treated as an error.
                            if (dataGridViewTemp.RowCount > 0)
                            {
                                // The label reports how many rows will be imported.
                                label1.Text = string.Format("インポートできます（{0}行）　インポートボタンを押してください", dataGridViewTemp.RowCount);//文字列展開
                                label1.ForeColor = correctColor;
                            }
                            else
                            {
                                throw new Exception("インポートできる行がありません");
                            }
                        }

                        // The settings sheet is optional. Without it dataGridViewSetting stays
                        // empty, and button2_Click writes no settings.
                        IXLWorksheet ws2;
                        if (wb.TryGetWorksheet("uten_judge_uryou_setting", out ws2))
                        {
                            {
                                // All header cells of row 1 are scanned up to the last used
                                // column.
                                var LastColumnNo = ws2.LastColumnUsed().ColumnNumber();

                                // 0 means "header not found". Real columns are 1-based, so the
                                // checks below test for values under 1.
                                var kanrisyaNo = 0;
                                var syorijouNo = 0;
                                var uten1uryouNo = 0;
                                var uten2uryouNo = 0;
                                var uten3uryouNo = 0;
                                // This must be the same label list that
                                // dataGridViewSeitenInitialize used, because CalcSourceNos[j]
                                // lines up with the calcSourceJ grid columns.
                                var CalcSourceLList = SyorijouConfigSelectList.getCalcSourceLList();
                                var CalcSourceLListCount = CalcSourceLList.Count;
                                // CalcSourceNos is 1-based, so index 0 is unused and the array has
                                // Count + 1 slots. A value of 0 means that source has no column in
                                // the sheet.
                                var CalcSourceNos = new int[CalcSourceLListCount + 1];
                                for (int i = 1; i <= LastColumnNo; i++)
                                {
                                    var headerText = ws2.Cell(1, i).Value.ToString();
                                    // Inside this switch, continue moves straight to the next
                                    // header. The default break only leaves the switch, so
                                    // unmatched headers are then checked against the
                                    // calculation-source labels.
                                    switch (headerText)
                                    {
                                        case "管理者":
                                            kanrisyaNo = i;
                                            continue;
                                        case "処理場":
                                            syorijouNo = i;
                                            continue;
                                        case "雨天条件(当日)":
                                            uten1uryouNo = i;
                                            continue;
                                        case "雨天条件(1日前)":
                                            uten2uryouNo = i;
                                            continue;
                                        case "雨天条件(2日前)":
                                            uten3uryouNo = i;
                                            continue;
                                        default:
                                            break;
                                    }

                                    // The first label that matches the header wins.
                                    for (int j = 1; j <= CalcSourceLListCount; j++)
                                    {
                                        if (headerText == CalcSourceLList[j - 1])
                                        {
                                            CalcSourceNos[j] = i;
                                            break;
                                        }
                                    }
                                }
                                // Manager and plant columns are required. The rain and
                                // calculation-source columns are optional and read as "" when
                                // absent.
                                if (kanrisyaNo < 1)
                                {
                                    throw new Exception("このエクセルファイルの設定シートには管理者の列がありません");
                                }
                                if (syorijouNo < 1)
                                {
                                    throw new Exception("このエクセルファイルの設定シートには処理場の列がありません");
                                }

                                // The last row is taken from sheet column 1, whichever header that
                                // column has.
                                var LastRowNo = ws2.Column(1).LastCellUsed().Address.RowNumber;

                                // Unlike the data sheet, an invalid settings row is skipped
                                // silently, and reading goes on.
                                for (int j = 2; j <= LastRowNo; j++)
                                {
                                    var kanrisya = ws2.Cell(j, kanrisyaNo).Value.ToString();
                                    var syorijou = ws2.Cell(j, syorijouNo).Value.ToString();
                                    var uten1 = (uten1uryouNo > 0) ? ws2.Cell(j, uten1uryouNo).Value.ToString() : "";
                                    var uten2 = (uten2uryouNo > 0) ? ws2.Cell(j, uten2uryouNo).Value.ToString() : "";
                                    var uten3 = (uten3uryouNo > 0) ? ws2.Cell(j, uten3uryouNo).Value.ToString() : "";

                                    decimal utenDecimal;
                                    // An empty rain value is allowed. A non-numeric one drops the
                                    // whole row. The parsed number is not kept, because the grid
                                    // stores the original text.
                                    if (!string.IsNullOrEmpty(uten1) && !decimal.TryParse(uten1, out utenDecimal))
                                    {
                                        continue;
                                    }

                                    if (!string.IsNullOrEmpty(uten2) && !decimal.TryParse(uten2, out utenDecimal))
                                    {
                                        continue;
                                    }

                                    if (!string.IsNullOrEmpty(uten3) && !decimal.TryParse(uten3, out utenDecimal))
                                    {
                                        continue;
                                    }

                                    // A calculation source with no sheet column becomes "". A
                                    // present value must appear in getCalcSourceList(i), or the
                                    // row is dropped. An empty cell passes only if that list
                                    // contains "".
                                    string[] calcSourceSTR = new string[CalcSourceLListCount + 1];
                                    bool invalidSelectType = false;
                                    for (int i = 1; i <= CalcSourceLListCount; i++)
                                    {
                                        if (CalcSourceNos[i] < 1)
                                        {
                                            calcSourceSTR[i] = "";
                                        }
                                        else
                                        {
                                            calcSourceSTR[i] = ws2.Cell(j, CalcSourceNos[i]).Value.ToString();

                                            //選択タイプ列で選択肢内に存在しない文字列か
                                            if (!SyorijouConfigSelectList.getCalcSourceList(i).Exists(x => x == calcSourceSTR[i]))
                                            {
                                                invalidSelectType = true;
                                                break;
                                            }
                                        }
                                    }
                                    if(invalidSelectType)
                                    {
                                        continue;
                                    }

                                    // Layout of the row array: 0 manager, 1 plant, 2 to 4 rain
                                    // conditions, then the calculation sources. For example, two
                                    // sources give length 7, with rows[5] = calcSourceSTR[1] and
                                    // rows[6] = calcSourceSTR[2], matching the grid's column
                                    // order.
                                    var rows = new object[5 + CalcSourceLListCount];
                                    rows[0] = kanrisya;
                                    rows[1] = syorijou;
                                    rows[2] = uten1;
                                    rows[3] = uten2;
                                    rows[4] = uten3;

                                    for (int i = 1; i <= CalcSourceLListCount; i++)
                                    {
                                        rows[4 + i] = calcSourceSTR[i];
                                    }

                                    // Each cell is a string, never null, which button2_Click
                                    // relies on when it calls ToString directly.
                                    dataGridViewSetting.Rows.Add(rows);
                                }
                            }
                        }
                    }

                    //ソート
                    DataGridViewColumn column = dataGridViewTemp.Columns["sokutei_dt"];//測定日
                    // After both sheets are read, the preview is sorted by measurement date in
                    // ascending order and that header is tinted.
                    dataGridViewSort(dataGridViewTemp, column, true);
                    dataGridViewTemp.CurrentCell = null;
                    // Enabling import is the last step, so any exception above leaves the button
                    // disabled.
                    button2.Enabled = true;//インポート可
                }
                catch (FormatException exc)
                {
                    // System.IO.FileFormatException derives from FormatException. When the type
                    // name matches, a fixed "not a valid Excel file" message is shown; any other
                    // FormatException shows its own message.
                    if (exc.GetType().ToString() == "System.IO.FileFormatException")
                    {
                        label1.Text = "インポートできません。ファイルを修正するか他のファイルを選択してください";
                        label1.ForeColor = errorColor;
                        MessageBox.Show("有効なエクセルファイルではありません");

                    }
                    else
                    {
                        label1.Text = "インポートできません。ファイルを修正するか他のファイルを選択してください";
                        label1.ForeColor = errorColor;
                        MessageBox.Show(exc.Message);
                    }
                }
                catch (Exception exc)
                {
                    // Validation failures thrown above land here. The message and the red cell say
                    // which value stopped the read.
                    label1.Text = "インポートできません。ファイルを修正するか他のファイルを選択してください";
                    label1.ForeColor = errorColor;
                    MessageBox.Show(exc.Message);
                }
                finally
                {
                    // Runs on success and on failure alike, pairing the SuspendLayout calls and
                    // removing the splash.
                    dataGridViewSetting.ResumeLayout();
                    dataGridViewTemp.ResumeLayout();

                    progressForm.Close();
                    // Dispose after Close releases the splash form's resources.
                    progressForm.Dispose();//フォームを再利用していないので
                    this.Activate();// フォーカスがOKボタンの方へ戻らない対応

                }

            }
        }

        /// <summary>
        /// Imports the previewed data. First, each settings row that differs from the stored
        /// configuration for its manager and plant is confirmed; Cancel on any of them aborts
        /// before anything is written. Then it upserts the settings, purges deleted rows, inserts
        /// the data in one transaction and runs the fine-weather judgement.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            //同じ管理者、処理場の処理場ごとの計算条件設定内容と異なる内容であればアラームを出す
            foreach (DataGridViewRow seitenRow in dataGridViewSetting.Rows)
            {
                // Settings cells always hold strings, possibly "", so ToString is safe to call on
                // them here.
                var kanrisya = seitenRow.Cells["kanrisya"].Value.ToString();
                var syorijou = seitenRow.Cells["syorijou"].Value.ToString();
                var lluryouDay0 = seitenRow.Cells["lluryouDay0"].Value.ToString();
                var lluryouDay1 = seitenRow.Cells["lluryouDay1"].Value.ToString();
                var lluryouDay2 = seitenRow.Cells["lluryouDay2"].Value.ToString();

                // Set when any value in this row differs from the stored configuration for its
                // manager and plant.
                var isKanrisyaSyorijouChanged = false;

                decimal lluryouDay0Dec;
                // Rules for day 0. If nothing is stored, any non-empty file value counts as a
                // change. If a value is stored, an empty or unparsable file value counts as a
                // change, and so does a different number. Decimal equality ignores scale, so a
                // stored 10 and a file value "10.0" count as unchanged.
                var utenLLUryou = SyorijouConfigSet.getUtenLLUryouDay0(kanrisya, syorijou);
                if (!utenLLUryou.HasValue)
                {
                    if (!string.IsNullOrEmpty(lluryouDay0))
                    {
                        isKanrisyaSyorijouChanged = true;
                    }
                }
                else if (!decimal.TryParse(lluryouDay0, out lluryouDay0Dec))
                {
                    isKanrisyaSyorijouChanged = true;
                }
                else if (lluryouDay0Dec != SyorijouConfigSet.getUtenLLUryouDay0(kanrisya, syorijou).GetValueOrDefault())
                {
                    isKanrisyaSyorijouChanged = true;
                }

                decimal lluryouDay1Dec;
                // The same comparison for the day-1 threshold.
                utenLLUryou = SyorijouConfigSet.getUtenLLUryouDay1(kanrisya, syorijou);
                if (!utenLLUryou.HasValue)
                {
                    if (!string.IsNullOrEmpty(lluryouDay1))
                    {
                        isKanrisyaSyorijouChanged = true;
                    }
                }
                else if (!decimal.TryParse(lluryouDay1, out lluryouDay1Dec))
                {
                    isKanrisyaSyorijouChanged = true;
                }
                else if (lluryouDay1Dec != SyorijouConfigSet.getUtenLLUryouDay1(kanrisya, syorijou).GetValueOrDefault())
                {
                    isKanrisyaSyorijouChanged = true;
                }

                decimal lluryouDay2Dec;
                // The same comparison for the day-2 threshold.
                utenLLUryou = SyorijouConfigSet.getUtenLLUryouDay2(kanrisya, syorijou);
                if (!utenLLUryou.HasValue)
                {
                    if (!string.IsNullOrEmpty(lluryouDay2))
                    {
                        isKanrisyaSyorijouChanged = true;
                    }
                }
                else if (!decimal.TryParse(lluryouDay2, out lluryouDay2Dec))
                {
                    isKanrisyaSyorijouChanged = true;
                }
                else if (lluryouDay2Dec != SyorijouConfigSet.getUtenLLUryouDay2(kanrisya, syorijou).GetValueOrDefault())
                {
                    isKanrisyaSyorijouChanged = true;
                }

                // Rules for calculation sources. If nothing is stored, only a non-empty file value
                // counts as a change. If a value is stored, any difference in the exact text
                // counts, including an empty file value against a non-empty stored one.
                var CalcSourceLListCount = SyorijouConfigSelectList.getCalcSourceLList().Count;
                for (int i = 1; i <= CalcSourceLListCount; i++)
                {
                    var calcSource = seitenRow.Cells["calcSource" + i.ToString()].Value.ToString();

                    if (SyorijouConfigSet.getConfigString(kanrisya, syorijou, i) == null)
                    {
                        if (!string.IsNullOrEmpty(calcSource))
                        {
                            isKanrisyaSyorijouChanged = true;
                        }
                    }
                    else if (calcSource != SyorijouConfigSet.getConfigString(kanrisya, syorijou, i))
                    {
                        isKanrisyaSyorijouChanged = true;
                    }
                }

                // One OK/Cancel prompt for each changed pair. No write has happened yet, so Cancel
                // leaves the database untouched.
                if (isKanrisyaSyorijouChanged)
                {
                    if (MessageBox.Show(kanrisya + "：" + syorijou + "の" + "\n" +
                                        "処理場ごとの計算条件設定を変更してよろしいですか" + "\n" +
                                        "変更する場合、晴天日は過去も含めて全て再判定されます" + "\n" +
                                        "計算値は過去も含めて全て再計算されます",
                                        "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }

            // All three buttons are disabled while the import runs, so it cannot be started twice
            // and the form cannot be cancelled partway through.
            button1.Enabled = false;
            button2.Enabled = false;
            button3.Enabled = false;

            // Counts settings rows only to decide whether the configuration needs reloading
            // afterwards.
            var seitenRowCount = 0;
            foreach (DataGridViewRow seitenRow in dataGridViewSetting.Rows)
            {
                seitenRowCount++;

                var kanrisyaSeiten = seitenRow.Cells["kanrisya"].Value.ToString();
                var syorijouSeiten = seitenRow.Cells["syorijou"].Value.ToString();
                var lluryouDay0 = seitenRow.Cells["lluryouDay0"].Value.ToString();
                var lluryouDay1 = seitenRow.Cells["lluryouDay1"].Value.ToString();
                var lluryouDay2 = seitenRow.Cells["lluryouDay2"].Value.ToString();

                // The rain thresholds are converted using the format of the "uryou" column before
                // being stored.
                var dFormat = ColumnsConfigSet.nameToFormat("uryou");

                // An empty or unparsable threshold becomes null, which is written as NULL and
                // clears any stored value.
                decimal? lluryouDay0Val = null;
                decimal lluryouDay0Decimal;
                if (!string.IsNullOrEmpty(lluryouDay0) && decimal.TryParse(lluryouDay0, out lluryouDay0Decimal))
                {
                    lluryouDay0Val = FunctionForDatabase.decConvForDB(lluryouDay0Decimal, dFormat);
                }

                decimal? lluryouDay1Val = null;
                decimal lluryouDay1Decimal;
                if (!string.IsNullOrEmpty(lluryouDay1) && decimal.TryParse(lluryouDay1, out lluryouDay1Decimal))
                {
                    lluryouDay1Val = FunctionForDatabase.decConvForDB(lluryouDay1Decimal, dFormat);
                }

                decimal? lluryouDay2Val = null;
                decimal lluryouDay2Decimal;
                if (!string.IsNullOrEmpty(lluryouDay2) && decimal.TryParse(lluryouDay2, out lluryouDay2Decimal))
                {
                    lluryouDay2Val = FunctionForDatabase.decConvForDB(lluryouDay2Decimal, dFormat);
                }

                var CalcSourceLListCount = SyorijouConfigSelectList.getCalcSourceLList().Count;
                var calcSourcePropaties = new string[CalcSourceLListCount + 1];
                // An empty calculation-source cell keeps the value stored now, read through
                // getConfigString. So a blank in the file never clears a stored source, unlike a
                // blank threshold, which becomes NULL.
                for (int i = 1; i <= CalcSourceLListCount; i++)
                {
                    if (string.IsNullOrEmpty(seitenRow.Cells["calcSource" + i.ToString()].Value.ToString()))
                    {
                        calcSourcePropaties[i] = SyorijouConfigSet.getConfigString(kanrisyaSeiten, syorijouSeiten, i);
                    }
                    else
                    {
                        calcSourcePropaties[i] = seitenRow.Cells["calcSource" + i.ToString()].Value.ToString();
                    }
                }

                var effectedRows = 0;

                using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
                {
                    conn.Open(); //接続開始

                    // Upserts one settings row: UPDATE first, then SELECT CHANGES(), then INSERT
                    // if nothing was updated. An error is shown for that row, and the loop carries
                    // on with the next one.
                    try
                    {
                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            //sql文
                            var head = "UPDATE uten_judge_uryou_setting SET ";
                            var tail = "uten_ll_uryou_day0 = @uten_ll_uryou_day0, uten_ll_uryou_day1 = @uten_ll_uryou_day1, uten_ll_uryou_day2 = @uten_ll_uryou_day2";
                            var mid = "";
                            for (int i = 1; i <= CalcSourceLListCount; i++)
                            {
                                mid += ", calc_source" + i.ToString() + " = @calc_source" + i.ToString();
                            }
                            var wheres = " WHERE kanrisya = @kanrisya AND syorijou = @syorijou;";
                            // With two sources this becomes "UPDATE uten_judge_uryou_setting SET
                            // uten_ll_uryou_day0 = @uten_ll_uryou_day0, …, calc_source1 =
                            // @calc_source1, calc_source2 = @calc_source2 WHERE kanrisya =
                            // @kanrisya AND syorijou = @syorijou;".
                            command.CommandText = head + tail + mid + wheres;

                            //プレースホルダにパラメータを代入
                            command.Parameters.Add(new SQLiteParameter("@kanrisya", kanrisyaSeiten));
                            command.Parameters.Add(new SQLiteParameter("@syorijou", syorijouSeiten));
                            command.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day0", lluryouDay0Val));
                            command.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day1", lluryouDay1Val));
                            command.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day2", lluryouDay2Val));

                            for (int i = 1; i <= CalcSourceLListCount; i++)
                            {
                                command.Parameters.Add(new SQLiteParameter("@calc_source" + i.ToString(), calcSourcePropaties[i]));
                            }

                            command.ExecuteNonQuery();
                        }

                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            // CHANGES() counts the rows changed by the most recent statement on
                            // this connection. It therefore has to run on the same conn, straight
                            // after the UPDATE.
                            command.CommandText = "SELECT CHANGES();"; //更新された行数を取得

                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())　//一行ずつ読み込み
                                {
                                    effectedRows = reader.GetInt32(0);
                                }
                            }
                        }

                        // Zero changed rows means no settings row exists yet for this manager and
                        // plant.
                        if (effectedRows == 0)
                        {
                            using (SQLiteCommand command = conn.CreateCommand())
                            {
                                //sql文
                                var head = "INSERT INTO uten_judge_uryou_setting(";
                                var tail = "kanrisya, syorijou, uten_ll_uryou_day0, uten_ll_uryou_day1, uten_ll_uryou_day2";
                                var mid = "";
                                for (int i = 1; i <= CalcSourceLListCount; i++)
                                {
                                    mid += ", calc_source" + i.ToString();
                                }
                                var body = ") VALUES(";
                                var tails = "@kanrisya, @syorijou, @uten_ll_uryou_day0, @uten_ll_uryou_day1, @uten_ll_uryou_day2";
                                var mids = "";
                                for (int i = 1; i <= CalcSourceLListCount; i++)
                                {
                                    mids += ", @calc_source" + i.ToString();
                                }
                                var ends = ");";
                                // The column list and the VALUES list are built by parallel loops,
                                // so the placeholders line up with the columns one for one.
                                command.CommandText = head + tail + mid + body + tails + mids + ends; //INSERT文

                                //プレースホルダにパラメータを代入
                                command.Parameters.Add(new SQLiteParameter("@kanrisya", kanrisyaSeiten));
                                command.Parameters.Add(new SQLiteParameter("@syorijou", syorijouSeiten));
                                command.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day0", lluryouDay0Val));
                                command.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day1", lluryouDay1Val));
                                command.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day2", lluryouDay2Val));

                                for (int i = 1; i <= CalcSourceLListCount; i++)
                                {
                                    command.Parameters.Add(new SQLiteParameter("@calc_source" + i.ToString(), calcSourcePropaties[i]));
                                }

                                command.ExecuteNonQuery(); //SQL実行
                            }
                        }


                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                    finally
                    {
                        // Each settings row opens and closes its own connection.
                        conn.Close(); //接続終了
                    }
                }
            }

            if (seitenRowCount > 0)
            {
                // The configuration is reloaded only when at least one settings row was processed,
                // after all the settings writes.
                SyorijouConfigSet.presetSyorijouConfigSet();
            }

            // Deletes rows flagged del_flg = 1 and then runs VACUUM. If either fails, the message
            // is shown and the method returns before any data row is inserted.
            using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                conn.Open(); //接続開始

                //削除フラグの立った行を削除してからVACUUMを実行
                try
                {
                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = "DELETE FROM suishitsu_kanri WHERE del_flg = 1;"; //SQL文
                        command.ExecuteNonQuery(); //SQL実行
                    }

                    //①テーブルを最適化する（空き領域を回復し、ファイルサイズを小さくする）
                    //②他の接続がある場合、実行されない
                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        // SQLite refuses VACUUM inside an open transaction, so it runs here on its
                        // own connection, before the import transaction begins.
                        command.CommandText = "VACUUM;"; //SQL文
                        command.ExecuteNonQuery(); //SQL実行
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    return;
                }
                finally
                {
                    conn.Close(); //接続終了
                }
            }

            // A single timestamp is used as input_dt for every row in this import.
            string updDT = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                conn.Open(); //接続開始

                // Every insert and update below shares this transaction, and nothing is committed
                // until all preview rows are written.
                using (SQLiteTransaction transaction = conn.BeginTransaction()) //Transaction開始
                {

                    // A separate splash for the import. The finally block closes and disposes it.
                    FormA2ProgressSplash progressForm = new FormA2ProgressSplash();
                    progressForm.Owner = this;//常に手前にする
                    progressForm.Show();
                    progressForm.Refresh();
                    progressForm.ProgressMessage = "データインポート準備中";
                    Application.DoEvents();//画面を処理可能にする

                    try
                    {
                        var rowCounter = 0;
                        foreach (DataGridViewRow tempRow in dataGridViewTemp.Rows)
                        {
                            rowCounter++;
                            progressForm.ProgressMessage = "データ格納命令発行中（" + rowCounter.ToString() + "/" + dataGridViewTemp.RowCount.ToString() + "）";
                            Application.DoEvents();//画面を処理可能にする

                            // Stays -1 if the new row's id cannot be read, and in that case the
                            // column updates are skipped.
                            var id = -1;

                            using (SQLiteCommand command = conn.CreateCommand())
                            {
                                // Only the key columns and input_dt are inserted. All other
                                // columns are filled by UPDATE statements keyed on the new id.
                                command.CommandText = "INSERT INTO suishitsu_kanri(kanrisya, syorijou, sokutei_dt, input_dt) VALUES(@kanrisya, @syorijou, @sokutei_dt, @input_dt);";//SQL文

                                command.Parameters.Add(new SQLiteParameter("@kanrisya", tempRow.Cells["kanrisya"].Value));
                                command.Parameters.Add(new SQLiteParameter("@syorijou", tempRow.Cells["syorijou"].Value));
                                // The cell holds the midnight-normalised DateTime set when the
                                // file was read.
                                command.Parameters.Add(new SQLiteParameter("@sokutei_dt", tempRow.Cells["sokutei_dt"].Value));
                                command.Parameters.Add(new SQLiteParameter("@input_dt", updDT));

                                command.ExecuteNonQuery(); //SQL実行
                            }

                            //挿入した行のidを取得
                            using (SQLiteCommand command = conn.CreateCommand())
                            {
                                // last_insert_rowid() is tracked per connection, so inside this
                                // transaction it refers to the row just inserted above.
                                command.CommandText = "SELECT id FROM suishitsu_kanri WHERE ROWID = last_insert_rowid();";

                                using (SQLiteDataReader reader = command.ExecuteReader())
                                {
                                    if (reader.Read() && !reader.IsDBNull(0))　//一行取得（無いならSKIP）
                                    {
                                        id = reader.GetInt32(0);
                                    }
                                }
                            }

                            // Columns are written only when a positive id was read.
                            if (id > 0)
                            {
                                //sqliteが実行できるSQLの変数の数は999まで（一度に更新できる箇所）
                                var distributionValue = 900;
                                // Splits ccSet into chunks of 900 so that each UPDATE stays under
                                // SQLite's 999-variable limit, with at most 900 @p parameters plus
                                // @id. For example, 950 entries give seiriIndexMax = 1: chunk 0
                                // covers indexes 1 to 900 and chunk 1 covers indexes 901 to 949.
                                var seiriIndexMax = (int)System.Math.Floor((decimal)ccSet.Count / (decimal)distributionValue);
                                for (int seiriIndex = 0; seiriIndex <= seiriIndexMax; seiriIndex++)
                                {
                                    // @p numbering restarts at 0 in every chunk, because each
                                    // chunk is a separate command.
                                    var updatedIndex = 0;

                                    using (SQLiteCommand command = conn.CreateCommand())
                                    {
                                        var head = "UPDATE suishitsu_kanri SET ";
                                        var mid = "";　//更新対象の可変長
                                        var ends = " WHERE id = @id;";
                                        //配布数（900）ずつ処理する

                                        var distributionStart = seiriIndex * distributionValue;
                                        for (int iterableCount = 1; iterableCount <= distributionValue; ++iterableCount)
                                        {
                                            var ccSetNo = distributionStart + iterableCount;
                                            // The last chunk stops at the end of ccSet.
                                            if (ccSetNo >= ccSet.Count)
                                            {
                                                break;
                                            }

                                            // Configuration entry for the column being considered
                                            // for this chunk.
                                            ColumnConfig item = ccSet[ccSetNo];

                                            //値の初期化
                                            string temp = null;

                                            //更新として除外する列
                                            if (item.Name != "id" && item.Name != "del_flg" && item.Name != "kanrisya" && item.Name != "syorijou" && item.Name != "sokutei_dt"
                                                && item.Name != "input_dt" && item.Name != "seiten")
                                            {
                                                // Key, flag and seiten columns are left out of the
                                                // SET list. For calculated columns,
                                                // Calculate2ndValue derives the value from the row's
                                                // other cells, and it is then converted with the
                                                // column format. A null result leaves the column out
                                                // of the UPDATE instead of writing NULL.
                                                if (item.calculatedDecimal)
                                                {
                                                    string calcedTemp = null;
                                                    decimal? calcVal = Calculate2ndValue.calc2ndDecimal(tempRow.Cells["kanrisya"].Value.ToString(),
                                                                                                     tempRow.Cells["syorijou"].Value.ToString(),
                                                                                                     item.Name, tempRow);

                                                    calcVal = FunctionForDatabase.decConvForDB(calcVal, item.Format);

                                                    if (calcVal != null)
                                                    {
                                                        calcedTemp = calcVal.ToString();
                                                    }

                                                    temp = calcedTemp;
                                                }
                                                else if (!item.calculatedString && tempRow.Cells[item.Name].Value != null)
                                                {
                                                    // Other columns are read only when the cell is
                                                    // non-null and not a calculated string.
                                                    var val = tempRow.Cells[item.Name].Value.ToString();
                                                    if (!string.IsNullOrEmpty(val))
                                                    {
                                                        // Date pickers produce a value only for the two
                                                        // formats listed. "yyyy/MM/dd ddd" becomes
                                                        // "yyyy-MM-dd 00:00:00", and "yyyy/MM/dd ddd
                                                        // HH:mm:ss" becomes "yyyy-MM-dd HH:mm:ss". Any other
                                                        // format leaves temp null, so the column is skipped.
                                                        if (item.inputType == "DateTimePicker")
                                                        {
                                                            string dtTemp = null;
                                                            DateTime dt;
                                                            if (!string.IsNullOrEmpty(val) && DateTime.TryParse(val, out dt))
                                                            {
                                                                if (item.Format == "yyyy/MM/dd ddd")
                                                                {
                                                                    dtTemp = dt.ToString("yyyy-MM-dd") + " 00:00:00";
                                                                }
                                                                else if (item.Format == "yyyy/MM/dd ddd HH:mm:ss")
                                                                {
                                                                    dtTemp = dt.ToString("yyyy-MM-dd HH:mm:ss");
                                                                }
                                                            }

                                                            temp = dtTemp;
                                                        }
                                                        else if (item.inputType == "NumericUpDown")
                                                        {
                                                            string numStrTemp = null;
                                                            decimal num;
                                                            if (!string.IsNullOrEmpty(val) && decimal.TryParse(val, out num))
                                                            {
                                                                // Numeric values go through decConvForDB with the
                                                                // column's format before being written as text.
                                                                decimal? numConv = FunctionForDatabase.decConvForDB(num, item.Format);
                                                                numStrTemp = numConv.ToString();
                                                            }

                                                            temp = numStrTemp;
                                                        }
                                                        else
                                                        {
                                                            // All other input types are stored as the cell text,
                                                            // unchanged.
                                                            temp = val;
                                                        }
                                                    }
                                                }

                                                // Only non-null values reach the SET list. For
                                                // example, two values give "a = @p0, b = @p1", with
                                                // the ", " separator added from the second one
                                                // onwards.
                                                if (temp != null)
                                                {
                                                    if (updatedIndex > 0)
                                                    {
                                                        mid += ", ";
                                                    }
                                                    mid += item.Name + " = @p" + updatedIndex.ToString();

                                                    //プレースホルダにパラメータを代入
                                                    command.Parameters.Add(new SQLiteParameter("@p" + updatedIndex.ToString(), temp));
                                                    // Moves on to the next placeholder number, within
                                                    // this chunk only.
                                                    updatedIndex++;
                                                }
                                            }
                                        }

                                        //より大きい配布のupdate文に更新する必要がないもので、中身の無いupdate文が入らないように
                                        if (updatedIndex > 0)
                                        {
                                            // For example, "UPDATE suishitsu_kanri SET a = @p0, b
                                            // = @p1 WHERE id = @id;". @id is added last, after all
                                            // the chunk's @p parameters.
                                            command.CommandText = head + mid + ends; //SQL文

                                            //where句のパラメーターを代入
                                            command.Parameters.Add(new SQLiteParameter("@id", id));

                                            command.ExecuteNonQuery(); //SQL実行
                                        }
                                    }
                                }
                            }
                        }

                        progressForm.ProgressMessage = "データベース格納中";
                        Application.DoEvents();//画面を処理可能にする
                        // Commits every inserted row at once. An exception before this point rolls
                        // back the whole import.
                        transaction.Commit();

                        progressForm.ProgressMessage = "晴天日判定中";
                        Application.DoEvents();//画面を処理可能にする
                        // Distinct manager/plant pairs are collected from the preview. The casts
                        // to string hold because those cells were filled with the sheet text.
                        for (int rw = 0; rw < dataGridViewTemp.RowCount; rw++)
                        {
                            DataGridViewRow row = dataGridViewTemp.Rows[rw];
                            KanrisyaSyorijou ksT = new KanrisyaSyorijou((string)row.Cells["kanrisya"].Value, (string)row.Cells["syorijou"].Value);
                            if (!kanrisyaSyorijouList.Contains(ksT))
                            {
                                kanrisyaSyorijouList.Add(ksT);
                            }
                        }
                        foreach (var item in kanrisyaSyorijouList)
                        {
                            // Runs after Commit, so the newly imported rows are already committed
                            // when the judgement runs for each pair.
                            FunctionForDatabase.judgeSeitenUpdateDB(item.kanrisya, item.syorijou);
                        }
                    }
                    catch (Exception exc)
                    {
                        //コミット後（晴天日判定中）の失敗ではロールバックしない
                        if (transaction.Connection != null) transaction.Rollback();
                        // The error is shown, and the method still goes on to set finInport and
                        // close the form.
                        MessageBox.Show(exc.Message);
                    }
                    finally
                    {
                        // Always closes the splash and the connection, whether the commit, the
                        // judgement or an earlier step failed.
                        progressForm.Close();
                        progressForm.Dispose();//フォームを再利用していないので
                        this.Activate();// フォーカスがOKボタンの方へ戻らない対応
                        conn.Close();
                    }
                }
            }

            // Reached after the transaction block whether or not it reported an error. Only the
            // purge failure above returns before this.
            finInport = true;
            this.Close();
        }

        /// <summary>
        /// Closes without importing, leaving finInport false.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
