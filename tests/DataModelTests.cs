/*
 * xUnit tests for derived values, the rain-based dry-day judgment, rounding and column lookup.
 * Tests that touch the database run inside a using block on TestFolder.WithTables(). makeRow
 * builds a one-row grid that has only the columns a calculation reads, with every cell empty.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class DataModelTests
    {
        /// <summary>
        /// 指定の列だけを持つ表の1行（Calculate2ndValueは列名でセルを読む）
        /// </summary>
        private static DataGridViewRow makeRow(DataGridView dgv, params string[] names)
        {
            foreach (string name in names)
            {
                dgv.Columns.Add(new DataGridViewTextBoxColumn { Name = name, FillWeight = 1 });
            }
            dgv.Rows.Add();
            // The added row starts with every cell null, which each test treats as no input.
            return dgv.Rows[0];
        }

        [Fact]
        public void PumpStationTotalIsTheSumOfStationsAndNullWithoutInputs()
        {
            using (TestFolder.WithTables())
            using (DataGridView dgv = new DataGridView())
            {
                string[] names = new string[MaxSizeConfig.maxPumpjou];
                for (int i = 1; i <= MaxSizeConfig.maxPumpjou; i++)
                {
                    names[i - 1] = "wv_pumpjou_" + i;
                }
                DataGridViewRow row = makeRow(dgv, names);
                // With every station cell empty, the total is null rather than zero.
                Assert.Null(Calculate2ndValue.calc2ndDecimal("A", "B", "wv_pumpjou_all", row));

                row.Cells["wv_pumpjou_1"].Value = 1200m;
                row.Cells["wv_pumpjou_3"].Value = 800m;
                row.Cells["wv_pumpjou_" + MaxSizeConfig.maxPumpjou].Value = 50m;
                // 1200 + 800 + 50 = 2050; the value in the last station column, numbered
                // maxPumpjou, shows that the sum reaches the final column.
                Assert.Equal(2050m, Calculate2ndValue.calc2ndDecimal("A", "B", "wv_pumpjou_all", row));
            }
        }

        [Fact]
        public void PrimaryClarifierHrtFollowsThePlantsFlowSetting()
        {
            using (TestFolder.WithTables())
            using (DataGridView dgv = new DataGridView())
            {
                TestFolder.Scalar("INSERT INTO uten_judge_uryou_setting (kanrisya, syorijou, calc_source1) VALUES ('A', 'B', '流入水量');");
                // The setting is loaded after the insert, so plant B has calc_source1 set to 流入水量
                // and plant C has no setting.
                SyorijouConfigSet.presetSyorijouConfigSet();
                DataGridViewRow row = makeRow(dgv, "pv_syochin", "wv_syochin", "wv_ryuunyuu", "wv_houryuu");
                row.Cells["pv_syochin"].Value = 2400m;
                row.Cells["wv_syochin"].Value = 48000m;
                row.Cells["wv_ryuunyuu"].Value = 24000m;

                //設定なしの処理場は初沈流入水量、設定ありは流入水量で割る
                Assert.Equal(1.2m, Calculate2ndValue.calc2ndDecimal("A", "C", "h_syochin", row));
                Assert.Equal(2.4m, Calculate2ndValue.calc2ndDecimal("A", "B", "h_syochin", row));
            }
        }

        [Fact]
        public void DryDaysAreJudgedFromRainOfTheDayAndTheTwoDaysBefore()
        {
            using (TestFolder.WithTables())
            {
                // 1日 0.5mm、2日 20mm、3～5日 0mm。別の処理場と削除済の行の雨は数えない
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, uryou) VALUES "
                    + "('A','B','2024-06-01 00:00:00',0.5), ('A','B','2024-06-02 00:00:00',20), ('A','B','2024-06-03 00:00:00',0), "
                    + "('A','B','2024-06-04 00:00:00',0), ('A','B','2024-06-05 00:00:00',0), ('A','C','2024-06-05 00:00:00',50);");
                // This deleted row carries heavy rain on day 5; day 5 is still expected to be dry.
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, uryou, del_flg) VALUES ('A','B','2024-06-05 00:00:00',80,1);");

                FunctionForDatabase.judgeSeitenUpdateDB("A", "B");

                string seiten = "";
                for (int d = 1; d <= 5; d++)
                {
                    object v = TestFolder.Scalar("SELECT seiten FROM suishitsu_kanri WHERE kanrisya='A' AND syorijou='B' AND del_flg IS NULL AND sokutei_dt='2024-06-0" + d + " 00:00:00';");
                    // A NULL seiten comes back as DBNull rather than a string and is recorded as
                    // "-".
                    seiten += v is string ? (string)v : "-";
                }
                // Characters one to five stand for 1 to 5 June: dry on days 1, 4 and 5, and no
                // mark on days 2 and 3.
                Assert.Equal("○--○○", seiten);
                // Only plant B is judged, so plant C's row keeps a NULL mark.
                Assert.Equal(DBNull.Value, TestFolder.Scalar("SELECT seiten FROM suishitsu_kanri WHERE syorijou='C';"));
            }
        }

        [Fact]
        public void ValuesAreRoundedToTheColumnsDigitsAndNullStaysNull()
        {
            Assert.Equal(1.3m, FunctionForDatabase.decConvForDB(1.25m, "N1"));
            Assert.Equal(-2m, FunctionForDatabase.decConvFromDB(-1.5m, "N0"));
            Assert.Equal(1.234m, FunctionForDatabase.decConvForDB(1.234m, ""));
            Assert.Null(FunctionForDatabase.decConvForDB(null, "N2"));
            Assert.Null(FunctionForDatabase.decConvFromDB(null, "N2"));
            // The expected 12.3 implies that uryou rounds to one digit, while an unknown column
            // name leaves the value unrounded.
            Assert.Equal(12.3m, ColumnsConfigSet.roundingByName(12.345m, "uryou"));
            Assert.Equal(12.345m, ColumnsConfigSet.roundingByName(12.345m, "no_such_column"));
        }

        [Fact]
        public void HeaderWithUnitFindsItsColumn()
        {
            int uryou = ColumnsConfigSet.nameToIndex("uryou");
            ColumnConfig cc = ColumnsConfigSet.getSet[uryou];
            // A header with a unit matches only as text and unit joined by a newline, so the bare
            // header returns -1; kanrisya matches on its text alone.
            Assert.Equal(uryou, ColumnsConfigSet.headerTextAndUnitToIndex(cc.HeaderText + "\n" + cc.unit));
            Assert.Equal(ColumnsConfigSet.nameToIndex("kanrisya"), ColumnsConfigSet.headerTextAndUnitToIndex("管理者"));
            Assert.Equal(-1, ColumnsConfigSet.headerTextAndUnitToIndex(cc.HeaderText));
            Assert.Equal(-1, ColumnsConfigSet.nameToIndex("no_such_column"));
        }
    }
}
