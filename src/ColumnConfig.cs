/*
 * Describes one column of an entry table as a plain mutable record. It holds the column's position
 * and header, how the grid shows it, whether a combo box is built for it, numeric bounds and valid
 * ranges for checks, and slots for calculated, temporary and previous values. It has no behaviour
 * of its own, so other code fills and reads these properties.
 */
namespace WindowsFormsApplication1
{
    public class ColumnConfig
    {
        //列の定義
        public int index { get; set; }//0始まり。
        public string HeaderText { get; set; }//列見出し
        public string Name { get; set; }//列名
        public string unit { get; set; } = "";//単位
        public int Width { get; set; }//横幅
        /// <summary>
        /// The -1 default lies outside the 0-based numbering, so a column never given a place stays
        /// distinct from place 0.
        /// </summary>
        public int putPlaceNo { get; set; } = -1;//書き込み場所。entryDataGridViewの列のうち、除外項目を除いた番号。
        //形式情報の付与
        public string Format { get; set; } = "";//表示の書式設定。表の表示に関するもの。
        public System.Windows.Forms.DataGridViewContentAlignment Alignment { get; set; }//表の表示に関するもの。DataGridViewContentAlignment.MiddleLeftなど
        public bool Visible { get; set; } = true;//表の表示に関するもの。表に表示するときの可視状態。
        public string inputType { get; set; } = "";//コンボボックスを生成させるために指定する。Comboがキーワード。
        public string Items { get; set; }//コンボボックスの選択肢。「inputType:combo」と組で使う。
        public string dbColumnType { get; set; } = "";//テーブル生成時の一部データの型指定をする。
        //形式チェックを行うフラグ
        public bool limit { get; set; }//数値の上下限の有無。
        public decimal Minimum { get; set; }//数値の下限
        public decimal Maximum { get; set; }//数値の上限
        /// <summary>
        /// Nullable, unlike Minimum and Maximum which default to 0, so a missing bound can be told
        /// apart from a bound of zero.
        /// </summary>
        public decimal? validMin { get; set; }//有効値の下限
        public decimal? validMax { get; set; }//有効値の上限
        public bool validNull { get; set; }//有効値の空欄の有無
        public bool statical { get; set; }
        public bool calculatedDecimal { get; set; }
        public bool calculatedString { get; set; }
        public decimal? tempValueDec { get; set; }//計算結果。
        public string tempValueStr { get; set; }
        public decimal? previousValueDec { get; set; }//前回入力値
        public string previousValueStr { get; set; }
        public bool calculateSource { get; set; }//計算対象かどうかのフラグ
        public string calculateFormula { get; set; }//計算式
        public string[] forCalc { get; set; }//計算で必要になる変数
        public bool settingForSyorijouTarget { get; set; }
    }
}
