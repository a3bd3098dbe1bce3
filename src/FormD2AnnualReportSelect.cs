/*
 * Lets the user pick a kanrisya/syorijou pair and a fiscal year that starts on 1 April. It then
 * fills an Excel template with that year's figures from the suishitsu_kanri table in SQLite and
 * saves the workbook under a name the user confirms. On load, the two combo boxes are bound to
 * their BindingLists, the pair list is filled from live rows, and the year list is built for the
 * selected pair; changing the pair rebuilds the year list, and each change re-evaluates whether OK
 * may be pressed. Both rebuilds detach their combo's handler, so only choices the user makes
 * update the remembered year in cBYear. Pressing OK opens the template, calls sixteen local sheet
 * functions in a fixed order, and saves only after all of them succeed; most report queries take
 * the pair's rows with NULL del_flg whose sokutei_dt, compared as text, lies in the year's [start,
 * end) range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using ClosedXML.Excel;
using System.Data.SQLite;
using System.IO;

namespace WindowsFormsApplication1
{
    public partial class FormD2AnnualReportSelect : Form
    {
        /// <summary>
        /// Backing list for comboBox1, one entry per kanrisya/syorijou pair read by
        /// dataSelectConstruction. Because the combo is bound to this same list object, clearing or
        /// adding entries changes what the combo shows without rebinding. The selected entry is
        /// later cast back to KanrisyaSyorijou by yearSelectConstruction and
        /// AnnualReportExportExcel.
        /// </summary>
        BindingList<KanrisyaSyorijou> KSCBItem = new BindingList<KanrisyaSyorijou>();
        /// <summary>
        /// Backing list for comboBox2, one SelectableBYear per fiscal year between the table's
        /// earliest and latest measurement. An entry holds the start year when the selected pair
        /// has live rows in that year, and -1 otherwise. okButtonSwitch and
        /// yearSelect_SelectedIndexChanged both treat -1 as an entry that cannot be exported.
        /// </summary>
        BindingList<SelectableBYear> SMCBItem = new BindingList<SelectableBYear>();
        /// <summary>
        /// The fiscal year the user last picked in comboBox2. Only yearSelect_SelectedIndexChanged
        /// writes it, and only with a year other than -1. It therefore starts at the int default 0
        /// and keeps its previous value when a -1 entry is chosen. dataSelect_SelectedIndexChanged
        /// passes it to yearSelectConstruction, so switching pairs tries to keep the same year
        /// selected.
        /// </summary>
        int cBYear;
        /// <summary>
        /// Only creates the designer controls. The lists are bound and filled later in
        /// FormD2AnnualReportSelect_Load, which the designer code attaches to the Load event.
        /// </summary>
        public FormD2AnnualReportSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Column settings list used by the sheet builders. makeSheet3 indexes it with
        /// ColumnsConfigSet.nameToIndex and splits an entry's Items string on commas to get the
        /// type labels that its queries compare slot type columns against.
        /// </summary>
        List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;

        /// <summary>
        /// Runs once when the form loads and brings the dialog into a consistent first state:
        /// bindings first, then the pair list, then the year list, then the OK button state.
        /// </summary>
        private void FormD2AnnualReportSelect_Load(object sender, EventArgs e)
        {
            // Binding must come before filling. dataSelectConstruction sets
            // comboBox1.SelectedIndex, which needs the DataSource already pointing at KSCBItem,
            // and yearSelectConstruction then reads comboBox1.SelectedItem. Swapping the two
            // construction calls would build the year list while no pair is selected, so comboBox2
            // would end up disabled.
            dataSelectInitialize();
            yearSelectInitialize();
            // Called with no arguments, so cKanrisya and cSyorijou are null and never match a row.
            // The first pair returned by the query is therefore selected.
            dataSelectConstruction();
            // -1 asks for the default year. Both construction calls set SelectedIndex with their
            // handlers detached, so okButtonSwitch is called here.
            yearSelectConstruction(-1);
            okButtonSwitch();
        }

        /// <summary>
        /// Makes comboBox1 show each item's selectionName and use primaryKey as its value. It binds
        /// the combo to KSCBItem while the list is still empty, and only then attaches the change
        /// handler, so the binding itself does not rebuild the year list.
        /// </summary>
        private void dataSelectInitialize()
        {
            comboBox1.DisplayMember = "selectionName";
            comboBox1.ValueMember = "primaryKey";
            comboBox1.DataSource = KSCBItem;
            comboBox1.SelectedIndexChanged += new EventHandler(dataSelect_SelectedIndexChanged);
        }

        /// <summary>
        /// Same setup for comboBox2 and SMCBItem. The year handler is attached last, so binding the
        /// empty list does not run it.
        /// </summary>
        private void yearSelectInitialize()
        {
            comboBox2.DisplayMember = "selectionName";
            comboBox2.ValueMember = "primaryKey";
            comboBox2.DataSource = SMCBItem;
            comboBox2.SelectedIndexChanged += new EventHandler(yearSelect_SelectedIndexChanged);
        }

        /// <summary>
        /// Reloads every pair from the database into KSCBItem and selects one. The optional
        /// arguments name a pair to reselect. When no row matches them, including when both are
        /// null, index stays 0 and the first row is chosen; by the query's ordering, that row
        /// belongs to the kanrisya with the most live rows. If no pair exists, comboBox1 is
        /// disabled instead, and okButtonSwitch and yearSelectConstruction read that as nothing to
        /// choose.
        /// </summary>
        private void dataSelectConstruction(string cKanrisya = null, string cSyorijou = null)
        {
            // The handler is detached for the whole rebuild, so Clear, each Add and the
            // SelectedIndex assignment below do not each call yearSelectConstruction; the caller
            // decides when the year list is rebuilt. Removing a newly created delegate works
            // because delegates for the same method on the same instance compare equal.
            comboBox1.SelectedIndexChanged -= new EventHandler(dataSelect_SelectedIndexChanged);
            // BeginUpdate and EndUpdate hold back repainting while the items are replaced one by
            // one.
            comboBox1.BeginUpdate();

            // Clearing first means the list holds exactly the rows of this query. With no rows,
            // the combo is left empty rather than showing pairs from before.
            KSCBItem.Clear();
            using (SQLiteConnection cn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                cn.Open();
                using (SQLiteCommand cm = cn.CreateCommand())
                {
                    // Returns one row per kanrisya/syorijou pair. t2 counts the non-deleted rows
                    // of each kanrisya, and the inner join keeps only kanrisya that have at least
                    // one. The outer rows are filtered by del_flg too, so a pair appears only with
                    // live rows of its own. Pairs are ordered by kanrisya with the most live rows
                    // first. Within one kanrisya, the pair with the most live rows comes first.
                    cm.CommandText =
                        "SELECT t1.kanrisya, t1.syorijou, t2.ck " +
                        "FROM suishitsu_kanri AS t1 " +
                        "INNER JOIN (SELECT kanrisya, COUNT(kanrisya) AS ck " +
                        "FROM suishitsu_kanri WHERE del_flg IS NULL GROUP BY kanrisya) AS t2 " +
                        "ON t1.kanrisya = t2.kanrisya WHERE t1.del_flg IS NULL " +
                        "GROUP BY t1.kanrisya, t1.syorijou HAVING t2.ck > 0 " +
                        "ORDER BY t2.ck DESC, COUNT(t1.syorijou) DESC";
                    // Columns are read by position: 0 is kanrisya and 1 is syorijou. The count in
                    // column 2 only serves the ordering and is not read.
                    using (SQLiteDataReader dr = cm.ExecuteReader())
                    {
                        // rec counts the rows added so far, so it is the list position of the row
                        // being added. index keeps the position of the requested pair and stays 0
                        // when none matches.
                        int rec = 0, index = 0;
                        while (dr.Read())
                        {
                            String bKanrisya = dr.GetString(0);
                            String bSyorijou = dr.GetString(1);
                            KSCBItem.Add(new KanrisyaSyorijou(bKanrisya, bSyorijou));
                            // Both values must be equal as strings. GROUP BY returns each pair
                            // once, so at most one position can match.
                            if(bKanrisya == cKanrisya&&bSyorijou == cSyorijou)
                            {
                                index = rec;
                            }
                            rec++;
                        }
                        // With rows present, the combo is enabled and a selection is forced,
                        // because index is below rec and so SelectedItem is set. With no rows, it
                        // is disabled and SelectedItem stays null, which makes
                        // yearSelectConstruction disable comboBox2 as well.
                        if (rec > 0)
                        {
                            comboBox1.Enabled = true;
                            comboBox1.SelectedIndex = index;
                        }
                        else
                        {
                            comboBox1.Enabled = false;
                        }
                    }
                }
            }

            comboBox1.EndUpdate();
            // Reattached only after EndUpdate, so from here on only changes the user makes reach
            // dataSelect_SelectedIndexChanged.
            comboBox1.SelectedIndexChanged += new EventHandler(dataSelect_SelectedIndexChanged);

            
        }

        /// <summary>
        /// Rebuilds the fiscal-year list for the pair selected in comboBox1 and chooses one entry.
        /// The parameter hides the cBYear field: -1 means pick the last fully ended fiscal year,
        /// and any other value means pick this start year if it is listed. When nothing in the list
        /// matches, index stays 0 and the earliest year is selected. One connection runs one range
        /// query plus one count query per listed year, so the number of queries grows with the span
        /// of dates in the table.
        /// </summary>
        private void yearSelectConstruction(int cBYear = -1)
        {
            // Detached for the same reason as in dataSelectConstruction. The SelectedIndex
            // assignment near the end must not overwrite the cBYear field or call okButtonSwitch
            // in the middle of a rebuild. Callers call okButtonSwitch themselves afterwards.
            comboBox2.SelectedIndexChanged -= new EventHandler(yearSelect_SelectedIndexChanged);
            comboBox2.BeginUpdate();

            // Cleared before the branches, so every exit path, including the disabled ones, leaves
            // no years from the previous pair in the list.
            SMCBItem.Clear();
            // SelectedItem is null when comboBox1 has no pairs, because dataSelectConstruction set
            // no selection; in that case the year combo is disabled too.
            if (comboBox1.SelectedItem != null)
            {
                comboBox2.Enabled = true;
                KanrisyaSyorijou ks = (KanrisyaSyorijou)comboBox1.SelectedItem;
                // primaryKey(0) and primaryKey(1) of the selected item are used as kanrisya and
                // syorijou, here and in AnnualReportExportExcel.
                string cKanrisya = ks.primaryKey(0);
                string cSyorijou = ks.primaryKey(1);
                using (SQLiteConnection cn = new SQLiteConnection(DataBaseConfig.ConnectionString))
                {
                    cn.Open();
                    using (SQLiteCommand cm = cn.CreateCommand())
                    {
                        // The date range is taken over all live rows of the table, not only the
                        // selected pair's rows, so every pair gets the same span of years. Years
                        // in which this pair has no rows still get an entry, marked -1 below. The
                        // query has no GROUP BY, so it returns exactly one row even when no row
                        // qualifies, with both columns NULL.
                        cm.CommandText =
                            "SELECT MIN(sokutei_dt) AS min_dt, MAX(sokutei_dt) AS max_dt " +
                            "FROM suishitsu_kanri " +
                            "WHERE del_flg IS NULL;";
                        using (SQLiteDataReader dr = cm.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                // Either bound being NULL means there are no live rows with a
                                // measurement date. No year can be offered, so the combo is
                                // disabled in the else branch.
                                if(!((dr.IsDBNull(0)) || (dr.IsDBNull(1))))
                                {
                                    // sokutei_dt is stored as text and parsed here with the
                                    // current culture's rules. The count query below compares the
                                    // same text as a string, so the stored form must sort in date
                                    // order for the year boundaries to hold.
                                    DateTime minDT = DateTime.Parse(dr.GetString(0));
                                    DateTime maxDT = DateTime.Parse(dr.GetString(1));
                                    int minBYear = minDT.Year;
                                    int maxBYear = maxDT.Year;

                                    // A fiscal year starts on 1 April and is named after the
                                    // calendar year it starts in, so January to March belong to
                                    // the previous year's fiscal year. Example: a minimum of
                                    // 2021-02-10 gives minBYear 2020, and a maximum of 2023-07-01
                                    // gives maxBYear 2023.
                                    if (minDT.Month < 4) minBYear--;
                                    if (maxDT.Month < 4) maxBYear--;

                                    // Builds 1 April at midnight for both end years by parsing a
                                    // year/4/1 string with the current culture. With the example
                                    // above, minBDT is 2020-04-01 and maxBDT is 2023-04-01.
                                    DateTime minBDT = DateTime.Parse(minBYear.ToString() + "/4/1 00:00:00");
                                    DateTime maxBDT = DateTime.Parse(maxBYear.ToString() + "/4/1 00:00:00");

                                    int rec = 0, index = 0;
                                    // Steps one year at a time from the first to the last
                                    // fiscal-year start, inclusive. With 2020-04-01 to 2023-04-01,
                                    // the loop runs four times and adds 2020, 2021, 2022 and 2023
                                    // in ascending order, so list positions follow rec.
                                    for (DateTime bdt = minBDT; bdt <= maxBDT; bdt = bdt.AddYears(1))
                                    {
                                        // edt is the exclusive end. The query uses >= bdt and <
                                        // edt, so 2024-03-31 23:00:00 counts in fiscal 2023 and
                                        // 2024-04-01 00:00:00 in fiscal 2024, never in both.
                                        DateTime edt = bdt.AddYears(1);

                                        using (SQLiteCommand cm2 = cn.CreateCommand())
                                        {
                                            // Counts this pair's live rows inside the year. The
                                            // pair goes in as parameters, while the two bounds are
                                            // formatted as yyyy-MM-dd HH:mm:ss and written into
                                            // the SQL text, so the comparison is between strings.
                                            // This second command runs on the same open connection
                                            // while dr still holds the first result.
                                            cm2.CommandText =
                                                "SELECT COUNT(*) FROM suishitsu_kanri " +
                                                "WHERE kanrisya=@kanrisya AND syorijou=@syorijou " +
                                                " AND sokutei_dt>='" + bdt.ToString("yyyy-MM-dd HH:mm:ss") + "' " +
                                                "AND sokutei_dt<'" + edt.ToString("yyyy-MM-dd HH:mm:ss") + "' " +
                                                "AND del_flg IS NULL";
                                            cm2.Parameters.AddWithValue("@kanrisya", cKanrisya);
                                            cm2.Parameters.AddWithValue("@syorijou", cSyorijou);
                                            using (SQLiteDataReader dr2 = cm2.ExecuteReader())
                                            {
                                                if (dr2.Read())
                                                {
                                                    // A year with data is stored under its start year. A
                                                    // year without data is still added, as -1, so each
                                                    // loop pass adds exactly one entry and positions
                                                    // stay equal to rec. -1 entries can be selected but
                                                    // keep OK disabled.
                                                    if (dr2.GetInt32(0) > 0)
                                                        SMCBItem.Add(new SelectableBYear(bdt.Year));
                                                    else
                                                        SMCBItem.Add(new SelectableBYear(-1));
                                                }
                                            }
                                        }

                                        // -1 selects the default year described below. Any other
                                        // value, including the field's initial 0, is compared with
                                        // bdt.Year; 0 never matches, which leaves index at 0.
                                        if (cBYear == -1)
                                        {
                                            // defBYear holds a year, one before the current
                                            // fiscal year. In June 2024 it is 2023. In February
                                            // 2024 the current fiscal year is 2023, so it becomes
                                            // 2022. Either way it is the last fiscal year that has
                                            // fully ended.
                                            int defBYear = DateTime.Now.Year - 1;
                                            if (DateTime.Now.Month < 4) defBYear--;
                                            if (bdt.Year == defBYear)
                                            {
                                                index = rec;
                                            }
                                        }
                                        else
                                        {
                                            // A requested year can land on a -1 entry when the new
                                            // pair has no rows in that year. That entry is
                                            // selected anyway, and okButtonSwitch then disables
                                            // OK.
                                            if (bdt.Year == cBYear)
                                            {
                                                index = rec;
                                            }
                                        }
                                        rec++;
                                    }
                                    // Selecting after the loop, with the handler detached, sets
                                    // the choice without writing the cBYear field. If the default
                                    // or requested year lies outside the table's range, index is
                                    // still 0 and the oldest year is shown.
                                    comboBox2.SelectedIndex = index;
                                }
                                else
                                {
                                    // Reached when the table has no live dates. The list stays
                                    // empty and disabled, so okButtonSwitch disables OK because
                                    // comboBox2.Enabled is false.
                                    comboBox2.Enabled = false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // No pair is selected, so no year can be listed.
                comboBox2.Enabled = false;
            }

            comboBox2.EndUpdate();
            // Reattached only after the list and selection are final, so later user changes update
            // cBYear and the OK button.
            comboBox2.SelectedIndexChanged += new EventHandler(yearSelect_SelectedIndexChanged);

            
        }
        /// <summary>
        /// Fires when the user picks another pair, and rebuilds the year list trying to keep the
        /// year held in the cBYear field. That field is written only by
        /// yearSelect_SelectedIndexChanged, so before the user has picked a year it is still 0. The
        /// rebuild then falls back to index 0, the oldest year, rather than the default year chosen
        /// at load. OK is re-evaluated afterwards because the new selection may be a -1 entry.
        /// </summary>
        private void dataSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            yearSelectConstruction(cBYear);
            okButtonSwitch();
        }
        /// <summary>
        /// Remembers the picked year for later pair changes, but skips -1 entries, so passing
        /// through a year without data does not lose the last real year. Example: with 2022
        /// remembered, choosing a -1 entry keeps 2022, and moving to another pair then reselects
        /// 2022 if it is listed.
        /// </summary>
        private void yearSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectableBYear sy = (SelectableBYear)comboBox2.SelectedItem;
            if (sy != null && sy.primaryKey(0) != -1) this.cBYear = sy.primaryKey(0);
            okButtonSwitch();
        }

        /// <summary>
        /// Enables OK only when both combos are enabled and the selected year is a real one. The
        /// disabled states come from the construction methods: comboBox1 is disabled when there are
        /// no pairs, and comboBox2 when no pair is selected or the table has no dates.
        /// AnnualReportExportExcel, reached only through this button, casts both SelectedItem
        /// values without null checks.
        /// </summary>
        private void okButtonSwitch()
        {
            if (comboBox1.Enabled && comboBox2.Enabled)
            {
                SelectableBYear sy = (SelectableBYear)comboBox2.SelectedItem;
                // sy can be null while the year list is empty. The null test comes first, so
                // primaryKey is never called on null.
                if (sy != null && sy.primaryKey(0)!=-1)
                {
                    button1.Enabled = true;
                }
                else
                {
                    button1.Enabled = false;
                }
            }
            else
            {
                button1.Enabled = false;
            }
        }



        /// <summary>
        /// button1 sets no DialogResult, so the form stays open after an export and another pair or
        /// year can be exported. Only button2, with DialogResult.Cancel, is wired to end the
        /// dialog.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            AnnualReportExportExcel();
        }

        /// <summary>
        /// Reads the selected pair and fiscal year, asks where to save, then fills the template
        /// workbook sheet by sheet and writes it out. Nothing is written to disk until every sheet
        /// function has finished, so any exception, including a missing sheet, leaves no output
        /// file. A progress splash owned by this form stays visible for the whole export and is
        /// closed in finally.
        /// </summary>
        private void AnnualReportExportExcel()
        {
            SaveFileDialog sfd = new SaveFileDialog();

            // Both casts depend on okButtonSwitch having kept OK disabled unless a pair and a real
            // year are selected.
            KanrisyaSyorijou ks = (KanrisyaSyorijou)comboBox1.SelectedItem;
            string KANRISYA = ks.primaryKey(0);
            string SYORIJOU = ks.primaryKey(1);

            SelectableBYear sy = (SelectableBYear)comboBox2.SelectedItem;
            // bYear is the fiscal start year, or -1 for an entry without data.
            int bYear = sy.primaryKey(0); //基準年
            // Fiscal-year bounds as text for the SQL below, start inclusive and end exclusive.
            // Example: bYear 2023 gives 2023-04-01 00:00:00 and 2024-04-01 00:00:00, which covers
            // April 2023 through March 2024. The stored sokutei_dt text must use the same layout
            // for the string comparison to follow date order.
            string stBYSTR = bYear.ToString() + "-04-01 00:00:00";
            string edBYSTR = (bYear + 1).ToString() + "-04-01 00:00:00";

            // Rules out the -1 marker and any other non-positive year. With such a year, the
            // method does nothing, not even show the dialog.
            if (bYear >= 1)
            {
                // Left-pads the year to four digits. Prefixing four zeros and taking four
                // characters from the year's own length keeps the last four. Example: 2023 gives
                // 00002023, and Substring(4, 4) returns 2023; 987 gives 0000987, and Substring(3,
                // 4) returns 0987.
                string BYNString = ("0000" + bYear.ToString()).Substring(bYear.ToString().Length, 4) + "年度";

                // The suggested name looks like 年報_<kanrisya>_<syorijou>_2023年度, with .xlsx added
                // below.
                string fileName = "年報_" + KANRISYA + "_" + SYORIJOU + "_" + BYNString; 
                string ext = "xlsx";
                sfd.FileName = fileName + "." + ext;
                // The dialog opens on the desktop. RestoreDirectory makes it set the process's
                // current directory back afterwards, which keeps the relative template path below
                // resolving against the same directory as before the dialog.
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                // Offers only the xlsx type, so the single filter is also FilterIndex 1.
                sfd.Filter = "Excel ブック(*.xlsx)|*.xlsx";
                sfd.FilterIndex = 1;

                sfd.Title = "年報出力";
                sfd.RestoreDirectory = true;

                // OverwritePrompt makes the dialog confirm replacing an existing file.
                // CheckPathExists makes it reject paths whose folder does not exist.
                sfd.OverwritePrompt = true;
                sfd.CheckPathExists = true;

                // Cancelling the dialog ends the method with nothing created. The splash exists
                // only on the OK path.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The splash is owned by this form, so it stays in front of it. Show and
                    // Refresh paint it at once, before the long synchronous work starts on the UI
                    // thread.
                    FormA2ProgressSplash prgSplash = new FormA2ProgressSplash();
                    prgSplash.Owner = this;
                    prgSplash.Show();
                    prgSplash.Refresh();

                    prgSplash.ProgressMessage = "ファイル出力準備中";
                    // The export runs on the UI thread, so the splash only repaints when messages
                    // are processed. DoEvents lets the pending paint run so the new progress text
                    // becomes visible.
                    Application.DoEvents();

                    // The dialog may return a name without the extension. The last five characters
                    // are compared with .xlsx, and the extension is added when they differ.
                    // Example: report becomes report.xlsx, while report.xlsx is kept as it is.
                    fileName = sfd.FileName;
                    ext = fileName.Substring(fileName.Length - 5);
                    if (ext != ".xlsx")
                    {
                        fileName += ".xlsx";
                    }


                    // The try covers loading the template, building every sheet and saving. The
                    // catch clauses turn each failure into a message box instead of an unhandled
                    // exception, and finally closes the splash on every path.
                    try
                    {
                        // The template path is relative and is resolved against the process's
                        // current directory. The filled workbook is written to fileName by SaveAs.
                        // Monoでは\区切りのパスのテンプレートが見つからない（File.Existsが偽）ため/区切り
                        using (var workbook = new XLWorkbook("Template/annual_report.xlsx"))
                        {
                            //シート1 流入水量
                            void makeSheet1(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 流入水量 with header cells, the year's total over rows
                                // marked ○ in seiten, and one row of monthly statistics per month
                                // that has data. Like every sheet function here, it throws when
                                // the template lacks its named sheet, which aborts the whole
                                // export through the generic catch.
                                if (workbook1.TryGetWorksheet("流入水量", out workSheet))
                                {
                                    // Row 2 carries the header: the fiscal start year, and
                                    // kanrisya and syorijou joined by a full-width space. Every
                                    // sheet function writes these two values, each at its own
                                    // columns.
                                    workSheet.Cell(2, 17).SetValue(bYear);
                                    workSheet.Cell(2, 14).SetValue(KANRISYA + "　" + SYORIJOU);

                                    // Each query opens its own connection and disposes it when the
                                    // using block ends. Nothing is shared between queries except
                                    // the connection string.
                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // The CASE yields wv_ryuunyuu only for rows whose
                                            // seiten is ○ and NULL otherwise, and SUM skips NULLs,
                                            // so this totals the marked rows only. With no marked
                                            // rows, the sum itself is NULL and reaches
                                            // getDecimalOrNull as a database null.
                                            cm2.CommandText =
                                                "SELECT SUM(" +
                                                "CASE WHEN seiten='○' " +
                                                "THEN wv_ryuunyuu " +
                                                "ELSE NULL END) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "'";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                // An aggregate without GROUP BY returns one row even
                                                // when nothing matches, so Read succeeds and the
                                                // value may be NULL.
                                                if (dr.Read())
                                                {
                                                    workSheet.Cell(7, 26).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 0), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                }
                                            }
                                        }
                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Returns one row per month that has rows, ordered by
                                            // the yyyymm key in column 0. Columns 1-4 are the sum,
                                            // average, maximum and minimum of wv_ryuunyuu over all
                                            // rows, and 5 is SUM(uryou). Column 6 counts ○ rows,
                                            // and is NULL rather than 0 when there are none
                                            // because the CASE yields NULL. Columns 7-9 repeat
                                            // average, maximum and minimum over ○ rows only.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), " +
                                                "SUM(wv_ryuunyuu), AVG(wv_ryuunyuu), MAX(wv_ryuunyuu), MIN(wv_ryuunyuu), " +
                                                "SUM(uryou), " +
                                                "SUM(CASE WHEN seiten='○' THEN 1 ELSE NULL END), " +
                                                "AVG(CASE WHEN seiten='○' THEN wv_ryuunyuu ELSE NULL END), " +
                                                "MAX(CASE WHEN seiten='○' THEN wv_ryuunyuu ELSE NULL END), " +
                                                "MIN(CASE WHEN seiten='○' THEN wv_ryuunyuu ELSE NULL END) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                // Maps each month row to its sheet row. rDate starts
                                                // one month before the fiscal year with cnt at 0,
                                                // and the inner loop advances both until rDate
                                                // reaches the row's month. Example for 2023: 202304
                                                // advances once, giving cnt 1, and 202305 gives cnt
                                                // 2; if 202306 is missing and 202307 follows, cnt
                                                // jumps to 4. April is therefore cnt 1 and March cnt
                                                // 12, and a missing month leaves its sheet row
                                                // unwritten.
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    // The loop only moves forward. It depends on rows
                                                    // arriving in ascending month order, which the ORDER
                                                    // BY provides, and on every month lying inside the
                                                    // fiscal year, which the WHERE bounds provide.
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // On this sheet, April (cnt 1) goes to row 7 and
                                                    // March (cnt 12) to row 18.
                                                    int sheetMoji = cnt + 6;
                                                    workSheet.Cell(sheetMoji, 16).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 17).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 18).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 19).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("uryou")));
                                                    // Unlike the other cells, the ○ count is not passed
                                                    // through decConvFromDB, so no column format is
                                                    // applied to it.
                                                    workSheet.Cell(sheetMoji, 21).SetValue(FunctionForDatabase.getDecimalOrNull(dr, 6));
                                                    workSheet.Cell(sheetMoji, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 23).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 9), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                }
                                            }
                                        }
                                    }
                                    // Page break preview is set on each filled sheet, so the saved
                                    // file opens in that view.
                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    // TryGetWorksheet fails when the template has no sheet with
                                    // exactly this name. The bare Exception carries only the
                                    // default message, which the generic catch shows.
                                    throw new Exception();
                                }
                            }
                            //シート2 使用電力量
                            void makeSheet2(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 使用電力量 with pump station names in the header, and
                                // monthly sums of ee_juden, of each pump station slot's ee_pumpjou
                                // column, and of wv_ryuunyuu.
                                if (workbook1.TryGetWorksheet("使用電力量", out workSheet))
                                {
                                    workSheet.Cell(2, 26).SetValue(bYear);
                                    workSheet.Cell(2, 23).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();

                                        // For each pump station slot from 1 to
                                        // MaxSizeConfig.maxPumpjou, the latest non-empty name in
                                        // the fiscal year goes to row 4. A slot with no name in
                                        // the year has its header cells blanked instead.
                                        for (int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                                        {
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                // Column names are built from i, so the table must
                                                // have name_pumpjou_1 up to
                                                // name_pumpjou_<maxPumpjou>. ORDER BY sokutei_dt
                                                // DESC LIMIT 1 takes the most recent name, so a
                                                // station renamed during the year shows its newest
                                                // name.
                                                cm2.CommandText =
                                                    "SELECT name_pumpjou_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_pumpjou_" + i + " IS NOT NULL " +
                                                    "AND name_pumpjou_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        workSheet.Cell(4, 25 + i).SetValue(name);
                                                    }
                                                    else
                                                    {
                                                        // Sets rows 4-5 of column 2+i and row 4 of column
                                                        // 25+i to empty strings.
                                                        workSheet.Range(4, 2 + i, 5, 2 + i).SetValue("");
                                                        workSheet.Range(4, 25 + i, 4, 25 + i).SetValue("");
                                                    }
                                                }
                                            }
                                        }

                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Built in pieces: column 0 is the month key and 1 is
                                            // SUM(ee_juden), followed by one SUM(ee_pumpjou_i) per
                                            // slot and then SUM(wv_ryuunyuu). With maxPumpjou at
                                            // 16, that last sum is at position 18.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), SUM(ee_juden)";
                                            for (int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                                            {
                                                cm2.CommandText += ", SUM(ee_pumpjou_" + i + ")";
                                            }
                                            cm2.CommandText += ", SUM(wv_ryuunyuu) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // April goes to row 7 and March to row 18, as on the
                                                    // inflow sheet.
                                                    int sheetMoji = cnt + 6;
                                                    workSheet.Cell(sheetMoji, 25).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("ee_juden")));
                                                    // Pump slot i is read at position 1 + i and written
                                                    // to column 25 + i, so slot 1 goes to column 26.
                                                    // Every slot uses the display format of
                                                    // ee_pumpjou_1.
                                                    int st = 25; int arg = 1;
                                                    for (int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                                                    {
                                                        workSheet.Cell(sheetMoji, st + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr, arg + i), ColumnsConfigSet.nameToFormat("ee_pumpjou_1")));
                                                    }

                                                    // Position 18 is fixed rather than derived from
                                                    // maxPumpjou. It addresses SUM(wv_ryuunyuu) only
                                                    // while maxPumpjou is 16 (1 + 16 + 1), so a change
                                                    // to that setting also needs this index changed.
                                                    workSheet.Cell(sheetMoji, 44).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 18), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート3 薬品等使用量1
                            void makeSheet3(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 薬品等使用量1 from one monthly query of 54 columns. The
                                // columns hold water and solids totals, a count and amount per
                                // type label for two slot groups, and v_hao totals. A type's
                                // amount is written only for months in which that type was
                                // recorded at least once.
                                if (workbook1.TryGetWorksheet("薬品等使用量1", out workSheet))
                                {
                                    workSheet.Cell(2, 25).SetValue(bYear);
                                    workSheet.Cell(2, 22).SetValue(KANRISYA + "　" + SYORIJOU);
                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();

                                        // Same name lookup as on 使用電力量, but names go to row 24,
                                        // column 26 + i.
                                        for (int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                                        {
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                cm2.CommandText =
                                                    "SELECT name_pumpjou_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_pumpjou_" + i + " IS NOT NULL " +
                                                    "AND name_pumpjou_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        workSheet.Cell(24, 26 + i).SetValue(name);
                                                    }
                                                    else
                                                    {
                                                        // Slots without a name get rows 24-25 of column 4+i
                                                        // and of column 26+i set to empty strings.
                                                        workSheet.Range(24, 4 + i, 25, 4 + i).SetValue("");
                                                        workSheet.Range(24, 26 + i, 25, 26 + i).SetValue("");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Positions 0-4 are the month key, SUM(wv_jia),
                                            // SUM(ug_solid_jia) and the two _nousyukuki_all sums.
                                            // The trailing comma is continued by the type loop
                                            // below.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), "+
                                                "SUM(wv_jia), SUM(ug_solid_jia), " +
                                                "SUM(ug_gyousyuuzai_nousyukuki_all), SUM(ug_kihoujozai_nousyukuki_all), ";

                                            // Type labels come from the Items setting of column
                                            // type_exc1_nousyukuki_1, split on commas. Indices 1-7
                                            // are used and index 0 is skipped, so Items needs at
                                            // least eight comma-separated parts; otherwise jan[i]
                                            // throws IndexOutOfRangeException and the export stops
                                            // with that message.
                                            string[] jan = ccSet[ColumnsConfigSet.nameToIndex("type_exc1_nousyukuki_1")].Items.Split(',');

                                            // Each of the seven types adds two columns, a count
                                            // and an amount. Type i's count is at position 5 +
                                            // 2(i-1) and its amount right after it, so type 1 uses
                                            // 5 and 6 and type 7 uses 17 and 18.
                                            for (int i = 1; i <= 7; i++)
                                            {
                                                // The label goes in as parameter @jan1 to @jan7. One
                                                // parameter per type serves all slot comparisons for
                                                // that type.
                                                cm2.Parameters.AddWithValue("@jan" + i, jan[i]);

                                                // The count adds up, over every slot j and both exc1
                                                // and exc2, the rows whose slot type equals the
                                                // label and whose amount is not NULL. Example with
                                                // maxNousyukuki 2: the expression is four SUM(CASE…)
                                                // terms joined by +, for exc1 slots 1 and 2 and then
                                                // exc2 slots 1 and 2.
                                                for (int j = 1; j <= MaxSizeConfig.maxNousyukuki; j++)
                                                {
                                                    if (j >1) cm2.CommandText += " + ";
                                                    cm2.CommandText += 
                                                        "SUM(CASE WHEN type_exc1_nousyukuki_" + j + "=@jan" + i + " " +
                                                        "THEN (CASE WHEN ug_exc1_nousyukuki_" + j + " IS NOT NULL THEN 1 ELSE 0 END) " +
                                                        "ELSE 0 END)";
                                                }

                                                for(int j=1;j<=MaxSizeConfig.maxNousyukuki;j++)
                                                {
                                                    cm2.CommandText += " + SUM(CASE WHEN type_exc2_nousyukuki_" + j + "=@jan" + i + " " +
                                                        "THEN (CASE WHEN ug_exc2_nousyukuki_" + j + " IS NOT NULL THEN 1 ELSE 0 END) " +
                                                        "ELSE 0 END)";
                                                }

                                                // Closes the count column. The amount column for the
                                                // same type follows.
                                                cm2.CommandText += ", ";

                                                // TOTAL returns 0.0 rather than NULL when nothing is
                                                // summed, so adding the terms never turns the amount
                                                // into NULL. A zero amount alone cannot tell a type
                                                // that was never recorded from one recorded as 0,
                                                // and the reading code checks the count column to
                                                // decide whether to write the amount.
                                                for (int j = 1; j <= MaxSizeConfig.maxNousyukuki; j++)
                                                {
                                                    if (j > 1) cm2.CommandText += " + ";
                                                    cm2.CommandText +=
                                                        "TOTAL(CASE WHEN type_exc1_nousyukuki_" + j + "=@jan" + i + " " +
                                                        "THEN ug_exc1_nousyukuki_" + j + " " +
                                                        "ELSE 0 END)";
                                                }

                                                for (int j = 1; j <= MaxSizeConfig.maxNousyukuki; j++)
                                                {
                                                    cm2.CommandText += " + TOTAL(CASE WHEN type_exc2_nousyukuki_" + j + "=@jan" + i + " " +
                                                        "THEN ug_exc2_nousyukuki_" + j + " " +
                                                        "ELSE 0 END)";
                                                }

                                                cm2.CommandText += ", ";
                                            }

                                            // Positions 19 and 20 are
                                            // SUM(ug_gyousyuuzai_dassuiki_bp) and
                                            // SUM(ug_gyousyuuzai_dassuiki_enshin).
                                            cm2.CommandText +=
                                                "SUM(ug_gyousyuuzai_dassuiki_bp), SUM(ug_gyousyuuzai_dassuiki_enshin), ";

                                            // Same scheme for the second group, with labels from
                                            // type_exc1_dassuiki_1 and slots up to maxDassuiki.
                                            // Again indices 1-7 are used, so at least eight parts
                                            // are needed. Its seven count/amount pairs take
                                            // positions 21-34.
                                            string[] jan2 = ccSet[ColumnsConfigSet.nameToIndex("type_exc1_dassuiki_1")].Items.Split(',');
                                            for (int i = 1; i <= 7; i++)
                                            {
                                                // Parameters are named @jan2_1 to @jan2_7, so they
                                                // cannot clash with @jan1 to @jan7, in particular
                                                // with @jan2 from the first group.
                                                cm2.Parameters.AddWithValue("@jan2_" + i, jan2[i]);

                                                for (int j = 1; j <= MaxSizeConfig.maxDassuiki; j++)
                                                {
                                                    if (j > 1) cm2.CommandText += " + ";
                                                    cm2.CommandText +=
                                                        "SUM(CASE WHEN type_exc1_dassuiki_" + j + "=@jan2_" + i + " " +
                                                        "THEN (CASE WHEN ug_exc1_dassuiki_" + j + " IS NOT NULL THEN 1 ELSE 0 END) " +
                                                        "ELSE 0 END)";
                                                }

                                                for (int j = 1; j <= MaxSizeConfig.maxDassuiki; j++)
                                                {
                                                    cm2.CommandText += " + SUM(CASE WHEN type_exc2_dassuiki_" + j + "=@jan2_" + i + " " +
                                                        "THEN (CASE WHEN ug_exc2_dassuiki_" + j + " IS NOT NULL THEN 1 ELSE 0 END) " +
                                                        "ELSE 0 END)";
                                                }

                                                cm2.CommandText += ", ";

                                                for (int j = 1; j <= MaxSizeConfig.maxDassuiki; j++)
                                                {
                                                    if (j > 1) cm2.CommandText += " + ";
                                                    cm2.CommandText +=
                                                        "TOTAL(CASE WHEN type_exc1_dassuiki_" + j + "=@jan2_" + i + " " +
                                                        "THEN ug_exc1_dassuiki_" + j + " " +
                                                        "ELSE 0 END)";
                                                }

                                                for (int j = 1; j <= MaxSizeConfig.maxDassuiki; j++)
                                                {
                                                    cm2.CommandText += " + TOTAL(CASE WHEN type_exc2_dassuiki_" + j + "=@jan2_" + i + " " +
                                                        "THEN ug_exc2_dassuiki_" + j + " " +
                                                        "ELSE 0 END)";
                                                }

                                                cm2.CommandText += ", ";
                                            }

                                            // Positions 35-37 are the sums of v_hao_kanri,
                                            // v_hao_jikahatsu and v_hao_syouka.
                                            cm2.CommandText +=
                                                "SUM(v_hao_kanri), SUM(v_hao_jikahatsu), SUM(v_hao_syouka)";

                                            // Sixteen v_hao_pumpjou sums are added at positions
                                            // 38-53. The count here is the literal 16, not
                                            // maxPumpjou, and the reading loop below uses the same
                                            // literal.
                                            for(int i=1;i<=16;i++)
                                            {
                                                cm2.CommandText += ", SUM(v_hao_pumpjou_" + i + ")";
                                            }                                            
                                            cm2.CommandText += " FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // First block: April goes to row 8 and March to row
                                                    // 19.
                                                    int sheetMoji = cnt + 7;

                                                    workSheet.Cell(sheetMoji, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("wv_jia")));
                                                    workSheet.Cell(sheetMoji, 25).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("ug_solid_jia")));
                                                    workSheet.Cell(sheetMoji, 26).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("ug_gyousyuuzai_nousyukuki_all")));
                                                    workSheet.Cell(sheetMoji, 27).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("ug_kihoujozai_nousyukuki_all")));

                                                    // st and arg are offsets. Type i reads its count at
                                                    // arg + 2(i-1) + 1 and its amount one position
                                                    // later, and writes to column st + i. For i = 1 that
                                                    // is count 5, amount 6, column 28; for i = 7 it is
                                                    // 17, 18, column 34.
                                                    int st = 27;
                                                    int arg = 4;
                                                    for (int i = 1; i <= 7; i++)
                                                    {
                                                        // GetInt16 reads the count. When it is 0, the cell
                                                        // is left as the template has it instead of
                                                        // receiving 0.0. All seven types use the format of
                                                        // ug_exc1_nousyukuki_1.
                                                        if (dr.GetInt16(arg + (i - 1) * 2 + 1) > 0)
                                                        {
                                                            workSheet.Cell(sheetMoji, st + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                                FunctionForDatabase.getDecimalOrNull(dr, arg + (i - 1) * 2 + 2),
                                                                ColumnsConfigSet.nameToFormat("ug_exc1_nousyukuki_1")));
                                                        }
                                                    }

                                                    workSheet.Cell(sheetMoji, 35).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 19), ColumnsConfigSet.nameToFormat("ug_gyousyuuzai_dassuiki_bp")));
                                                    workSheet.Cell(sheetMoji, 36).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 20), ColumnsConfigSet.nameToFormat("ug_gyousyuuzai_dassuiki_enshin")));

                                                    // Second group: with arg 20, type 1 reads positions
                                                    // 21 and 22 into column 37, and type 7 reads 33 and
                                                    // 34 into column 43.
                                                    st = 36;
                                                    arg = 20;
                                                    for (int i = 1; i <= 7; i++)
                                                    {
                                                        if (dr.GetInt16(arg + (i - 1) * 2 + 1) > 0)
                                                        {
                                                            workSheet.Cell(sheetMoji, st + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                                FunctionForDatabase.getDecimalOrNull(dr, arg + (i - 1) * 2 + 2),
                                                                ColumnsConfigSet.nameToFormat("ug_exc1_dassuiki_1")));
                                                        }
                                                    }

                                                    // The second block starts 19 rows lower: April goes
                                                    // to row 27 and March to row 38.
                                                    sheetMoji = cnt + 26;

                                                    workSheet.Cell(sheetMoji, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 35), ColumnsConfigSet.nameToFormat("v_hao_kanri")));
                                                    workSheet.Cell(sheetMoji, 25).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 36), ColumnsConfigSet.nameToFormat("v_hao_jikahatsu")));
                                                    workSheet.Cell(sheetMoji, 26).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 37), ColumnsConfigSet.nameToFormat("v_hao_syouka")));

                                                    // v_hao pump slot i is read at position 37 + i (38
                                                    // to 53) and written to column 26 + i (27 to 42).
                                                    st = 26;arg = 37;
                                                    for(int i=1;i<=16;i++)
                                                    {
                                                        workSheet.Cell(sheetMoji, st + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, arg + i), ColumnsConfigSet.nameToFormat("v_hao_pumpjou_1")));
                                                    }

                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート4 薬品等使用量2
                            void makeSheet4(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 薬品等使用量2 with pump station names, then two blocks of
                                // monthly sums: v_lo per location and pump slot in the upper
                                // block, and kerosene, gas and water volumes in the lower one.
                                if (workbook1.TryGetWorksheet("薬品等使用量2", out workSheet))
                                {
                                    workSheet.Cell(2, 24).SetValue(bYear);
                                    workSheet.Cell(2, 21).SetValue(KANRISYA + "　" + SYORIJOU);
                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();

                                        // Same name lookup as on 使用電力量, writing to row 4, column
                                        // 25 + i.
                                        for (int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                                        {
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                cm2.CommandText =
                                                    "SELECT name_pumpjou_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_pumpjou_" + i + " IS NOT NULL " +
                                                    "AND name_pumpjou_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        workSheet.Cell(4, 25 + i).SetValue(name);
                                                    }
                                                    else
                                                    {
                                                        // Unnamed slots get rows 4-5 set to empty strings in
                                                        // column 4+i and in column 25+i.
                                                        workSheet.Range(4, 4+ i, 5, 4+ i).SetValue("");
                                                        workSheet.Range(4, 25 + i, 5, 25 + i).SetValue("");
                                                    }
                                                }
                                            }
                                        }

                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Positions 0-3 are the month key and the three v_lo
                                            // sums. The loop then appends SUM(v_lo_pumpjou_i) at
                                            // positions 4 up to 3 + maxPumpjou.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), SUM(v_lo_kanri), SUM(v_lo_jikahatsu), SUM(v_lo_syouka)";

                                            for (int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                                            {
                                                cm2.CommandText += ", SUM(v_lo_pumpjou_" + i + ")";
                                            }

                                            // The seven remaining sums follow the pump columns.
                                            // With maxPumpjou at 16 they sit at positions 20-26.
                                            cm2.CommandText += ", SUM(v_kerosene_syouka), SUM(v_pgas_kanri), " +
                                                "SUM(v_pgas_syouka), SUM(v_pgas_sonota), SUM(wv_jousui), " +
                                                "SUM(wv_sairiyou), SUM(wv_ido) FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // Upper block: April goes to row 7 and March to row
                                                    // 18.
                                                    int sheetMoji = cnt + 6;

                                                    workSheet.Cell(sheetMoji, 23).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("v_lo_kanri")));
                                                    workSheet.Cell(sheetMoji, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("v_lo_jikahatsu")));
                                                    workSheet.Cell(sheetMoji, 25).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("v_lo_syouka")));

                                                    // Pump slot i is read at position 3 + i and written
                                                    // to column 25 + i, with the format of
                                                    // v_lo_pumpjou_1 for every slot.
                                                    int st = 25;
                                                    int arg = 3;
                                                    for(int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                                                    {
                                                        workSheet.Cell(sheetMoji, st + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr,arg+i), ColumnsConfigSet.nameToFormat("v_lo_pumpjou_1")));
                                                    }

                                                    // Lower block: April goes to row 26 and March to row
                                                    // 37.
                                                    sheetMoji = cnt + 25;


                                                    // Positions 20-26 are fixed. As on 使用電力量, they line
                                                    // up with the query only while maxPumpjou is 16 (3 +
                                                    // 16 + 1 = 20).
                                                    workSheet.Cell(sheetMoji, 23).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 20), ColumnsConfigSet.nameToFormat("v_kerosene_syouka")));
                                                    workSheet.Cell(sheetMoji, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 21), ColumnsConfigSet.nameToFormat("v_pgas_kanri")));
                                                    workSheet.Cell(sheetMoji, 25).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 22), ColumnsConfigSet.nameToFormat("v_pgas_syouka")));
                                                    workSheet.Cell(sheetMoji, 26).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 23), ColumnsConfigSet.nameToFormat("v_pgas_sonota")));
                                                    workSheet.Cell(sheetMoji, 27).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 24), ColumnsConfigSet.nameToFormat("wv_jousui")));
                                                    workSheet.Cell(sheetMoji, 28).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 25), ColumnsConfigSet.nameToFormat("wv_sairiyou")));
                                                    workSheet.Cell(sheetMoji, 29).SetValue(FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr, 26), ColumnsConfigSet.nameToFormat("wv_ido")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート5 水質中試験1
                            void makeSheet5(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 水質中試験1 with the year's inflow volume, monthly
                                // average wv_ryuunyuu and SUM(uryou). For each month it also
                                // writes the inflow analysis values of one sample row, the
                                // earliest row of that month that has tn_ryuunyuu.
                                if (workbook1.TryGetWorksheet("水質中試験1", out workSheet))
                                {
                                    workSheet.Cell(2, 29).SetValue(bYear);
                                    workSheet.Cell(2, 26).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Year total of wv_ryuunyuu over every live row of the
                                            // pair, written once to row 8, column 53.
                                            cm2.CommandText =
                                                "SELECT SUM(" +
                                                "wv_ryuunyuu) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "'";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                if (dr.Read())
                                                {
                                                    workSheet.Cell(8, 53).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 0), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                }
                                            }
                                        }
                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Per month, position 1 is AVG(wv_ryuunyuu), written
                                            // to column 28, and position 2 is SUM(uryou), written
                                            // to column 29.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), " +
                                                "AVG(wv_ryuunyuu), SUM(uryou) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // April goes to row 8 and March to row 19, the same
                                                    // rows as the sample block below.
                                                    int sheetMoji = cnt + 7;
                                                    workSheet.Cell(sheetMoji, 28).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 29).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("uryou")));
                                                }
                                            }
                                        }
                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // The subquery finds, for each month, the earliest
                                            // sokutei_dt among the pair's live rows whose
                                            // tn_ryuunyuu is not NULL. The outer query returns the
                                            // pair's rows at those timestamps, so a month with
                                            // such a row normally yields one sample and a month
                                            // without one yields none. If more than one row of the
                                            // pair shares such a timestamp, each comes back and
                                            // the last write to the same sheet row wins.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), sokutei_dt, kion, " +
                                                "wt_ryuunyuu, pr_ryuunyuu, ph_ryuunyuu, cod_ryuunyuu, bod_ryuunyuu, " +
                                                "ss_ryuunyuu, nd_ryuunyuu, tn_ryuunyuu, nh4n_ryuunyuu, no2n_ryuunyuu, " +
                                                "no3n_ryuunyuu, organicn_ryuunyuu, tp_ryuunyuu, iodineconsum_ryuunyuu, clion_ryuunyuu " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt IN ( " +
                                                " SELECT MIN(sokutei_dt) " +
                                                " FROM suishitsu_kanri " +
                                                "  WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "  AND tn_ryuunyuu IS NOT NULL " +
                                                "  GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) " +
                                                ") " +
                                                "ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    int sheetMoji = cnt + 7;
                                                    // Column 30 gets only the day of month of the
                                                    // sample, with GetDateTime converting the stored
                                                    // sokutei_dt.
                                                    workSheet.Cell(sheetMoji, 30).SetValue(dr.GetDateTime(1).Day);
                                                    // Positions 2-15 (kion and the inflow values) go to
                                                    // columns 31-44 in query order.
                                                    workSheet.Cell(sheetMoji, 31).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("kion")));
                                                    workSheet.Cell(sheetMoji, 32).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("wt_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 33).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("pr_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 34).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("ph_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 35).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("cod_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 36).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("bod_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 37).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("ss_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 38).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 9), ColumnsConfigSet.nameToFormat("nd_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 39).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 10), ColumnsConfigSet.nameToFormat("tn_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 40).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 11), ColumnsConfigSet.nameToFormat("nh4n_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 41).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 12), ColumnsConfigSet.nameToFormat("no2n_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 42).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 13), ColumnsConfigSet.nameToFormat("no3n_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 43).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 14), ColumnsConfigSet.nameToFormat("organicn_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 44).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 15), ColumnsConfigSet.nameToFormat("tp_ryuunyuu")));
                                                    // Column 45 is skipped. iodineconsum goes to column
                                                    // 46 and clion to column 47.
                                                    workSheet.Cell(sheetMoji, 46).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 16), ColumnsConfigSet.nameToFormat("iodineconsum_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 47).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 17), ColumnsConfigSet.nameToFormat("clion_ryuunyuu")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート6 水質中試験2
                            void makeSheet6(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 水質中試験2 with one sample per month of the
                                // _syo_etsuryuu values, taken from the latest row of the month
                                // that has tn_syo_etsuryuu. Unlike 水質中試験1, it writes no year total
                                // and no monthly averages.
                                if (workbook1.TryGetWorksheet("水質中試験2", out workSheet))
                                {
                                    workSheet.Cell(2, 29).SetValue(bYear);
                                    workSheet.Cell(2, 26).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // MAX instead of MIN picks the last qualifying
                                            // measurement of each month. The same tie rule
                                            // applies: all of the pair's rows sharing that
                                            // timestamp come back, and the last one written wins.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), sokutei_dt, " +
                                                "wt_syo_etsuryuu, pr_syo_etsuryuu, ph_syo_etsuryuu, cod_syo_etsuryuu, bod_syo_etsuryuu, " +
                                                "ss_syo_etsuryuu, nd_syo_etsuryuu, tn_syo_etsuryuu, nh4n_syo_etsuryuu, no2n_syo_etsuryuu, " +
                                                "no3n_syo_etsuryuu, organicn_syo_etsuryuu, tp_syo_etsuryuu, orthop_syo_etsuryuu " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt IN ( " +
                                                " SELECT MAX(sokutei_dt) " +
                                                " FROM suishitsu_kanri " +
                                                "  WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "  AND tn_syo_etsuryuu IS NOT NULL " +
                                                "  GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) " +
                                                ") " +
                                                "ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    int sheetMoji = cnt + 7;
                                                    // The day of month goes to column 30. Column 31 is
                                                    // not written, and the values start at column 32.
                                                    workSheet.Cell(sheetMoji, 30).SetValue(dr.GetDateTime(1).Day);
                                                    workSheet.Cell(sheetMoji, 32).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("wt_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 33).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("pr_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 34).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("ph_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 35).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("cod_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 36).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("bod_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 37).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("ss_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 38).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("nd_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 39).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 9), ColumnsConfigSet.nameToFormat("tn_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 40).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 10), ColumnsConfigSet.nameToFormat("nh4n_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 41).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 11), ColumnsConfigSet.nameToFormat("no2n_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 42).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 12), ColumnsConfigSet.nameToFormat("no3n_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 43).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 13), ColumnsConfigSet.nameToFormat("organicn_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 44).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 14), ColumnsConfigSet.nameToFormat("tp_syo_etsuryuu")));
                                                    // Positions 2-15 fill columns 32-45 in query order,
                                                    // ending with orthop_syo_etsuryuu in column 45.
                                                    workSheet.Cell(sheetMoji, 45).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 15), ColumnsConfigSet.nameToFormat("orthop_syo_etsuryuu")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート7 水質中試験3
                            void makeSheet7(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 水質中試験3 the same way as 水質中試験2, but from the
                                // _syuu_etsuryuu columns. It picks, for each month, the latest row
                                // that has tn_syuu_etsuryuu, and writes five more values.
                                if (workbook1.TryGetWorksheet("水質中試験3", out workSheet))
                                {
                                    workSheet.Cell(2, 29).SetValue(bYear);
                                    workSheet.Cell(2, 26).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Positions 0 and 1 are the month key and the sample
                                            // timestamp, and positions 2-20 hold the nineteen
                                            // sample values.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), sokutei_dt, " +
                                                "wt_syuu_etsuryuu, pr_syuu_etsuryuu, ph_syuu_etsuryuu, cod_syuu_etsuryuu, bod_syuu_etsuryuu, " +
                                                "ss_syuu_etsuryuu, nd_syuu_etsuryuu, tn_syuu_etsuryuu, nh4n_syuu_etsuryuu, no2n_syuu_etsuryuu, " +
                                                "no3n_syuu_etsuryuu, organicn_syuu_etsuryuu, tp_syuu_etsuryuu, orthop_syuu_etsuryuu, " +
                                                "clion_syuu_etsuryuu, jouhatsuzan_syuu_etsuryuu, youkaisei_syuu_etsuryuu, " +
                                                "kyounetsuzan_syuu_etsuryuu, kyounetsugen_syuu_etsuryuu " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt IN ( " +
                                                " SELECT MAX(sokutei_dt) " +
                                                " FROM suishitsu_kanri " +
                                                "  WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "  AND tn_syuu_etsuryuu IS NOT NULL " +
                                                "  GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) " +
                                                ") " +
                                                "ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    int sheetMoji = cnt + 7;
                                                    workSheet.Cell(sheetMoji, 30).SetValue(dr.GetDateTime(1).Day);
                                                    workSheet.Cell(sheetMoji, 32).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("wt_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 33).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("pr_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 34).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("ph_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 35).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("cod_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 36).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("bod_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 37).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("ss_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 38).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("nd_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 39).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 9), ColumnsConfigSet.nameToFormat("tn_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 40).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 10), ColumnsConfigSet.nameToFormat("nh4n_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 41).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 11), ColumnsConfigSet.nameToFormat("no2n_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 42).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 12), ColumnsConfigSet.nameToFormat("no3n_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 43).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 13), ColumnsConfigSet.nameToFormat("organicn_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 44).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 14), ColumnsConfigSet.nameToFormat("tp_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 45).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 15), ColumnsConfigSet.nameToFormat("orthop_syuu_etsuryuu")));
                                                    // Column 46 is skipped. Positions 16-20 go to
                                                    // columns 47-51.
                                                    workSheet.Cell(sheetMoji, 47).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 16), ColumnsConfigSet.nameToFormat("clion_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 48).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 17), ColumnsConfigSet.nameToFormat("jouhatsuzan_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 49).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 18), ColumnsConfigSet.nameToFormat("youkaisei_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 50).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 19), ColumnsConfigSet.nameToFormat("kyounetsuzan_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 51).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 20), ColumnsConfigSet.nameToFormat("kyounetsugen_syuu_etsuryuu")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート8 放流水1
                            void makeSheet8_1(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 放流水1 with the year's wv_houryuu total and monthly
                                // averages of wv_houryuu, wt_syuu_etsuryuu and the _enkondeguchi
                                // quality columns.
                                if (workbook1.TryGetWorksheet("放流水1", out workSheet))
                                {
                                    workSheet.Cell(2, 16).SetValue(bYear);
                                    workSheet.Cell(2, 13).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Year total of wv_houryuu, written once to row 8,
                                            // column 24.
                                            cm2.CommandText =
                                                "SELECT SUM(wv_houryuu) FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "'";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                if (dr.Read())
                                                {
                                                    workSheet.Cell(8, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 0), ColumnsConfigSet.nameToFormat("wv_houryuu")));
                                                }
                                            }
                                        }
                                    }


                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Eight monthly averages at positions 1-8 are written
                                            // to columns 15-22 in the same order, from April in
                                            // row 8 to March in row 19.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), " +
                                                "AVG(wv_houryuu), AVG(wt_syuu_etsuryuu), AVG(pr_enkondeguchi), " +
                                                "AVG(ph_enkondeguchi), AVG(cod_enkondeguchi), AVG(bod_enkondeguchi), " +
                                                "AVG(ss_enkondeguchi), AVG(nd_enkondeguchi) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    int sheetMoji = cnt + 7;
                                                    workSheet.Cell(sheetMoji, 15).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("wv_houryuu")));
                                                    workSheet.Cell(sheetMoji, 16).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("wt_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 17).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("pr_enkondeguchi")));
                                                    workSheet.Cell(sheetMoji, 18).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("ph_enkondeguchi")));
                                                    workSheet.Cell(sheetMoji, 19).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("cod_enkondeguchi")));
                                                    workSheet.Cell(sheetMoji, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("bod_enkondeguchi")));
                                                    workSheet.Cell(sheetMoji, 21).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("ss_enkondeguchi")));
                                                    workSheet.Cell(sheetMoji, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("nd_enkondeguchi")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート8 放流水2
                            void makeSheet8_2(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Same layout and queries as 放流水1, except that the six quality
                                // averages come from the _houryuukou columns instead of
                                // _enkondeguchi. The discharge volume and the wt_syuu_etsuryuu
                                // average are computed the same way.
                                if (workbook1.TryGetWorksheet("放流水2", out workSheet))
                                {
                                    workSheet.Cell(2, 16).SetValue(bYear);
                                    workSheet.Cell(2, 13).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            cm2.CommandText =
                                                "SELECT SUM(wv_houryuu) FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "'";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                if (dr.Read())
                                                {
                                                    workSheet.Cell(8, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 0), ColumnsConfigSet.nameToFormat("wv_houryuu")));
                                                }
                                            }
                                        }
                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), " +
                                                "AVG(wv_houryuu), AVG(wt_syuu_etsuryuu), AVG(pr_houryuukou), " +
                                                "AVG(ph_houryuukou), AVG(cod_houryuukou), AVG(bod_houryuukou), " +
                                                "AVG(ss_houryuukou), AVG(nd_houryuukou) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    int sheetMoji = cnt + 7;
                                                    workSheet.Cell(sheetMoji, 15).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("wv_houryuu")));
                                                    workSheet.Cell(sheetMoji, 16).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("wt_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 17).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("pr_houryuukou")));
                                                    workSheet.Cell(sheetMoji, 18).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("ph_houryuukou")));
                                                    workSheet.Cell(sheetMoji, 19).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("cod_houryuukou")));
                                                    workSheet.Cell(sheetMoji, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("bod_houryuukou")));
                                                    workSheet.Cell(sheetMoji, 21).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("ss_houryuukou")));
                                                    workSheet.Cell(sheetMoji, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("nd_houryuukou")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート9 処理工程毎の除去率
                            void makeSheet9(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 処理工程毎の除去率 with whole-year averages only, with no
                                // monthly rows. One query returns 21 averages, which are placed in
                                // a grid with the measured items as rows and the sampling points
                                // as columns.
                                if (workbook1.TryGetWorksheet("処理工程毎の除去率", out workSheet))
                                {
                                    workSheet.Cell(2, 17).SetValue(bYear);
                                    workSheet.Cell(2, 14).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Positions 0-5 are six inflow averages, 6-8 three
                                            // _syo_ryuunyuu, 9-14 six _syo_etsuryuu and 15-20 six
                                            // _syuu_etsuryuu. AVG skips NULLs, so each average
                                            // covers only the rows where that value was entered.
                                            cm2.CommandText =
                                                "SELECT AVG(bod_ryuunyuu), AVG(cod_ryuunyuu), AVG(ss_ryuunyuu), " +
                                                "AVG(nd_ryuunyuu), AVG(tn_ryuunyuu), AVG(tp_ryuunyuu) , " +
                                                "AVG(bod_syo_ryuunyuu), AVG(cod_syo_ryuunyuu), AVG(ss_syo_ryuunyuu) , " +
                                                "AVG(bod_syo_etsuryuu), AVG(cod_syo_etsuryuu), AVG(ss_syo_etsuryuu), " +
                                                "AVG(nd_syo_etsuryuu), AVG(tn_syo_etsuryuu), AVG(tp_syo_etsuryuu), " +
                                                "AVG(bod_syuu_etsuryuu), AVG(cod_syuu_etsuryuu), AVG(ss_syuu_etsuryuu), " +
                                                "AVG(nd_syuu_etsuryuu), AVG(tn_syuu_etsuryuu), AVG(tp_syuu_etsuryuu) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "'";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                if (dr.Read())
                                                {
                                                    // Rows 5-10 hold bod, cod, ss, nd, tn and tp in that
                                                    // order, and column 20 gets the inflow averages.
                                                    workSheet.Cell(5, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 0), ColumnsConfigSet.nameToFormat("bod_ryuunyuu")));
                                                    workSheet.Cell(6, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("cod_ryuunyuu")));
                                                    workSheet.Cell(7, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("ss_ryuunyuu")));
                                                    workSheet.Cell(8, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("nd_ryuunyuu")));
                                                    workSheet.Cell(9, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("tn_ryuunyuu")));
                                                    workSheet.Cell(10, 20).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("tp_ryuunyuu")));
                                                    // Column 21 gets only rows 5-7 (bod, cod and ss),
                                                    // because _syo_ryuunyuu is averaged for those three
                                                    // only.
                                                    workSheet.Cell(5, 21).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("bod_syo_ryuunyuu")));
                                                    workSheet.Cell(6, 21).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("cod_syo_ryuunyuu")));
                                                    workSheet.Cell(7, 21).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("ss_syo_ryuunyuu")));
                                                    // Column 22 gets the _syo_etsuryuu averages and
                                                    // column 24 below the _syuu_etsuryuu ones. Column 23
                                                    // is not written.
                                                    workSheet.Cell(5, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 9), ColumnsConfigSet.nameToFormat("bod_syo_etsuryuu")));
                                                    workSheet.Cell(6, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 10), ColumnsConfigSet.nameToFormat("cod_syo_etsuryuu")));
                                                    workSheet.Cell(7, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 11), ColumnsConfigSet.nameToFormat("ss_syo_etsuryuu")));
                                                    workSheet.Cell(8, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 12), ColumnsConfigSet.nameToFormat("nd_syo_etsuryuu")));
                                                    workSheet.Cell(9, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 13), ColumnsConfigSet.nameToFormat("tn_syo_etsuryuu")));
                                                    workSheet.Cell(10, 22).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 14), ColumnsConfigSet.nameToFormat("tp_syo_etsuryuu")));
                                                    workSheet.Cell(5, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 15), ColumnsConfigSet.nameToFormat("bod_syuu_etsuryuu")));
                                                    workSheet.Cell(6, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 16), ColumnsConfigSet.nameToFormat("cod_syuu_etsuryuu")));
                                                    workSheet.Cell(7, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 17), ColumnsConfigSet.nameToFormat("ss_syuu_etsuryuu")));
                                                    workSheet.Cell(8, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 18), ColumnsConfigSet.nameToFormat("nd_syuu_etsuryuu")));
                                                    workSheet.Cell(9, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 19), ColumnsConfigSet.nameToFormat("tn_syuu_etsuryuu")));
                                                    workSheet.Cell(10, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 20), ColumnsConfigSet.nameToFormat("tp_syuu_etsuryuu")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート10 反応タンク試験
                            void makeSheet10(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 反応タンク試験 with the year's inflow volume and monthly
                                // averages of the _hannoutank_all and _hensou columns. It also
                                // averages an inlet BOD/SS pair chosen by a per-plant setting and
                                // the _syuu_etsuryuu BOD/SS pair, and prints that setting into the
                                // sheet.
                                if (workbook1.TryGetWorksheet("反応タンク試験", out workSheet))
                                {
                                    workSheet.Cell(2, 25).SetValue(bYear);
                                    workSheet.Cell(2, 22).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Year total of wv_ryuunyuu, written to row 8, column
                                            // 50.
                                            cm2.CommandText =
                                                "SELECT SUM(wv_ryuunyuu) FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "'";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                if (dr.Read())
                                                {
                                                    workSheet.Cell(8, 50).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 0), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                }
                                            }
                                        }
                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Positions 0-18 are the month key and eighteen
                                            // averages, from wv_ryuunyuu through
                                            // srt_hannoutank_all. Positions 19-20 come from the
                                            // switch below, and 21-22 are the _syuu_etsuryuu pair.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), " +
                                                "AVG(wv_ryuunyuu), AVG(wt_hannoutank_all), AVG(ph_hannoutank_all), " +
                                                "AVG(mldo_a_hannoutank_all), AVG(mlss_hannoutank_all), AVG(mlvss_hannoutank_all), " +
                                                "AVG(vsspss_hannoutank_all), AVG(sv_hannoutank_all), AVG(svi_hannoutank_all), " +
                                                "AVG(sv_hensou), AVG(or_hensou), AVG(rsss_hensou), " +
                                                "AVG(vsspss_hensou), AVG(svi_hensou), AVG(bodpmlss_hannoutank_all), " +
                                                "AVG(st_hannoutank_all), AVG(ar_hannoutank_all), AVG(srt_hannoutank_all), ";

                                            // Setting 6 of SyorijouConfigSet for this pair decides
                                            // the inlet pair: 初沈越流水質 averages bod/ss_syo_etsuryuu,
                                            // and 流入水質 averages bod/ss_ryuunyuu. The reading code
                                            // below reads positions 19-22, so it needs one of the
                                            // two cases to have matched.
                                            string jan = SyorijouConfigSet.getConfigString(KANRISYA, SYORIJOU, 6);
                                            switch(jan)
                                            {
                                                case "初沈越流水質":
                                                    cm2.CommandText += "AVG(bod_syo_etsuryuu), AVG(ss_syo_etsuryuu), ";
                                                    break;
                                                case "流入水質":
                                                    cm2.CommandText += "AVG(bod_ryuunyuu), AVG(ss_ryuunyuu), ";
                                                    break;
                                            }

                                            // Appends the outlet pair last, after the inlet pair
                                            // from the switch, and then the usual pair and
                                            // fiscal-year filter and month grouping.
                                            cm2.CommandText +=
                                                "AVG(bod_syuu_etsuryuu), AVG(ss_syuu_etsuryuu) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);


                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // April goes to row 8 and March to row 19. Positions
                                                    // 1-15 go to columns 24-38 and 16-18 to columns
                                                    // 41-43; columns 39, 40 and 44 are not written.
                                                    int sheetMoji = cnt + 7;
                                                    workSheet.Cell(sheetMoji, 24).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 25).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("wt_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 26).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("ph_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 27).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("mldo_a_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 28).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("mlss_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 29).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("mlvss_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 30).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 7), ColumnsConfigSet.nameToFormat("vsspss_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 31).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 8), ColumnsConfigSet.nameToFormat("sv_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 32).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 9), ColumnsConfigSet.nameToFormat("svi_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 33).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 10), ColumnsConfigSet.nameToFormat("sv_hensou")));
                                                    workSheet.Cell(sheetMoji, 34).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 11), ColumnsConfigSet.nameToFormat("or_hensou")));
                                                    workSheet.Cell(sheetMoji, 35).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 12), ColumnsConfigSet.nameToFormat("rsss_hensou")));
                                                    workSheet.Cell(sheetMoji, 36).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 13), ColumnsConfigSet.nameToFormat("vsspss_hensou")));
                                                    workSheet.Cell(sheetMoji, 37).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 14), ColumnsConfigSet.nameToFormat("svi_hensou")));
                                                    workSheet.Cell(sheetMoji, 38).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 15), ColumnsConfigSet.nameToFormat("bodpmlss_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 41).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 16), ColumnsConfigSet.nameToFormat("st_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 42).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 17), ColumnsConfigSet.nameToFormat("ar_hannoutank_all")));
                                                    workSheet.Cell(sheetMoji, 43).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 18), ColumnsConfigSet.nameToFormat("srt_hannoutank_all")));

                                                    // Positions 19-22 go to columns 45-48. The inlet
                                                    // pair uses the _syo_etsuryuu formats whichever case
                                                    // built the query.
                                                    workSheet.Cell(sheetMoji, 45).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 19), ColumnsConfigSet.nameToFormat("bod_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 46).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 20), ColumnsConfigSet.nameToFormat("ss_syo_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 47).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 21), ColumnsConfigSet.nameToFormat("bod_syuu_etsuryuu")));
                                                    workSheet.Cell(sheetMoji, 48).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 22), ColumnsConfigSet.nameToFormat("ss_syuu_etsuryuu")));
                                                }
                                            }
                                        }
                                    }

                                    // The same setting 6 is printed in row 3, column 45 and in the
                                    // note at row 18, and setting 2 in the note at row 21. Each
                                    // value is read again from SyorijouConfigSet.
                                    workSheet.Cell(3, 45).SetValue(SyorijouConfigSet.getConfigString(KANRISYA, SYORIJOU, 6));
                                    workSheet.Cell(18, 22).SetValue("　　　 入口側基準水質=" + SyorijouConfigSet.getConfigString(KANRISYA, SYORIJOU, 6));
                                    workSheet.Cell(21, 22).SetValue("　　　 基準水量=" + SyorijouConfigSet.getConfigString(KANRISYA, SYORIJOU, 2));
                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート11 脱水汚泥等搬出量
                            void makeSheet11(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 脱水汚泥等搬出量 from one monthly query with the sums of
                                // ov_hansyutsu_all and wv_ryuunyuu and the averages of the three
                                // owr_dassui_output columns.
                                if (workbook1.TryGetWorksheet("脱水汚泥等搬出量", out workSheet))
                                {
                                    workSheet.Cell(2, 11).SetValue(bYear);
                                    workSheet.Cell(2, 8).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), " +
                                                "SUM(ov_hansyutsu_all), SUM(wv_ryuunyuu), " +
                                                "AVG(owr_dassui_output_enshin), AVG(owr_dassui_output_bp), AVG(owr_dassui_output_ex) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // April goes to row 8 and March to row 19. Columns
                                                    // 10 and 11 take the sums and 13-15 the averages;
                                                    // column 12 is not written.
                                                    int sheetMoji = cnt + 7;
                                                    workSheet.Cell(sheetMoji, 10).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("ov_hansyutsu_all")));
                                                    workSheet.Cell(sheetMoji, 11).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                                    workSheet.Cell(sheetMoji, 13).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("owr_dassui_output_enshin")));
                                                    workSheet.Cell(sheetMoji, 14).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("owr_dassui_output_bp")));
                                                    workSheet.Cell(sheetMoji, 15).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("owr_dassui_output_ex")));
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート12 嫌気性消化槽
                            void makeSheet12(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 嫌気性消化槽運転状況 with tank names in the header, then
                                // monthly sums and averages for digester input and output, the
                                // per-tank tt averages, and the gas, d, r, m_datsuryuu and
                                // ee_kakuhanki figures.
                                if (workbook1.TryGetWorksheet("嫌気性消化槽運転状況", out workSheet))
                                {
                                    workSheet.Cell(2, 26).SetValue(bYear);
                                    workSheet.Cell(2, 23).SetValue(KANRISYA + "　" + SYORIJOU);
                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();

                                        // For each tank slot up to MaxSizeConfig.maxSyoukatank,
                                        // the latest non-empty name in the year goes to row 4,
                                        // column 30 + i.
                                        for (int i = 1; i <= MaxSizeConfig.maxSyoukatank; i++)
                                        {
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                cm2.CommandText =
                                                    "SELECT name_syoukatank_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_syoukatank_" + i + " IS NOT NULL " +
                                                    "AND name_syoukatank_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        workSheet.Cell(4, 30 + i).SetValue(name);
                                                    }
                                                    else
                                                    {
                                                        // Unnamed tank slots get rows 4-5 of column 7+i and
                                                        // row 4 of column 30+i set to empty strings.
                                                        workSheet.Range(4, 7 + i, 5, 7 + i).SetValue("");
                                                        workSheet.Range(4, 30 + i, 4, 30 + i).SetValue("");
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Positions 0-6 are the month key, then the input sum
                                            // and two averages, then the output sum and two
                                            // averages.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), SUM(ov_syouka_input), " +
                                                "AVG(oc_syouka_input), AVG(oy_syouka_input), SUM(ov_syouka_output), " +
                                                "AVG(oc_syouka_output), AVG(oy_syouka_output)";
                                            // Adds one AVG(tt_syoukatank_i) per tank slot at
                                            // positions 7 to 6 + maxSyoukatank. The eleven sums
                                            // and averages that follow start right after the last
                                            // slot.
                                            for (int i = 1; i <= MaxSizeConfig.maxSyoukatank; i++)
                                            {
                                                cm2.CommandText += ", AVG(tt_syoukatank_" + i + ")";
                                            }
                                            cm2.CommandText += ", AVG(d_syouka), AVG(r_syouka), " +
                                                "SUM(v_syoukag_hassei), SUM(v_syoukag_soukaon), SUM(v_syoukag_yogas), " +
                                                "SUM(v_syoukag_baiden), AVG(gr_syoukagas), AVG(r_syoukagas_ch3), " +
                                                "AVG(r_syoukagas_co2), SUM(m_datsuryuu), SUM(ee_kakuhanki) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // April goes to row 8 and March to row 19.
                                                    int sheetMoji = cnt + 7;

                                                    workSheet.Cell(sheetMoji, 25).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("ov_syouka_input")));
                                                    workSheet.Cell(sheetMoji, 26).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("oc_syouka_input")));
                                                    workSheet.Cell(sheetMoji, 27).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("oy_syouka_input")));
                                                    workSheet.Cell(sheetMoji, 28).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("ov_syouka_output")));
                                                    workSheet.Cell(sheetMoji, 29).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 5), ColumnsConfigSet.nameToFormat("oc_syouka_output")));
                                                    workSheet.Cell(sheetMoji, 30).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 6), ColumnsConfigSet.nameToFormat("oy_syouka_output")));

                                                    // Tank slot i is read at position 6 + i and written
                                                    // to column 30 + i.
                                                    int st = 30;
                                                    int arg = 6;
                                                    for (int i = 1; i <= MaxSizeConfig.maxSyoukatank; i++)
                                                    {
                                                        workSheet.Cell(sheetMoji, st + i).SetValue(FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr, arg + i), ColumnsConfigSet.nameToFormat("tt_syoukatank_1")));
                                                    }
                                                    // Positions 11-21 and columns 35-45 are fixed. They
                                                    // match the query and the tank columns only while
                                                    // maxSyoukatank is 4, since 6 + 4 + 1 = 11 and 30 +
                                                    // 4 + 1 = 35.
                                                    workSheet.Cell(sheetMoji, 35).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 11), ColumnsConfigSet.nameToFormat("d_syouka")));

                                                    workSheet.Cell(sheetMoji, 36).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 12), ColumnsConfigSet.nameToFormat("r_syouka")));
                                                    workSheet.Cell(sheetMoji, 37).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 13), ColumnsConfigSet.nameToFormat("v_syoukag_hassei")));
                                                    workSheet.Cell(sheetMoji, 38).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 14), ColumnsConfigSet.nameToFormat("v_syoukag_soukaon")));
                                                    workSheet.Cell(sheetMoji, 39).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 15), ColumnsConfigSet.nameToFormat("v_syoukag_yogas")));
                                                    workSheet.Cell(sheetMoji, 40).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 16), ColumnsConfigSet.nameToFormat("v_syoukag_baiden")));
                                                    workSheet.Cell(sheetMoji, 41).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 17), ColumnsConfigSet.nameToFormat("gr_syoukagas")));
                                                    workSheet.Cell(sheetMoji, 42).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 18), ColumnsConfigSet.nameToFormat("r_syoukagas_ch3")));
                                                    workSheet.Cell(sheetMoji, 43).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 19), ColumnsConfigSet.nameToFormat("r_syoukagas_co2")));
                                                    workSheet.Cell(sheetMoji, 44).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 20), ColumnsConfigSet.nameToFormat("m_datsuryuu")));
                                                    workSheet.Cell(sheetMoji, 45).SetValue(FunctionForDatabase.decConvFromDB(
                                                       FunctionForDatabase.getDecimalOrNull(dr, 21), ColumnsConfigSet.nameToFormat("ee_kakuhanki")));

                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート13 沈砂・しさ搬出量
                            void makeSheet13(XLWorkbook workbook1)
                            {
                                // Multiplier for the two ov_hansyutsu values written to columns 10
                                // and 11, so a converted 0.25 is written as 250.
                                int fm = 1000;
                                IXLWorksheet workSheet;
                                if (workbook1.TryGetWorksheet("沈砂・しさ搬出量", out workSheet))
                                {
                                    workSheet.Cell(2, 9).SetValue(bYear);
                                    workSheet.Cell(2, 6).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Four monthly sums: the two _pumpjou_all totals, then
                                            // ov_hansyutsu_chinsa and ov_hansyutsu_shisa.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt), " +
                                                "SUM(ov_hansyutsu_chinsa_pumpjou_all), SUM(ov_hansyutsu_shisa_pumpjou_all), " +
                                                "SUM(ov_hansyutsu_chinsa), SUM(ov_hansyutsu_shisa) " +
                                                "FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // April goes to row 7 and March to row 18. Positions
                                                    // 1-4 go to columns 8-11.
                                                    int sheetMoji = cnt + 6;
                                                    workSheet.Cell(sheetMoji, 8).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 1), ColumnsConfigSet.nameToFormat("ov_hansyutsu_chinsa_pumpjou_all")));
                                                    workSheet.Cell(sheetMoji, 9).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, 2), ColumnsConfigSet.nameToFormat("ov_hansyutsu_shisa_pumpjou_all")));
                                                    workSheet.Cell(sheetMoji, 10).SetValue(
                                                        FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr, 3), ColumnsConfigSet.nameToFormat("ov_hansyutsu_chinsa")) * fm);
                                                    workSheet.Cell(sheetMoji, 11).SetValue(
                                                        FunctionForDatabase.decConvFromDB(
                                                            FunctionForDatabase.getDecimalOrNull(dr, 4), ColumnsConfigSet.nameToFormat("ov_hansyutsu_shisa")) * fm);
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート14 主要機器運転時間1
                            void makeSheet14(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Fills sheet 主要機器運転時間1, which is laid out transposed: each of 36
                                // equipment slots (12 syupump, 12 soufuuki, 12 houryuupump) is a
                                // row, and each month is a column. Names go into column 3, and the
                                // monthly summed dt values into the month columns.
                                if (workbook1.TryGetWorksheet("主要機器運転時間1", out workSheet))
                                {
                                    workSheet.Cell(2, 20).SetValue(bYear);
                                    workSheet.Cell(2, 17).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        // stRow is shared by the three name loops and incremented
                                        // before each write. syupump slots take rows 4-15,
                                        // soufuuki 16-27 and houryuupump 28-39.
                                        int stRow = 3;
                                        for (int i = 1; i <= 12; i++)
                                        {
                                            stRow++;
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                // The slot count here is the literal 12, independent
                                                // of MaxSizeConfig, so name_syupump_1 to
                                                // name_syupump_12 must exist.
                                                cm2.CommandText =
                                                    "SELECT name_syupump_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_syupump_" + i + " IS NOT NULL " +
                                                    "AND name_syupump_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        workSheet.Cell(stRow, 3).SetValue(name);
                                                    }
                                                    else
                                                    {
                                                        // An unnamed slot has only its name cell in column 3
                                                        // set to empty.
                                                        workSheet.Range(stRow, 3, stRow, 3).SetValue("");
                                                    }
                                                }
                                            }
                                        }
                                        // soufuuki names continue from row 16, because stRow
                                        // carries on from the syupump loop.
                                        for (int i = 1; i <= 12; i++)
                                        {
                                            stRow++;
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                cm2.CommandText =
                                                    "SELECT name_soufuuki_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_soufuuki_" + i + " IS NOT NULL " +
                                                    "AND name_soufuuki_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        workSheet.Cell(stRow, 3).SetValue(name);
                                                    }
                                                    else
                                                    {
                                                        workSheet.Range(stRow, 3, stRow, 3).SetValue("");
                                                    }
                                                }
                                            }
                                        }
                                        // houryuupump names continue from row 28.
                                        for (int i = 1; i <= 12; i++)
                                        {
                                            stRow++;
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                cm2.CommandText =
                                                    "SELECT name_houryuupump_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_houryuupump_" + i + " IS NOT NULL " +
                                                    "AND name_houryuupump_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        workSheet.Cell(stRow, 3).SetValue(name);
                                                    }
                                                    else
                                                    {
                                                        workSheet.Range(stRow, 3, stRow, 3).SetValue("");
                                                    }
                                                }
                                            }
                                        }

                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // 36 SUM columns at positions 1-36, in the same order
                                            // as the name rows: syupump 1-12, soufuuki 13-24,
                                            // houryuupump 25-36.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt)";
                                            for (int i = 1; i <= 12; i++)
                                            {
                                                cm2.CommandText += ", SUM(dt_syupump_" + i + ")";
                                            }
                                            for (int i = 1; i <= 12; i++)
                                            {
                                                cm2.CommandText += ", SUM(dt_soufuuki_" + i + ")";
                                            }
                                            for (int i = 1; i <= 12; i++)
                                            {
                                                cm2.CommandText += ", SUM(dt_houryuupump_" + i + ")";
                                            }
                                            cm2.CommandText += " FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // For each month, rows restart at 3 and move down in
                                                    // step with cntArg, so position k lands in row 3 +
                                                    // k. The month picks the column: April (cnt 1) is
                                                    // column 4 and March column 15.
                                                    int stRow = 3;
                                                    int stCol = cnt + 3;
                                                    int cntArg = 0;

                                                    for (int i = 1; i <= 12; i++)
                                                    {
                                                        stRow++; cntArg++;
                                                        workSheet.Cell(stRow, stCol).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, cntArg), ColumnsConfigSet.nameToFormat("dt_syupump_1")));
                                                    }
                                                    for (int i = 1; i <= 12; i++)
                                                    {
                                                        stRow++; cntArg++;
                                                        workSheet.Cell(stRow, stCol).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, cntArg), ColumnsConfigSet.nameToFormat("dt_soufuuki_1")));
                                                    }
                                                    for (int i = 1; i <= 12; i++)
                                                    {
                                                        stRow++; cntArg++;
                                                        workSheet.Cell(stRow, stCol).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, cntArg), ColumnsConfigSet.nameToFormat("dt_houryuupump_1")));
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }
                            //シート15 主要機器運転時間2
                            void makeSheet15(XLWorkbook workbook1)
                            {
                                IXLWorksheet workSheet;
                                // Same transposed layout as 主要機器運転時間1, for the nousyukuki and
                                // dassuiki slots. Their counts come from MaxSizeConfig, and names
                                // are written as type(name).
                                if (workbook1.TryGetWorksheet("主要機器運転時間2", out workSheet))
                                {
                                    workSheet.Cell(2, 20).SetValue(bYear);
                                    workSheet.Cell(2, 17).SetValue(KANRISYA + "　" + SYORIJOU);

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        // nousyukuki slots fill rows 4 to 3 + maxNousyukuki, and
                                        // the dassuiki slots continue straight after, so the rows
                                        // shift when either setting changes.
                                        int stRow = 3;
                                        for (int i = 1; i <= MaxSizeConfig.maxNousyukuki; i++)
                                        {
                                            stRow++;
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                cm2.CommandText =
                                                    "SELECT name_nousyukuki_" + i + ", type_nousyukuki_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_nousyukuki_" + i + " IS NOT NULL " +
                                                    "AND name_nousyukuki_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        string type = FunctionForDatabase.getStringOrNull(dr, 1);
                                                        // Name and type come from the same latest row.
                                                        // Example: type A and name 1 are written as A(1).
                                                        workSheet.Cell(stRow, 3).SetValue(type + "(" + name + ")");
                                                    }
                                                    else
                                                    {
                                                        workSheet.Range(stRow, 3, stRow, 3).SetValue("");
                                                    }
                                                }
                                            }
                                        }

                                        for (int i = 1; i <= MaxSizeConfig.maxDassuiki; i++)
                                        {
                                            stRow++;
                                            using (var cm2 = cn2.CreateCommand())
                                            {
                                                cm2.CommandText =
                                                    "SELECT name_dassuiki_" + i + ", type_dassuiki_" + i + " " +
                                                    "FROM suishitsu_kanri " +
                                                    "WHERE del_flg IS NULL " +
                                                    "AND kanrisya=@kanrisya " +
                                                    "AND syorijou=@syorijou " +
                                                    "AND sokutei_dt>='" + stBYSTR + "' " +
                                                    "AND sokutei_dt<'" + edBYSTR + "' " +
                                                    "AND name_dassuiki_" + i + " IS NOT NULL " +
                                                    "AND name_dassuiki_" + i + "<>''" +
                                                    "ORDER BY sokutei_dt DESC LIMIT 1";
                                                cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                                cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                                using (var dr = cm2.ExecuteReader())
                                                {
                                                    if (dr.Read())
                                                    {
                                                        string name = FunctionForDatabase.getStringOrNull(dr, 0);
                                                        string type = FunctionForDatabase.getStringOrNull(dr, 1);
                                                        workSheet.Cell(stRow, 3).SetValue(type + "(" + name + ")");
                                                    }
                                                    else
                                                    {
                                                        workSheet.Range(stRow, 3, stRow, 3).SetValue("");
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    using (var cn2 = new SQLiteConnection(DataBaseConfig.ConnectionString))
                                    {
                                        cn2.Open();
                                        using (var cm2 = cn2.CreateCommand())
                                        {
                                            // Positions 1 to maxNousyukuki are the nousyukuki
                                            // sums, and the dassuiki sums follow, matching the
                                            // name rows one for one.
                                            cm2.CommandText =
                                                "SELECT STRFTIME(\'%Y%m\', sokutei_dt)";
                                            for (int i = 1; i <= MaxSizeConfig.maxNousyukuki; i++)
                                            {
                                                cm2.CommandText += ", SUM(dt_nousyukuki_" + i + ")";
                                            }
                                            for (int i = 1; i <= MaxSizeConfig.maxDassuiki; i++)
                                            {
                                                cm2.CommandText += ", SUM(dt_dassuiki_" + i + ")";
                                            }
                                            cm2.CommandText += " FROM suishitsu_kanri " +
                                                "WHERE del_flg IS NULL " +
                                                "AND kanrisya=@kanrisya " +
                                                "AND syorijou=@syorijou " +
                                                "AND sokutei_dt>='" + stBYSTR + "' " +
                                                "AND sokutei_dt<'" + edBYSTR + "' " +
                                                "GROUP BY STRFTIME(\'%Y%m\', sokutei_dt) ORDER BY STRFTIME(\'%Y%m\', sokutei_dt)";
                                            cm2.Parameters.AddWithValue("@kanrisya", KANRISYA);
                                            cm2.Parameters.AddWithValue("@syorijou", SYORIJOU);
                                            using (var dr = cm2.ExecuteReader())
                                            {
                                                DateTime rDate = DateTime.Parse(stBYSTR).AddMonths(-1);
                                                int cnt = 0;
                                                while (dr.Read())
                                                {
                                                    while (dr.GetString(0) != rDate.ToString("yyyyMM"))
                                                    {
                                                        rDate = rDate.AddMonths(1);
                                                        cnt++;
                                                    }

                                                    // As on 主要機器運転時間1, position k goes to row 3 + k and
                                                    // April to column 4.
                                                    int stRow = 3;
                                                    int stCol = cnt + 3;
                                                    int cntArg = 0;

                                                    for (int i = 1; i <= MaxSizeConfig.maxNousyukuki; i++)
                                                    {
                                                        stRow++; cntArg++;
                                                        workSheet.Cell(stRow, stCol).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, cntArg), ColumnsConfigSet.nameToFormat("dt_nousyukuki_1")));
                                                    }
                                                    for (int i = 1; i <= MaxSizeConfig.maxDassuiki; i++)
                                                    {
                                                        stRow++; cntArg++;
                                                        workSheet.Cell(stRow, stCol).SetValue(FunctionForDatabase.decConvFromDB(
                                                        FunctionForDatabase.getDecimalOrNull(dr, cntArg), ColumnsConfigSet.nameToFormat("dt_dassuiki_1")));
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    workSheet.SheetView.View = XLSheetViewOptions.PageBreakPreview;
                                }
                                else
                                {
                                    throw new Exception();
                                }
                            }

                            // Sheets are built in this fixed order, each preceded by a progress
                            // message and DoEvents so the splash repaints. The first sheet
                            // function that throws ends the sequence: the later sheets are not
                            // filled and the workbook is not saved.
                            prgSplash.ProgressMessage = "流入水量シート作成中";
                            Application.DoEvents();
                            makeSheet1(workbook);
                            prgSplash.ProgressMessage = "使用電力量シート作成中";
                            Application.DoEvents();
                            makeSheet2(workbook);
                            prgSplash.ProgressMessage = "薬品等使用量1シート作成中";
                            Application.DoEvents();
                            makeSheet3(workbook);
                            prgSplash.ProgressMessage = "薬品等使用量2シート作成中";
                            Application.DoEvents();
                            makeSheet4(workbook);
                            prgSplash.ProgressMessage = "水質中試験1シート作成中";
                            Application.DoEvents();
                            makeSheet5(workbook);
                            prgSplash.ProgressMessage = "水質中試験2シート作成中";
                            Application.DoEvents();
                            makeSheet6(workbook);
                            prgSplash.ProgressMessage = "水質中試験3シート作成中";
                            Application.DoEvents();
                            makeSheet7(workbook);
                            prgSplash.ProgressMessage = "放流水1シート作成中";
                            Application.DoEvents();
                            makeSheet8_1(workbook);
                            prgSplash.ProgressMessage = "放流水2シート作成中";
                            Application.DoEvents();
                            makeSheet8_2(workbook);
                            prgSplash.ProgressMessage = "処理工程毎の除去率シート作成中";
                            Application.DoEvents();
                            makeSheet9(workbook);
                            prgSplash.ProgressMessage = "反応タンク試験シート作成中";
                            Application.DoEvents();
                            makeSheet10(workbook);
                            prgSplash.ProgressMessage = "脱水汚泥等搬出量シート作成中";
                            Application.DoEvents();
                            makeSheet11(workbook);
                            prgSplash.ProgressMessage = "嫌気性消化槽運転状況シート作成中";
                            Application.DoEvents();
                            makeSheet12(workbook);
                            prgSplash.ProgressMessage = "沈砂・しさ搬出量シート作成中";
                            Application.DoEvents();
                            makeSheet13(workbook);
                            prgSplash.ProgressMessage = "主要機器運転時間1シート作成中";
                            Application.DoEvents();
                            makeSheet14(workbook);
                            prgSplash.ProgressMessage = "主要機器運転時間2シート作成中";
                            Application.DoEvents();
                            makeSheet15(workbook);
                            prgSplash.ProgressMessage = "ファイル保存中";
                            Application.DoEvents();

                            // SaveAs writes the whole workbook to the chosen path in one step,
                            // after all sheet functions have returned. Replacing an existing file
                            // was already confirmed by the dialog's overwrite prompt.
                            workbook.SaveAs(fileName);
                            MessageBox.Show("年報の出力が完了しました");
                        }
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // DirectoryNotFoundException and FileNotFoundException derive from
                        // IOException, so their clauses have to come before it to be reached.
                        // These two report a missing template directory or template file.
                        MessageBox.Show("テンプレートファイルのディレクトリがありません");
                    }
                    catch (FileNotFoundException)
                    {
                        MessageBox.Show("テンプレートファイルがありません");
                    }
                    catch (IOException)
                    {
                        // Any other IOException ends here, such as the target file being open in
                        // another program during SaveAs.
                        MessageBox.Show("ファイルが使用中等の理由により、保存できませんでした");
                    }
                    catch (Exception ex)
                    {
                        // Every other failure is shown with its own message, including the bare
                        // Exception from a missing sheet and an IndexOutOfRangeException from a
                        // type list with too few parts.
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // Runs on every path through the try, so the splash does not stay open.
                        // Activate gives focus back to this form after the splash and the message
                        // boxes.
                        prgSplash.Close();
                        prgSplash.Dispose();
                        this.Activate();
                    }
                }
            }
        }
    }
}
