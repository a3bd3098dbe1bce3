/*
 * Checks the rain-threshold settings form for judging fine days, opened through the main form's
 * menu handler. runMenu invokes that handler through reflection. A timer then waits for
 * Form8SettingSeitenJudge, runs the caller's setup on it, clicks one named button and answers
 * every message box with OK. The results are read from the seiten column of Form1's private grid
 * and from the settings table.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// 晴天日判定雨量設定：メイン画面のメニューから開き、設定・削除して晴天を再判定する
    /// </summary>
    public class Form8SettingSeitenJudgeTests
    {
        /// <summary>
        /// These flags let the reflection lookups find both private and public instance members.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        //2週間分（3日：5mm、12日：40mm）。標準値では3,12,13,14日が雨天
        static void addRows()
        {
            // This inserts fourteen days for one plant: 5 mm on day 3, 40 mm on day 12 and 0 mm
            // otherwise. Zero-padding the day keeps the text dates in date order.
            for (int d = 1; d <= 14; d++)
            {
                TestFolder.Scalar("INSERT INTO suishitsu_kanri (kanrisya, syorijou, sokutei_dt, uryou) VALUES ('東市', '中央処理場', '2024-06-" + d.ToString("00") + " 00:00:00', " + (d == 3 ? 5 : d == 12 ? 40 : 0) + ");");
            }
        }

        /// <summary>
        /// メニューから開き、開いたら onOpen の後に buttonName を押す。確認のMessageBoxはOKで答える
        /// </summary>
        static Form1 runMenu(Action<Form8SettingSeitenJudge> onOpen, string buttonName)
        {
            Form1 form = new Form1();
            form.Show();
            // DoEvents lets the newly shown main form handle its pending messages before the menu
            // handler is invoked.
            Application.DoEvents();

            // The pressed flag makes the setup and button click happen once, because the timer
            // keeps ticking while Form8 stays open.
            bool pressed = false;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied to a list first, because clicking or closing during a
                // tick can change Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    Form8SettingSeitenJudge f8 = f as Form8SettingSeitenJudge;
                    if (f8 != null && !pressed)
                    {
                        pressed = true;
                        //MessageBoxの表示中もタイマーが動くように、ボタンはTickの外で押す
                        f8.BeginInvoke((Action)(() => { onOpen(f8); ((Button)f8.Controls[buttonName]).PerformClick(); }));
                    }
                    else if (f.GetType().Name == "MessageBoxForm")
                    {
                        // Setting DialogResult to OK answers the confirmation that the button
                        // raises.
                        f.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
            // The menu handler returns only after Form8 has closed, and all of that happens inside
            // this call.
            typeof(Form1).GetMethod("seitenJudgeMenu_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
            timer.Stop();
            // If pressed is false, Form8 never appeared within the handler's run.
            Assert.True(pressed);
            return form;
        }

        static object seiten(Form1 form, int day)
        {
            DataGridView grid = (DataGridView)typeof(Form1).GetField("dataGridView1", Any).GetValue(form);
            // Day N is read from row N - 1, which holds when the grid lists the fourteen inserted
            // days in order.
            return grid.Rows[day - 1].Cells["seiten"].Value;
        }

        [Fact]
        public void SettingDayThresholdRejudgesAllDaysOfThePlant()
        {
            using (TestFolder.WithTables())
            {
                addRows();
                // The same-day threshold is raised to 50 mm before button1 saves the setting and
                // judges the days again.
                Form1 form = runMenu(f8 => ((NumericUpDown)f8.Controls["nud_d0"]).Value = 50m, "button1");

                //当日50mm以上で雨天：12日（40mm）は晴天、13日は1日前の雨（標準15mm）で雨天のまま
                Assert.Equal("○", seiten(form, 12));
                Assert.Equal("○", seiten(form, 3));
                // Day 13 stays rainy because day 12's 40 mm reaches the standard day-before
                // threshold of 15 mm.
                Assert.Equal(DBNull.Value, seiten(form, 13));
                Assert.Equal(50.0, TestFolder.Scalar("SELECT uten_ll_uryou_day0 FROM uten_judge_uryou_setting WHERE kanrisya='東市' AND syorijou='中央処理場';"));
                //Form8が作った行でも計算設定は標準（選択肢の先頭）
                for (int i = 1; i <= 6; i++)
                {
                    // The six calculation settings of a row created by Form8 equal the first entry
                    // of each choice list.
                    Assert.Equal(SyorijouConfigSelectList.getCalcSourceList(i)[0], SyorijouConfigSet.getConfigString("東市", "中央処理場", i));
                }
                form.Close();
            }
        }

        [Fact]
        public void DeletingRestoresStandardJudgement()
        {
            using (TestFolder.WithTables())
            {
                addRows();
                // A custom 50 mm row exists and every day is first marked fine, so a correct
                // re-judgement must clear some marks.
                TestFolder.Scalar("INSERT INTO uten_judge_uryou_setting (kanrisya, syorijou, uten_ll_uryou_day0, uten_ll_uryou_day1, uten_ll_uryou_day2) VALUES ('東市', '中央処理場', 50, 15, 30);");
                TestFolder.Scalar("UPDATE suishitsu_kanri SET seiten='○';");
                SyorijouConfigSet.presetSyorijouConfigSet();
                // No setup is needed, and button3 deletes the plant's setting.
                Form1 form = runMenu(f8 => { }, "button3");

                Assert.Equal(0L, TestFolder.Scalar("SELECT COUNT(*) FROM uten_judge_uryou_setting;"));
                // With the standard thresholds back in force, 40 mm on day 12 and 5 mm on day 3
                // are both rainy again, while day 11 stays fine.
                Assert.Equal(DBNull.Value, seiten(form, 12));
                Assert.Equal(DBNull.Value, seiten(form, 3));
                Assert.Equal("○", seiten(form, 11));
                form.Close();
            }
        }
    }
}
