/*
 * Builds a yearly summary Excel workbook for one administrator and treatment-plant pair and one
 * fiscal year, where each fiscal year runs from April 1 to the next April 1. On load, the form
 * fills the first combo box with the pairs that have live rows in suishitsu_kanri. It then fills
 * the second combo box with fiscal years from that pair's data, so the year list always depends on
 * the current pair selection. The OK button is enabled only when both lists are enabled and a real
 * year is selected. Export asks for a file path, opens the template workbook, fills one sheet from
 * many aggregate SQLite queries, and saves it with a progress splash shown.
 */
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public partial class FormD4YearDataSelect : Form
    {
        /// <summary>
        /// Last real fiscal year the user picked in the year list. It starts at 0 and is never set
        /// to the -1 placeholder, so it can restore the user's choice after the pair list changes.
        /// </summary>
        private int cBYear;

        /// <summary>
        /// Rows bound to comboBox1, one per distinct administrator/plant pair. It is cleared and
        /// refilled by dataSelectConstruction.
        /// </summary>
        private BindingList<KanrisyaSyorijou> KSCBItem = new BindingList<KanrisyaSyorijou>();
        /// <summary>
        /// Rows bound to comboBox2, one per fiscal year in the scanned range, including -1
        /// placeholders for years with no rows. This keeps list positions aligned with consecutive
        /// years.
        /// </summary>
        private BindingList<SelectableBYear> SMCBItem = new BindingList<SelectableBYear>();

        /// <summary>
        /// Column configuration list, indexed through ColumnsConfigSet.nameToIndex. Only its Items
        /// strings are read here, as comma-separated option lists whose entries are bound as SQL
        /// parameters.
        /// </summary>
        private List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;

        public FormD4YearDataSelect()
        {
            InitializeComponent();
        }

        /******************************************
         * Form_Load
         *****************************************/
        private void FormD3ResearchDataSelect_Load(object sender, EventArgs e)
        {
            // The order matters: both combo boxes are bound to their lists before they are filled.
            // The pair list is filled before the year list, because the year list reads
            // comboBox1.SelectedItem.
            dataSelectInitialize();
            yearSelectInitialize();
            // Called with no arguments, so no pair matches the null defaults and the first pair
            // (the one with the most records) is selected.
            dataSelectConstruction();
            // Called with the default -1, so the year list picks the fiscal year before the
            // current one rather than a remembered choice.
            yearSelectConstruction();
            // Needed explicitly because the construction methods detach the change handlers while
            // they set SelectedIndex, so okButtonSwitch is not triggered by the initial fill.
            okButtonSwitch();
        }

        //--Initializes
        private void dataSelectInitialize()
        {
            // These member names are resolved by reflection on KanrisyaSyorijou items, so the item
            // type must expose members with these exact names.
            comboBox1.DisplayMember = "selectionName";
            comboBox1.ValueMember = "primaryKey";
            // Binding the BindingList means Add and Clear on KSCBItem update the drop-down
            // directly, without assigning Items.
            comboBox1.DataSource = KSCBItem;
            // From here on, every change of pair rebuilds the year list and rechecks the OK
            // button.
            comboBox1.SelectedIndexChanged += dataSelect_SelectedIndexChanged;
        }

        private void yearSelectInitialize()
        {
            comboBox2.DisplayMember = "selectionName";
            comboBox2.ValueMember = "primaryKey";
            comboBox2.DataSource = SMCBItem;
            // A year change only updates the remembered year and the OK button state. It never
            // requeries the pair list.
            comboBox2.SelectedIndexChanged += yearSelect_SelectedIndexChanged;
        }

        //--Construct
        private void dataSelectConstruction(string cKanrisya = null, string cSyorijou = null)
        {
            // Detached so that clearing and refilling the bound list, and setting SelectedIndex
            // below, do not rebuild the year list part-way through the fill.
            comboBox1.SelectedIndexChanged -= dataSelect_SelectedIndexChanged;
            comboBox1.BeginUpdate();
            // Clearing the bound list empties the drop-down, so a failed query leaves no stale
            // pairs.
            KSCBItem.Clear();

            // A new connection is opened and disposed on every rebuild, so no connection state is
            // shared between calls.
            using (var conWr = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                conWr.Open();
                using (var cmdWr = conWr.CreateCommand())
                {
                    // The inner query counts live rows per administrator. The outer query groups
                    // live rows into distinct administrator/plant pairs. Pairs are ordered first
                    // by their administrator's total row count, then by the pair's own count. For
                    // example, administrator A with 50 rows (plants P1 with 30, P2 with 20) lists
                    // A/P1, A/P2 before administrator B with 10 rows.
                    cmdWr.CommandText = $"SELECT t1.kanrisya, t1.syorijou, t2.ck FROM suishitsu_kanri AS t1 INNER JOIN (SELECT kanrisya, COUNT(kanrisya) AS ck FROM suishitsu_kanri WHERE del_flg IS NULL GROUP BY kanrisya) AS t2 ON t1.kanrisya = t2.kanrisya WHERE t1.del_flg IS NULL GROUP BY t1.kanrisya, t1.syorijou HAVING t2.ck > 0 ORDER BY t2.ck DESC, COUNT(t1.syorijou) DESC";
                    using (var rdWr = cmdWr.ExecuteReader())
                    {
                        // i counts the rows added, and idx is the position to select. idx stays 0
                        // (the top pair) unless a row matches the requested pair.
                        int i = 0;
                        int idx = 0;

                        while (rdWr.Read())
                        {
                            var kanri = rdWr.GetString(0);
                            var syori = rdWr.GetString(1);

                            // The pair is added in query order, so position i in the list matches
                            // the loop counter used for idx.
                            KSCBItem.Add(new KanrisyaSyorijou(kanri, syori));                          
                            // Both parts must match. With the default null arguments no row
                            // matches, because GetString returned a value for every added row, so
                            // the first pair is selected.
                            if (kanri == cKanrisya && syori == cSyorijou)
                            {
                                idx = i;
                            }
                            i++;
                        }

                        // When no pair exists, the combo box is disabled. Its SelectedItem is then
                        // null, so yearSelectConstruction disables the year list too.
                        if (i > 0)
                        {
                            comboBox1.Enabled = true;
                            // This is set while the handler is detached. The caller must rebuild
                            // the year list itself, as the Load handler does.
                            comboBox1.SelectedIndex = idx;
                        }
                        else
                        {
                            comboBox1.Enabled = false;
                        }
                    }
                }
            }

            // EndUpdate comes before reattaching the handler, so any selection event raised by the
            // repaint is not handled mid-rebuild.
            comboBox1.EndUpdate();
            comboBox1.SelectedIndexChanged += dataSelect_SelectedIndexChanged;
        }

        /// <summary>
        /// cBYear is the fiscal year to preselect. The default -1 means "choose the fiscal year
        /// before today's". Any other value selects that year if it is in range, and otherwise
        /// selects the first entry.
        /// </summary>
        private void yearSelectConstruction(int cBYear = -1)
        {
            // Detached while the list is rebuilt. Otherwise clearing, adding and setting
            // SelectedIndex would overwrite the remembered year with intermediate selections.
            comboBox2.SelectedIndexChanged -= yearSelect_SelectedIndexChanged;
            comboBox2.BeginUpdate();
            SMCBItem.Clear();

            // With no pair selected there is nothing to count, so the year list is disabled and
            // stays empty.
            if (comboBox1.SelectedItem != null)
            {
                // Enabled first. It is turned off again below if the table has no live dates.
                comboBox2.Enabled = true;

                KanrisyaSyorijou secItem = (KanrisyaSyorijou)comboBox1.SelectedItem;
                // The pair's two key parts. They are bound as parameters in the per-year count
                // query.
                string sl_kanrisya = secItem.primaryKey(0);
                string sl_syorijou = secItem.primaryKey(1);

                using (var conWr = new SQLiteConnection(DataBaseConfig.ConnectionString))
                {
                    conWr.Open();
                    using (var cmdWr = conWr.CreateCommand())
                    {
                        // The date range is taken over all live rows of every pair, not only the
                        // selected one. So the year list spans the whole table, and years without
                        // this pair's data become -1 placeholders.
                        cmdWr.CommandText = $"SELECT MIN(sokutei_dt) AS min_dt, MAX(sokutei_dt) AS max_dt FROM suishitsu_kanri WHERE del_flg IS NULL;";
                        using (var rdWr = cmdWr.ExecuteReader())
                        {
                            if (rdWr.Read())
                            {
                                // MIN and MAX return a row of NULLs when no live rows exist. That
                                // case disables the year list instead of parsing.
                                if (!rdWr.IsDBNull(0) && !rdWr.IsDBNull(1))
                                {
                                    // Assumes sokutei_dt holds text that DateTime.Parse accepts.
                                    // The same text form is relied on by the string comparisons
                                    // below.
                                    DateTime dtYSt = DateTime.Parse(rdWr.GetString(0));
                                    DateTime dtYFn = DateTime.Parse(rdWr.GetString(1));
                                    int itYSt = dtYSt.Year;
                                    int itYFn = dtYFn.Year;
                                    // Dates from January to March belong to the previous fiscal
                                    // year. For example, a first record on 2019-02-10 gives start
                                    // year 2018, and a last record on 2021-06-05 stays 2021.
                                    if (dtYSt.Month < 4)
                                    {
                                        itYSt--;
                                    }
                                    if (dtYFn.Month < 4)
                                    {
                                        itYFn--;
                                    }
                                    // Each fiscal year starts on April 1 of its start year. With
                                    // the example above, the loop runs from 2018/4/1 to 2021/4/1
                                    // inclusive, giving four entries.
                                    DateTime bYFnt = DateTime.Parse(itYSt.ToString() + "/4/1 00:00:00");
                                    DateTime bYFnd = DateTime.Parse(itYFn.ToString() + "/4/1 00:00:00");

                                    int i = 0;
                                    int idx = 0;
                                    // The condition is inclusive, so the fiscal year holding the
                                    // latest record is always listed.
                                    for (var bYStB = bYFnt; bYStB <= bYFnd; bYStB = bYStB.AddYears(1))
                                    {
                                        // This is the exclusive end of the fiscal year. For the
                                        // 2018 entry it is 2019/4/1, so a record at 2019-03-31
                                        // 23:59:59 counts for 2018.
                                        DateTime bYEdB = bYStB.AddYears(1);

                                        using (var cmdWrb = conWr.CreateCommand())
                                        {
                                            // The bounds are formatted as "yyyy-MM-dd HH:mm:ss".
                                            // Text in this fixed-width form sorts the same way as
                                            // the dates, so SQLite's string comparison gives the
                                            // half-open fiscal-year range.
                                            cmdWrb.CommandText = @"SELECT COUNT(*) FROM suishitsu_kanri WHERE kanrisya=@kanrisya AND syorijou=@syorijou "
                                                                + " AND sokutei_dt>='"+ bYStB.ToString("yyyy-MM-dd HH:mm:ss") + @"' AND sokutei_dt<'"+ bYEdB.ToString("yyyy-MM-dd HH:mm:ss") + @"' AND del_flg IS NULL";
                                            // A new command is created for each year, so the two
                                            // parameters are added only once per command.
                                            cmdWrb.Parameters.AddWithValue("@kanrisya", sl_kanrisya);
                                            cmdWrb.Parameters.AddWithValue("@syorijou", sl_syorijou);

                                            using (var rdWrb = cmdWrb.ExecuteReader())
                                            {
                                                if (rdWrb.Read())
                                                {
                                                    // A year with at least one row for this pair becomes
                                                    // a selectable entry labelled by its start year.
                                                    if (rdWrb.GetInt32(0) > 0)
                                                    {
                                                        SMCBItem.Add(new SelectableBYear(bYStB.Year));
                                                    }
                                                    else
                                                    {
                                                        // A year with no rows still gets an entry, holding
                                                        // -1. This keeps list index i in step with the loop
                                                        // counter used for idx. okButtonSwitch refuses -1,
                                                        // so such a year cannot be exported.
                                                        SMCBItem.Add(new SelectableBYear(-1));
                                                    }
                                                }
                                            }
                                        }

                                        // The default is taken when the caller passes -1, which
                                        // the Load handler does. dataSelect_SelectedIndexChanged
                                        // passes the remembered field instead.
                                        if (cBYear == -1)
                                        {
                                            // This is the previous fiscal year. On 2024-02-15,
                                            // Year-1 is 2023 and January to March lowers it to
                                            // 2022. On 2024-06-15 it stays 2023. If that year is
                                            // outside the range, idx stays 0.
                                            int defBYear = DateTime.Now.Year - 1;
                                            if (DateTime.Now.Month < 4)
                                            {
                                                defBYear--;
                                            }
                                            if (bYStB.Year == defBYear)
                                            {
                                                idx = i;
                                            }
                                        }
                                        else if (bYStB.Year == cBYear)
                                        {
                                            // Matches the remembered year. While the field still
                                            // holds its initial 0, nothing matches and the first
                                            // entry is selected.
                                            idx = i;
                                        }
                                        // Incremented once per loop pass, whichever branch added
                                        // the entry, so i always equals the index of the entry
                                        // just added.
                                        ++i;
                                    }

                                    // This can select a -1 placeholder, for example when the
                                    // default year has no data for this pair. okButtonSwitch then
                                    // leaves OK disabled.
                                    comboBox2.SelectedIndex = idx;
                                }
                                else
                                {
                                    // The table has no live dates, so no year can be offered.
                                    comboBox2.Enabled = false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                comboBox2.Enabled = false;
            }

            // This runs on every path, including the disabled ones, so the BeginUpdate above is
            // always balanced.
            comboBox2.EndUpdate();
            // Reattached last, so the selection set during the rebuild is not recorded as a user
            // choice of year.
            comboBox2.SelectedIndexChanged += yearSelect_SelectedIndexChanged;
        }

        //--Control
        private void dataSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The field, not -1, is passed, so the user's last real year stays selected when it
            // exists for the new pair's range.
            yearSelectConstruction(cBYear);
            okButtonSwitch();
        }

        private void yearSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the list is empty, which the null check below covers.
            SelectableBYear secItem = (SelectableBYear)comboBox2.SelectedItem;
            if (secItem != null)
            {
                // Placeholders are not remembered. Moving onto an empty year keeps the last real
                // year, which the next pair change then tries to reselect.
                if (secItem.primaryKey(0) != -1)
                {
                    cBYear = secItem.primaryKey(0);
                }
            }

            // This runs even for placeholders, so landing on an empty year disables OK.
            okButtonSwitch();
        }

        private void okButtonSwitch()
        {
            // A disabled list means there is no pair or no date range. The OK button then falls
            // through to disabled.
            if (comboBox1.Enabled && comboBox2.Enabled)
            {
                SelectableBYear yearSec = (SelectableBYear)comboBox2.SelectedItem;
                if (yearSec != null)
                {
                    // Only a year entry with rows for the pair passes. This is the guarantee
                    // yearDataExportExcel relies on when it casts SelectedItem.
                    if (yearSec.primaryKey(0) != -1)
                    {
                        button1.Enabled = true;
                        return;
                    }
                }
            }

            // Reached for every case that did not return early above.
            button1.Enabled = false;
        }


        //--------------------------------------
        //-　button1：OK
        //--------------------------------------
        private void button1_Click(object sender, EventArgs e)
        {
            // The OK button has no DialogResult in the designer, so the form stays open after an
            // export and another pair or year can be exported.
            yearDataExportExcel();
        }

        //--------------------------------------
        //-　yearDataExportExcel：
        //--------------------------------------
        private void yearDataExportExcel()
        {
            //----ファイルパスの取得
            var sfd = new SaveFileDialog();

            //初期設定
            KanrisyaSyorijou secItemKS = (KanrisyaSyorijou)comboBox1.SelectedItem;
            // Both combo boxes are read directly. Reaching here through the OK button means
            // okButtonSwitch has confirmed a pair and a real year are selected.
            string kanrisya = secItemKS.primaryKey(0);
            string syorijou = secItemKS.primaryKey(1);
            SelectableBYear secItemBY = (SelectableBYear)comboBox2.SelectedItem;
            // This is the fiscal-year start year. It is never -1 when called from the OK button,
            // because okButtonSwitch disables the button for placeholders.
            int bYear = secItemBY.primaryKey(0);
            // These are the half-open bounds of the fiscal year as comparable text. For bYear 2022
            // they are "2022-04-01 00:00:00" inclusive and "2023-04-01 00:00:00" exclusive.
            string stBYSTR = (bYear).ToString() + @"-04-01 00:00:00";
            string edBYSTR = (bYear+1).ToString() + @"-04-01 00:00:00";

            // This local function captures kanrisya and syorijou. Every query below uses @kanrisya
            // and @syorijou, and each new command needs them added once.
            void addTargetParameters(SQLiteCommand cmd)
            {
                cmd.Parameters.AddWithValue("@kanrisya", kanrisya);
                cmd.Parameters.AddWithValue("@syorijou", syorijou);
            }

            //--Sheet1
            void makeSheet1(XLWorkbook workbook1)
            {
                //紐値
                int hDvd = 1000;
                // hDvd scales some sums down by 1000 before they are written. tnDvd multiplies a
                // ratio by 100 in the BOD section.
                int tnDvd = 100;

                //年度毎集計シート：年度情報・処理場を作成
                if (workbook1.TryGetWorksheet("年度毎集計", out IXLWorksheet y_Wks1))
                {
                    //Header
                    int rowY = 1;
                    // Row 1 of the template sheet gets the fiscal start year with a suffix in
                    // column A, and the pair joined by a full-width space in column C.
                    y_Wks1.Cell(rowY, 1).SetValue(bYear.ToString()+"年度");
                    // The sheet is found by its exact name. If the template lacks it, the else
                    // branch throws and the export reports the exception message.
                    y_Wks1.Cell(rowY, 3).SetValue(kanrisya+"　"+syorijou);

                    //DBCon
                    using (var con = new SQLiteConnection(DataBaseConfig.ConnectionString))
                    {
                        // One connection serves every query of the sheet. It is disposed when the
                        // sheet is filled.
                        con.Open();

                        // 設備調子の記録
                        //--ポンプ場
                        rowY = 2;
                        // For each pump-station slot, column 3+i (D, E, …) gets that slot's most
                        // recent non-empty name in the year. Slots without a name leave the
                        // template cell as it is.
                        for(int i = 1; i <= MaxSizeConfig.maxPumpjou; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                // ORDER BY sokutei_dt DESC LIMIT 1 returns only the latest
                                // record's name. A renamed station therefore shows its latest name
                                // for the year.
                                cmd.CommandText = "SELECT name_pumpjou_" + i + " FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='"+stBYSTR+"' AND sokutei_dt<'" + edBYSTR + "'"
                                                + "AND name_pumpjou_"+i+" IS NOT NULL AND name_pumpjou_"+i+"<>''"
                                                + @"ORDER BY sokutei_dt DESC LIMIT 1";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        string txtPPJ = FunctionForDatabase.getStringOrNull(rd, 0);
                                        // With rowY 2 the names go to row 4. Slot 1 lands in
                                        // column D, slot 2 in column E.
                                        y_Wks1.Cell(rowY + 2, 3 + i).SetValue(txtPPJ);
                                    }
                                }
                            }
                        }
                        // This is a second pass over the same slots. Each slot's eight yearly sums
                        // go to rows 5–12 of that slot's column.
                        for (int i = 1; i <= MaxSizeConfig.maxPumpjou; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                // SUM over the fiscal-year rows of one pair. SQLite returns NULL
                                // when every value is NULL or no row matches.
                                cmd.CommandText = "SELECT SUM(wv_pumpjou_"+i+"), SUM(ee_pumpjou_" + i + ")"
                                                    + ", SUM(v_hao_pumpjou_" + i + "), SUM(v_lo_pumpjou_" + i + ")"
                                                    + ", SUM(v_chinsa_pumpjou_" + i + "), SUM(v_shisa_pumpjou_" + i + ")"
                                                    + ", SUM(ov_hansyutsu_chinsa_pumpjou_" + i + ")"
                                                    + ", SUM(ov_hansyutsu_shisa_pumpjou_" + i + ") FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                    + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                    + " AND sokutei_dt>='"+stBYSTR+"' AND sokutei_dt<'" + edBYSTR + "'";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        // The slot-1 column's format is used for every slot i. So
                                        // all pump-station slots are converted with one shared
                                        // format per measure.
                                        y_Wks1.Cell(rowY+3  , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("wv_pumpjou_1")));
                                        // Division by an int on a nullable decimal keeps null as
                                        // null, so a missing sum stays empty instead of failing.
                                        // Non-null sums are scaled down by 1000: 12500 becomes
                                        // 12.5.
                                        y_Wks1.Cell(rowY+4  , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("ee_pumpjou_1")) / hDvd);
                                        y_Wks1.Cell(rowY+5  , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("v_hao_pumpjou_1")));
                                        y_Wks1.Cell(rowY+6  , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("v_lo_pumpjou_1")));
                                        y_Wks1.Cell(rowY+7  , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 4), ColumnsConfigSet.nameToFormat("v_chinsa_pumpjou_1")) / hDvd);
                                        y_Wks1.Cell(rowY+8  , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 5), ColumnsConfigSet.nameToFormat("v_shisa_pumpjou_1")) / hDvd);
                                        y_Wks1.Cell(rowY+9  , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 6), ColumnsConfigSet.nameToFormat("ov_hansyutsu_chinsa_pumpjou_1")) / hDvd);
                                        y_Wks1.Cell(rowY+10 , 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 7), ColumnsConfigSet.nameToFormat("ov_hansyutsu_shisa_pumpjou_1")) / hDvd);
                                    }
                                }
                            }
                        }
                        
                        //----寄せ場処理場情報 + BODの記録
                        //--寄せ場処理場情報
                        rowY = 14;
                        // A single query fetches all plant-level figures. The reader columns 0–43
                        // are mapped to cells by position, so the SELECT list and the cell writes
                        // below must keep the same order.
                        using (var cmd = con.CreateCommand())
                        {
                            // Each oc column is turned into a volume-weighted average over rows
                            // with a positive oc value. For example, rows (ov 10, oc 2) and (ov
                            // 30, oc 4) give (0.2 + 1.2) / 40 × 100 = 3.5. Rows with zero or null
                            // oc are left out of both sums.
                            cmd.CommandText = "SELECT SUM(v_chinsa_syorijou), SUM(v_shisa_syorijou)"
                                                + ", SUM(wv_ryuunyuu), AVG(wv_ryuunyuu)"
                                                + ", SUM(CASE WHEN seiten='○' THEN wv_ryuunyuu ELSE NULL END), AVG(CASE WHEN seiten='○' THEN wv_ryuunyuu ELSE NULL END)"
                                                + @", SUM(wv_kani), SUM(wv_houryuu)"
                                                + @", SUM(ov_nama), (SUM(CASE WHEN oc_nama > 0 THEN ov_nama * oc_nama / 100 ELSE 0 END) / SUM(CASE WHEN oc_nama > 0 THEN ov_nama ELSE 0 END) * 100)"
                                                + @", SUM(ov_yojou), (SUM(CASE WHEN oc_yojou > 0 THEN ov_yojou * oc_yojou / 100 ELSE 0 END) / SUM(CASE WHEN oc_yojou > 0 THEN ov_yojou ELSE 0 END) * 100)"
                                                + @", SUM(ee_jounaipump), SUM(ee_mizusyori), SUM(ee_odeisyori), SUM(ee_extra), SUM(ee_kakuhanki)"
                                                + @", SUM(ov_hansyutsu_chinsa), SUM(ov_hansyutsu_shisa)"
                                                + @", SUM(ov_hansyutsu_namaodei), SUM(ov_hansyutsu_yojouodei), SUM(ov_hansyutsu_nousyukuodei), SUM(ov_hansyutsu_syoukaodei), SUM(ov_hansyutsu_dassuiodei)";
                                                    
                            // The fuel columns follow in groups of four (kanri, syouka, jikahatsu,
                            // sonota) for five fuels. These are reader columns 24–43.
                            cmd.CommandText      += @" , SUM(v_hao_kanri), SUM(v_hao_syouka), SUM(v_hao_jikahatsu), SUM(v_hao_sonota)"
                                                + @", SUM(v_lo_kanri), SUM(v_lo_syouka), SUM(v_lo_jikahatsu), SUM(v_lo_sonota)"
                                                + @", SUM(v_kerosene_kanri), SUM(v_kerosene_syouka), SUM(v_kerosene_jikahatsu), SUM(v_kerosene_sonota)"
                                                + @", SUM(v_gasoline_kanri), SUM(v_gasoline_syouka), SUM(v_gasoline_jikahatsu), SUM(v_gasoline_sonota)"
                                                + @", SUM(v_pgas_kanri), SUM(v_pgas_syouka), SUM(v_pgas_jikahatsu), SUM(v_pgas_sonota)" ;

                            // The same live-row, pair and fiscal-year filter is used by every
                            // aggregate in this sheet.
                            cmd.CommandText += @" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                            addTargetParameters(cmd);

                            using (var rd = cmd.ExecuteReader())
                            {
                                if (rd.Read())
                                {
                                    // With rowY 14, these values fill column D from row 15
                                    // downward, one figure per row.
                                    y_Wks1.Cell(rowY+  1, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("v_chinsa_syorijou")) / hDvd);
                                    y_Wks1.Cell(rowY+  2, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("v_shisa_syorijou")) / hDvd);
                                    y_Wks1.Cell(rowY+  3, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                    y_Wks1.Cell(rowY+  4, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                    // Columns 4 and 5 are the sum and average of wv_ryuunyuu
                                    // restricted to rows where seiten equals the marker. Other
                                    // rows become NULL and are ignored by both aggregates.
                                    y_Wks1.Cell(rowY+  5, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 4), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                    y_Wks1.Cell(rowY+  6, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 5), ColumnsConfigSet.nameToFormat("wv_ryuunyuu")));
                                    y_Wks1.Cell(rowY+  7, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 6), ColumnsConfigSet.nameToFormat("wv_kani")));
                                    y_Wks1.Cell(rowY+  8, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 7), ColumnsConfigSet.nameToFormat("wv_houryuu")));
                                    y_Wks1.Cell(rowY+  9, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 8), ColumnsConfigSet.nameToFormat("ov_nama")));
                                    // This is the weighted average from column 9. When the divisor
                                    // is zero or no rows match, the value is not written and the
                                    // template's cell content stays.
                                    var decNamaOc = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 9), ColumnsConfigSet.nameToFormat("oc_nama"));
                                    if (decNamaOc != null)
                                    {
                                        y_Wks1.Cell(rowY + 10, 4).SetValue(decNamaOc);
                                    }
                                    y_Wks1.Cell(rowY+ 11, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 10), ColumnsConfigSet.nameToFormat("ov_yojou")));
                                    var decYojouOc = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 11), ColumnsConfigSet.nameToFormat("oc_yojou"));
                                    if (decYojouOc != null)
                                    {
                                        y_Wks1.Cell(rowY + 12, 4).SetValue(decYojouOc);
                                    }
                                    // The five energy sums go to rows 27–31, each scaled down by
                                    // 1000.
                                    y_Wks1.Cell(rowY+ 13, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 12), ColumnsConfigSet.nameToFormat("ee_jounaipump")) / hDvd);
                                    y_Wks1.Cell(rowY+ 14, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 13), ColumnsConfigSet.nameToFormat("ee_mizusyori")) / hDvd);
                                    y_Wks1.Cell(rowY+ 15, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 14), ColumnsConfigSet.nameToFormat("ee_odeisyori")) / hDvd);
                                    y_Wks1.Cell(rowY+ 16, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 15), ColumnsConfigSet.nameToFormat("ee_extra")) / hDvd);
                                    y_Wks1.Cell(rowY+ 17, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 16), ColumnsConfigSet.nameToFormat("ee_kakuhanki")) / hDvd);
                                    y_Wks1.Cell(rowY+ 18, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 17), ColumnsConfigSet.nameToFormat("ov_hansyutsu_chinsa")));
                                    y_Wks1.Cell(rowY+ 19, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 18), ColumnsConfigSet.nameToFormat("ov_hansyutsu_shisa")));
                                    y_Wks1.Cell(rowY+ 20, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 19), ColumnsConfigSet.nameToFormat("ov_hansyutsu_namaodei")));
                                    y_Wks1.Cell(rowY+ 21, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 20), ColumnsConfigSet.nameToFormat("ov_hansyutsu_yojouodei")));
                                    y_Wks1.Cell(rowY+ 22, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 21), ColumnsConfigSet.nameToFormat("ov_hansyutsu_nousyukuodei")));
                                    y_Wks1.Cell(rowY+ 23, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 22), ColumnsConfigSet.nameToFormat("ov_hansyutsu_syoukaodei")));
                                    y_Wks1.Cell(rowY+ 24, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 23), ColumnsConfigSet.nameToFormat("ov_hansyutsu_dassuiodei")));
                                    
                                    // The fuel grid starts at row 41. Each fuel is one row (41–45)
                                    // and the four uses are columns D–G, in the same order as the
                                    // SELECT.
                                    y_Wks1.Cell(rowY+ 27, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 24), ColumnsConfigSet.nameToFormat("v_hao_kanri")));
                                    y_Wks1.Cell(rowY+ 27, 5).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 25), ColumnsConfigSet.nameToFormat("v_hao_syouka")));
                                    y_Wks1.Cell(rowY+ 27, 6).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 26), ColumnsConfigSet.nameToFormat("v_hao_jikahatsu")));
                                    y_Wks1.Cell(rowY+ 27, 7).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 27), ColumnsConfigSet.nameToFormat("v_hao_sonota")));
                                    y_Wks1.Cell(rowY+ 28, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 28), ColumnsConfigSet.nameToFormat("v_lo_kanri")));
                                    y_Wks1.Cell(rowY+ 28, 5).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 29), ColumnsConfigSet.nameToFormat("v_lo_syouka")));
                                    y_Wks1.Cell(rowY+ 28, 6).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 30), ColumnsConfigSet.nameToFormat("v_lo_jikahatsu")));
                                    y_Wks1.Cell(rowY+ 28, 7).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 31), ColumnsConfigSet.nameToFormat("v_lo_sonota")));
                                    y_Wks1.Cell(rowY+ 29, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 32), ColumnsConfigSet.nameToFormat("v_kerosene_kanri")));
                                    y_Wks1.Cell(rowY+ 29, 5).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 33), ColumnsConfigSet.nameToFormat("v_kerosene_syouka")));
                                    y_Wks1.Cell(rowY+ 29, 6).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 34), ColumnsConfigSet.nameToFormat("v_kerosene_jikahatsu")));
                                    y_Wks1.Cell(rowY+ 29, 7).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 35), ColumnsConfigSet.nameToFormat("v_kerosene_sonota")));
                                    y_Wks1.Cell(rowY+ 30, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 36), ColumnsConfigSet.nameToFormat("v_gasoline_kanri")));
                                    y_Wks1.Cell(rowY+ 30, 5).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 37), ColumnsConfigSet.nameToFormat("v_gasoline_syouka")));
                                    y_Wks1.Cell(rowY+ 30, 6).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 38), ColumnsConfigSet.nameToFormat("v_gasoline_jikahatsu")));
                                    y_Wks1.Cell(rowY+ 30, 7).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 39), ColumnsConfigSet.nameToFormat("v_gasoline_sonota")));
                                    y_Wks1.Cell(rowY+ 31, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 40), ColumnsConfigSet.nameToFormat("v_pgas_kanri")));
                                    y_Wks1.Cell(rowY+ 31, 5).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 41), ColumnsConfigSet.nameToFormat("v_pgas_syouka")));
                                    y_Wks1.Cell(rowY+ 31, 6).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 42), ColumnsConfigSet.nameToFormat("v_pgas_jikahatsu")));
                                    y_Wks1.Cell(rowY+ 31, 7).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 43), ColumnsConfigSet.nameToFormat("v_pgas_sonota")));
                                }
                            }
                        }

                        //--BOD記録
                        rowY = 47;
                        // BOD section. With rowY 47, the values fill rows 48–61 of column D.
                        using (var cmd = con.CreateCommand())
                        {
                            // SUM(wv_syochin) is fetched twice, at columns 0 and 3. Column 3 is
                            // the copy used in the ratio calculations below. Column 11,
                            // SUM(ov_yojou), is not written anywhere in this section.
                            cmd.CommandText = "SELECT SUM(wv_syochin), AVG(wv_syochin), SUM(av_hannoutank_all), SUM(wv_syochin) ,SUM(wv_kani)"
                                                + @", AVG(av_hannoutank_all), AVG(bodpmlss_hannoutank_all), AVG(srt_hannoutank_all), AVG(mlss_hannoutank_all), AVG(svi_hannoutank_all)"
                                                + ", SUM(ov_hensou), SUM(ov_yojou), SUM(wv_jia), MAX(mr_jia), AVG(mr_jia), SUM(ug_solid_jia) FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                    + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                    + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                            addTargetParameters(cmd);

                            using (var rd = cmd.ExecuteReader())
                            {
                                if (rd.Read())
                                {
                                    y_Wks1.Cell(rowY +  1, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("wv_syochin")));
                                    y_Wks1.Cell(rowY +  2, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("wv_syochin")));
                                    // These three totals form a ratio: total av_hannoutank_all
                                    // divided by the wv_syochin total minus the wv_kani total.
                                    var tHAll = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("av_hannoutank_all"));
                                    var addSyochin = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("wv_syochin"));
                                    var addKani = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 4), ColumnsConfigSet.nameToFormat("wv_kani"));
                                    // The ratio needs a wv_syochin total. A missing wv_kani total
                                    // is treated as zero.
                                    if (addSyochin != null)
                                    {
                                        decimal addAll = (decimal)addSyochin;
                                        if (addKani != null)
                                        {
                                            addAll -= (decimal)addKani;
                                        }
                                        // The cell is written only when the wv_syochin total is
                                        // positive and the numerator exists.
                                        if (addSyochin > 0 && tHAll != null)
                                        {
                                            // Example: av total 4000, syochin total 1000, kani
                                            // total 200 gives 4000 / 800 = 5, written to row 50.
                                            y_Wks1.Cell(rowY + 3, 4).SetValue(tHAll / addAll);
                                        }
                                    }
                                    y_Wks1.Cell(rowY +  4, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 5), ColumnsConfigSet.nameToFormat("av_hannoutank_all")));
                                    y_Wks1.Cell(rowY +  5, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 6), ColumnsConfigSet.nameToFormat("bodpmlss_hannoutank_all")));
                                    y_Wks1.Cell(rowY +  6, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 7), ColumnsConfigSet.nameToFormat("srt_hannoutank_all")));
                                    y_Wks1.Cell(rowY +  7, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 8), ColumnsConfigSet.nameToFormat("mlss_hannoutank_all")));
                                    y_Wks1.Cell(rowY +  8, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 9), ColumnsConfigSet.nameToFormat("svi_hannoutank_all")));
                                    var tOv = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 10), ColumnsConfigSet.nameToFormat("ov_hensou"));
                                    // The divisor is the same adjusted total, recomputed for the
                                    // ov_hensou ratio.
                                    if (addSyochin != null)
                                    {
                                        decimal addAll = (decimal)addSyochin;
                                        if (addKani != null)
                                        {
                                            addAll -= (decimal)addKani;
                                        }
                                        if (addSyochin > 0 && tHAll != null)
                                        {
                                            // The result is scaled by 100. Example: ov_hensou
                                            // total 40 over an adjusted total of 800 gives 40 /
                                            // 800 × 100 = 5, written to row 56.
                                            y_Wks1.Cell(rowY + 9, 4).SetValue(tOv / addAll * tnDvd);
                                        }
                                    }
                                    // The raw ov_hensou total is written to row 57 whether or not
                                    // the ratio above was written.
                                    y_Wks1.Cell(rowY + 10, 4).SetValue(tOv);
                                    // The wv_jia total is scaled down by 1000. Rows 59 and 60 then
                                    // hold the maximum and average of mr_jia, both converted with
                                    // the mr_jia format.
                                    y_Wks1.Cell(rowY + 11, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 12), ColumnsConfigSet.nameToFormat("wv_jia")) / hDvd);
                                    y_Wks1.Cell(rowY + 12, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 13), ColumnsConfigSet.nameToFormat("mr_jia")));
                                    y_Wks1.Cell(rowY + 13, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 14), ColumnsConfigSet.nameToFormat("mr_jia")));
                                    y_Wks1.Cell(rowY + 14, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 15), ColumnsConfigSet.nameToFormat("ug_solid_jia")));
                                }
                            }
                        }

                        //--特殊分析項目
                        rowY = 63;
                        // Special analysis items. Each slot's latest non-empty name goes to row
                        // 65, in column 3+i.
                        for(int i = 1; i <= MaxSizeConfig.maxSpecialAnalysis; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                cmd.CommandText = "SELECT name_exbunseki_"+i+" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'"
                                                + "AND name_exbunseki_" + i + " IS NOT NULL AND name_exbunseki_" + i + "<>''"
                                                + @"ORDER BY sokutei_dt DESC LIMIT 1";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        string txtEx = FunctionForDatabase.getStringOrNull(rd, 0);
                                        y_Wks1.Cell(rowY+2, 3+i).SetValue(txtEx);
                                    }
                                }
                            }
                        }
                        // This is a second pass over the special-analysis slots. Rows 66–77 get
                        // averages, plus the maximum and minimum water temperature, for each
                        // slot's column.
                        for (int i = 1; i <= MaxSizeConfig.maxSpecialAnalysis; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                // Reader columns 0–11 are written in this order to rows rowY+3 to
                                // rowY+14. Columns 2 and 3 are MAX and MIN of the same wt column.
                                cmd.CommandText = "SELECT AVG(kion_exbunseki_"+i+"), AVG(wt_exbunseki_" + i + "), MAX(wt_exbunseki_" + i + ")"
                                                    + ", MIN(wt_exbunseki_" + i + "), AVG(pr_exbunseki_" + i + "), AVG(ph_exbunseki_" + i + ")"
                                                    + ", AVG(bod_exbunseki_" + i + "), AVG(cod_exbunseki_" + i + "), AVG(ss_exbunseki_" + i + ")"
                                                    + ", AVG(nd_exbunseki_" + i + "), AVG(tn_exbunseki_" + i + "), AVG(tp_exbunseki_" + i + ") FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                    + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                    + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        // As with the pump stations, the slot-1 column formats are
                                        // applied to every slot.
                                        y_Wks1.Cell(rowY + 3, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("kion_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 4, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("wt_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 5, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("wt_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 6, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("wt_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 7, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 4), ColumnsConfigSet.nameToFormat("pr_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 8, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 5), ColumnsConfigSet.nameToFormat("ph_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 9, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 6), ColumnsConfigSet.nameToFormat("bod_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 10, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 7), ColumnsConfigSet.nameToFormat("cod_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 11, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 8), ColumnsConfigSet.nameToFormat("ss_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 12, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 9), ColumnsConfigSet.nameToFormat("nd_exbunseki_1")));
                                        y_Wks1.Cell(rowY + 13, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 10), ColumnsConfigSet.nameToFormat("tn_exbunseki_1")));
                                        y_Wks1.Cell(rowY+ 14, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 11), ColumnsConfigSet.nameToFormat("tp_exbunseki_1")));
                                    }
                                }
                            }
                        }

                        //--濃縮機
                        //----全項目共用
                        rowY = 79;
                        // Thickener block. With rowY 79, row 81 gets each thickener's latest
                        // non-empty name and row 82 its latest non-empty type.
                        for (int i = 1; i <= MaxSizeConfig.maxNousyukuki; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                cmd.CommandText = "SELECT name_nousyukuki_" + i + " FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'"
                                                + "AND name_nousyukuki_" + i + " IS NOT NULL AND name_nousyukuki_" + i + "<>''"
                                                + @"ORDER BY sokutei_dt DESC LIMIT 1";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        string txtNsK = FunctionForDatabase.getStringOrNull(rd, 0);
                                        y_Wks1.Cell(rowY + 2, 3 + i).SetValue(txtNsK);
                                    }
                                }
                            }
                        }

                        for (int i = 1; i <= MaxSizeConfig.maxNousyukuki; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                cmd.CommandText = "SELECT type_nousyukuki_" + i + " FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'"
                                                + "AND type_nousyukuki_" + i + " IS NOT NULL AND type_nousyukuki_" + i + "<>''"
                                                + @"ORDER BY sokutei_dt DESC LIMIT 1";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        string txtT = FunctionForDatabase.getStringOrNull(rd, 0);
                                        y_Wks1.Cell(rowY + 3, 3 + i).SetValue(txtT);
                                    }
                                }
                            }
                        }

                        //----各濃縮機毎に分けて項目が多いため、表記を簡潔にしていることに注意
                        var nsItem = ccSet[ColumnsConfigSet.nameToIndex("type_exc1_nousyukuki_1")].Items.Split(',');
                        // The option lists are read from the slot-1 column configuration and
                        // shared by every thickener. Entry 0 of each list is skipped below. The
                        // exc list must split into at least eight entries and the otype list into
                        // at least six, or the indexing throws.
                        var nsOItem = ccSet[ColumnsConfigSet.nameToIndex("otype_nousyukuki_1")].Items.Split(',');
                        // One query per thickener slot. The columns are 0 run-day count, 1 time
                        // total, 2–3 chemical totals, 4–10 one total per exc option, then five
                        // (volume, weighted oci) pairs at 11–20.
                        for (int i = 1; i <= MaxSizeConfig.maxNousyukuki; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                // A row counts as a run day only when dt is positive. ELSE NULL
                                // keeps other rows out of the SUM, so with no such rows the value
                                // is NULL.
                                cmd.CommandText = "SELECT SUM(CASE WHEN dt_nousyukuki_" + i + ">0 THEN 1 ELSE NULL END)"
                                                    + @", SUM(dt_nousyukuki_" + i + ")"
                                                    + ", SUM(ug_gyousyuuzai_nousyukuki_" + i + ")"
                                                    + ", SUM(ug_kihoujozai_nousyukuki_" + i + ")";

                                // Each option j adds one column. It sums the ug amounts whose exc1
                                // or exc2 type equals that option, so an option used in either
                                // slot is counted once per row.
                                for (int j = 1; j <= 7; ++j)
                                {
                                    // TOTAL returns 0.0 instead of NULL when nothing matches, so
                                    // adding the two TOTALs never gives NULL because of one empty
                                    // side.
                                    cmd.CommandText += ", TOTAL(CASE WHEN type_exc1_nousyukuki_"+i+"=@exc" + j + @" THEN ug_exc1_nousyukuki_" + i + @" ELSE 0 END) + TOTAL(CASE WHEN type_exc2_nousyukuki_" + i + @"=@exc" + j + @" THEN ug_exc2_nousyukuki_" + i + @" ELSE 0 END)";
                                    // The parameters are bound from option index 1. Positions j
                                    // line up with reader column 3+j and sheet row rowY+8+j.
                                    cmd.Parameters.AddWithValue("@exc" + j, nsItem[j]);
                                }

                                // For each of five output types there is the volume total for rows
                                // of that type, then a volume-weighted oci average over that
                                // type's rows with positive oci.
                                for (int j = 1; j <= 5; ++j)
                                {
                                    cmd.CommandText += ", SUM(CASE WHEN otype_nousyukuki_" + i + @"=@otype" + j + @" THEN ov_nousyukuki_" + i + @" ELSE NULL END)";
                                    cmd.CommandText += ", SUM(CASE WHEN otype_nousyukuki_" + i + @"=@otype" + j + @" AND oci_nousyukuki_"+i+@" > 0 THEN ov_nousyukuki_" + i + @" * oci_nousyukuki_"+i+@" / 100 ELSE 0 END) / SUM(CASE WHEN otype_nousyukuki_" + i + @"=@otype" + j + @" AND oci_nousyukuki_" + i + @" > 0 THEN ov_nousyukuki_" + i + @" ELSE 0 END) * 100";
                                    // The @otype names are unique within each command, so they do
                                    // not collide with @exc or the target parameters.
                                    cmd.Parameters.AddWithValue("@otype" + j, nsOItem[j]);
                                }

                                cmd.CommandText += @" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                    + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                    + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        // The run-day count is written unconverted to row 83. A
                                        // NULL count gives a null value.
                                        y_Wks1.Cell(rowY + 4, 3 + i).SetValue(FunctionForDatabase.getDecimalOrNull(rd, 0));
                                        var decTime = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("dt_nousyukuki_1"));
                                        y_Wks1.Cell(rowY + 5, 3 + i).SetValue(decTime);
                                        // The fiscal year's length in days is computed from the
                                        // bounds. For bYear 2023, 2023-04-01 to 2024-04-01 is 366
                                        // days. For 2022 it is 365.
                                        var stDT = new DateTime(bYear, 4, 1);
                                        var edDT = new DateTime(bYear+1, 4, 1);
                                        var stEd = edDT - stDT;
                                        int stEdDay = stEd.Days;
                                        if (decTime != null)
                                        {
                                            // The time total is spread over the whole fiscal year,
                                            // not only the run days. For example, 1830 over 366
                                            // days gives 5 per day in row 85.
                                            y_Wks1.Cell(rowY + 6, 3 + i).SetValue(decTime / (decimal)stEdDay);
                                        }
                                        y_Wks1.Cell(rowY + 7, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("ug_gyousyuuzai_nousyukuki_1")));
                                        y_Wks1.Cell(rowY + 8, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("ug_kihoujozai_nousyukuki_1")));
                                        for (int j = 1; j <= 7; ++j)
                                        {
                                            // Reader column 3+j holds option j's total. Only
                                            // positive totals are written, to rows rowY+9 to
                                            // rowY+15, so unused options keep the template cell.
                                            decimal? urVal = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3+j), ColumnsConfigSet.nameToFormat("ug_exc1_nousyukuki_1"));
                                            if (urVal != null && urVal > 0)
                                            {
                                                y_Wks1.Cell(rowY + 8 + j, 3 + i).SetValue(urVal);
                                            }
                                        }
                                        for (int j = 1; j <= 5; ++j)
                                        {
                                            // Pair j starts at reader column 9+2j, so j=1 reads
                                            // columns 11 and 12, and j=5 reads columns 19 and 20.
                                            decimal? ovVal = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 9 + j * 2), ColumnsConfigSet.nameToFormat("ov_nousyukuki_1"));
                                            decimal? ovOc = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 10 + j * 2), ColumnsConfigSet.nameToFormat("oci_nousyukuki_1"));
                                            // The volume for type j goes to row rowY+14+2j (95,
                                            // 97, … 103) and its weighted concentration to the row
                                            // below. The concentration is written only when
                                            // non-null.
                                            y_Wks1.Cell(rowY + 14 + j * 2, 3 + i).SetValue(ovVal);
                                            if (ovOc != null)
                                            {
                                                y_Wks1.Cell(rowY + 15 + j * 2, 3 + i).SetValue(ovOc);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Thickener outputs. Each one is a volume total plus its volume-weighted
                        // concentration, computed as in the plant-level query.
                        using (var cmd = con.CreateCommand())
                        {
                            cmd.CommandText = "SELECT SUM(ov_nousyuku_output_juuryoku), (SUM(CASE WHEN oc_nousyuku_output_juuryoku > 0 THEN ov_nousyuku_output_juuryoku * oc_nousyuku_output_juuryoku / 100 ELSE 0 END) / SUM(CASE WHEN oc_nousyuku_output_juuryoku > 0 THEN ov_nousyuku_output_juuryoku ELSE 0 END) * 100)"
                                                + ", SUM(ov_nousyuku_output_ex), (SUM(CASE WHEN oc_nousyuku_output_ex > 0 THEN ov_nousyuku_output_ex * oc_nousyuku_output_ex / 100 ELSE 0 END) / SUM(CASE WHEN oc_nousyuku_output_ex > 0 THEN ov_nousyuku_output_ex ELSE 0 END) * 100)";

                            cmd.CommandText += @" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                            addTargetParameters(cmd);

                            using (var rd = cmd.ExecuteReader())
                            {
                                if (rd.Read())
                                {
                                    // Volumes fill rows 106 and 107 and concentrations rows 108
                                    // and 109, so each concentration is two rows below its volume.
                                    y_Wks1.Cell(rowY + 27, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("ov_nousyuku_output_juuryoku")));
                                    var decOCY1 = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("oc_nousyuku_output_juuryoku"));
                                    if (decOCY1 != null)
                                    {
                                        y_Wks1.Cell(rowY + 29, 4).SetValue(decOCY1);
                                    }
                                    y_Wks1.Cell(rowY + 28, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("ov_nousyuku_output_ex")));
                                    var decOCY2 = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("oc_nousyuku_output_ex"));
                                    if (decOCY2 != null)
                                    {
                                        y_Wks1.Cell(rowY + 30, 4).SetValue(decOCY2);
                                    }
                                }
                            }
                        }

                        //--消化タンク
                        rowY = 111;
                        //----各消化タンク毎に分けて項目が多いため、表記を簡潔にしていることに注意
                        var syItem = ccSet[ColumnsConfigSet.nameToIndex("otype_syouka_input")].Items.Split(',');
                        // The tank count sets how many reader columns the temperature part uses.
                        // All later column indexes are derived from it.
                        int maxSyT = MaxSizeConfig.maxSyoukatank;
                        // Four passes, one per digester input type, taken from entries 1–4 of the
                        // otype option list. Each pass fills column 3+i, from D to G. The list
                        // must have at least five entries.
                        for (int i = 1; i <= 4; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                // Reader column 0 is the average d_syouka. The temperature columns
                                // for tank j then follow at 2j-1 (SUM) and 2j (COUNT).
                                cmd.CommandText = "SELECT AVG(d_syouka)";
                                //個別温度の加重平均用集計必要
                                for(int j = 1; j <= maxSyT; ++j)
                                {
                                    // SUM and COUNT are kept per tank instead of taking AVG. This
                                    // lets the code below pool all tanks' readings into one
                                    // reading-weighted mean.
                                    cmd.CommandText += ", SUM(tt_syoukatank_" + j + ")";
                                    cmd.CommandText += ", COUNT(tt_syoukatank_" + j + ")";
                                }
                                // The last four reader columns are at maxSyT*2+1 to +4: input
                                // volume, volume-weighted oc, volume-weighted oy, and the gas
                                // total.
                                cmd.CommandText += @", SUM(ov_syouka_input), (SUM(CASE WHEN oc_syouka_input > 0 THEN ov_syouka_input * oc_syouka_input / 100 ELSE 0 END) / SUM(CASE WHEN oc_syouka_input > 0 THEN ov_syouka_input ELSE 0 END) * 100)"
                                                + @", (SUM(CASE WHEN oy_syouka_input > 0 THEN ov_syouka_input * oy_syouka_input / 100 ELSE 0 END) / SUM(CASE WHEN oy_syouka_input > 0 THEN ov_syouka_input ELSE 0 END) * 100), SUM(v_syoukag_hassei)";

                                // Unlike the other queries, rows are also filtered to the current
                                // input type. So every figure in this column describes only that
                                // type's rows.
                                cmd.CommandText += @" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                    + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                    + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'"
                                                    + " AND otype_syouka_input=@otype";
                                addTargetParameters(cmd);
                                // @otype is the single type parameter for this pass. Each pass
                                // creates a new command, so it is added once per command.
                                cmd.Parameters.AddWithValue("@otype", syItem[i]);
                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        // With rowY 111, column 3+i gets its average on row 113
                                        // and the pooled temperature on row 114.
                                        y_Wks1.Cell(rowY + 2, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("d_syouka")));
                                        decimal decSum = 0;
                                        decimal decCnt = 0;
                                        for(int j=1;j<= maxSyT; ++j)
                                        {
                                            // Reader column 2j-1 holds tank j's temperature sum in
                                            // the shared tank-1 format. Column 2j holds its
                                            // reading count, which is used unconverted.
                                            var decYou = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, -1+j*2), ColumnsConfigSet.nameToFormat("tt_syoukatank_1"));
                                            var decNum = FunctionForDatabase.getDecimalOrNull(rd, j*2);
                                            // Tanks with no readings are skipped. Example: tank 1
                                            // with sum 350 over 10 readings and tank 2 with sum
                                            // 180 over 5 give 530 / 15 ≈ 35.33.
                                            if(decNum != null && decNum > 0)
                                            {
                                                decSum += (decimal)decYou;
                                                decCnt += (decimal)decNum;
                                            }
                                        }
                                        // When no tank has a reading, the temperature cell is not
                                        // written.
                                        if (decCnt > 0)
                                        {
                                            y_Wks1.Cell(rowY + 3, 3 + i).SetValue(decSum / decCnt);
                                        }

                                        // The indexes follow the layout built in the SELECT, so
                                        // changing the tank loop there moves these columns too.
                                        var decOv = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, maxSyT*2+1), ColumnsConfigSet.nameToFormat("ov_syouka_input"));
                                        var decOc = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, maxSyT*2+2), ColumnsConfigSet.nameToFormat("oc_syouka_input"));
                                        var decOy = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, maxSyT*2+3), ColumnsConfigSet.nameToFormat("oy_syouka_input"));
                                        y_Wks1.Cell(rowY + 4, 3 + i).SetValue(decOv);
                                        if (decOc != null)
                                        {
                                            y_Wks1.Cell(rowY + 5, 3 + i).SetValue(decOc);
                                        }
                                        if (decOy != null)
                                        {
                                            y_Wks1.Cell(rowY + 6, 3 + i).SetValue(decOy);
                                        }

                                        // The gas total is written only when positive. Zero and
                                        // null leave row 118 as the template has it.
                                        var decYi = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, maxSyT * 2 + 4), ColumnsConfigSet.nameToFormat("v_syoukag_hassei"));
                                        if (decYi != null && decYi > 0)
                                        {
                                            y_Wks1.Cell(rowY + 7, 3 + i).SetValue(decYi);
                                        }
                                    }
                                }
                            }
                        }

                        // Digester outputs and gas-use totals for the whole fiscal year. This
                        // query has no input-type filter and writes only column D.
                        using (var cmd = con.CreateCommand())
                        {
                            // oc and oy are each volume-weighted over rows where they are
                            // positive, with the same pattern as the input query.
                            cmd.CommandText = @"SELECT SUM(ov_syouka_output), (SUM(CASE WHEN oc_syouka_output > 0 THEN ov_syouka_output * oc_syouka_output / 100 ELSE 0 END) / SUM(CASE WHEN oc_syouka_output > 0 THEN ov_syouka_output ELSE 0 END) * 100)"
                                                + ", (SUM(CASE WHEN oy_syouka_output > 0 THEN ov_syouka_output * oy_syouka_output / 100 ELSE 0 END) / SUM(CASE WHEN oy_syouka_output > 0 THEN ov_syouka_output ELSE 0 END) * 100)"
                                                + ", SUM(v_syoukag_soukaon), SUM(v_syoukag_yogas), SUM(v_syoukag_baiden)"
                                                + ", SUM(v_syoukag_kanri), SUM(v_syoukag_jikahatsu), SUM(v_syoukag_sonota)";

                            cmd.CommandText += @" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                            addTargetParameters(cmd);
                            using (var rd = cmd.ExecuteReader())
                            {
                                if (rd.Read())
                                {
                                    var decOv = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("ov_syouka_output"));
                                    var decOc = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("oc_syouka_output"));
                                    var decOy = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("oy_syouka_output"));
                                    // The volume goes to row 120 and the weighted values to rows
                                    // 121 and 122, only when non-null. The six gas-use totals fill
                                    // rows 123–128.
                                    y_Wks1.Cell(rowY + 9, 4).SetValue(decOv);
                                    if (decOc != null)
                                    {
                                        y_Wks1.Cell(rowY + 10, 4).SetValue(decOc);
                                    }
                                    if (decOy != null)
                                    {
                                        y_Wks1.Cell(rowY + 11, 4).SetValue(decOy);
                                    }
                                    y_Wks1.Cell(rowY + 12, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("v_syoukag_soukaon")));
                                    y_Wks1.Cell(rowY + 13, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 4), ColumnsConfigSet.nameToFormat("v_syoukag_yogas")));
                                    y_Wks1.Cell(rowY + 14, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 5), ColumnsConfigSet.nameToFormat("v_syoukag_baiden")));
                                    y_Wks1.Cell(rowY + 15, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 6), ColumnsConfigSet.nameToFormat("v_syoukag_kanri")));
                                    y_Wks1.Cell(rowY + 16, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 7), ColumnsConfigSet.nameToFormat("v_syoukag_jikahatsu")));
                                    y_Wks1.Cell(rowY + 17, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 8), ColumnsConfigSet.nameToFormat("v_syoukag_sonota")));
                                }
                            }
                        }

                        //--脱水機
                        //----全項目共用
                        rowY = 130;
                        // Dewatering block. With rowY 130, row 132 gets each unit's latest
                        // non-empty name and row 133 its latest non-empty type.
                        for (int i = 1; i <= MaxSizeConfig.maxDassuiki; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                cmd.CommandText = "SELECT name_dassuiki_" + i + " FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'"
                                                + "AND name_dassuiki_" + i + " IS NOT NULL AND name_dassuiki_" + i + "<>''"
                                                + @"ORDER BY sokutei_dt DESC LIMIT 1";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        string txtDsK = FunctionForDatabase.getStringOrNull(rd, 0);
                                        y_Wks1.Cell(rowY+2, 3+i).SetValue(txtDsK);
                                    }
                                }
                            }
                        }

                        for (int i = 1; i <= MaxSizeConfig.maxDassuiki; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                cmd.CommandText = "SELECT type_dassuiki_" + i + " FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'"
                                                + "AND type_dassuiki_" + i + " IS NOT NULL AND type_dassuiki_" + i + "<>''"
                                                + @"ORDER BY sokutei_dt DESC LIMIT 1";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        string txtT = FunctionForDatabase.getStringOrNull(rd, 0);
                                        y_Wks1.Cell(rowY + 3, 3 + i).SetValue(txtT);
                                    }
                                }
                            }
                        }

                        //----各脱水機毎に分けて項目が多いため、表記を簡潔にしていることに注意
                        var dsItem = ccSet[ColumnsConfigSet.nameToIndex("type_exc1_dassuiki_1")].Items.Split(',');
                        // These option lists are shared across units as with the thickeners. Both
                        // loops below index entries 1–7, so each list needs at least eight
                        // entries.
                        var dsOItem = ccSet[ColumnsConfigSet.nameToIndex("otype_dassuiki_1")].Items.Split(',');

                        // One query per dewatering slot. The columns are 0 run-day count, 1 time
                        // total, 2 chemical total, 3–9 exc option totals, then seven (volume,
                        // weighted oci) pairs at 10–23.
                        for (int i = 1; i <= MaxSizeConfig.maxDassuiki; ++i)
                        {
                            using (var cmd = con.CreateCommand())
                            {
                                cmd.CommandText = "SELECT SUM(CASE WHEN dt_dassuiki_" + i + @">0 THEN 1 ELSE NULL END), SUM(dt_dassuiki_" + i + @"), SUM(ug_gyousyuuzai_dassuiki_" + i + ")";

                                for (int j = 1; j <= 7; ++j)
                                {
                                    // SUM is used here instead of TOTAL. Because of ELSE 0, each
                                    // SUM is NULL only when no row passes the WHERE clause, and
                                    // such options are not written below.
                                    cmd.CommandText += @", SUM(CASE WHEN type_exc1_dassuiki_" + i + @"=@exc" + j + @" THEN ug_exc1_dassuiki_" + i + @" ELSE 0 END) + SUM(CASE WHEN type_exc2_dassuiki_" + i + @"=@exc" + j + @" THEN ug_exc2_dassuiki_" + i + @" ELSE 0 END)";
                                    cmd.Parameters.AddWithValue("@exc" + j, dsItem[j]);
                                }

                                for (int j = 1; j <= 7; ++j)
                                {
                                    cmd.CommandText += ", SUM(CASE WHEN otype_dassuiki_" + i + @"=@otype" + j + @" THEN ov_dassuiki_" + i + @" ELSE NULL END)";
                                    // This uses the same volume-weighted oci average per output
                                    // type as the thickener query, but for seven types instead of
                                    // five.
                                    cmd.CommandText += ", SUM(CASE WHEN otype_dassuiki_"+i+@"=@otype" + j + @" AND oci_dassuiki_"+i+ @" > 0 THEN ov_dassuiki_" + i + @" * oci_dassuiki_" + i + @" / 100 ELSE 0 END) / SUM(CASE WHEN otype_dassuiki_" + i + @"=@otype" + j + @" AND oci_dassuiki_" + i + @" > 0 THEN ov_dassuiki_" + i + @" ELSE 0 END) * 100";
                                    cmd.Parameters.AddWithValue("@otype" + j, dsOItem[j]);
                                }

                                cmd.CommandText += @" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                    + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                    + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                                addTargetParameters(cmd);

                                using (var rd = cmd.ExecuteReader())
                                {
                                    if (rd.Read())
                                    {
                                        // The run-day count goes to row 134, the time total to row
                                        // 135 and the per-day average to row 136, using the same
                                        // 365/366-day year length as the thickeners.
                                        y_Wks1.Cell(rowY + 4, 3 + i).SetValue(FunctionForDatabase.getDecimalOrNull(rd, 0));
                                        var decTime = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("dt_dassuiki_1"));
                                        y_Wks1.Cell(rowY + 5, 3 + i).SetValue(decTime);
                                        var stDT = new DateTime(bYear, 4, 1);
                                        var edDT = new DateTime(bYear + 1, 4, 1);
                                        var stEd = edDT - stDT;
                                        int stEdDay = stEd.Days;
                                        if (decTime != null)
                                        {
                                            y_Wks1.Cell(rowY + 6, 3 + i).SetValue(decTime / (decimal)stEdDay);
                                        }
                                        // The chemical total is placed at row 141, which the
                                        // option rows below skip over.
                                        y_Wks1.Cell(rowY + 11, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("ug_gyousyuuzai_dassuiki_1")));
                                        for (int j = 1; j <= 7; ++j)
                                        {
                                            // Reader column 2+j holds option j's total. Options
                                            // 1–4 go to rows 137–140, and options 5–7 skip row 141
                                            // and go to rows 142–144.
                                            decimal? urVal = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2 + j), ColumnsConfigSet.nameToFormat("ug_exc1_dassuiki_1"));
                                            if (urVal != null && urVal > 0)
                                            {
                                                if(j < 5)
                                                    y_Wks1.Cell(rowY + 6 + j, 3 + i).SetValue(urVal);
                                                else
                                                    y_Wks1.Cell(rowY + 7 + j, 3 + i).SetValue(urVal);
                                            }
                                        }

                                        for (int j = 1; j <= 7; ++j)
                                        {
                                            // Pair j starts at reader column 8+2j, so j=1 reads
                                            // columns 10 and 11. Volumes go to row rowY+13+2j (145
                                            // … 157) and concentrations to the row below.
                                            y_Wks1.Cell(rowY + 13 + j * 2, 3 + i).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 8 + j * 2), ColumnsConfigSet.nameToFormat("ov_dassuiki_1")));
                                            decimal? ovOc = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 9 + j * 2), ColumnsConfigSet.nameToFormat("oci_dassuiki_1"));
                                            if (ovOc != null)
                                            {
                                                y_Wks1.Cell(rowY + 14 + j * 2, 3 + i).SetValue(ovOc);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        using (var cmd = con.CreateCommand())
                        {
                            // Three output volumes, each with its own owr column weighted by
                            // volume over rows with positive owr.
                            cmd.CommandText = "SELECT SUM(ov_dassui_output_enshin), (SUM(CASE WHEN owr_dassui_output_enshin > 0 THEN ov_dassui_output_enshin * owr_dassui_output_enshin / 100 ELSE 0 END) / SUM(CASE WHEN owr_dassui_output_enshin > 0 THEN ov_dassui_output_enshin ELSE 0 END) * 100)"
                                                + ", SUM(ov_dassui_output_bp), (SUM(CASE WHEN owr_dassui_output_bp > 0 THEN ov_dassui_output_bp * owr_dassui_output_bp / 100 ELSE 0 END) / SUM(CASE WHEN owr_dassui_output_bp > 0 THEN ov_dassui_output_bp ELSE 0 END) * 100)"
                                                + ", SUM(ov_dassui_output_ex), (SUM(CASE WHEN owr_dassui_output_ex > 0 THEN ov_dassui_output_ex * owr_dassui_output_ex / 100 ELSE 0 END) / SUM(CASE WHEN owr_dassui_output_ex > 0 THEN ov_dassui_output_ex ELSE 0 END) * 100)";

                            cmd.CommandText += @" FROM suishitsu_kanri WHERE del_flg IS NULL"
                                                + " AND kanrisya=@kanrisya AND syorijou=@syorijou"
                                                + " AND sokutei_dt>='" + stBYSTR + "' AND sokutei_dt<'" + edBYSTR + "'";
                            addTargetParameters(cmd);
                            using (var rd = cmd.ExecuteReader())
                            {
                                if (rd.Read())
                                {
                                    // Volumes fill rows 160–162 and the weighted owr values rows
                                    // 163–165, so each value is three rows below its volume.
                                    y_Wks1.Cell(rowY + 30, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 0), ColumnsConfigSet.nameToFormat("ov_dassui_output_enshin")));
                                    var decOCY1 = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 1), ColumnsConfigSet.nameToFormat("owr_dassui_output_enshin"));
                                    if (decOCY1 != null)
                                    {
                                        y_Wks1.Cell(rowY + 33, 4).SetValue(decOCY1);
                                    }
                                    y_Wks1.Cell(rowY + 31, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 2), ColumnsConfigSet.nameToFormat("ov_dassui_output_bp")));
                                    var decOCY2 = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 3), ColumnsConfigSet.nameToFormat("owr_dassui_output_bp"));
                                    if (decOCY2 != null)
                                    {
                                        y_Wks1.Cell(rowY + 34, 4).SetValue(decOCY2);
                                    }
                                    y_Wks1.Cell(rowY + 32, 4).SetValue(FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 4), ColumnsConfigSet.nameToFormat("ov_dassui_output_ex")));
                                    var decOCY3 = FunctionForDatabase.decConvFromDB(FunctionForDatabase.getDecimalOrNull(rd, 5), ColumnsConfigSet.nameToFormat("owr_dassui_output_ex"));
                                    if (decOCY3 != null)
                                    {
                                        y_Wks1.Cell(rowY + 35, 4).SetValue(decOCY3);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached only when the template has no sheet with the expected name. The
                    // generic catch in the caller shows this exception's default message.
                    throw new Exception();
                }
            }

            //--処理
            if (bYear >= 1)
            {
                // Pads the year to four digits: for 2023, "00002023".Substring(4, 4) is "2023",
                // and for 5, "00005".Substring(1, 4) is "0005". The suffix is then appended.
                string strBYSource = (@"0000" + bYear.ToString()).Substring(bYear.ToString().Length, 4)+@"年度";
                // The suggested file name holds the pair and the padded fiscal year.
                string filePath = @"年度毎集計データ_"+kanrisya+ "_" +syorijou+ "_" + strBYSource;
                string fileEx = "xlsx";
                sfd.FileName = filePath + "." + fileEx;

                //初期表示するディレクトリ
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                //[ファイルの種類]ボックスに表示される選択肢を指定する--変更不可
                sfd.Filter = @"Excel ブック(*.xlsx)|*.xlsx";                         

                //はじめに表示されるファイルの種類を設定---必要に応じて変更
                sfd.FilterIndex = 1;                               
                                                                 
                //タイトルを設定する
                sfd.Title = @"年度毎集計データ出力";               
                
                //ダイアログボックスを閉じる前に現在のディレクトリを復元する
                sfd.RestoreDirectory = true;                      
                
                //すでに存在するファイル名を指定したときに警告する
                sfd.OverwritePrompt = true;                      
                
                //存在しないパスが指定されたとき警告を表示する
                sfd.CheckPathExists = true;                      

                //ダイアログを表示
                if (sfd.ShowDialog() == DialogResult.OK)        
                {
                    // The splash is owned by this form, so it stays above it. DoEvents lets it
                    // paint, because the export runs on the UI thread and would otherwise block
                    // repaints.
                    var progress = new FormA2ProgressSplash();
                    progress.Owner = this;
                    progress.Show();
                    progress.Refresh();
                    progress.ProgressMessage = "ファイル出力準備中";
                    Application.DoEvents();

                    // The chosen path replaces the suggested name. It is then checked for the
                    // .xlsx ending.
                    filePath = sfd.FileName;
                    // Compares the last five characters exactly. For example, "data" becomes
                    // "data.xlsx", and "data.xlsx" is kept as it is.
                    fileEx = filePath.Substring(filePath.Length - 5);
                    if (fileEx != @".xlsx")
                    {
                        filePath += @".xlsx";
                    }
                    try
                    {
                        // The path is relative to the current directory. The template is read into
                        // memory, and the result is written to filePath with SaveAs.
                        // Monoでは\区切りのパスのテンプレートが見つからない（File.Existsが偽）ため/区切り
                        using (var workbook = new XLWorkbook(@"Template/year_data.xlsx"))
                        {
                            // Each status change is followed by DoEvents, so the message shows
                            // before the long synchronous step that follows it.
                            progress.ProgressMessage = "年度毎集計シート作成中";
                            Application.DoEvents();

                            // All querying happens here, after the user has picked the file. Any
                            // exception from the queries or the missing-sheet check falls to the
                            // catch blocks below.
                            makeSheet1(workbook);

                            progress.ProgressMessage = "ファイル保存中";
                            Application.DoEvents();
                            // The workbook is written only after the sheet is fully filled. A
                            // failure in makeSheet1 therefore leaves no partial file from this
                            // export.
                            workbook.SaveAs(filePath);

                            MessageBox.Show("年度毎集計データの出力が完了しました");
                        }
                    }
                    catch (System.IO.DirectoryNotFoundException)
                    {
                        // DirectoryNotFoundException and FileNotFoundException both derive from
                        // IOException. They must be caught before it, or the compiler rejects the
                        // later catches as unreachable.
                        MessageBox.Show("テンプレートファイルのディレクトリがありません");
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        MessageBox.Show("テンプレートファイルがありません");
                    }
                    catch (System.IO.IOException)
                    {
                        //上書きできない場合にはIOExceptionが発生する
                        MessageBox.Show("ファイルが使用中等の理由により、保存できませんでした");
                    }
                    catch (Exception ex)
                    {
                        // Covers everything else, including the exception thrown when the template
                        // sheet is missing and database errors from the queries.
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // Runs on success and on every handled error, so the splash never outlives
                        // the export. Activate returns focus to this form after the splash and any
                        // message box.
                        progress.Close();
                        progress.Dispose();
                        Activate();
                    }
                }
            }
        }
    }
}
