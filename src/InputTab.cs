/*
 * Builds the ordered list of input tabs as pairs of a tab name and a note shown below the tab.
 * Fixed tabs are mixed with numbered groups whose size comes from MaxSizeConfig. Reaction tanks,
 * thickeners and dewatering units are split into tabs of four, and each special analysis gets its
 * own tab. Most notes are empty.
 */
using System.Collections.Generic;

namespace WindowsFormsApplication1
{
    public static class InputTab
    {
        //大元の並びはinputTabConfigで管理しており、各内容をページにする処理の中でTrueFalseだけを切替する

        //タブ名とタブ下部の文字列がまとめられたタプルのリストを生成する
        public static List<System.Tuple<string, string>> inputTabConfigList
        {
            // Builds a new list on every access, so changes a caller makes to one result do not
            // carry over to the next read.
            get
            {
                List<System.Tuple<string, string>> inputTabConfigList;
                inputTabConfigList = new List<System.Tuple<string, string>>();

                //1行ずつはリーダビリティがかなり落ちるのでfor文でくくっている

                //基本編
                inputTabConfigList.Add(System.Tuple.Create<string, string>("基本", ""));

                inputTabConfigList.Add(System.Tuple.Create<string, string>("P場・幹線", ""));

                //毎回流量が変わる施設の入力欄をまとめる
                inputTabConfigList.Add(System.Tuple.Create<string, string>("P場1-16", ""));

                inputTabConfigList.Add(System.Tuple.Create<string, string>("処理場", ""));
                inputTabConfigList.Add(System.Tuple.Create<string, string>("流入・沈砂", ""));
                inputTabConfigList.Add(System.Tuple.Create<string, string>("初沈", ""));
                inputTabConfigList.Add(System.Tuple.Create<string, string>("反応T共通", ""));

                //反応タンクだけはタブ内訳の表示を変更する。
                //1-4、5-8のように4つずつ区切り、最終タブの終わりの文字列は上限の値とする
                for (int i = 1; i <= MaxSizeConfig.maxHannoutank; i += 4)
                {
                    // i runs 1, 5, 9 and so on, so each tab covers i to i+3; with maxHannoutank =
                    // 10 the tabs are 反応T1-4, 反応T5-8 and 反応T9-10.
                    string tabName = "反応T" + i.ToString();
                    // When fewer than four units remain, the range ends at the maximum instead of
                    // i+3, so a maximum of 9 ends with 反応T9-9. A maximum of 0 or less adds no tab
                    // at all.
                    if (MaxSizeConfig.maxHannoutank < i + 3)
                    {
                        tabName += "-" + MaxSizeConfig.maxHannoutank.ToString();
                    }
                    else
                    {
                        tabName += "-" + (i + 3).ToString();
                    }
                    inputTabConfigList.Add(System.Tuple.Create<string, string>(tabName, ""));
                }


                inputTabConfigList.Add(System.Tuple.Create<string, string>("終沈", ""));
                inputTabConfigList.Add(System.Tuple.Create<string, string>("塩混・放流", ""));
                inputTabConfigList.Add(System.Tuple.Create<string, string>("汚泥濃縮", ""));
                for (int i = 1; i <= MaxSizeConfig.maxNousyukuki; i += 4)
                {
                    // Same four-wide grouping and end rule as the reaction tanks, driven by
                    // maxNousyukuki.
                    string tabName = "濃縮設備" + i.ToString();
                    if (MaxSizeConfig.maxNousyukuki < i + 3)
                    {
                        tabName += "-" + MaxSizeConfig.maxNousyukuki.ToString();
                    }
                    else
                    {
                        tabName += "-" + (i + 3).ToString();
                    }
                    inputTabConfigList.Add(System.Tuple.Create<string, string>(tabName, ""));
                }
                
                inputTabConfigList.Add(System.Tuple.Create<string, string>("汚泥消化", ""));
                // Only this tab and the special analysis tabs carry a non-empty note.
                inputTabConfigList.Add(System.Tuple.Create<string, string>("汚泥脱水", "注1 他薬品1・他薬品2の集計は、設備ごとの使用薬品に違いがあっても単純に加算している"));
                for (int i = 1; i <= MaxSizeConfig.maxDassuiki; i += 4)
                {
                    // Same four-wide grouping again, driven by maxDassuiki.
                    string tabName = "脱水設備" + i.ToString();
                    if (MaxSizeConfig.maxDassuiki < i + 3)
                    {
                        tabName += "-" + MaxSizeConfig.maxDassuiki.ToString();
                    }
                    else
                    {
                        tabName += "-" + (i + 3).ToString();
                    }
                    inputTabConfigList.Add(System.Tuple.Create<string, string>(tabName, ""));
                }

                inputTabConfigList.Add(System.Tuple.Create<string, string>("汚泥等搬出", ""));

                // Special analyses are not grouped, so maxSpecialAnalysis = 3 gives 別途分析1, 別途分析2
                // and 別途分析3, all with the same note.
                for (int i = 1; i <= MaxSizeConfig.maxSpecialAnalysis; i++)
                {
                    inputTabConfigList.Add(System.Tuple.Create<string, string>("別途分析" + i.ToString(), "注1 記載なき含有量の単位は[mg/L]\u3000注2 定量下限値以下は0、測定値なしは空欄とする"));
                }

                return inputTabConfigList;
            }
        }
        

        /// <summary>
        /// Count of four-wide reaction tank tabs for a positive maximum, computed once at type
        /// initialization: for 10 it is (10 - 1) / 4 + 1 = 3, matching the three tabs the loop
        /// builds.
        /// </summary>
        private static int hannouTabNo = (MaxSizeConfig.maxHannoutank - 1) / 4 + 1;
        /// <summary>
        /// Same count for dewatering tabs, e.g. maxDassuiki = 4 gives (4 - 1) / 4 + 1 = 1.
        /// </summary>
        private static int dassuiTabNo = (MaxSizeConfig.maxDassuiki - 1) / 4 + 1;
    }
}
