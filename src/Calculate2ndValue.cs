/*
 * Derives secondary numeric values for one record, reading inputs either from a DataGridView row
 * or from a list of ColumnConfig objects that hold temporary values. judgeSeiten opens a SQLite
 * connection and counts suishitsu_kanri rows whose uryou reaches per-day thresholds from
 * SyorijouConfigSet, for the given date and the two days before it. calc2ndDecimal picks a formula
 * by the target column name through a long else-if chain. It reads its inputs through
 * calc2ndGetDgv1RowCell and calc2ndGetDgv1RowCellStr, lets some SyorijouConfigSet.getConfigString
 * settings choose input columns, and passes most results through ColumnsConfigSet.roundingByName.
 * When a required input is missing or a denominator is not positive, the result is null rather
 * than a number.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// The class declares no fields, so calls can come in any order. A calc2ndDecimal call never
    /// sees results of earlier calls unless those values are already stored in the row or the
    /// config list it is given.
    /// </summary>
    public static class Calculate2ndValue
    {
        /// <summary>
        /// Returns false as soon as the table holds at least one row for this kanrisya and syorijou
        /// with a null del_flg whose uryou reaches the threshold set for that day offset: cDate,
        /// the day before, or two days before. Returns true otherwise, including when no threshold
        /// is configured at all. Only the calendar date of cDate is used; its time of day is
        /// dropped by the format below.
        /// </summary>
        public static bool judgeSeiten(string kanrisya, string syorijou, DateTime cDate)
        {
            // 雨量の設定値を取得
            decimal? utenLLUryouDay0 = SyorijouConfigSet.getUtenLLUryouDay0(kanrisya, syorijou);
            // The day1 and day2 thresholds apply to the previous day and the one before it, as the
            // date strings below show. Each may be null, and a null threshold removes that day
            // from the check completely.
            decimal? utenLLUryouDay1 = SyorijouConfigSet.getUtenLLUryouDay1(kanrisya, syorijou);
            decimal? utenLLUryouDay2 = SyorijouConfigSet.getUtenLLUryouDay2(kanrisya, syorijou);

            // sokutei_dt is compared as exact text, so these strings must have the same layout as
            // the stored values. A stored value with a nonzero time part or a different date
            // layout would never match. For a cDate late in the evening, day0 is still midnight of
            // that calendar day.
            string day0 = cDate.ToString("yyyy-MM-dd") + " 00:00:00";
            string day1 = cDate.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00";
            string day2 = cDate.AddDays(-2).ToString("yyyy-MM-dd") + " 00:00:00";

            // 雨量データとの照合
            using (SQLiteConnection cnn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                cnn.Open();
                using (SQLiteCommand cmd = cnn.CreateCommand())
                {
                    // WHERE句抽出
                    string strWhereEtc = "";
                    // The thresholds are written into the SQL text using the format configured for
                    // the uryou column, so each literal has the same form that the column uses
                    // elsewhere.
                    string uryouFormat = ColumnsConfigSet.nameToFormat("uryou");
                    // Each configured day adds one group: its date, a null del_flg, and uryou at
                    // least its threshold. Example: with thresholds 50, null and 80, the string
                    // becomes the day0 group with 50, then " OR ", then the day2 group with 80;
                    // day1 does not appear.
                    if (utenLLUryouDay0.HasValue)
                    {
                        strWhereEtc += "sokutei_dt='" + day0 + "' AND del_flg IS NULL AND uryou>=" + FunctionForDatabase.decConvForDB(utenLLUryouDay0, uryouFormat);
                    }
                    if (utenLLUryouDay1.HasValue)
                    {
                        // The separator is added only after an earlier group, so the string never
                        // starts with " OR ", whichever subset of the three thresholds is set.
                        if (strWhereEtc != "")
                        {
                            strWhereEtc += " OR ";
                        }
                        strWhereEtc += "sokutei_dt='" + day1 + "' AND del_flg IS NULL AND uryou>=" + FunctionForDatabase.decConvForDB(utenLLUryouDay1, uryouFormat);
                    }
                    if (utenLLUryouDay2.HasValue)
                    {
                        if (strWhereEtc != "")
                        {
                            strWhereEtc += " OR ";
                        }
                        strWhereEtc += "sokutei_dt='" + day2 + "' AND del_flg IS NULL AND uryou>=" + FunctionForDatabase.decConvForDB(utenLLUryouDay2, uryouFormat);
                    }
                    // SQL evaluates AND before OR, so without these parentheses every day group
                    // after the first would escape the kanrisya and syorijou filter and could
                    // count rows of other records.
                    if (strWhereEtc != "")
                    {
                        strWhereEtc = " AND (" + strWhereEtc + ")";
                    }
                    else
                    {
                        // With no threshold configured, the condition becomes always false.
                        // COUNT(*) then yields 0 and the method returns true, instead of counting
                        // every row of the pair.
                        strWhereEtc = " AND 1=0";
                    }

                    // COUNT(*) without GROUP BY yields exactly one row even when nothing matches,
                    // so a single read below is enough to get the count.
                    cmd.CommandText = @"SELECT" +
                                         " COUNT(*)" +
                                     " FROM" +
                                         " suishitsu_kanri" +
                                     " WHERE" +
                                         " kanrisya=@kanrisya" +
                                         " AND" +
                                         " syorijou=@syorijou" +
                                         strWhereEtc +
                                     ";";
                    // Only kanrisya and syorijou are bound as parameters; the dates and thresholds
                    // were already placed in the command text above.
                    cmd.Parameters.AddWithValue("@kanrisya", kanrisya);
                    cmd.Parameters.AddWithValue("@syorijou", syorijou);
                    using (SQLiteDataReader sdrKs1 = cmd.ExecuteReader())
                    {
                        // Moves to the single result row; the condition below checks HasRows and
                        // IsDBNull before taking the count.
                        sdrKs1.Read();
                        // Any count of 1 or more means at least one configured day reached its
                        // threshold. Example: one matching row on day1 only gives a count of 1, so
                        // the method returns false.
                        if (sdrKs1.HasRows && !sdrKs1.IsDBNull(0) && sdrKs1.GetInt32(0) >= 1)
                        {
                            return false;
                        }
                    }
                }
            }
            // Reached when the count was 0, or when no usable value was read.
            return true;
        }

        // 現在の計算方法から算出
        public static decimal? calc2ndDecimal(string kanrisya, string syorijou, string ccName, DataGridViewRow dgv1Row = null, List<ColumnConfig> ccSet = null)
        {
            // スプレッドをループさせる際の参照項目(ポンプ場)
            int iLoop = 1;
            // スプレッドをループさせる際の参照項目(反応タンク)
            int iLoop2 = 1;
            // スプレッドをループさせる際の参照項目(濃縮機・消化タンク)
            int iLoop5 = 1;
            // スプレッドをループさせる際の参照項目(脱水機)
            int iLoop6 = 1;
            // スプレッドをループ後の合計値
            decimal dSum;

            // 100
            const int Ataia100 = 100;

            // 1000
            const int Ataia1000 = 1000;

            // dRes stays null unless the branch chosen for ccName reaches its assignment; a ccName
            // that matches no branch also returns null. The loop counters declared above start at
            // 1 and are never reset, but each call takes only one branch, so every loop still
            // starts at unit 1. Branches fall into a few shapes: sums over numbered units that
            // skip empty cells, averages over tanks, ratios guarded by a positive denominator, and
            // products scaled by 100 and 1000. Most computed values go through roundingByName with
            // the target column's name.
            decimal? dRes = null;

            // テンプレートから下水処理場の設定を取得
            SyorijouConfigSet.getConfigString(kanrisya, syorijou, 1);

            // Sums wv_pumpjou_1 up to wv_pumpjou_N, where N is MaxSizeConfig.maxPumpjou. Empty or
            // unparsable cells are skipped rather than counted as zero. iNotNullCount separates an
            // all-empty set, which gives null, from values that add up to 0, which give 0.
            // Example: 120, empty and 80 give 200. Plain sums like this one are not rounded.
            if (ccName == "wv_pumpjou_all")
            {
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("wv_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ee_pumpjou_all")
            {
                // Same sum over the ee_pumpjou_ columns. Null comes back only when every station
                // is empty.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ee_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "v_hao_pumpjou_all")
            {
                // Only station numbers from 1 to maxPumpjou are read, so a column with a higher
                // number is ignored even if the grid has it.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("v_hao_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "v_lo_pumpjou_all")
            {
                // Same station sum over v_lo_pumpjou_. Example: 10 and 15 at stations 1 and 3 with
                // station 2 empty give 25.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("v_lo_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "v_chinsa_pumpjou_all")
            {
                // Same station sum over v_chinsa_pumpjou_. A cell holding text that does not parse
                // as a decimal counts as empty.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("v_chinsa_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "v_shisa_pumpjou_all")
            {
                // Same station sum over v_shisa_pumpjou_. A negative cell value is added as it is,
                // so the total can drop below any single station value.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("v_shisa_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ee_extra")
            {
                // r2 and r3 are added and r4, r5 and r6 are subtracted, with any missing input
                // counted as 0. The result is null only when all five are missing. Example: 1000 +
                // 200 - 300 - 400 - 100 = 400. With only r4 present as 300, the result is -300.
                // The value is not rounded.
                decimal? r2 = calc2ndGetDgv1RowCell("ee_juden", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ee_jikahatsu", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ee_jounaipump", dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ee_mizusyori", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("ee_odeisyori", dgv1Row, ccSet);

                if (r2 != null || r3 != null || r4 != null || r5 != null || r6 != null)
                {
                    dSum = 0;
                    dSum += r2 ?? 0;
                    dSum += r3 ?? 0;
                    dSum -= r4 ?? 0;
                    dSum -= r5 ?? 0;
                    dSum -= r6 ?? 0;

                    dRes = dSum;
                }
            }
            else if (ccName == "h_syochin")
            {
                // pv_syochin is divided by a flow column chosen through setting 1 of
                // getConfigString, then multiplied by 24.
                decimal? r2 = calc2ndGetDgv1RowCell("pv_syochin", dgv1Row, ccSet);
                decimal? r3 = null;
                // The setting text decides which of three flow columns becomes the denominator.
                // Any other text, including null, leaves r3 null, so the result is null.
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 1))
                {
                    case "初沈流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r3 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                if (r2 != null && r3 != null)
                {
                    // Requiring a positive flow avoids division by zero and also yields null for a
                    // negative flow. Example: 600 / 14400 * 24 = 1, then rounded by the rule for
                    // h_syochin.
                    if (r3 > 0)
                    {
                        decimal dBun = (decimal)r2 / (decimal)r3 * 24;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "ov_nama")
            {
                // Adds the four ov_nama_ parts, with missing parts counted as 0. The result is
                // null only when all four are missing. Example: 30, empty, 20 and 10 give 60.
                decimal? r2 = calc2ndGetDgv1RowCell("ov_nama_nousyuku", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_nama_syouka", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_nama_dassui", dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ov_nama_jougai", dgv1Row, ccSet);

                if (r2 != null || r3 != null || r4 != null || r5 != null)
                {
                    dSum = 0;
                    dSum += r2 ?? 0;
                    dSum += r3 ?? 0;
                    dSum += r4 ?? 0;
                    dSum += r5 ?? 0;

                    dRes = dSum;
                }
            }
            else if (ccName == "sg_nama")
            {
                // Reads the four ov_nama_ parts again instead of the ov_nama cell. The result
                // therefore does not depend on ov_nama having been computed and stored first.
                decimal? r2 = calc2ndGetDgv1RowCell("ov_nama_nousyuku", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_nama_syouka", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_nama_dassui", dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ov_nama_jougai", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("oc_nama", dgv1Row, ccSet);

                // oc_nama is required. Without it the result is null even when some volume parts
                // exist.
                if (r6 != null && (r2 != null || r3 != null || r4 != null || r5 != null))
                {
                    dSum = 0;
                    dSum += r2 ?? 0;
                    dSum += r3 ?? 0;
                    dSum += r4 ?? 0;
                    dSum += r5 ?? 0;

                    // The volume sum is multiplied by oc_nama, divided by 100 and multiplied by
                    // 1000, then rounded. Example: sum 60 and oc_nama 2.5 give 60 * 2.5 / 100 *
                    // 1000 = 1500.
                    decimal dBun = dSum * (decimal)r6 / 100 * 1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "ss_jokyo_syo_etsuryuu")
            {
                // Compares ss_syo_etsuryuu with ss_syo_ryuunyuu: the drop relative to
                // ss_syo_ryuunyuu, times 100.
                decimal? r2 = calc2ndGetDgv1RowCell("ss_syo_ryuunyuu", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ss_syo_etsuryuu", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    if (r2 > 0)
                    {
                        // Only ss_syo_ryuunyuu has to be positive. A second value above the first
                        // gives a negative result. Example: 200 and 150 give (200 - 150) / 200 *
                        // 100 = 25; 200 and 250 give -25.
                        decimal dBun = (decimal)(r2 - r3) / (decimal)r2 * 100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "wt_hannoutank_all")
            {
                // Averages instead of summing. The total of the non-empty tank values from 1 to
                // maxHannoutank is divided by how many there were, so empty tanks do not pull the
                // mean down. Example: 20, empty and 22 give 42 / 2 = 21, then rounded by the
                // wt_hannoutank_all rule.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("wt_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    // iNotNullCount is at least 1 inside this block, so this division is never by
                    // zero.
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "ph_hannoutank_all")
            {
                // Same averaging over ph_hannoutank_ tanks. A tank whose cell text does not parse
                // as a decimal counts as empty and is left out of the divisor.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ph_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "sv_hannoutank_all")
            {
                // Mean of sv_hannoutank_ over tanks with a value. Example: 30, 40 and 35 give 35.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("sv_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "mldo_p_hannoutank_all")
            {
                // Mean of mldo_p_hannoutank_ over tanks with a value. Example: 1.5 and empty give
                // 1.5, since the empty tank is excluded from the count.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("mldo_p_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "mldo_a_hannoutank_all")
            {
                // Mean of mldo_a_hannoutank_ over tanks with a value. The result is null only when
                // every tank is empty.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("mldo_a_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "mlss_hannoutank_all")
            {
                // The mlss_hannoutank_ cells averaged here are also per-tank inputs of the vsspss,
                // svi, bodpmlss and srt branches below, and each of those branches reads the tank
                // cells directly rather than this average.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("mlss_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "mlvss_hannoutank_all")
            {
                // Mean of mlvss_hannoutank_ over tanks with a value, rounded by this column's
                // rule.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("mlvss_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "vsspss_hannoutank_all")
            {
                // Averages per-tank ratios, not a ratio of averages. Each tank with both values
                // and a positive mlss contributes mlvss / mlss * 100, and the mean is taken over
                // those tanks only.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("mlss_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    decimal? r3 = calc2ndGetDgv1RowCell("mlvss_hannoutank_" + iLoop2, dgv1Row, ccSet);

                    if (r2 != null && r3 != null)
                    {
                        if (r2 > 0)
                        {
                            // Example: tank 1 gives 1600 / 2000 * 100 = 80 and tank 2 gives 1400 /
                            // 2000 * 100 = 70, so the mean is 75. A tank with mlss 0 is left out
                            // of both the sum and the count.
                            dSum += (decimal)r3 / (decimal)r2 * 100;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "svi_hannoutank_all")
            {
                // Per tank, sv * 10000 / mlss, averaged over tanks that have both values and a
                // positive mlss.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("mlss_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    decimal? r3 = calc2ndGetDgv1RowCell("sv_hannoutank_" + iLoop2, dgv1Row, ccSet);

                    if (r2 != null && r3 != null)
                    {
                        if (r2 > 0)
                        {
                            // Example: sv 30 and mlss 2000 give 30 * 10000 / 2000 = 150. A second
                            // tank at sv 25 and mlss 2500 gives 100, so the mean is 125 before
                            // rounding.
                            dSum += (decimal)r3 * 10000 / (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "bodpmlss_hannoutank_all")
            {
                // The flow r2 is chosen by setting 2, the same setting that ar_hannoutank_all and
                // st_hannoutank_all use. An unrecognized setting leaves r2 null, so the result is
                // null.
                decimal? r2 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 2))
                {
                    case "初沈流入水量":
                        r2 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r2 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r2 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }
                // wv_kani is optional. It is replaced by 0 only after the other inputs have passed
                // their checks.
                decimal? r3 = calc2ndGetDgv1RowCell("wv_kani", dgv1Row, ccSet);
                // r4 starts as bod_syo_etsuryuu, and the switch below may replace it. With any
                // other setting 6 text this starting value stays. The per-tank
                // bodpmlss_hannoutank_ branch instead starts r4 at null.
                decimal? r4 = calc2ndGetDgv1RowCell("bod_syo_etsuryuu", dgv1Row, ccSet);

                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 6))
                {
                    case "初沈越流水質":
                        r4 = calc2ndGetDgv1RowCell("bod_syo_etsuryuu", dgv1Row, ccSet);
                        break;
                    case "流入水質":
                        r4 = calc2ndGetDgv1RowCell("bod_ryuunyuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }
                decimal? r5 = calc2ndGetDgv1RowCell("pv_hannoutank", dgv1Row, ccSet);

                // pv_hannoutank must be positive because it is a factor in every per-tank
                // denominator below.
                if (r2 != null && r4 != null && r5 != null)
                {
                    if (r5 > 0)
                    {
                        r3 = r3 ?? 0;
                        dSum = 0;
                        int iNotNullCount = 0;

                        for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                        {
                            decimal? r6 = calc2ndGetDgv1RowCell("mlss_hannoutank_" + iLoop2, dgv1Row, ccSet);
                            if (r6 != null)
                            {
                                if (r6 > 0)
                                {
                                    // Each tank adds (flow - wv_kani) * r4 / (pv_hannoutank * its
                                    // mlss); tanks without a positive mlss are skipped. Example:
                                    // flow 10000, wv_kani 0, r4 150, pv_hannoutank 5000 and mlss
                                    // 2000 give 1500000 / 10000000 = 0.15. A second tank at mlss
                                    // 2500 gives 0.12, so the mean is 0.135.
                                    dSum += ((decimal)r2 - (decimal)r3) * (decimal)r4 / ((decimal)r5 * (decimal)r6);
                                    ++iNotNullCount;
                                }
                            }
                        }
                        // If no tank had a positive mlss, the result stays null even though the
                        // other inputs were present.
                        if (iNotNullCount > 0)
                        {
                            decimal dBun = dSum / iNotNullCount;
                            dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                            dRes = dBun;
                        }
                    }
                }
            }
            else if (ccName == "ar_hannoutank_all")
            {
                // av_hannoutank_all is read as an existing cell value. This method does not
                // compute it, so it must already be filled in the row or the config list.
                decimal? r2 = calc2ndGetDgv1RowCell("av_hannoutank_all", dgv1Row, ccSet);

                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 2))
                {
                    case "初沈流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r3 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                decimal? r4 = calc2ndGetDgv1RowCell("wv_kani", dgv1Row, ccSet);


                // The denominator is the chosen flow minus wv_kani, with a missing wv_kani counted
                // as 0, and it must be positive. Example: av_hannoutank_all 40000, flow 10500 and
                // wv_kani 500 give 40000 / 10000 = 4.
                if (r2 != null && r3 != null && (decimal)r3 - (r4 ?? 0) > 0)
                {
                    decimal dBun = (decimal)r2 / ((decimal)r3 - (r4 ?? 0));
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "st_hannoutank_all")
            {
                // Divides pv_hannoutank by the same net flow as ar_hannoutank_all, then multiplies
                // by 24.
                decimal? r2 = calc2ndGetDgv1RowCell("pv_hannoutank", dgv1Row, ccSet);

                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 2))
                {
                    case "初沈流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r3 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                decimal? r4 = calc2ndGetDgv1RowCell("wv_kani", dgv1Row, ccSet);

                if (r2 != null && r3 != null && (decimal)r3 - (r4 ?? 0) > 0)
                {
                    // Example: 5000 / (10500 - 500) * 24 = 12, then rounded by the
                    // st_hannoutank_all rule.
                    decimal dBun = (decimal)r2 / ((decimal)r3 - (r4 ?? 0)) * 24;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "srt_hannoutank_all")
            {
                // Combines pv_hannoutank, the five ov_yj_ parts, rsss_hensou, a flow chosen by
                // setting 2 and an ss value chosen by setting 5.
                decimal? r2 = calc2ndGetDgv1RowCell("pv_hannoutank", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_yj_syochin", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_yj_nousyuku", dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ov_yj_syouka", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("ov_yj_dassui", dgv1Row, ccSet);
                decimal? r7 = calc2ndGetDgv1RowCell("ov_yj_jougai", dgv1Row, ccSet);
                decimal? r8 = calc2ndGetDgv1RowCell("rsss_hensou", dgv1Row, ccSet);
                decimal? r9 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 2))
                {
                    case "初沈流入水量":
                        r9 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r9 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r9 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                decimal? r10 = null;
                // Setting 5 offers only two choices here. Any other text leaves r10 null, so the
                // result is null.
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 5))
                {
                    case "塩混出口水質":
                        r10 = calc2ndGetDgv1RowCell("ss_enkondeguchi", dgv1Row, ccSet);
                        break;
                    case "放流口水質":
                        r10 = calc2ndGetDgv1RowCell("ss_houryuukou", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                // The five ov_yj_ parts are added with missing ones counted as 0 before the
                // checks, so dSum may be 0 and the formula still runs.
                dSum = 0;
                dSum += r3 ?? 0;
                dSum += r4 ?? 0;
                dSum += r5 ?? 0;
                dSum += r6 ?? 0;
                dSum += r7 ?? 0;

                // The denominator dSum * rsss_hensou + (flow - dSum) * r10 must be positive. It is
                // tested here and computed again in the division below.
                if (r2 != null && r8 != null && r9 != null && r10 != null
                    && (dSum * (decimal)r8 + ((decimal)r9 - dSum) * (decimal)r10) > 0)
                {
                    decimal dSushi = 0;
                    int iNotNullCount = 0;

                    for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                    {
                        // The tank mlss values are averaged over non-empty tanks, and that mean is
                        // used once. bodpmlss_hannoutank_all instead averages per-tank results.
                        decimal? r11 = calc2ndGetDgv1RowCell("mlss_hannoutank_" + iLoop2, dgv1Row, ccSet);
                        if (r11 != null)
                        {
                            dSushi += (decimal)r11;
                            ++iNotNullCount;
                        }

                    }
                    if (iNotNullCount > 0)
                    {
                        decimal dSan = dSushi / iNotNullCount;
                        // Example: pv 5000, mean mlss 2000, dSum 100, rsss_hensou 8000, flow 10000
                        // and r10 10 give 10000000 / (800000 + 99000), about 11.12 before
                        // rounding.
                        decimal dBun = (decimal)r2 * dSan / (dSum * (decimal)r8 + ((decimal)r9 - dSum) * (decimal)r10);
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "orp_ken_hannoutank_all")
            {
                // Mean of orp_ken_hannoutank_ over tanks with a value. Negative readings are
                // averaged as they are; no sign check is made.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("orp_ken_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "orp_kou_hannoutank_all")
            {
                // Mean of orp_kou_hannoutank_ over tanks with a value. Example: -50 and -70 give
                // -60.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("orp_kou_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "rr_zen_hannoutank_all")
            {
                // Mean of rr_zen_hannoutank_ over tanks with a value, rounded by the
                // rr_zen_hannoutank_all rule.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("rr_zen_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "rr_kou_hannoutank_all")
            {
                // Mean of rr_kou_hannoutank_ over tanks with a value; null only when every tank is
                // empty.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop2 <= MaxSizeConfig.maxHannoutank; iLoop2++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("rr_kou_hannoutank_" + iLoop2, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    decimal dBun = dSum / iNotNullCount;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);
                    dRes = dBun;
                }
            }
            else if (ccName == "vsspss_hensou")
            {
                // 返送汚泥率VSS / 返送汚泥率SS * 100

                decimal? r2 = calc2ndGetDgv1RowCell("rsvss_hensou", dgv1Row, ccSet);
                // A single ratio rather than a per-tank average, and rsss_hensou must be positive.
                // Example: rsvss_hensou 6400 and rsss_hensou 8000 give 80.
                decimal? r3 = calc2ndGetDgv1RowCell("rsss_hensou", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    if (r3 > 0)
                    {
                        decimal dBun = (decimal)r2 / (decimal)r3 * 100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "svi_hensou")
            {
                // 返送汚泥率SV / 返送汚泥率SS * 10000

                decimal? r2 = calc2ndGetDgv1RowCell("sv_hensou", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("rsss_hensou", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    if (r3 > 0)
                    {
                        // Multiplying before dividing matches the per-tank svi form. Example:
                        // sv_hensou 90 and rsss_hensou 8000 give 90 * 10000 / 8000 = 112.5 before
                        // rounding.
                        decimal dBun = (decimal)r2 * 10000 / (decimal)r3;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "h_syuuchin")
            {
                // Unlike h_syochin, this branch uses setting 3 and subtracts wv_kani from the
                // chosen flow.
                decimal? r2 = calc2ndGetDgv1RowCell("pv_syuuchin", dgv1Row, ccSet);
                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 3))
                {
                    case "初沈流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r3 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }
                decimal? r4 = calc2ndGetDgv1RowCell("wv_kani", dgv1Row, ccSet);
                // A missing wv_kani becomes 0 before the subtraction. A null r4 would make r3 - r4
                // null, the comparison below false, and the result null.
                r4 = r4 ?? 0;

                // Example: pv_syuuchin 3000, flow 10500 and wv_kani 500 give 3000 / 10000 * 24 =
                // 7.2.
                if (r2 != null && r3 != null && (r3 - r4) > 0)
                {
                    decimal dBun = (decimal)r2 / ((decimal)r3 - (decimal)r4) * 24;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "or_hensou")
            {
                // Uses setting 3 and the net-flow denominator like h_syuuchin, but scales by 100
                // instead of 24. Example: ov_hensou 5000 over a net flow of 10000 gives 50.
                decimal? r2 = calc2ndGetDgv1RowCell("ov_hensou", dgv1Row, ccSet);

                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 3))
                {
                    case "初沈流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r3 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                decimal? r4 = calc2ndGetDgv1RowCell("wv_kani", dgv1Row, ccSet);
                r4 = r4 ?? 0;

                if (r2 != null && r3 != null && (r3 - r4) > 0)
                {
                    decimal dBun = (decimal)r2 / ((decimal)r3 - (decimal)r4) * 100;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "ov_yojou")
            {
                // Adds the five ov_yj_ parts with missing ones counted as 0. Example: 10, empty,
                // 20, empty and 5 give 35.
                decimal? r2 = calc2ndGetDgv1RowCell("ov_yj_syochin", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_yj_nousyuku", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_yj_syouka", dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ov_yj_dassui", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("ov_yj_jougai", dgv1Row, ccSet);

                if (r2 != null || r3 != null || r4 != null || r5 != null || r6 != null)
                {
                    dSum = 0;
                    dSum += r2 ?? 0;
                    dSum += r3 ?? 0;
                    dSum += r4 ?? 0;
                    dSum += r5 ?? 0;
                    dSum += r6 ?? 0;
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_yojou")
            {
                decimal? r2 = calc2ndGetDgv1RowCell("ov_yj_syochin", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_yj_nousyuku", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_yj_syouka", dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ov_yj_dassui", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("ov_yj_jougai", dgv1Row, ccSet);
                // Same shape as sg_nama, with the five ov_yj_ parts and oc_yojou. Example: sum 35
                // and oc_yojou 0.8 give 35 * 0.8 / 100 * 1000 = 280.
                decimal? r7 = calc2ndGetDgv1RowCell("oc_yojou", dgv1Row, ccSet);

                if ((r2 != null || r3 != null || r4 != null || r5 != null || r6 != null) && r7 != null)
                {
                    dSum = 0;
                    dSum += r2 ?? 0;
                    dSum += r3 ?? 0;
                    dSum += r4 ?? 0;
                    dSum += r5 ?? 0;
                    dSum += r6 ?? 0;

                    decimal dBun = dSum * (decimal)r7 / 100 * 1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "mr_jia")
            {
                // Multiplies wv_jia, gs_jia and er_jia together and by 10, then divides by a flow
                // chosen through setting 4. All four inputs are required.
                decimal? r2 = calc2ndGetDgv1RowCell("wv_jia", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("gs_jia", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("er_jia", dgv1Row, ccSet);

                decimal? r5 = null;
                // Setting 4 offers two flow columns, without the 初沈流入水量 option of settings 1 to 3.
                // Any other text gives a null result.
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 4))
                {
                    case "放流水量":
                        r5 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r5 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }


                if (r2 != null && r3 != null && r4 != null && r5 != null)
                {
                    if (r5 > 0)
                    {
                        // Example: 2 * 3 * 4 * 10 / 60 = 4, then rounded by the mr_jia rule.
                        decimal dBun = (decimal)r2 * (decimal)r3 * (decimal)r4 * 10 / (decimal)r5;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "min_enkon")
            {
                // Divides pv_enkon by the net flow chosen through setting 4, then multiplies by 24
                // and by 60.
                decimal? r2 = calc2ndGetDgv1RowCell("pv_enkon", dgv1Row, ccSet);
                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 4))
                {
                    case "放流水量":
                        r3 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r3 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                decimal? r4 = calc2ndGetDgv1RowCell("wv_kani", dgv1Row, ccSet);
                r4 = r4 ?? 0;

                if (r2 != null && r3 != null)
                {
                    if (r3 - r4 > 0)
                    {
                        // Example: pv_enkon 100, flow 14400 and wv_kani 0 give 100 / 14400 * 24 *
                        // 60 = 10.
                        decimal dBun = (decimal)r2 / ((decimal)r3 - (decimal)r4) * 24 * 60;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "cod_jokyo_sougou")
            {
                // The drop from cod_ryuunyuu to the outlet value chosen by setting 5, relative to
                // cod_ryuunyuu, times 100. The bod_ and ss_ branches below use the same form.
                decimal? r2 = calc2ndGetDgv1RowCell("cod_ryuunyuu", dgv1Row, ccSet);

                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 5))
                {
                    case "塩混出口水質":
                        r3 = calc2ndGetDgv1RowCell("cod_enkondeguchi", dgv1Row, ccSet);
                        break;
                    case "放流口水質":
                        r3 = calc2ndGetDgv1RowCell("cod_houryuukou", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                if (r2 != null && r3 != null)
                {
                    if (r2 > 0)
                    {
                        // Example: 200 and 10 give 190 / 200 * 100 = 95. An outlet value above the
                        // inflow value gives a negative result.
                        decimal dBun = (decimal)(r2 - r3) / (decimal)r2 * 100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "bod_jokyo_sougou")
            {
                // Same form with bod_ columns. Example: 180 and 9 give 95.
                decimal? r2 = calc2ndGetDgv1RowCell("bod_ryuunyuu", dgv1Row, ccSet);

                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 5))
                {
                    case "塩混出口水質":
                        r3 = calc2ndGetDgv1RowCell("bod_enkondeguchi", dgv1Row, ccSet);
                        break;
                    case "放流口水質":
                        r3 = calc2ndGetDgv1RowCell("bod_houryuukou", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                if (r2 != null && r3 != null)
                {
                    if (r2 > 0)
                    {
                        decimal dBun = (decimal)(r2 - r3) / (decimal)r2 * 100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "ss_jokyo_sougou")
            {
                // Same form with ss_ columns. If setting 5 names neither listed option, the outlet
                // value is null and so is the result.
                decimal? r2 = calc2ndGetDgv1RowCell("ss_ryuunyuu", dgv1Row, ccSet);

                decimal? r3 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 5))
                {
                    case "塩混出口水質":
                        r3 = calc2ndGetDgv1RowCell("ss_enkondeguchi", dgv1Row, ccSet);
                        break;
                    case "放流口水質":
                        r3 = calc2ndGetDgv1RowCell("ss_houryuukou", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }

                if (r2 != null && r3 != null)
                {
                    if (r2 > 0)
                    {
                        decimal dBun = (decimal)(r2 - r3) / (decimal)r2 * 100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "ov_nousyukuki_input_juuryoku")
            {
                // Adds ov_nousyukuki_ only for units whose type_nousyukuki_ text is exactly 重力式. A
                // type with extra spaces or another spelling does not match.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    // The type is read as text, so the comparison uses the string form of the
                    // cell. A unit with no type yields null here.
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp == "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ov_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_nousyukuki_input_ex")
            {
                // The != test also takes units whose type is null. This branch and the one above
                // therefore split the units into two groups with no overlap.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    // Because the two type branches partition the units, their totals add up to
                    // ov_nousyukuki_input_all whenever every unit has a value.
                    if (strTemp != "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ov_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_nousyukuki_input_all")
            {
                // Sums every unit up to maxNousyukuki, whatever its type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ov_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_nousyukuki_input_juuryoku")
            {
                // For each 重力式 unit with both oci and ov, ov * oci / 100 * 1000 is rounded by this
                // column's rule before it is added. The total is therefore a sum of rounded terms.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp == "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("oci_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            // Example: units with ov 50 and oci 2, and with ov 30 and oci 1.5,
                            // give 1000 and 450, for a total of 1450. Rounding each term first can
                            // differ slightly from rounding the total.
                            dSum += ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_nousyukuki_input_ex")
            {
                // Same rounded weight sum for units whose type is not 重力式, including units without
                // a type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp != "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("oci_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_nousyukuki_input_all")
            {
                // Covers all units. A unit that lacks oci is skipped here, while the summed
                // dassuiki weight branches below count a missing oci as 0.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("oci_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                    if (r2 != null && r3 != null)
                    {
                        dSum += ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_gyousyuuzai_nousyukuki_juuryoku")
            {
                // Per 重力式 unit, v_gyousyuuzai * oc_gyousyuuzai / 100, rounded before summing; both
                // values are required. Example: 200 and 0.5 give 1.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp == "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_gyousyuuzai_nousyukuki_ex")
            {
                // Same rounded product sum for the other nousyukuki units, including those without
                // a type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp != "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_gyousyuuzai_nousyukuki_all")
            {
                // Same product sum over all units. A unit missing either value adds nothing and is
                // not counted.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                    if (r2 != null && r3 != null)
                    {
                        dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_kihoujozai_nousyukuki_juuryoku")
            {
                // Same per-unit v * oc / 100 sum as the gyousyuuzai branches, using the kihoujozai
                // columns of 重力式 units.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp == "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("v_kihoujozai_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("oc_kihoujozai_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_kihoujozai_nousyukuki_ex")
            {
                // kihoujozai product sum for units whose type is not 重力式.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp != "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("v_kihoujozai_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("oc_kihoujozai_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_kihoujozai_nousyukuki_all")
            {
                // kihoujozai product sum over all units. Example: 150 * 0.2 / 100 = 0.3 and 100 *
                // 0.4 / 100 = 0.4 give 0.7.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("v_kihoujozai_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    decimal? r3 = calc2ndGetDgv1RowCell("oc_kihoujozai_nousyukuki_" + iLoop5, dgv1Row, ccSet);

                    if (r2 != null && r3 != null)
                    {
                        dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_nousyuku_output_all")
            {
                // Adds the two ov_nousyuku_output_ cells as they are stored, with a missing one
                // counted as 0. The result is null only when both are missing.
                decimal? r2 = calc2ndGetDgv1RowCell("ov_nousyuku_output_juuryoku", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyuku_output_ex", dgv1Row, ccSet);

                if (r2 != null || r3 != null)
                {
                    r2 = r2 ?? 0;
                    r3 = r3 ?? 0;

                    dSum = 0;
                    dSum += (decimal)r2;
                    dSum += (decimal)r3;

                    dRes = dSum;
                }
            }
            else if (ccName == "sg_nousyuku_output_juuryoku")
            {
                // Example: oc 3 and ov 40 give 40 * 3 / 100 * 1000 = 1200.
                decimal? r2 = calc2ndGetDgv1RowCell("oc_nousyuku_output_juuryoku", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyuku_output_juuryoku", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = (decimal)r3 * (decimal)r2 / 100 * 1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "sg_nousyuku_output_ex")
            {
                // Same weight formula for the _ex output pair, and both values are required.
                decimal? r2 = calc2ndGetDgv1RowCell("oc_nousyuku_output_ex", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyuku_output_ex", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = (decimal)r3 * (decimal)r2 / 100 * 1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "sg_nousyuku_output_all")
            {
                // Computes both parts again from their oc and ov inputs instead of reading the
                // sg_nousyuku_output_ cells. Each part needs both of its inputs.
                decimal? r2 = calc2ndGetDgv1RowCell("oc_nousyuku_output_juuryoku", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyuku_output_juuryoku", dgv1Row, ccSet);

                decimal? r4 = null;
                if (r2 != null && r3 != null)
                {
                    // Each part is rounded with the sg_nousyuku_output_all rule, because ccName is
                    // passed here rather than the single-part column name.
                    r4 = ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                }

                decimal? r5 = calc2ndGetDgv1RowCell("oc_nousyuku_output_ex", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("ov_nousyuku_output_ex", dgv1Row, ccSet);

                decimal? r7 = null;
                if (r5 != null && r6 != null)
                {
                    r7 = ColumnsConfigSet.roundingByName((decimal)r6 * (decimal)r5 / 100 * 1000, ccName);
                }

                // A part without both inputs counts as 0. If only the juuryoku inputs are present,
                // the result equals that part alone.
                if (r4 != null || r7 != null)
                {
                    r4 = r4 ?? 0;
                    r7 = r7 ?? 0;

                    dSum = 0;
                    dSum += (decimal)r4;
                    dSum += (decimal)r7;

                    dRes = dSum;
                }
            }
            else if (ccName == "dt_nousyukuki_juuryoku")
            {
                // Adds dt_nousyukuki_ for 重力式 units. Like the other plain sums, it is not rounded.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp == "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("dt_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "dt_nousyukuki_ex")
            {
                // Adds dt_nousyukuki_ for the other units, including those with no type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (strTemp != "重力式")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("dt_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "dt_nousyukuki_all")
            {
                // Adds dt_nousyukuki_ over every unit, whatever its type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxNousyukuki; iLoop5++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("dt_nousyukuki_" + iLoop5, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_syouka_input")
            {
                // Example: oc_syouka_input 2 and ov_syouka_input 100 give 100 * 2 / 100 * 1000 =
                // 2000.
                decimal? r2 = calc2ndGetDgv1RowCell("oc_syouka_input", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_syouka_input", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = (decimal)r3 * (decimal)r2 / 100 * 1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "sg_syouka_output")
            {
                // Same weight formula for the output pair. Example: 1.5 and 80 give 1200.
                decimal? r2 = calc2ndGetDgv1RowCell("oc_syouka_output", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_syouka_output", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = (decimal)r3 * (decimal)r2 / 100 * 1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "r_syouka")
            {
                // Combines oy_syouka_input and oy_syouka_output. A non-positive r2, or an r3 of
                // 100 or more, fails the guard and gives null.
                decimal? r2 = calc2ndGetDgv1RowCell("oy_syouka_input", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("oy_syouka_output", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    //1 - （1 - 投入有機分/有機分）/ ｛有機分（1-有機分）｝ × 100
                    if ((r2 * ((decimal)Ataia100 - r3)) > 0)
                    {
                        // The guard requires r2 * (100 - r3) to be positive, and that product is
                        // exactly the denominator here. Example: r2 80 and r3 70 give 1 - (20 *
                        // 70) / (80 * 30) = 1 - 1400 / 2400, about 0.4167, times 100 = 41.67
                        // before rounding.
                        decimal dBun = (1 - ((decimal)Ataia100 - (decimal)r2) * (decimal)r3 / ((decimal)r2 * ((decimal)Ataia100 - (decimal)r3))) * 100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "d_syouka")
            {
                // Divides pv_syouka by ov_syouka_input, which must be positive. Example: 3000 /
                // 100 = 30.
                decimal? r2 = calc2ndGetDgv1RowCell("pv_syouka", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_syouka_input", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    if (r3 > 0)
                    {
                        decimal dBun = (decimal)r2 / (decimal)r3;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "gr_syoukagas")
            {
                // Same division with v_syoukag_hassei as the numerator. Example: 1500 / 100 = 15.
                decimal? r2 = calc2ndGetDgv1RowCell("v_syoukag_hassei", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_syouka_input", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    if (r3 > 0)
                    {
                        decimal dBun = (decimal)r2 / (decimal)r3;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "dt_syoukatank_all")
            {
                // Uses the iLoop5 counter but runs to maxSyoukatank instead of maxNousyukuki.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop5 <= MaxSizeConfig.maxSyoukatank; iLoop5++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("dt_syoukatank_" + iLoop5, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_dassuiki_input_enshin")
            {
                // dassuiki units fall into three groups by their type_dassuiki_ text: 遠心分離,
                // ベルトプレス, and everything else. The _enshin, _bp and _ex branches each sum one
                // group.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "遠心分離")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_dassuiki_input_bp")
            {
                // Sums ov_dassuiki_ over ベルトプレス units only.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_dassuiki_input_ex")
            {
                // The _ex group leaves out both named types, so it also collects units whose type
                // is null.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    // The two != tests together keep the three groups from overlapping, so
                    // _enshin, _bp and _ex add up to _all whenever every unit has a value.
                    if (strTemp != "遠心分離" && strTemp != "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_dassuiki_input_all")
            {
                // Sums ov_dassuiki_ over every unit, whatever its type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_dassuiki_input_enshin")
            {
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "遠心分離")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r3 != null)
                        {
                            // A missing oci counts as 0 here, so a unit with only ov still counts
                            // and adds 0. With ov 20 and no oci, the result is 0 instead of null.
                            // The nousyukuki weight branches skip such units instead.
                            r2 = r2 ?? 0;
                            dSum += ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_dassuiki_input_bp")
            {
                // Same weight sum for ベルトプレス units. A missing ov excludes the unit; a missing oci
                // does not.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r3 != null )
                        {
                            r2 = r2 ?? 0;
                            dSum += ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_dassuiki_input_ex")
            {
                // Same weight sum for the remaining units, including those without a type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp != "遠心分離" && strTemp != "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r3 != null)
                        {
                            r2 = r2 ?? 0;
                            dSum += ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "sg_dassuiki_input_all")
            {
                // Weight sum over all units. Example: ov 20 with oci 2 and ov 10 with no oci give
                // 400 + 0 = 400.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    decimal? r3 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                    if (r3 != null)
                    {
                        r2 = r2 ?? 0;
                        dSum += ColumnsConfigSet.roundingByName((decimal)r3 * (decimal)r2 / 100 * 1000, ccName);
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_gyousyuuzai_dassuiki_enshin")
            {
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "遠心分離")
                    {
                        // Per 遠心分離 unit, v * oc / 100 is rounded and then added. Example: 300 and
                        // 0.4 give 1.2.
                        decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_gyousyuuzai_dassuiki_bp")
            {
                // Same rounded product sum for ベルトプレス units; both values are required.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_gyousyuuzai_dassuiki_ex")
            {
                // Same product sum for the other dassuiki units, including those with no type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp != "遠心分離" && strTemp != "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r2 != null && r3 != null)
                        {
                            dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if( ccName == "ug_gyousyuuzai_dassuiki_all")
            {
                // Product sum over all units. A unit missing either value adds nothing and is not
                // counted.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_dassuiki_" + iLoop6, dgv1Row, ccSet);

                    if (r2 != null && r3 != null)
                    {
                        dSum += ColumnsConfigSet.roundingByName((decimal)r2 * (decimal)r3 / 100, ccName);
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc1_dassuiki_enshin")
            {
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "遠心分離")
                    {
                        // Plain sum of ug_exc1_dassuiki_ over 遠心分離 units, without rounding.
                        decimal? r2 = calc2ndGetDgv1RowCell("ug_exc1_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc1_dassuiki_bp")
            {
                // ug_exc1_dassuiki_ sum over ベルトプレス units.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ug_exc1_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc1_dassuiki_ex")
            {
                // ug_exc1_dassuiki_ sum over units of any other type or with no type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp != "遠心分離" && strTemp != "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ug_exc1_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc1_dassuiki_all")
            {
                // ug_exc1_dassuiki_ sum over all units. Example: 2.5 and 3.5 give 6.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ug_exc1_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc2_dassuiki_enshin")
            {
                // The ug_exc2 branches repeat the ug_exc1 grouping, using the ug_exc2_dassuiki_
                // columns.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "遠心分離")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ug_exc2_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc2_dassuiki_bp")
            {
                // ug_exc2_dassuiki_ sum over ベルトプレス units.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ug_exc2_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc2_dassuiki_ex")
            {
                // ug_exc2_dassuiki_ sum over the remaining units.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp != "遠心分離" && strTemp != "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("ug_exc2_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ug_exc2_dassuiki_all")
            {
                // ug_exc2_dassuiki_ sum over all units; null only when every unit is empty.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ug_exc2_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "dt_dassuiki_enshin")
            {
                // Sums dt_dassuiki_ over 遠心分離 units.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "遠心分離")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("dt_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "dt_dassuiki_bp")
            {
                // Sums dt_dassuiki_ over ベルトプレス units.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp == "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("dt_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "dt_dassuiki_ex")
            {
                // Sums dt_dassuiki_ over units of any other type or with no type.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (strTemp != "遠心分離" && strTemp != "ベルトプレス")
                    {
                        decimal? r2 = calc2ndGetDgv1RowCell("dt_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        if (r2 != null)
                        {
                            dSum += (decimal)r2;
                            ++iNotNullCount;
                        }
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "dt_dassuiki_all")
            {
                // Sums dt_dassuiki_ over every unit.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("dt_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_dassui_output_all")
            {
                // Adds the three stored ov_dassui_output_ cells with missing ones counted as 0.
                // The result is null only when all three are missing.
                decimal? r2 = calc2ndGetDgv1RowCell("ov_dassui_output_enshin", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_bp", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_dassui_output_ex", dgv1Row, ccSet);

                if (r2 != null || r3 != null || r4 != null)
                {
                    r2 = r2 ?? 0;
                    r3 = r3 ?? 0;
                    r4 = r4 ?? 0;

                    dSum = 0;
                    dSum += (decimal)r2;
                    dSum += (decimal)r3;
                    dSum += (decimal)r4;

                    dRes = dSum;
                }
            }
            else if (ccName == "sg_dassui_output_enshin")
            {
                // Takes ov_dassui_output_enshin scaled by (100 - owr) / 100, then multiplies by
                // 1000.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_enshin", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_enshin", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    // Example: owr 80 and ov 10 give (100 - 80) / 100 * 10 * 1000 = 2000. An owr
                    // above 100 gives a negative result; the value is not clamped.
                    decimal dBun = (((decimal)Ataia100 - (decimal)r2) / (decimal)Ataia100) * (decimal)r3 * (decimal)Ataia1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "sg_dassui_output_bp")
            {
                // Same formula for the bp output pair.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_bp", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_bp", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    // Ataia100 is an int here, but the subtraction promotes it to decimal, so the
                    // value matches the fully cast form in the enshin branch.
                    decimal dBun = ((Ataia100 - (decimal)r2) / (decimal)Ataia100) * (decimal)r3 * (decimal)Ataia1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "sg_dassui_output_ex")
            {
                // Same formula for the ex output pair. Example: owr 75 and ov 8 give 2000.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_ex", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_ex", dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = ((Ataia100 - (decimal)r2) / (decimal)Ataia100) * (decimal)r3 * (decimal)Ataia1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName == "sg_dassui_output_all")
            {
                // Computes the three parts again from owr and ov instead of reading the
                // sg_dassui_output_ cells. Each part is rounded with the sg_dassui_output_all rule
                // before they are added.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_enshin", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_enshin", dgv1Row, ccSet);

                decimal? r4 = null;
                if (r2 != null && r3 != null)
                {
                    decimal dBun = (((decimal)Ataia100 - (decimal)r2) / (decimal)Ataia100) * (decimal)r3 * (decimal)Ataia1000;
                    r4 = ColumnsConfigSet.roundingByName(dBun, ccName);
                }

                decimal? r5 = calc2ndGetDgv1RowCell("owr_dassui_output_bp", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("ov_dassui_output_bp", dgv1Row, ccSet);

                decimal? r7 = null;
                if (r5 != null && r6 != null)
                {
                    decimal dBun = (((decimal)Ataia100 - (decimal)r5) / (decimal)Ataia100) * (decimal)r6 * (decimal)Ataia1000;
                    r7 = ColumnsConfigSet.roundingByName(dBun, ccName);
                }

                decimal? r8 = calc2ndGetDgv1RowCell("owr_dassui_output_ex", dgv1Row, ccSet);
                decimal? r9 = calc2ndGetDgv1RowCell("ov_dassui_output_ex", dgv1Row, ccSet);

                decimal? r10 = null;
                if (r8 != null && r9 != null)
                {
                    decimal dBun = (((decimal)Ataia100 - (decimal)r8) / (decimal)Ataia100) * (decimal)r9 * (decimal)Ataia1000;
                    r10 = ColumnsConfigSet.roundingByName(dBun, ccName);
                }

                // A part that lacks either input counts as 0. The result is null only when no part
                // could be computed.
                if (r4 != null || r7 != null || r10 != null)
                {
                    r4 = r4 ?? 0;
                    r7 = r7 ?? 0;
                    r10 = r10 ?? 0;

                    dSum = 0;
                    dSum += (decimal)r4;
                    dSum += (decimal)r7;
                    dSum += (decimal)r10;

                    dRes = dSum;
                }
            }
            else if (ccName == "sgcr_dassui_output_enshin")
            {
                // Relates the output weight of the 遠心分離 group to the weight fed to 遠心分離 units,
                // times 100.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_enshin", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_enshin", dgv1Row, ccSet);

                decimal dSumTemp = 0;

                int iNotNullCount = 0;
                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);

                    if (strTemp == "遠心分離")
                    {
                        decimal? r4 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r5 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r4 != null && r5 != null)
                        {
                            // Each unit adds ov * oci, and both must be present.
                            // sg_dassuiki_input_enshin counts a missing oci as 0, so the two bases
                            // can differ.
                            dSumTemp += (decimal)r5 * (decimal)r4;
                            ++iNotNullCount;
                        }
                    }
                }
                decimal? r6 = null;
                if (iNotNullCount > 0)
                {
                    // The feed weight is the summed products divided by 100 and multiplied by
                    // 1000. It is not rounded here, whereas sg_dassuiki_input_enshin rounds each
                    // unit term.
                    r6 = dSumTemp / Ataia100 * Ataia1000;
                }

                if (r2 != null && r3 != null && r6 != null)
                {
                    if (r6 > 0)
                    {
                        // Example: owr 80 and ov 10 give an output weight of 2000. One unit with
                        // ov 125 and oci 2 gives a feed weight of 250 / 100 * 1000 = 2500. The
                        // result is 2000 / 2500 * 100 = 80.
                        decimal dBun = (((decimal)Ataia100 - (decimal)r2) / (decimal)Ataia100) * (decimal)r3 * (decimal)Ataia1000 / (decimal)r6 * Ataia100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "sgcr_dassui_output_bp")
            {
                // Same ratio for the ベルトプレス output and units.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_bp", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_bp", dgv1Row, ccSet);

                decimal dSumTemp = 0;

                int iNotNullCount = 0;
                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);

                    if (strTemp == "ベルトプレス")
                    {
                        decimal? r4 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r5 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r4 != null && r5 != null)
                        {
                            dSumTemp += (decimal)r5 * (decimal)r4;
                            ++iNotNullCount;
                        }
                    }
                }
                decimal? r6 = null;
                if (iNotNullCount > 0)
                {
                    r6 = dSumTemp / Ataia100 * Ataia1000;
                }

                if (r2 != null && r3 != null && r6 != null)
                {
                    if (r6 > 0)
                    {
                        decimal dBun = (((decimal)Ataia100 - (decimal)r2) / (decimal)Ataia100) * (decimal)r3 * (decimal)Ataia1000 / (decimal)r6 * Ataia100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "sgcr_dassui_output_ex")
            {
                // Same ratio for units of any other type, including those with no type.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_ex", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_ex", dgv1Row, ccSet);

                decimal dSumTemp = 0;

                int iNotNullCount = 0;
                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    String strTemp = calc2ndGetDgv1RowCellStr("type_dassuiki_" + iLoop6, dgv1Row, ccSet);

                    if (strTemp != "遠心分離" && strTemp != "ベルトプレス")
                    {
                        decimal? r4 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                        decimal? r5 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                        if (r4 != null && r5 != null)
                        {
                            dSumTemp += (decimal)r5 * (decimal)r4;
                            ++iNotNullCount;
                        }
                    }
                }
                decimal? r6 = null;
                if (iNotNullCount > 0)
                {
                    r6 = dSumTemp / Ataia100 * Ataia1000;
                }

                if (r2 != null && r3 != null && r6 != null)
                {
                    if (r6 > 0)
                    {
                        decimal dBun = (((decimal)Ataia100 - (decimal)r2) / (decimal)Ataia100) * (decimal)r3 * (decimal)Ataia1000 / (decimal)r6 * Ataia100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "sgcr_dassui_output_all")
            {
                // The ratio over all groups: all three output pairs against the feed of every
                // unit.
                decimal? r2 = calc2ndGetDgv1RowCell("owr_dassui_output_enshin", dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassui_output_enshin", dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("owr_dassui_output_bp", dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ov_dassui_output_bp", dgv1Row, ccSet);
                decimal? r6 = calc2ndGetDgv1RowCell("owr_dassui_output_ex", dgv1Row, ccSet);
                decimal? r7 = calc2ndGetDgv1RowCell("ov_dassui_output_ex", dgv1Row, ccSet);

                decimal? r8 = null;
                // && binds tighter than ||, so the condition holds when at least one owr and ov
                // pair is complete.
                if (r2 != null && r3 != null || r4 != null && r5 != null || r6 != null && r7 != null)
                {
                    decimal dBun = 0;
                    // Lifted nullable arithmetic makes a term null when either of its inputs is
                    // null, and ?? 0 then drops that term. These terms are not rounded, unlike in
                    // sg_dassui_output_all.
                    dBun += (((decimal)Ataia100 - r2) / Ataia100 * r3 * Ataia1000) ?? 0;
                    dBun += (((decimal)Ataia100 - r4) / Ataia100 * r5 * Ataia1000) ?? 0;
                    dBun += (((decimal)Ataia100 - r6) / Ataia100 * r7 * Ataia1000) ?? 0;

                    r8 = dBun;
                }

                decimal dSumTemp = 0;

                int iNotNullCount = 0;
                // The feed weight here covers every unit whatever its type, counting only units
                // that have both oci and ov.
                for (; iLoop6 <= MaxSizeConfig.maxDassuiki; iLoop6++)
                {
                    decimal? r9 = calc2ndGetDgv1RowCell("oci_dassuiki_" + iLoop6, dgv1Row, ccSet);
                    decimal? r10 = calc2ndGetDgv1RowCell("ov_dassuiki_" + iLoop6, dgv1Row, ccSet);

                    if (r9 != null && r10 != null)
                    {
                        dSumTemp += (decimal)r10 * (decimal)r9;
                        ++iNotNullCount;
                    }
                }
                decimal? r11 = null;
                if (iNotNullCount > 0)
                {
                    r11 = dSumTemp / Ataia100 * Ataia1000;
                }

                if (r8 != null && r11 != null)
                {
                    if (r11 > 0)
                    {
                        // Example: output terms 2000 and 1000 give 3000. Feed products 250 and 125
                        // give 375 / 100 * 1000 = 3750. The result is 3000 / 3750 * 100 = 80.
                        decimal dBun = (decimal)r8 / (decimal)r11 * Ataia100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName == "ov_hansyutsu_chinsa_pumpjou_all")
            {
                // Plain sum over pump stations, not divided by 1000; ov_hansyutsu_all below
                // divides the same sum.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ov_hansyutsu_chinsa_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_hansyutsu_shisa_pumpjou_all")
            {
                // Same station sum for the shisa columns.
                dSum = 0;
                int iNotNullCount = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ov_hansyutsu_shisa_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSum += (decimal)r2;
                        ++iNotNullCount;
                    }
                }

                if (iNotNullCount > 0)
                {
                    dRes = dSum;
                }
            }
            else if (ccName == "ov_hansyutsu_all")
            {
                // Totals nine amounts: two pump-station sums and seven single cells.
                dSum = 0;
                decimal dSumChinsa = 0;
                decimal dSumShisa = 0;
                int iNotNullCountChinsa = 0;
                int iNotNullCountShisa = 0;

                for (; iLoop <= MaxSizeConfig.maxPumpjou; iLoop++)
                {
                    decimal? r2 = calc2ndGetDgv1RowCell("ov_hansyutsu_chinsa_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r2 != null)
                    {
                        dSumChinsa += (decimal)r2;
                        ++iNotNullCountChinsa;
                    }

                    // Both columns are read in one loop over the same station numbers. Each keeps
                    // its own count, so either sum can be null on its own when all its stations
                    // are empty.
                    decimal? r3 = calc2ndGetDgv1RowCell("ov_hansyutsu_shisa_pumpjou_" + iLoop, dgv1Row, ccSet);
                    if (r3 != null)
                    {
                        dSumShisa += (decimal)r3;
                        ++iNotNullCountShisa;
                    }
                }

                decimal? r4 = null;
                if (iNotNullCountChinsa > 0)
                {
                    // The station sums are divided by 1000 before they are added, while the seven
                    // single cells are added as they are. Example: a station sum of 2500
                    // contributes 2.5.
                    r4 = dSumChinsa / Ataia1000;
                }

                decimal? r5 = null;
                if (iNotNullCountShisa > 0)
                {
                    r5 = dSumShisa / Ataia1000;
                }

                decimal? r6 = calc2ndGetDgv1RowCell("ov_hansyutsu_chinsa", dgv1Row, ccSet);
                decimal? r7 = calc2ndGetDgv1RowCell("ov_hansyutsu_shisa", dgv1Row, ccSet);
                decimal? r8 = calc2ndGetDgv1RowCell("ov_hansyutsu_namaodei", dgv1Row, ccSet);
                decimal? r9 = calc2ndGetDgv1RowCell("ov_hansyutsu_yojouodei", dgv1Row, ccSet);
                decimal? r10 = calc2ndGetDgv1RowCell("ov_hansyutsu_nousyukuodei", dgv1Row, ccSet);
                decimal? r11 = calc2ndGetDgv1RowCell("ov_hansyutsu_syoukaodei", dgv1Row, ccSet);
                decimal? r12 = calc2ndGetDgv1RowCell("ov_hansyutsu_dassuiodei", dgv1Row, ccSet);


                if (r4 != null || r5 != null || r6 != null
                    || r7 != null || r8 != null || r9 != null || r10 != null || r11 != null || r12 != null)
                {
                    dSum = 0;
                    dSum += r4 ?? 0;
                    dSum += r5 ?? 0;
                    dSum += r6 ?? 0;
                    dSum += r7 ?? 0;
                    dSum += r8 ?? 0;
                    dSum += r9 ?? 0;
                    dSum += r10 ?? 0;
                    dSum += r11 ?? 0;
                    dSum += r12 ?? 0;

                    // Only the final total is rounded, using the ov_hansyutsu_all rule.
                    dRes = ColumnsConfigSet.roundingByName(dSum, ccName);
                }
            }
            else if (ccName.Length > 18 && ccName.Substring(0, 18) == "vsspss_hannoutank_")
            {
                // Prefix branches handle per-unit names such as vsspss_hannoutank_3. They come
                // after the exact-name branches, so vsspss_hannoutank_all is caught above and
                // never reaches here. The length test keeps Substring inside the string and
                // requires at least one character after the prefix. Example: vsspss_hannoutank_3
                // reads mlvss_hannoutank_3 and mlss_hannoutank_3.
                String eName = ccName.Replace("vsspss_hannoutank_", "");
                decimal? mlvss_id = calc2ndGetDgv1RowCell("mlvss_hannoutank_" + eName, dgv1Row, ccSet);
                decimal? mlss_id = calc2ndGetDgv1RowCell("mlss_hannoutank_" + eName, dgv1Row, ccSet);
                if (mlvss_id != null && mlss_id != null)
                {
                    if (mlss_id > 0)
                    {
                        // Example: 1600 / 2000 * 100 = 80, then rounded by the rule for the
                        // per-tank name.
                        decimal dBun = (decimal)mlvss_id / (decimal)mlss_id * 100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName.Length > 15 && ccName.Substring(0, 15) == "svi_hannoutank_")
            {
                // Handles svi_hannoutank_ followed by a suffix; the suffix is appended to the sv_
                // and mlss_ column names. Example: sv 30 and mlss 2000 give 150.
                String eName = ccName.Replace("svi_hannoutank_", "");
                decimal? sv_id = calc2ndGetDgv1RowCell("sv_hannoutank_" + eName, dgv1Row, ccSet);
                decimal? mlss_id = calc2ndGetDgv1RowCell("mlss_hannoutank_" + eName, dgv1Row, ccSet);
                if (sv_id != null && mlss_id != null)
                {
                    if (mlss_id > 0)
                    {
                        decimal dBun = (decimal)sv_id * 10000 / (decimal)mlss_id;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName.Length > 20 && ccName.Substring(0, 20) == "bodpmlss_hannoutank_")
            {
                // Handles bodpmlss_hannoutank_ followed by a suffix. It uses the same inputs and
                // formula as one term of bodpmlss_hannoutank_all, restricted to the tank named by
                // the suffix.
                decimal? r2 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 2))
                {
                    case "初沈流入水量":
                        r2 = calc2ndGetDgv1RowCell("wv_syochin", dgv1Row, ccSet);
                        break;
                    case "流入水量":
                        r2 = calc2ndGetDgv1RowCell("wv_ryuunyuu", dgv1Row, ccSet);
                        break;
                    case "放流水量":
                        r2 = calc2ndGetDgv1RowCell("wv_houryuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }
                decimal? r3 = calc2ndGetDgv1RowCell("wv_kani", dgv1Row, ccSet);
                // r4 starts null here, so the result is null unless setting 6 names one of the two
                // listed options.
                decimal? r4 = null;
                switch (SyorijouConfigSet.getConfigString(kanrisya, syorijou, 6))
                {
                    case "初沈越流水質":
                        r4 = calc2ndGetDgv1RowCell("bod_syo_etsuryuu", dgv1Row, ccSet);
                        break;
                    case "流入水質":
                        r4 = calc2ndGetDgv1RowCell("bod_ryuunyuu", dgv1Row, ccSet);
                        break;
                    default:
                        break;
                }
                decimal? r5 = calc2ndGetDgv1RowCell("pv_hannoutank", dgv1Row, ccSet);
                String eName = ccName.Replace("bodpmlss_hannoutank_", "");
                decimal? mlss_id = calc2ndGetDgv1RowCell("mlss_hannoutank_" + eName, dgv1Row, ccSet);

                if (r2 != null && r4 != null && r5 != null && mlss_id != null)
                {
                    // Both pv_hannoutank and this tank's mlss must be positive. wv_kani is
                    // defaulted to 0 only after these checks.
                    if (r5 > 0 && mlss_id > 0)
                    {
                        r3 = r3 ?? 0;
                        // Example: flow 10500, wv_kani 500, r4 150, pv_hannoutank 5000 and mlss
                        // 2000 give 10000 * 150 / 10000000 = 0.15.
                        decimal dBun = ((decimal)r2 - (decimal)r3) * (decimal)r4 / ((decimal)r5 * (decimal)mlss_id);
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName.Length > 14 && ccName.Substring(0, 14) == "sg_nousyukuki_")
            {
                // Single-unit weight for names starting sg_nousyukuki_. The input_juuryoku,
                // input_ex and input_all names were matched earlier in the chain. Example: oci 2
                // and ov 50 give 1000.
                String id = ccName.Replace("sg_nousyukuki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("oci_nousyukuki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_nousyukuki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    //r3_{n} * r2_{n} / 100 * 1000
                    decimal dBun = (decimal)r3 * (decimal)r2 / (decimal)Ataia100 * (decimal)Ataia1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName.Length > 26 && ccName.Substring(0, 26) == "ug_gyousyuuzai_nousyukuki_")
            {
                // Single-unit v * oc / 100 for the gyousyuuzai columns of one nousyukuki unit.
                // Example: 200 and 0.5 give 1.
                String id = ccName.Replace("ug_gyousyuuzai_nousyukuki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_nousyukuki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_nousyukuki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = (decimal)r2 * (decimal)r3 / (decimal)Ataia100;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName.Length > 25 && ccName.Substring(0, 25) == "ug_kihoujozai_nousyukuki_")
            {
                // Same single-unit product with the kihoujozai columns. The _juuryoku, _ex and
                // _all names never reach here.
                String id = ccName.Replace("ug_kihoujozai_nousyukuki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("v_kihoujozai_nousyukuki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("oc_kihoujozai_nousyukuki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = (decimal)r2 * (decimal)r3 / (decimal)Ataia100;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName.Length > 12 && ccName.Substring(0, 12) == "sg_dassuiki_")
            {
                // Single-unit weight for one dassuiki unit. Here oci must be present, unlike the
                // summed sg_dassuiki_input_ branches, which treat a missing oci as 0.
                String id = ccName.Replace("sg_dassuiki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("oci_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("ov_dassuiki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    //r3_{n} * r2_{n} / 100 * 1000
                    decimal dBun = (decimal)r3 * (decimal)r2 / (decimal)Ataia100 * (decimal)Ataia1000;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName.Length > 24 && ccName.Substring(0, 24) == "ug_gyousyuuzai_dassuiki_")
            {
                // Single-unit gyousyuuzai product for one dassuiki unit, rounded by the rule for
                // the per-unit name.
                String id = ccName.Replace("ug_gyousyuuzai_dassuiki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_dassuiki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null)
                {
                    decimal dBun = (decimal)r2 * (decimal)r3 / (decimal)Ataia100;
                    dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                    dRes = dBun;
                }
            }
            else if (ccName.Length > 23 && ccName.Substring(0, 23) == "r_gyousyuuzai_dassuiki_")
            {
                // The ratio of one unit's gyousyuuzai amount to its feed weight, times 100. The
                // feed weight oci / 100 * ov * 1000 must be positive.
                String id = ccName.Replace("r_gyousyuuzai_dassuiki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("v_gyousyuuzai_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("oc_gyousyuuzai_dassuiki_" + id, dgv1Row, ccSet);

                decimal? r4 = calc2ndGetDgv1RowCell("oci_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r5 = calc2ndGetDgv1RowCell("ov_dassuiki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null && r4 != null && r5 != null)
                {
                    if ((decimal)r4 / (decimal)Ataia100 * (decimal)r5 * (decimal)Ataia1000 > 0)
                    {
                        //（r1_{9+n}*r2_{9+n}/100）/（r3_{9+n}/100*r4_{9+n}*1000）*100
                        decimal dBun = (decimal)r2 * (decimal)r3 / (decimal)Ataia100 / ((decimal)r4 / (decimal)Ataia100 * (decimal)r5 * (decimal)Ataia1000) * (decimal)Ataia100;
                        // Example: v 100 and oc 0.5 give 0.5. oci 2 and ov 50 give a feed weight
                        // of 1000. The result is 0.5 / 1000 * 100 = 0.05 before rounding.
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName.Length > 16 && ccName.Substring(0, 16) == "r_exc1_dassuiki_")
            {
                // The ratio of ug_exc1_dassuiki_ for one unit to that unit's feed weight, times
                // 100. Example: 5 against oci 2 and ov 50, a feed of 1000, gives 0.5.
                String id = ccName.Replace("r_exc1_dassuiki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("ug_exc1_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("oci_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_dassuiki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null && r4 != null)
                {
                    if ((decimal)r3 / (decimal)Ataia100 * (decimal)r4 * (decimal)Ataia1000 > 0)
                    {
                        decimal dBun = (decimal)r2 / ((decimal)r3 / (decimal)Ataia100 * (decimal)r4 * (decimal)Ataia1000) * (decimal)Ataia100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }
            else if (ccName.Length > 16 && ccName.Substring(0, 16) == "r_exc2_dassuiki_")
            {
                // Same ratio for ug_exc2_dassuiki_ of one unit; all three inputs are required.
                String id = ccName.Replace("r_exc2_dassuiki_", "");
                decimal? r2 = calc2ndGetDgv1RowCell("ug_exc2_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r3 = calc2ndGetDgv1RowCell("oci_dassuiki_" + id, dgv1Row, ccSet);
                decimal? r4 = calc2ndGetDgv1RowCell("ov_dassuiki_" + id, dgv1Row, ccSet);

                if (r2 != null && r3 != null && r4 != null)
                {
                    if ((decimal)r3 / (decimal)Ataia100 * (decimal)r4 * (decimal)Ataia1000 > 0)
                    {
                        decimal dBun = (decimal)r2 / ((decimal)r3 / (decimal)Ataia100 * (decimal)r4 * (decimal)Ataia1000) * (decimal)Ataia100;
                        dBun = ColumnsConfigSet.roundingByName(dBun, ccName);

                        dRes = dBun;
                    }
                }
            }

            // Null unless the matched branch reached its assignment to dRes.
            return dRes;

        }

        // 現在の計算方法から算出
        public static string calc2ndString(String ccName, DataGridViewRow dgv1Row = null, List<ColumnConfig> ccSet = null)
        {
            // sRes is never assigned, so every call returns null whatever the arguments.
            string sRes = null;

            return sRes;
        }


        /// <summary>
        /// Reads one numeric input. A given row takes precedence over ccSet2. The row's cell value
        /// is turned into text with ToString and parsed with decimal.TryParse under the current
        /// culture; a null value or text that does not parse gives null. Without a row, the value
        /// is tempValueDec of the ccSet2 entry at the index nameToIndex returns. With neither, the
        /// result is null. ccName2 must be a column name of the row's grid.
        /// </summary>
        private static decimal? calc2ndGetDgv1RowCell(String ccName2, DataGridViewRow dgv1Row2 = null, List<ColumnConfig> ccSet2 = null)
        {
            decimal? r2 = null;

            if (dgv1Row2 != null)
            {
                if (dgv1Row2.Cells[ccName2].Value != null)
                {
                    decimal outDec = 0;
                    // Example: under a culture with a period as the decimal separator, a cell
                    // holding 12.5 or the text "12.5" gives 12.5, and a cell holding "abc" gives
                    // null.
                    if (decimal.TryParse(dgv1Row2.Cells[ccName2].Value.ToString(), out outDec))
                    {
                        r2 = outDec;
                    }
                }
            }
            else if (ccSet2 != null)
            {
                // In config-list mode the stored nullable decimal is returned as it is, without
                // parsing.
                r2 = ccSet2[ColumnsConfigSet.nameToIndex(ccName2)].tempValueDec;
            }

            return r2;
        }

        /// <summary>
        /// Text version of the reader, used for the unit type columns: the row's cell value as a
        /// string, otherwise tempValueStr from ccSet2, otherwise null. The type tests in
        /// calc2ndDecimal compare this result by exact string equality.
        /// </summary>
        private static string calc2ndGetDgv1RowCellStr(String ccName2, DataGridViewRow dgv1Row2, List<ColumnConfig> ccSet2 = null)
        {
            string str2 = null;
            if (dgv1Row2 != null)
            {
                if (dgv1Row2.Cells[ccName2].Value != null)
                {
                    // Whatever object the cell holds, its ToString form is what the type
                    // comparisons in calc2ndDecimal see.
                    str2 = dgv1Row2.Cells[ccName2].Value.ToString();
                }
            }
            else if (ccSet2 != null)
            {
                str2 = ccSet2[ColumnsConfigSet.nameToIndex(ccName2)].tempValueStr;
            }

            return str2;
        }
    }
}
