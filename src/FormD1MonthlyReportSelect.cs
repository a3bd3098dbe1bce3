/*
 * Lets the user choose a kanrisya/syorijou pair and a month from the SQLite table suishitsu_kanri,
 * then writes a monthly report (one row per day plus totals and averages) into a copy of an Excel
 * template using ClosedXML. On load, the first combo box is filled with the non-deleted pairs. The
 * second combo box is then rebuilt for the selected pair, with one entry for each month between
 * the earliest and latest measurement in the whole table, and the export button state is
 * re-evaluated. Each rebuild detaches its combo box's SelectedIndexChanged handler so that
 * programmatic changes do not cascade. The fields cYear/cMonth carry the last real month the user
 * picked from one rebuild to the next.
 */
using ClosedXML.Excel;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;

namespace WindowsFormsApplication1
{
    public partial class FormD1MonthlyReportSelect : Form
    {
        /// <summary>
        /// Last month the user explicitly selected in comboBox2; -1 means none yet, which makes
        /// monthSelectConstruction fall back to the previous calendar month.
        /// </summary>
        private int cYear = -1;
        private int cMonth = -1;
        private IContainer components;
        private Label label1;
        private Button button2;
        private Button button1;
        private ComboBoxEx comboBox1;
        private Label label2;
        private Label label3;
        private ComboBoxEx comboBox2;
        /// <summary>
        /// Backing list for comboBox1 (bound as its DataSource), one KanrisyaSyorijou per distinct
        /// pair; cleared and refilled by dataSelectConstruction.
        /// </summary>
        private BindingList<KanrisyaSyorijou> KSCBItem = new BindingList<KanrisyaSyorijou>();
        /// <summary>
        /// Backing list for comboBox2, with one SelectableMonth per month in the table's date
        /// range, so an item's index equals its month offset from the first month.
        /// </summary>
        private BindingList<SelectableMonth> SMCBItem = new BindingList<SelectableMonth>();
        public FormD1MonthlyReportSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the lists and handlers are bound first, the month list reads
        /// comboBox1.SelectedItem so it must be built after the pair list, and the button check
        /// reads both.
        /// </summary>
        private void FormD1MonthlyReportSelect_Load(object sender, EventArgs e)
        {
            // 初期化
            dataSelectInitialize();
            // Passing -1, -1 below selects the previous calendar month if it is in range,
            // otherwise the first month.
            monthSelectInitialize();

            // コンボボックス1の中身生成
            dataSelectConstruction();
            // コンボボックス2の中身を設定：前月とかが好ましい
            monthSelectConstruction(-1, -1);
            okButtonSwitch();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            monthlyReportExportExcel();
        }

        /// <summary>
        /// Passes the saved fields cYear/cMonth, not the placeholder item, so switching pairs keeps
        /// the user's last real month selected when it exists in the new list.
        /// </summary>
        private void dataSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // コンボボックス2の中身再構成
            monthSelectConstruction(cYear, cMonth);
            // ボタン状態変更
            okButtonSwitch();
        }

        private void monthSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only fires on user changes, because both construction methods detach this handler
            // while they set SelectedIndex.
            SelectableMonth item = (SelectableMonth)comboBox2.SelectedItem;

            // 年・月を更新しておく
            // （空データ選択した途中でごちゃごちゃした場合、Listの内容が書き変わっているので、保存しておく）
            if (item != null)
            {
                // Placeholder months carry (-1, -1); choosing one leaves the previously saved
                // month untouched so that a later pair change can restore it.
                if (item.primaryKey(0) != -1 && item.primaryKey(1) != -1)
                {
                    cYear = item.primaryKey(0);
                    cMonth = item.primaryKey(1);
                }
            }

            // ボタン状態変更
            okButtonSwitch();
        }

        /// <summary>
        /// DataSource is assigned before the handler is attached, so the initial binding does not
        /// trigger a month rebuild.
        /// </summary>
        private void dataSelectInitialize()
        {
            // 表示テキストのunique配列参照先とunique配列を渡してクラス内で使う
            comboBox1.DisplayMember = "selectionName";
            comboBox1.ValueMember = "primaryKey";
            comboBox1.DataSource = KSCBItem;
            comboBox1.SelectedIndexChanged += new EventHandler(this.dataSelect_SelectedIndexChanged);
        }

        private void monthSelectInitialize()
        {
            // 表示テキストのunique配列参照先とunique配列を渡してクラス内で使う
            comboBox2.DisplayMember = "selectionName";
            comboBox2.ValueMember = "primaryKey";
            comboBox2.DataSource = SMCBItem;
            comboBox2.SelectedIndexChanged += new EventHandler(this.monthSelect_SelectedIndexChanged);
        }

        /// <summary>
        /// Rebuilds the pair list and reselects the pair matching cKanrisya/cSyorijou if given;
        /// with no match, or when called with no arguments as in Load, the first pair is selected.
        /// </summary>
        private void dataSelectConstruction(string cKanrisya = null, string cSyorijou = null)
        {
            // Detaching stops the Clear/Add and the SelectedIndex assignment below from running
            // dataSelect_SelectedIndexChanged mid-build; removing a new delegate works because
            // delegates compare by target and method.
            comboBox1.SelectedIndexChanged -= new EventHandler(this.dataSelect_SelectedIndexChanged);
            comboBox1.BeginUpdate();
            KSCBItem.Clear();

            using (var connection = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    #region select文
                    // The subquery counts non-deleted rows per kanrisya, and the join gives each
                    // pair its manager's total; e.g. manager A with 10 rows (pair A/x 7, A/y 3)
                    // and manager B with 5 rows order as A/x, A/y, then B's pairs.
                    command.CommandText = "SELECT t1.kanrisya, t1.syorijou, t2.ck "
                                        + "FROM suishitsu_kanri AS t1 "
                                        + "INNER JOIN "
                                            + "(SELECT kanrisya, COUNT(kanrisya) AS ck FROM suishitsu_kanri "
                                            + "WHERE del_flg IS NULL GROUP BY kanrisya) AS t2 "
                                        + "ON t1.kanrisya = t2.kanrisya "
                                        + "WHERE t1.del_flg IS NULL "
                                        + "GROUP BY t1.kanrisya, t1.syorijou "
                                        + "HAVING t2.ck > 0 "
                                        + "ORDER BY t2.ck DESC, COUNT(t1.syorijou) DESC";
                    #endregion
                    using (var reader = command.ExecuteReader())
                    {
                        int i1 = 0;
                        int i2 = 0;
                        while (reader.Read())
                        {
                            string DStext = reader.GetString(0); // 管理者
                            string DSvalue = reader.GetString(1); // 処理場
                            // primaryKey(0) and primaryKey(1) of this item return the kanrisya and
                            // syorijou that later queries filter on.
                            KSCBItem.Add(new KanrisyaSyorijou(DStext, DSvalue));

                            // Remembers the index of the requested pair; i2 stays 0 when nothing
                            // matches.
                            if (DStext == cKanrisya && DSvalue == cSyorijou) { i2 = i1; }
                            ++i1;
                        }
                        // With no rows the box is disabled and SelectedItem stays null, which
                        // makes monthSelectConstruction disable comboBox2 and okButtonSwitch
                        // disable the button.
                        if (i1 > 0) { comboBox1.Enabled = true; comboBox1.SelectedIndex = i2; }
                        else { comboBox1.Enabled = false; }
                    }
                }
            }
            comboBox1.EndUpdate();
            comboBox1.SelectedIndexChanged += new EventHandler(this.dataSelect_SelectedIndexChanged);
        }

        /// <summary>
        /// The parameters shadow the fields of the same name; (-1, -1) means "default to last
        /// month", any other pair means "reselect that month if listed".
        /// </summary>
        private void monthSelectConstruction(int cYear = -1, int cMonth = -1)
        {
            comboBox2.SelectedIndexChanged -= new EventHandler(this.monthSelect_SelectedIndexChanged);
            comboBox2.BeginUpdate();
            SMCBItem.Clear();
            // Without a selected pair there is nothing to count, so the month box is disabled and
            // left empty.
            if (comboBox1.SelectedItem != null)
            {
                comboBox2.Enabled = true;
                KanrisyaSyorijou item = (KanrisyaSyorijou)comboBox1.SelectedItem;
                string kanrisya = item.primaryKey(0);
                string syorijou = item.primaryKey(1);

                using (var connection = new SQLiteConnection(DataBaseConfig.ConnectionString))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        // 選択候補最大最小年月取得
                        #region 選択候補最大最小年月取得文
                        command.CommandText = "SELECT MIN(sokutei_dt) AS min_dt, MAX(sokutei_dt) AS max_dt "
                                            + "FROM suishitsu_kanri WHERE del_flg IS NULL;";
                        #endregion
                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // MIN/MAX are NULL when the table has no non-deleted rows; the
                                // month box is then disabled.
                                if (!reader.IsDBNull(0) && !reader.IsDBNull(1))
                                {
                                    DateTime minDate = DateTime.Parse(reader.GetString(0));
                                    DateTime maxDate = DateTime.Parse(reader.GetString(1));
                                    // 月の切れ目近傍の都合書き直し（N月X日，N+1月Y日だった時に範囲判定してN月とN+1月が出なくなる挙動を避ける）レコードが無くなってしまうので
                                    DateTime sDate = DateTime.Parse(minDate.Year.ToString() + "/" + minDate.Month.ToString() + "/" + "1 00:00:00");
                                    // Worked example: min on the 15th of one month and max on the
                                    // 2nd two months later give sDate and eDate at both month
                                    // starts, and the inclusive loop yields three months.
                                    DateTime eDate = DateTime.Parse(maxDate.Year.ToString() + "/" + maxDate.Month.ToString() + "/" + "1 00:00:00");
                                    {
                                        int s0 = 0;
                                        int sel = 0;
                                        // The range comes from the whole table, not the selected
                                        // pair, so months where this pair has no data still get an
                                        // entry.
                                        for (DateTime date = sDate; date <= eDate; date = date.AddMonths(1))
                                        {
                                            // クエリ用なので月初のみ見ないくても良い
                                            DateTime dateP1 = date.AddMonths(1);
                                            // Counts this pair's non-deleted rows in [date,
                                            // dateP1); the bounds are built as yyyy-MM-dd HH:mm:ss
                                            // text, so the range test relies on stored values
                                            // sorting in that same form.
                                            using (var subCommand = connection.CreateCommand())
                                            {
                                                subCommand.CommandText = "SELECT COUNT(*) FROM suishitsu_kanri "
                                                                    + "WHERE kanrisya=@kanrisya AND syorijou=@syorijou"
                                                                    + "  AND sokutei_dt>='" + date.ToString("yyyy-MM-dd HH:mm:ss")
                                                                    + "' AND sokutei_dt<'" + dateP1.ToString("yyyy-MM-dd HH:mm:ss")
                                                                    + "' AND del_flg IS NULL";
                                                subCommand.Parameters.AddWithValue("@kanrisya", kanrisya);
                                                subCommand.Parameters.AddWithValue("@syorijou", syorijou);
                                                using (var subReader = subCommand.ExecuteReader())
                                                {
                                                    if (subReader.Read())
                                                    {
                                                        if (subReader.GetInt32(0) > 0)
                                                        {
                                                            SMCBItem.Add(new SelectableMonth(date.Year, date.Month));
                                                        }
                                                        else
                                                        {
                                                            // A placeholder is added instead of skipping the
                                                            // month so that s0 stays aligned with list indexes
                                                            // and SelectedIndex = sel hits the right month.
                                                            SMCBItem.Add(new SelectableMonth(-1, -1));
                                                        }
                                                    }
                                                }
                                            }
                                            // s0 is this month's index; sel keeps the last match
                                            // and stays 0 when the target month is outside the
                                            // range. The chosen month may be a placeholder, in
                                            // which case okButtonSwitch keeps the button disabled.
                                            if (cYear == -1 || cMonth == -1)
                                            {
                                                DateTime prevDate = DateTime.Now.AddMonths(-1);
                                                if ((date.Year == prevDate.Year) && (date.Month == prevDate.Month))
                                                {
                                                    sel = s0;
                                                }
                                            }
                                            else if ((date.Year == cYear) && (date.Month == cMonth)) { sel = s0; }
                                            ++s0;
                                        }
                                        // Set while the handler is detached, so this default
                                        // choice is not written to cYear/cMonth; until the user
                                        // picks a month, later pair changes again default to last
                                        // month.
                                        comboBox2.SelectedIndex = sel;
                                    }
                                }
                                else { comboBox2.Enabled = false; }
                            }
                        }
                    }
                }
            }
            else { comboBox2.Enabled = false; }
            comboBox2.EndUpdate();
            // Reattached only after EndUpdate, so the list and selection are final before user
            // changes are handled again.
            comboBox2.SelectedIndexChanged += new EventHandler(this.monthSelect_SelectedIndexChanged);
        }

        /// <summary>
        /// The export button is enabled only when both boxes are enabled, a month item is selected,
        /// and that item is a real month (not the -1 placeholder).
        /// </summary>
        private void okButtonSwitch()
        {
            if (comboBox1.Enabled && comboBox2.Enabled)
            {
                SelectableMonth item = (SelectableMonth)comboBox2.SelectedItem;
                if (item != null)
                {
                    if (item.primaryKey(0) != -1 && item.primaryKey(1) != -1) { button1.Enabled = true; }
                    else { button1.Enabled = false; }
                }
                else { button1.Enabled = false; }
            }
            else { button1.Enabled = false; }
        }

        //--------------------------------------
        //-　monthlyReportExportExcel：月報（1日1行と月の合計・平均）
        //--------------------------------------
        private void monthlyReportExportExcel()
        {
            SaveFileDialog sfd = new SaveFileDialog();

            // Assumes both boxes have selections, which the button state ensures before
            // button1_Click can run.
            KanrisyaSyorijou ks = (KanrisyaSyorijou)comboBox1.SelectedItem;
            string KANRISYA = ks.primaryKey(0);
            string SYORIJOU = ks.primaryKey(1);

            SelectableMonth sm = (SelectableMonth)comboBox2.SelectedItem;
            int year = sm.primaryKey(0);
            int month = sm.primaryKey(1);

            // Guards against the (-1, -1) placeholder month as well.
            if (year >= 1 && month >= 1)
            {
                // 対象月の範囲（月初から翌月初の前まで）
                DateTime stDate = new DateTime(year, month, 1);
                // edDate is the exclusive upper bound: the first day of the following month.
                DateTime edDate = stDate.AddMonths(1);

                // Zero-pads the year to 4 digits and the month to 2 by prefixing zeros and cutting
                // off the original length; e.g. month 7 gives "007".Substring(1, 2) = "07", and
                // year 987 gives "0000987".Substring(3, 4) = "0987".
                string YMString = ("0000" + year.ToString()).Substring(year.ToString().Length, 4) + ("00" + month.ToString()).Substring(month.ToString().Length, 2);
                string fileName = "月報_" + KANRISYA + "_" + SYORIJOU + "_" + YMString;
                string ext = "xlsx";
                sfd.FileName = fileName + "." + ext;
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                sfd.Filter = "Excel ブック(*.xlsx)|*.xlsx";
                sfd.FilterIndex = 1;

                sfd.Title = "月報出力";
                sfd.RestoreDirectory = true;

                // Overwrite confirmation happens in the dialog; SaveAs later writes without asking
                // again.
                sfd.OverwritePrompt = true;
                sfd.CheckPathExists = true;

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The splash is shown on the UI thread, and all work below also runs on that
                    // thread, so Refresh and DoEvents are what let its message repaint between
                    // steps.
                    FormA2ProgressSplash prgSplash = new FormA2ProgressSplash();
                    prgSplash.Owner = this;
                    prgSplash.Show();
                    prgSplash.Refresh();

                    prgSplash.ProgressMessage = "ファイル出力準備中";
                    Application.DoEvents();

                    fileName = sfd.FileName;
                    // The extension is appended if the chosen name does not end in .xlsx, e.g.
                    // "report" becomes "report.xlsx".
                    ext = fileName.Substring(fileName.Length - 5);
                    if (ext != ".xlsx")
                    {
                        fileName += ".xlsx";
                    }

                    try
                    {
                        // A relative path, so the template is looked up under the process's
                        // current working directory; a missing file or folder lands in the
                        // matching catch below.
                        using (var workbook = new XLWorkbook("Template/monthly_report.xlsx"))
                        {
                            //シート 月報
                            void makeSheet1(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // A template without a 月報 sheet throws, and the general catch
                                // reports it.
                                if (workbook1.TryGetWorksheet("月報", out workSheet))
                                {
                                    workSheet.Cell(1, 1).SetValue(year.ToString() + "年" + month.ToString() + "月");
                                    workSheet.Cell(1, 3).SetValue(KANRISYA + "　" + SYORIJOU);

                                    // 1日が4行目、31日が34行目。A列は日付
                                    for (DateTime date = stDate; date < edDate; date = date.AddDays(1))
                                    {
                                        // Row = day + 3, so a 28-day month fills A4 to A31 and
                                        // leaves the later date rows as the template has them.
                                        workSheet.Cell(date.Day + 3, 1).SetValue(date);
                                    }

                                    // Opens its own connection, separate from the ones used to
                                    // build the combo boxes.
                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // 日毎の値（1日1行）
                                            cm2.CommandText =
                                                "SELECT sokutei_dt, seiten, uryou, wv_ryuunyuu, wv_houryuu " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>=@st " +
                                                "AND sokutei_dt<@ed " +
                                                "ORDER BY sokutei_dt";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            cm2.Parameters.AddWithValue("@st", stDate.ToString("yyyy-MM-dd HH:mm:ss"));
                                            cm2.Parameters.AddWithValue("@ed", edDate.ToString("yyyy-MM-dd HH:mm:ss"));
                                            // Rows are ordered by sokutei_dt, so if one day has
                                            // several records the latest one overwrites the
                                            // earlier values in that day's row.
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                while (dr.Read())
                                                {
                                                    // Maps the record's day to its sheet row, e.g. day
                                                    // 10 goes to row 13.
                                                    int sheetMoji = DateTime.Parse(dr.GetString(0)).Day + 3;
                                                    workSheet.Cell(sheetMoji, 2).SetValue(FunctionForDatabase.getStringOrNull(dr, 1));
                                                    // Numeric columns pass through decConvFromDB with
                                                    // the per-column format from ColumnsConfigSet, the
                                                    // same way the totals below are converted.
                                                    workSheet.Cell(sheetMoji, 3).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("uryou")));
                                                    workSheet.Cell(sheetMoji, 4).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 5).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("wv_houryuu")));
                                                }
                                            }
                                        }
                                        // Same filters as the daily query, aggregated over the
                                        // whole month; SQL SUM and AVG skip NULLs, so averages
                                        // cover only days that have a value.
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // 月の合計（35行目、B列は晴天日数）と平均（36行目）
                                            cm2.CommandText =
                                                "SELECT SUM(CASE WHEN seiten='○' THEN 1 ELSE NULL END), " +
                                                "SUM(uryou), SUM(wv_ryuunyuu), SUM(wv_houryuu), " +
                                                "AVG(uryou), AVG(wv_ryuunyuu), AVG(wv_houryuu) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>=@st " +
                                                "AND sokutei_dt<@ed";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            cm2.Parameters.AddWithValue("@st", stDate.ToString("yyyy-MM-dd HH:mm:ss"));
                                            cm2.Parameters.AddWithValue("@ed", edDate.ToString("yyyy-MM-dd HH:mm:ss"));
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                if (dr.Read())
                                                {
                                                    // The CASE yields 1 for '○' and NULL otherwise, so
                                                    // this is the count of such days; with none, SUM
                                                    // returns NULL rather than 0.
                                                    workSheet.Cell(35, 2).SetValue(FunctionForDatabase.getDecimalOrNull(dr, 0));
                                                    string[] cols = { "uryou", "wv_ryuunyuu", "wv_houryuu" };
                                                    // For column i, the sum sits at reader index 1+i and
                                                    // the average at 4+i; e.g. i = 1 (wv_ryuunyuu)
                                                    // writes D35 from index 2 and D36 from index 5.
                                                    for (int i = 0; i < cols.Length; ++i)
                                                    {
                                                        workSheet.Cell(35, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr, 1 + i), ColumnsConfigSet.nameToFormat(cols[i])));
                                                        workSheet.Cell(36, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr, 4 + i), ColumnsConfigSet.nameToFormat(cols[i])));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    // Reaches the general Exception handler below, which shows its
                                    // message.
                                    throw new Exception();
                                }
                            }

                            prgSplash.ProgressMessage = "月報シート作成中";
                            Application.DoEvents();
                            makeSheet1(workbook);
                            prgSplash.ProgressMessage = "ファイル保存中";
                            Application.DoEvents();

                            // Saves to the chosen path; the template file itself is not written
                            // back.
                            workbook.SaveAs(fileName);
                            MessageBox.Show("月報の出力が完了しました");
                        }
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // These two handlers must come before IOException, because both types
                        // derive from it.
                        MessageBox.Show("テンプレートファイルのディレクトリがありません");
                    }
                    catch (FileNotFoundException)
                    {
                        MessageBox.Show("テンプレートファイルがありません");
                    }
                    catch (IOException)
                    {
                        // Any other I/O failure, including a failure while saving, is reported
                        // here.
                        MessageBox.Show("ファイルが使用中等の理由により、保存できませんでした");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // Runs on every outcome, so the splash never stays open, and focus returns
                        // to this form.
                        prgSplash.Close();
                        prgSplash.Dispose();
                        this.Activate();
                    }
                }
            }
        }
    }
}
