using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 水質管理データの列定義一覧
    /// 並び順＝データベースの列順＝メイン表の列順。index 0 は id。
    /// </summary>
    public static class ColumnsConfigSet
    {
        /// <summary>
        /// 列定義の一覧（読むたびに新しいリストを作る。各フォームはtempValueDecなどを個別に持つ）
        /// </summary>
        public static List<ColumnConfig> getSet
        {
            get
            {
                List<ColumnConfig> set = new List<ColumnConfig>();

                //基本
                set.Add(new ColumnConfig { Name = "id", HeaderText = "ID", Width = 40, Alignment = DataGridViewContentAlignment.MiddleRight, Visible = false, dbColumnType = "INTEGER PRIMARY KEY" });
                set.Add(new ColumnConfig { Name = "del_flg", HeaderText = "削除", Width = 40, Alignment = DataGridViewContentAlignment.MiddleCenter, Visible = false, dbColumnType = "INTEGER" });
                set.Add(new ColumnConfig { Name = "kanrisya", HeaderText = "管理者", Width = 100, Alignment = DataGridViewContentAlignment.MiddleLeft });
                set.Add(new ColumnConfig { Name = "syorijou", HeaderText = "処理場", Width = 100, Alignment = DataGridViewContentAlignment.MiddleLeft });
                set.Add(new ColumnConfig { Name = "sokutei_dt", HeaderText = "測定日", Width = 110, Format = "yyyy/MM/dd ddd", inputType = "DateTimePicker", Alignment = DataGridViewContentAlignment.MiddleLeft });
                set.Add(new ColumnConfig { Name = "input_dt", HeaderText = "入力日時", Width = 150, Format = "yyyy/MM/dd ddd HH:mm:ss", inputType = "DateTimePicker", Alignment = DataGridViewContentAlignment.MiddleLeft, Visible = false });
                set.Add(new ColumnConfig { Name = "seiten", HeaderText = "晴天", Width = 40, Alignment = DataGridViewContentAlignment.MiddleCenter });
                set.Add(new ColumnConfig { Name = "kion", HeaderText = "気温", unit = "[℃]", Width = 60, Format = "N1", inputType = "NumericUpDown", Minimum = -50m, Maximum = 50m, Alignment = DataGridViewContentAlignment.MiddleRight, putPlaceNo = 11 });
                set.Add(new ColumnConfig { Name = "uryou", HeaderText = "雨量", unit = "[mm]", Width = 60, Format = "N1", inputType = "NumericUpDown", Minimum = 0m, Maximum = 999.9m, Alignment = DataGridViewContentAlignment.MiddleRight, putPlaceNo = 11 });

                for (int i = 0; i < set.Count; i++)
                {
                    set[i].index = i;
                }
                return set;
            }
        }

        /// <summary>
        /// 名前引き用（getSetと同じ並び）
        /// </summary>
        private static List<ColumnConfig> lookupSet = getSet;
        private static Dictionary<string, int> nameIndex = makeNameIndex();

        private static Dictionary<string, int> makeNameIndex()
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            foreach (ColumnConfig cc in lookupSet)
            {
                d[cc.Name] = cc.index;
            }
            return d;
        }

        /// <summary>
        /// 列名から列番号を返す（無ければ-1）
        /// </summary>
        public static int nameToIndex(string name)
        {
            int i;
            if (name != null && nameIndex.TryGetValue(name, out i))
            {
                return i;
            }
            return -1;
        }

        /// <summary>
        /// 列名から書式を返す（無ければ""）
        /// </summary>
        public static string nameToFormat(string name)
        {
            int i = nameToIndex(name);
            return i < 0 ? "" : lookupSet[i].Format;
        }

        /// <summary>
        /// 列の書式（N0～N5）の桁数で四捨五入する
        /// </summary>
        public static decimal roundingByName(decimal value, string name)
        {
            string format = nameToFormat(name);
            if (format.Length == 2 && format[0] == 'N' && char.IsDigit(format[1]))
            {
                return Math.Round(value, format[1] - '0', MidpointRounding.AwayFromZero);
            }
            return value;
        }

        /// <summary>
        /// 「列見出し＋改行＋単位」（単位なしは列見出しのみ）から列番号を返す（無ければ-1）
        /// </summary>
        public static int headerTextAndUnitToIndex(string headerTextAndUnit)
        {
            foreach (ColumnConfig cc in lookupSet)
            {
                string text = cc.unit == "" ? cc.HeaderText : cc.HeaderText + "\n" + cc.unit;
                if (text == headerTextAndUnit)
                {
                    return cc.index;
                }
            }
            return -1;
        }
    }
}
