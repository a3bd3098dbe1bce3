/*
 * Shared SQLite helpers: rounding decimals to a column's N-format digits, null-aware readers, and
 * startup routines that create four tables and seed default rows. The tables must exist before the
 * seeding methods run, and those methods insert with OR IGNORE so rows already present are kept.
 * judgeSeitenUpdateDB rewrites the dry-day mark of every undeleted row of one plant. Layouts come
 * from ColumnsConfigSet, SettingPrintSet and MaxSizeConfig, and each method opens its own
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using WindowsFormsApplication1;

/// <summary>
/// データベース関連の共通処理
/// </summary>
public static class FunctionForDatabase
{
    /// <summary>
    /// 画面の値をデータベースの形式（列の書式N0～N5の桁数に丸めた値）に直す
    /// </summary>
    public static decimal? decConvForDB(decimal? value, string format)
    {
        return roundByFormat(value, format);
    }

    /// <summary>
    /// データベースの値を画面の形式（列の書式N0～N5の桁数に丸めた値）に直す
    /// </summary>
    public static decimal? decConvFromDB(decimal? value, string format)
    {
        return roundByFormat(value, format);
    }

    /// <summary>
    /// Both conversion directions share this, so a value read back rounds to the same digits it was
    /// stored with.
    /// </summary>
    private static decimal? roundByFormat(decimal? value, string format)
    {
        // Only a format of exactly "N" plus one digit rounds; null values and formats such as "",
        // "N10" or "P1" pass through unchanged.
        if (value == null || format == null || format.Length != 2 || format[0] != 'N' || !char.IsDigit(format[1]))
        {
            return value;
        }
        // The digit count is the character minus '0'; for example 1.25 with "N1" becomes 1.3,
        // because midpoints round away from zero.
        return Math.Round(value.Value, format[1] - '0', MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// SQL NULL becomes a null decimal instead of the exception a direct GetDecimal would raise.
    /// </summary>
    public static decimal? getDecimalOrNull(SQLiteDataReader reader, int i)
    {
        if (reader.IsDBNull(i))
        {
            return null;
        }
        return reader.GetDecimal(i);
    }

    public static string getStringOrNull(SQLiteDataReader reader, int i)
    {
        if (reader.IsDBNull(i))
        {
            return null;
        }
        return reader.GetString(i);
    }

    /// <summary>
    /// テーブルが無ければ作る（起動時）
    /// </summary>
    public static void createTables()
    {
        List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;
        List<string> columns = new List<string>();
        foreach (ColumnConfig cc in ccSet)
        {
            string type = cc.dbColumnType;
            // A column with no explicit type gets one from its format: "N…" formats are numeric
            // (REAL), and everything else is TEXT.
            if (type == "")
            {
                type = cc.Format.StartsWith("N") ? "REAL" : "TEXT";
            }
            columns.Add(cc.Name + " " + type);
        }

        //計算設定の初期値は選択肢の先頭
        List<string> utenColumns = new List<string>() { "kanrisya TEXT", "syorijou TEXT", "uten_ll_uryou_day0 REAL", "uten_ll_uryou_day1 REAL", "uten_ll_uryou_day2 REAL" };
        // Each of the six calc_source columns defaults to the first choice of its list; single
        // quotes are doubled so the text stays a valid SQL literal.
        for (int i = 1; i <= 6; i++)
        {
            utenColumns.Add("calc_source" + i + " TEXT DEFAULT '" + SyorijouConfigSelectList.getCalcSourceList(i)[0].Replace("'", "''") + "'");
        }

        // One INTEGER flag column per print form, for example printform1 to printform10 when
        // maxPrintForm is 10.
        List<string> printColumns = new List<string>() { "column_name TEXT PRIMARY KEY" };
        for (int i = 1; i <= MaxSizeConfig.maxPrintForm; i++)
        {
            printColumns.Add("printform" + i + " INTEGER");
        }

        using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
        {
            conn.Open();
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                // IF NOT EXISTS leaves existing tables as they are, so columns added to the
                // configuration later are not added to a table that already exists.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS suishitsu_kanri (" + string.Join(", ", columns) + ");"
                                + "CREATE TABLE IF NOT EXISTS uten_judge_uryou_setting (" + string.Join(", ", utenColumns) + ");"
                                + "CREATE TABLE IF NOT EXISTS suishitsu_kanri_setting (" + string.Join(", ", printColumns) + ");"
                                + "CREATE TABLE IF NOT EXISTS print_form_setting (form_no INTEGER PRIMARY KEY, name TEXT);";
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// 処理場の全データの晴天日を判定し直す（晴天：○、雨天：NULL）
    /// </summary>
    public static void judgeSeitenUpdateDB(string kanrisya, string syorijou)
    {
        // Dates are collected first and the reader is closed before the update transaction starts
        // on the same connection.
        List<DateTime> days = new List<DateTime>();
        using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
        {
            conn.Open();
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT DISTINCT sokutei_dt FROM suishitsu_kanri WHERE kanrisya=@kanrisya AND syorijou=@syorijou AND del_flg IS NULL;";
                cmd.Parameters.AddWithValue("@kanrisya", kanrisya);
                cmd.Parameters.AddWithValue("@syorijou", syorijou);
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // sokutei_dt is stored as text; it is parsed here and written back below
                        // in the same "yyyy-MM-dd HH:mm:ss" form so the WHERE clause matches.
                        days.Add(DateTime.Parse(reader.GetString(0)));
                    }
                }
            }

            // All updates run in one transaction, so a failure part way leaves every mark
            // unchanged.
            using (SQLiteTransaction trans = conn.BeginTransaction())
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "UPDATE suishitsu_kanri SET seiten=@seiten WHERE kanrisya=@kanrisya AND syorijou=@syorijou AND sokutei_dt=@sokutei_dt AND del_flg IS NULL;";
                foreach (DateTime day in days)
                {
                    cmd.Parameters.Clear();
                    // A dry day is stored as "○" and any other day as NULL, which also clears a
                    // mark that an earlier run set.
                    cmd.Parameters.AddWithValue("@seiten", Calculate2ndValue.judgeSeiten(kanrisya, syorijou, day) ? "○" : null);
                    cmd.Parameters.AddWithValue("@kanrisya", kanrisya);
                    cmd.Parameters.AddWithValue("@syorijou", syorijou);
                    cmd.Parameters.AddWithValue("@sokutei_dt", day.ToString("yyyy-MM-dd HH:mm:ss"));
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
        }
    }

    /// <summary>
    /// 帳票設定の初回状態を行に表記（無い帳票の行を作る）
    /// </summary>
    public static void setPrintFormRow()
    {
        using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
        {
            conn.Open();
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "INSERT OR IGNORE INTO print_form_setting (form_no, name) VALUES (@form_no, @name);";
                for (int i = 1; i <= MaxSizeConfig.maxPrintForm; i++)
                {
                    string[] printSet = SettingPrintSet.getSet[i - 1];
                    // The default form name is the first entry of the preset; an empty first entry
                    // falls back to "帳票" plus the form number.
                    string name = printSet.Length > 0 && printSet[0] != "" ? printSet[0] : "帳票" + i;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@form_no", i);
                    cmd.Parameters.AddWithValue("@name", name);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>
    /// 各列の帳票印刷設定の行が無ければ作る（初期値はSettingPrintSetの列）
    /// </summary>
    public static void setSuishitsuKanriRow()
    {
        List<string[]> printSets = SettingPrintSet.getSet;
        string names = "column_name";
        string values = "@column_name";
        for (int i = 1; i <= MaxSizeConfig.maxPrintForm; i++)
        {
            names += ", printform" + i;
            values += ", @printform" + i;
        }
        using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
        {
            conn.Open();
            using (SQLiteTransaction trans = conn.BeginTransaction())
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                // The column list and placeholders are built once; column_name is the primary key,
                // so columns that already have a row keep their current flags.
                cmd.CommandText = "INSERT OR IGNORE INTO suishitsu_kanri_setting (" + names + ") VALUES (" + values + ");";
                foreach (ColumnConfig cc in ColumnsConfigSet.getSet)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@column_name", cc.Name);
                    for (int i = 1; i <= MaxSizeConfig.maxPrintForm; i++)
                    {
                        // Index 0 of each preset holds the form name, so only a match at index 1
                        // or later sets the flag; for example uryou gets 1 for printform1 and 0
                        // for the other forms.
                        cmd.Parameters.AddWithValue("@printform" + i, Array.IndexOf(printSets[i - 1], cc.Name) > 0 ? 1 : 0);
                    }
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
        }
    }
}
