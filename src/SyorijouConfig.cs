/*
 * Holds each plant's calculation settings, read from the SQLite table uten_judge_uryou_setting,
 * with built-in defaults used when a plant has no stored row. It also holds the choice lists those
 * settings draw from, a label builder for period choices, static print state, and an Excel
 * column-letter converter. presetSyorijouConfigSet must run first to fill getSet. The lookup
 * methods then scan getSet for the first entry whose kanrisya and syorijou both match. When no
 * entry matches, they fall back to the value on a freshly constructed SyorijouConfig, whose
 * calcSource defaults are element 0 of the matching arrays in SyorijouConfigSelectList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SQLite;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 各処理場ごとの計算設定クラス
    /// </summary>
    public class SyorijouConfig
    {
        /// <summary>
        /// 管理者
        /// </summary>
        public string kanrisya { get; set; } = "(標準)";

        /// <summary>
        /// 処理場
        /// </summary>
        public string syorijou { get; set; } = "";

        /// <summary>
        /// 雨天判定の水量下限値
        /// </summary>
        public decimal? utenLLUryouDay0 { get; set; } = 1.0m;

        /// <summary>
        /// Same role as utenLLUryouDay0 with its own default of 15.0. getUtenLLUryouDay1 returns
        /// this default when no row matches, and a loaded entry keeps it when the database column
        /// is NULL.
        /// </summary>
        public decimal? utenLLUryouDay1 { get; set; } = 15.0m;

        /// <summary>
        /// The default of 30.0 applies in the same two cases as the other thresholds, through
        /// getUtenLLUryouDay2 or a NULL column.
        /// </summary>
        public decimal? utenLLUryouDay2 { get; set; } = 30.0m;

        /// <summary>
        /// 計算の引数項目
        /// </summary>
        public string calcSource1 { get; set; } = SyorijouConfigSelectList.calcSource1[0];

        /// <summary>
        /// Each calcSourceN default is the first entry of the array with the same number, so
        /// calcSource4 starts as "放流水量" and calcSource6 as "初沈越流水質". Reordering an array changes
        /// the default.
        /// </summary>
        public string calcSource2 { get; set; } = SyorijouConfigSelectList.calcSource2[0];

        public string calcSource3 { get; set; } = SyorijouConfigSelectList.calcSource3[0];

        public string calcSource4 { get; set; } = SyorijouConfigSelectList.calcSource4[0];

        public string calcSource5 { get; set; } = SyorijouConfigSelectList.calcSource5[0];

        public string calcSource6 { get; set; } = SyorijouConfigSelectList.calcSource6[0];
    }

    /// <summary>
    /// 値をListやArrayで持ってる。
    /// デフォルトの値はここ。
    /// </summary>
    public static class SyorijouConfigSelectList
    {
        #region ◆引数

        /// <summary>
        /// 引数の大項目
        /// </summary>
        public static string calcSourceL1 { get; } = "初沈諸指標";
        /// <summary>
        /// 引数の大項目
        /// </summary>
        public static string calcSourceL2 { get; } = "反応タンク諸指標";
        /// <summary>
        /// 引数の大項目
        /// </summary>
        public static string calcSourceL3 { get; } = "終沈諸指標";
        /// <summary>
        /// 引数の大項目
        /// </summary>
        public static string calcSourceL4 { get; } = "塩混諸指標";
        /// <summary>
        /// 引数の大項目
        /// </summary>
        public static string calcSourceL5 { get; } = "総合除去率・SRT";
        /// <summary>
        /// 引数の大項目
        /// </summary>
        public static string calcSourceL6 { get; } = "BOD/MLSS負荷";

        #endregion

        #region ◆引数リスト

        /// <summary>
        /// Builds a new list of the six headings in the order L1 to L6 on every call, so a caller
        /// may edit the result without touching the static properties.
        /// </summary>
        public static List<string> getCalcSourceLList()
        {
            return new List<string>() { calcSourceL1, calcSourceL2, calcSourceL3, calcSourceL4, calcSourceL5, calcSourceL6 };
        }

        #endregion

        #region ◆引数ソース

        /// <summary>
        /// 引数項目
        /// </summary>
        public static string[] calcSource1 { get; } = { "初沈流入水量", "流入水量", "放流水量" };
        /// <summary>
        /// 引数項目
        /// </summary>
        public static string[] calcSource2 { get; } = { "初沈流入水量", "流入水量", "放流水量" };
        /// <summary>
        /// 引数項目
        /// </summary>
        public static string[] calcSource3 { get; } = { "初沈流入水量", "流入水量", "放流水量" };
        /// <summary>
        /// 引数項目
        /// </summary>
        public static string[] calcSource4 { get; } = { "放流水量", "流入水量" };
        /// <summary>
        /// 引数項目
        /// </summary>
        public static string[] calcSource5 { get; } = { "塩混出口水質", "放流口水質" };
        /// <summary>
        /// 引数項目
        /// </summary>
        public static string[] calcSource6 { get; } = { "初沈越流水質", "流入水質" };

        /// <summary>
        /// 引数ソースを取得
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static List<string> getCalcSourceList(int index)
        {
            // Index 1 to 6 selects the array with the same number, and the array is copied into a
            // new list. For example, index 4 yields the two items "放流水量" and "流入水量". Any other
            // index, including 0, returns null, so callers must check the result.
            switch (index)
            {
                case 1:
                    return new List<string>(calcSource1);
                case 2:
                    return new List<string>(calcSource2);
                case 3:
                    return new List<string>(calcSource3);
                case 4:
                    return new List<string>(calcSource4);
                case 5:
                    return new List<string>(calcSource5);
                case 6:
                    return new List<string>(calcSource6);
                default:
                    return null;
            }
        }

        #endregion

    }

    /// <summary>
    /// Config一覧
    /// メインのクラスです。
    /// </summary>
    public static class SyorijouConfigSet
    {
        #region ◆Config一覧

        /// <summary>
        /// 各処理場の引数一覧
        /// </summary>
        public static List<SyorijouConfig> getSet { get; set; } = new List<SyorijouConfig>();

        #endregion

        #region ◆Config設定

        /// <summary>
        /// リストのセッティング
        /// DBから各処理場の計算設定を読み込んでgetSetに入れる。
        /// </summary>
        public static void presetSyorijouConfigSet()
        {
            // Emptying the list first makes repeated calls replace the loaded settings instead of
            // appending duplicates that the first-match lookups would shadow.
            getSet.Clear();
            using (SQLiteConnection connection = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT kanrisya, syorijou, uten_ll_uryou_day0, uten_ll_uryou_day1, uten_ll_uryou_day2, calc_source1, calc_source2, calc_source3, calc_source4, calc_source5, calc_source6 FROM uten_judge_uryou_setting;";
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // The format is fetched once before the loop and then passed with each of
                        // the three decimal columns to decConvFromDB.
                        string format = ColumnsConfigSet.nameToFormat("uryou");
                        while (reader.Read())
                        {
                            SyorijouConfig tmpSet = new SyorijouConfig();
                            // These two columns form the key that every lookup method in
                            // SyorijouConfigSet compares against.
                            tmpSet.kanrisya = reader.GetString(0);
                            tmpSet.syorijou = reader.GetString(1);
                            // When the column is NULL, the assignment is skipped, so the
                            // constructor default (1.0 here) stays on the entry.
                            if (!reader.IsDBNull(2)) tmpSet.utenLLUryouDay0 = FunctionForDatabase.decConvFromDB(reader.GetDecimal(2), format);
                            if (!reader.IsDBNull(3)) tmpSet.utenLLUryouDay1 = FunctionForDatabase.decConvFromDB(reader.GetDecimal(3), format);
                            if (!reader.IsDBNull(4)) tmpSet.utenLLUryouDay2 = FunctionForDatabase.decConvFromDB(reader.GetDecimal(4), format);
                            // Unlike the decimal columns, the six text columns always overwrite
                            // the constructor defaults with whatever getStringOrNull returns.
                            tmpSet.calcSource1 = FunctionForDatabase.getStringOrNull(reader, 5);
                            tmpSet.calcSource2 = FunctionForDatabase.getStringOrNull(reader, 6);
                            tmpSet.calcSource3 = FunctionForDatabase.getStringOrNull(reader, 7);
                            tmpSet.calcSource4 = FunctionForDatabase.getStringOrNull(reader, 8);
                            tmpSet.calcSource5 = FunctionForDatabase.getStringOrNull(reader, 9);
                            tmpSet.calcSource6 = FunctionForDatabase.getStringOrNull(reader, 10);
                            getSet.Add(tmpSet);
                        }
                    }
                }
            }
        }

        #endregion

        #region ◆Uten_ll_Uryou

        /// <summary>
        /// Linear scan with ordinal, case-sensitive string equality; if two rows share the same
        /// pair, only the earlier one is ever returned. A matched entry's value is returned as
        /// stored.
        /// </summary>
        public static decimal? getUtenLLUryouDay0(string kanrisya, string syorijou)
        {
            if (getSet != null)
            {
                foreach (var item in getSet)
                {
                    if (item.kanrisya == kanrisya && item.syorijou == syorijou)
                    {
                        return item.utenLLUryouDay0;
                    }
                }
            }
            // Reached when getSet is null or holds no matching pair; it yields the class default
            // of 1.0.
            return new SyorijouConfig().utenLLUryouDay0;
        }

        /// <summary>
        /// Same lookup as getUtenLLUryouDay0, applied to the second threshold.
        /// </summary>
        public static decimal? getUtenLLUryouDay1(string kanrisya, string syorijou)
        {
            if (getSet != null)
            {
                foreach (var item in getSet)
                {
                    if (item.kanrisya == kanrisya && item.syorijou == syorijou)
                    {
                        return item.utenLLUryouDay1;
                    }
                }
            }
            // Falls back to the default of 15.0.
            return new SyorijouConfig().utenLLUryouDay1;
        }

        /// <summary>
        /// Same lookup as getUtenLLUryouDay0, applied to the third threshold.
        /// </summary>
        public static decimal? getUtenLLUryouDay2(string kanrisya, string syorijou)
        {
            if (getSet != null)
            {
                foreach (var item in getSet)
                {
                    if (item.kanrisya == kanrisya && item.syorijou == syorijou)
                    {
                        return item.utenLLUryouDay2;
                    }
                }
            }
            // Falls back to the default of 30.0.
            return new SyorijouConfig().utenLLUryouDay2;
        }
        #endregion

        #region ◆現在の処理場の計算設定配列

        /// <summary>
        /// 処理場の計算設定の引数項目を取得
        /// </summary>
        /// <param name="kanrisya"></param>
        /// <param name="syorijou"></param>
        /// <param name="confNo"></param>
        /// <returns></returns>
        public static string getConfigString(string kanrisya, string syorijou, int confNo)
        {
            // The null check matters because getSet has a public setter and could be assigned
            // null.
            if (getSet != null)
            {
                foreach (var item in getSet)
                {
                    if (item.kanrisya == kanrisya && item.syorijou == syorijou)
                    {
                        // For a matched entry, the stored calcSource value is returned without
                        // falling back to a default. If confNo is outside 1 to 6, nothing is
                        // returned here and the scan continues, ending in the default switch
                        // below, which then returns null.
                        switch (confNo)
                        {
                            case 1:
                                return item.calcSource1;
                            case 2:
                                return item.calcSource2;
                            case 3:
                                return item.calcSource3;
                            case 4:
                                return item.calcSource4;
                            case 5:
                                return item.calcSource5;
                            case 6:
                                return item.calcSource6;
                        }
                    }
                }
            }
            // item.calcSource1はnull許容で帰ってくるが、new SyorijouConfig().calcSource1は標準初期値が入っている。
            switch (confNo)
            {
                case 1:
                    return new SyorijouConfig().calcSource1;
                case 2:
                    return new SyorijouConfig().calcSource2;
                case 3:
                    return new SyorijouConfig().calcSource3;
                case 4:
                    return new SyorijouConfig().calcSource4;
                case 5:
                    return new SyorijouConfig().calcSource5;
                case 6:
                    return new SyorijouConfig().calcSource6;
                default:
                    // A confNo outside 1 to 6 yields null whether or not the plant was found.
                    return null;
            }
        }

        #endregion

        #region ◆計算設定の有無

        /// <summary>
        /// getSetにこの処理場の設定がなければtrue
        /// </summary>
        /// <param name="kanrisya"></param>
        /// <param name="syorijou"></param>
        public static bool isNull(string kanrisya, string syorijou)
        {
            // Returns true both when getSet is null and when no entry matches the pair, and false
            // on the first match.
            if (getSet != null)
            {
                foreach(SyorijouConfig item in getSet)
                {
                    if(item.kanrisya == kanrisya && item.syorijou == syorijou)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

    }

    /// <summary>
    /// 期間選択で選択できるリスト項目のクラス
    /// </summary>
    public class SelectableSpan
    {
        /// <summary>
        /// 月数（0:全部 -1:直接編集）
        /// </summary>
        public int months { get; set; }

        /// <summary>
        /// Any int is accepted. Per the field comment, 0 and -1 are special, and selectionName
        /// treats every negative value like -1.
        /// </summary>
        public SelectableSpan(int ms)
        {
            this.months = ms;
        }

        /// <summary>
        /// combobox1の項目名（一覧）
        /// </summary>
        public string selectionName
        {
            get
            {
                // Negative months produce an empty label.
                if (this.months < 0)
                {
                    return "";
                }
                else if (this.months == 0)
                {
                    // Zero produces a range marker made of full-width spaces around a tilde.
                    return "　～　";
                }
                else
                {
                    // Splits the months into whole years and leftover months. For example, 14
                    // gives y=1 and m=2, so the label is "1年2ヶ月". Exactly 12 gives "1年", because a
                    // zero part is omitted, and 5 gives "5ヶ月".
                    int y = months / 12;
                    int m = months % 12;
                    String Y = "";
                    String M = "";
                    if (y > 0)
                    {
                        Y = String.Format("{0}年", y);
                    }
                    if (m > 0)
                    {
                        M = String.Format("{0}ヶ月", m);
                    }
                    return Y + M;
                }
            }
        }
    }

    /// <summary>
    /// 印刷で使う変数
    /// </summary>
	public static class PrintContainer
    {
        /// <summary>
        /// Shared static values with no initializer, so both start as DateTime.MinValue until
        /// something assigns them.
        /// </summary>
        public static DateTime timeSpanSt;
        public static DateTime timeSpanEd;

        /// <summary>
        /// 月平均で印刷するか
        /// </summary>
        public static bool monthAverage = false;

        /// <summary>
        /// カラー印刷するか
        /// </summary>
        public static bool colorPrint = true;

        /// <summary>
        /// 何個の系列を表示するか
        /// </summary>
        public static int graphSeriesNo = 7;

        /// <summary>
        /// グラフ設定を記録しておくクラス
        /// </summary>
        public static graphSeries[] graphSerieses = new graphSeries[graphSeriesNo];

        /// <summary>
        /// dataGridView1の横幅計算
        /// </summary>
        public static int dataGridView1Width
        {
            // Adds up the widths of visible columns only, so hidden columns do not count. A grid
            // with no columns yields 0.
            get
            {
                int columnsWidth = 0;
                // The loop reads dataGridView1 directly, so a NullReferenceException is thrown if
                // that property has not been assigned yet.
                for (int i = 0; i < dataGridView1.ColumnCount; i++)
                {
                    if (dataGridView1.Columns[i].Visible)
                    {
                        columnsWidth += dataGridView1.Columns[i].Width;
                    }
                }
                return columnsWidth;
            }
        }

        // 印刷する列番号のlist
        public static List<int> printColumnsNo { get; set; }

        // 印刷横幅
        public static int printWidth { get; set; }

        /// <summary>
        /// 印刷タイプ
        /// </summary>
        public static string printType { get; set; }
        /// <summary>
        /// These static control references start as null and must be set before any code reads
        /// them, including the dataGridView1Width getter.
        /// </summary>
        public static System.Windows.Forms.DataGridView dataGridView1 { get; set; }
        public static System.Windows.Forms.ComboBox comboBox1 { get; set; }
        public static System.Windows.Forms.ComboBox comboBox2 { get; set; }
    }

    public static class FunctionForExcel
    {
        /// <summary>
        /// Converts a 1-based column number into Excel-style letters by treating the number as
        /// bijective base 26. Each call appends the last letter after the letters built recursively
        /// for the remaining prefix.
        /// </summary>
        public static string columnNoToLetter(int columnNo)
        {
            string alpha = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // Numbers below 1, including 0 and negatives, give an empty string. This case also
            // ends the recursion once the prefix is used up.
            if (columnNo < 1)
            {
                return "";
            }
            else
            {
                // Subtracting 1 before the division and the remainder maps 1 to 26 onto A to Z
                // without a zero digit. For example, 26 gives "" plus "Z", which is "Z". 28 gives
                // columnNoToLetter(1), which is "A", plus alpha[1], which is "B", so the result is
                // "AB". 703 gives columnNoToLetter(27), which is "AA", plus alpha[0], so the
                // result is "AAA".
                return columnNoToLetter((columnNo - 1) / 26) + alpha[(columnNo - 1) % 26].ToString();
            }
        }
    }
}
