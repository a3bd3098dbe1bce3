/*
 * Shows, edits and stores the three rainfall thresholds (day 0, 1 and 2) for the pair given by the
 * kanrisya and syorijou properties, in the uten_judge_uryou_setting table. On Load it builds three
 * numeric inputs at runtime and fills a read-only grid with a fixed "(標準)" row plus every entry of
 * SyorijouConfigSet. It then preloads the inputs with this pair's stored values. The set button
 * updates the pair's row, or inserts one when the update matched nothing; the delete button
 * removes it. After either write succeeds, the form calls
 * SyorijouConfigSet.presetSyorijouConfigSet, sets changed to true and closes. The inputs are found
 * again only by their names nud_d0 to nud_d2, so they must exist before setInputForm or either
 * button handler runs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static FunctionForDatabase;

namespace WindowsFormsApplication1
{
    public partial class Form8SettingSeitenJudge : Form
    {
        /// <summary>
        /// バリデーション等でOKのとき背景色
        /// </summary>
        private Color validationOK= Color.FromArgb(225,225,225);

        /// <summary>
        /// 0の文字列
        /// </summary>
        private string zeroSTR = "0";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Form8SettingSeitenJudge()
        {
            InitializeComponent();
        }

        ////////////////////
        // プロパティ定義 //
        ////////////////////

        public string kanrisya { get; set; }
        /// <summary>
        /// Must be assigned together with kanrisya before the form is shown. Load reads both for
        /// the caption labels and the preload, and the buttons read them for the WHERE clause and
        /// the insert.
        /// </summary>
        public string syorijou { get; set; }
        /// <summary>
        /// Starts false on Load and is set true only after a successful update, insert or delete. A
        /// declined confirmation, a database error or the cancel button leaves it false.
        /// </summary>
        public bool changed { get; set; }

        ///////////////////
        // イベントハンドラ //
        ///////////////////

        /// <summary>
        /// ロードしたとき
        /// </summary>
        private void Form8SettingSeitenJudge_Load(object sender, EventArgs e)
        {
            // Order matters here: the inputs and the grid columns must exist before setInputForm
            // looks up nud_dN by name and before writeReference adds five-value rows. Layout is
            // suspended so the many runtime-added controls are placed in one pass.
            this.SuspendLayout();
            // changedを偽にしておく
            this.changed = false;
            // 入力するための欄を作る
            this.makeInputForm();
            // データグリッドビューを設定する
            this.dataGridViewInitialize();
            // データグリッドビューを書く
            this.writeReference();
            // 入力フォームを設定する
            this.setInputForm();
            // キャンセルボタンにフォーカスを当てる
            this.ActiveControl = this.button2;
            this.ResumeLayout();
        }

        //////////////
        // 関数定義 //
        //////////////

        /// <summary>
        /// 入力フォームを作成する
        /// </summary>
        private void makeInputForm()
        {
            // 対象の説明
            System.Windows.Forms.Label labelKanrisya = new Label();
            // The caption text is built once from kanrisya at Load, so a later change to the
            // property is not shown.
            labelKanrisya.Name = "labelKanrisya";
            labelKanrisya.Text = "対象の管理者：" + this.kanrisya;
            labelKanrisya.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            labelKanrisya.AutoSize = true;
            labelKanrisya.Location = new System.Drawing.Point(5, 50);
            labelKanrisya.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Controls.Add(labelKanrisya);

            System.Windows.Forms.Label labelSyorijou = new Label();
            labelSyorijou.Name = "labelSyorijou";
            labelSyorijou.Text = "対象の処理場：" + this.syorijou;
            labelSyorijou.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            labelSyorijou.AutoSize = true;
            labelSyorijou.Location = new System.Drawing.Point(5, 77);
            labelSyorijou.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Controls.Add(labelSyorijou);

            // 説明の間隔は27。ラベルの高さによって変えること。
            var labelintervalScale = 27;
            // 説明の上端のスタート
            var labelyStart = 104;

            // One row of controls per day index j, where 0 is the same day and 1 and 2 are days
            // before. The j suffix in each control name ties the label, the input and the two
            // frame labels to the day that setInputForm and button1_Click later address by name.
            for (var j = 0; j < 3; ++j)
            {
                string eachDay;
                if (j == 0)
                {
                    eachDay = "当日";
                }
                else
                {
                    eachDay = j.ToString() + "日前";
                }

                #region ラベルを作成する
                System.Windows.Forms.Label labelTL = new Label();
                labelTL.Name = "tl_d" + j.ToString();
                labelTL.Text = "これ以上の場合は雨天とする雨量[mm](" + eachDay +")";
                labelTL.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
                labelTL.AutoSize = true;
                // Rows are 27 px apart from a top of 104, so the text and input tops are 107, 134
                // and 161 for j = 0, 1 and 2.
                labelTL.Location = new System.Drawing.Point(5, (j * labelintervalScale)+ labelyStart + 3);
                labelTL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.Controls.Add(labelTL);
                #endregion

                #region numericupdownexを作成する
                // The numeric input whose name "nud_d" + j is the only link the rest of the form
                // uses to reach it.
                NumericUpDownEx numericUpDownLLUryou = new NumericUpDownEx();
                numericUpDownLLUryou.Name = "nud_d" + j.ToString();
                numericUpDownLLUryou.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
                numericUpDownLLUryou.Size = new System.Drawing.Size(65, 21);
                numericUpDownLLUryou.Location = new System.Drawing.Point(259, (j * labelintervalScale) + labelyStart + 3);
                numericUpDownLLUryou.BorderStyle = BorderStyle.None;
                numericUpDownLLUryou.BackColor = Color.White;
                numericUpDownLLUryou.TextAlign = HorizontalAlignment.Right;
                // 雨量の列の値は小数点位置を調節する
                var ccFormat = ColumnsConfigSet.nameToFormat("uryou");
                // numericupdownexの小数点位置をコントロールに合わせて設定する
                // zeroSTRもコントロールに合わせて設定する
                if (ccFormat == "N0")
                {
                    // Decimal places, step and zeroSTR follow the grid format of the "uryou"
                    // column. For example, "N2" gives 2 places, a step of 0.01 and a zero text of
                    // "0.00". For any format other than N0 to N5, the control keeps its defaults
                    // and zeroSTR keeps its previous value. Every loop pass sets zeroSTR to the
                    // same string, because ccFormat does not depend on j.
                    numericUpDownLLUryou.DecimalPlaces = 0;
                    numericUpDownLLUryou.Increment = Decimal.One;
                    this.zeroSTR = "0";
                }
                else if (ccFormat == "N1")
                {
                    numericUpDownLLUryou.DecimalPlaces = 1;
                    // This constructor builds a decimal from an integer part and a scale, here 1
                    // with scale 1, which is 0.1.
                    numericUpDownLLUryou.Increment = new Decimal(1, 0, 0, false, 1);
                    this.zeroSTR = "0.0";
                }
                else if (ccFormat == "N2")
                {
                    numericUpDownLLUryou.DecimalPlaces = 2;
                    numericUpDownLLUryou.Increment = new Decimal(1, 0, 0, false, 2);
                    this.zeroSTR = "0.00";
                }
                else if (ccFormat == "N3")
                {
                    numericUpDownLLUryou.DecimalPlaces = 3;
                    numericUpDownLLUryou.Increment = new Decimal(1, 0, 0, false, 3);
                    this.zeroSTR = "0.000";
                }
                else if (ccFormat == "N4")
                {
                    numericUpDownLLUryou.DecimalPlaces = 4;
                    numericUpDownLLUryou.Increment = new Decimal(1, 0, 0, false, 4);
                    this.zeroSTR = "0.0000";
                }
                else if (ccFormat == "N5")
                {
                    numericUpDownLLUryou.DecimalPlaces = 5;
                    numericUpDownLLUryou.Increment = new Decimal(1, 0, 0, false, 5);
                    this.zeroSTR = "0.00000";
                }
                // 最大値と最小値を合わせる
                numericUpDownLLUryou.Maximum = (ColumnsConfigSet.getSet)[ColumnsConfigSet.nameToIndex("uryou")].Maximum;
                // The range comes from the same "uryou" column configuration as the format, so the
                // input cannot hold a value the column's limits exclude.
                numericUpDownLLUryou.Minimum = (ColumnsConfigSet.getSet)[ColumnsConfigSet.nameToIndex("uryou")].Minimum;
                // テキストボックスの何も文字が無い状態にしておく
                ((TextBox)numericUpDownLLUryou.Controls[1]).Text = null;
                // クリック時とフォーカス時に全選択する
                numericUpDownLLUryou.Click += new EventHandler(this.numericUpDownAllFocus);
                numericUpDownLLUryou.GotFocus += new EventHandler(this.numericUpDownAllFocus);
                // ccFormat is captured so that the truncation uses the same format as the decimal
                // places set above.
                numericUpDownLLUryou.ValueChanged += (object sender, EventArgs args) =>
                {
                    this.numericUpDownChanged(ccFormat, sender, args);
                };
                // Leave also truncates, which covers a value typed into the text box that is
                // committed only when focus moves away.
                numericUpDownLLUryou.Leave += (object sender, EventArgs args) => {
                    this.numericUpDownChanged(ccFormat, sender, args);
                };
                this.Controls.Add(numericUpDownLLUryou);
                #endregion

                #region 入力周りのラベルを作る
                // A 6 px wide strip painted validationOK, placed against the right edge of the
                // input at x 323, two pixels above it.
                System.Windows.Forms.Label labelright = new Label();
                labelright.Name = "vl_d" + j.ToString();
                labelright.Size = new System.Drawing.Size(6, 21);
                labelright.Location = new System.Drawing.Point(323, (j * labelintervalScale) + labelyStart + 1);
                labelright.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                labelright.BackColor = this.validationOK;
                labelright.Text = "";
                this.Controls.Add(labelright);

                // The 72x23 bordered label starts one pixel left of and three above the input, so
                // it spans both the input and the strip. It is added after them, so it sits
                // beneath them in z-order and shows as a frame around the pair.
                System.Windows.Forms.Label labelborder = new Label();
                labelborder.Name = "bl_d" + j.ToString();
                labelborder.Size = new System.Drawing.Size(72, 23);
                labelborder.Location = new System.Drawing.Point(
                    numericUpDownLLUryou.Location.X - 1, 
                    numericUpDownLLUryou.Location.Y - 3
                );
                labelborder.BorderStyle = BorderStyle.FixedSingle;
                labelborder.BackColor = Color.White;
                this.Controls.Add(labelborder);
                #endregion
            }
        }

        /// <summary>
        /// データグリッドビューを作る
        /// </summary>
        private void dataGridViewInitialize()
        {
            // ちらつき防止の設定
            typeof(DataGridView).GetProperty(
               "DoubleBuffered",
               BindingFlags.Instance | BindingFlags.NonPublic
            ).SetValue(this.dataGridView1, true, null);

            // ヘッダーを変更したいので、下記の設定が必要
            this.dataGridView1.EnableHeadersVisualStyles = false;
            // データグリッドビューを書く
            DataGridViewTextBoxColumn column_kanrisyagyousya = new DataGridViewTextBoxColumn();
            {
                // Columns are added in the same order as the values passed to Rows.Add in
                // writeReference: kanrisya, syorijou, then day 0 to day 2.
                column_kanrisyagyousya = new DataGridViewTextBoxColumn();
                column_kanrisyagyousya.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                column_kanrisyagyousya.Resizable = DataGridViewTriState.False; //リサイズ無効
                column_kanrisyagyousya.ReadOnly = true; //読取専用
                column_kanrisyagyousya.HeaderText = "管理者";
                column_kanrisyagyousya.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                column_kanrisyagyousya.Name = "kanrisya";
                column_kanrisyagyousya.SortMode = DataGridViewColumnSortMode.NotSortable; //ソートを禁止
                column_kanrisyagyousya.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                column_kanrisyagyousya.DefaultCellStyle.NullValue = null;
                column_kanrisyagyousya.Width = 115;
                this.dataGridView1.Columns.Add(column_kanrisyagyousya);
            }
            DataGridViewTextBoxColumn column_syorijou = new DataGridViewTextBoxColumn();
            {
                column_syorijou = new DataGridViewTextBoxColumn();
                column_syorijou.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                column_syorijou.Resizable = DataGridViewTriState.False; //リサイズ無効
                column_syorijou.ReadOnly = true; //読取専用
                column_syorijou.HeaderText = "処理場";
                column_syorijou.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                column_syorijou.Name = "syorijou";
                column_syorijou.SortMode = DataGridViewColumnSortMode.NotSortable; //ソートを禁止
                column_syorijou.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                column_syorijou.DefaultCellStyle.NullValue = null;
                column_syorijou.Width = 155;
                this.dataGridView1.Columns.Add(column_syorijou);
            }
            // One threshold column per day index, named lluryouDay0 to lluryouDay2. The header
            // holds a line break, which the designer's wrapping header style and 40 px header
            // height show as two lines.
            for (var j = 0; j < 3; ++j)
            {
                DataGridViewTextBoxColumn column_lluryoudayj = new DataGridViewTextBoxColumn();

                string eachDay;
                if (j == 0)
                {
                    eachDay = "当日";
                }
                else
                {
                    eachDay = j.ToString() + "日前";
                }
                #region 雨量データのカラム
                {
                    column_lluryoudayj = new DataGridViewTextBoxColumn();
                    column_lluryoudayj.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    column_lluryoudayj.Resizable = DataGridViewTriState.False; //リサイズ無効
                    column_lluryoudayj.ReadOnly = true; //読取専用
                    column_lluryoudayj.HeaderText = "雨天条件\r\n(" + eachDay + ")";
                    column_lluryoudayj.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    column_lluryoudayj.Name = "lluryouDay" + j.ToString();
                    column_lluryoudayj.SortMode = DataGridViewColumnSortMode.NotSortable; //ソートを禁止
                    column_lluryoudayj.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    column_lluryoudayj.DefaultCellStyle.NullValue = null;
                    // The widths are 115 + 155 + 3 × 65 = 465 px, which fits the 484 px grid.
                    column_lluryoudayj.Width = 65;
                    this.dataGridView1.Columns.Add(column_lluryoudayj);
                }
                #endregion
            }
        }

        /// <summary>
        /// このフォームに参考として一覧を書く
        /// </summary>
        private void writeReference()
        {
            // 標準
            this.dataGridView1.Rows.Add(
                "(標準)",
                "",
                "1.0",
                "15.0",
                "30.0"
            );
            // 設定値
            foreach(var each in (SyorijouConfigSet.getSet)){
                // One reference row per configured entry, as strings in column order. The fixed
                // "(標準)" row is always first, and its three values are literals that do not come
                // from the database.
                this.dataGridView1.Rows.Add(
                    each.kanrisya,
                    each.syorijou,
                    each.utenLLUryouDay0.ToString(),
                    each.utenLLUryouDay1.ToString(),
                    each.utenLLUryouDay2.ToString()
                );
            }
        }

        /// <summary>
        /// 入力フォームの値をセットする
        /// </summary>
        private void setInputForm()
        {
            #region day0はnumericupdownexで書く
            // A null stored value leaves the box blank, so a later save writes null again. A
            // stored zero is written as text rather than through Value, which keeps a visible zero
            // in the current format, and button1_Click reads non-empty text as a value to store.
            if (SyorijouConfigSet.getUtenLLUryouDay0(this.kanrisya, this.syorijou) != null)
            {
                if (SyorijouConfigSet.getUtenLLUryouDay0(this.kanrisya, this.syorijou).Value == 0)
                {
                    // 0のとき全てを反映させるために、テキストボックスに文字列を表示する
                    ((TextBox)this.Controls[("nud_d0")].Controls[1]).Text = this.zeroSTR;
                }
                else
                {
                    ((NumericUpDownEx)this.Controls[("nud_d0")]).Value = SyorijouConfigSet.getUtenLLUryouDay0(this.kanrisya, this.syorijou).Value;
                }
            }
            else
            {
                // nullはテキストボックスだけ消しておく
                ((TextBox)this.Controls[("nud_d0")].Controls[1]).Text = null;
            }
            #endregion
            #region day1はnumericupdownexで書く
            // The same preload rule as for day 0, applied to nud_d1.
            if (SyorijouConfigSet.getUtenLLUryouDay1(this.kanrisya, this.syorijou) != null)
            {
                if (SyorijouConfigSet.getUtenLLUryouDay1(this.kanrisya, this.syorijou).Value == 0)
                {
                    // 0のとき全てを反映させるために、テキストボックスに文字列を表示する
                    ((TextBox)this.Controls[("nud_d1")].Controls[1]).Text = this.zeroSTR;
                }
                else
                {
                    ((NumericUpDownEx)this.Controls[("nud_d1")]).Value = SyorijouConfigSet.getUtenLLUryouDay1(this.kanrisya, this.syorijou).Value;
                }
            }
            else
            {
                // nullはテキストボックスだけ消しておく
                ((TextBox)this.Controls[("nud_d1")].Controls[1]).Text = null;
            }
            #endregion
            #region day2はnumericupdownexで書く
            // The same preload rule as for day 0, applied to nud_d2.
            if (SyorijouConfigSet.getUtenLLUryouDay2(this.kanrisya, this.syorijou) != null)
            {
                if (SyorijouConfigSet.getUtenLLUryouDay2(this.kanrisya, this.syorijou).Value == 0)
                {
                    // 0のとき全てを反映させるために、テキストボックスに文字列を表示する
                    ((TextBox)this.Controls[("nud_d2")].Controls[1]).Text = this.zeroSTR;
                }
                else
                {
                    ((NumericUpDownEx)this.Controls[("nud_d2")]).Value = SyorijouConfigSet.getUtenLLUryouDay2(this.kanrisya, this.syorijou).Value;
                }
            }
            else
            {
                // nullはテキストボックスだけ消しておく
                ((TextBox)this.Controls[("nud_d2")].Controls[1]).Text = null;
            }
            #endregion
        }

        /// <summary>
        /// クリックすると全部選択している状態になる
        /// </summary>
        private void numericUpDownAllFocus(object sender, EventArgs e)
        {
            // The code treats Controls[1] of the numeric control as its inner text box. Selecting
            // from 0 over its whole length lets typing replace the shown value.
            NumericUpDown num = (NumericUpDown)sender;
            // An empty box has length 0, so the selection is then empty.
            int numLength = ((TextBox)num.Controls[1]).TextLength;
            ((TextBox)num.Controls[1]).Select(0, numLength);
        }

        /// <summary>
        /// データグリッドビューで色が変わらないようにする
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // The grid is reference only, so the row that becomes current is deselected right away
            // and no highlight shows.
            dataGridView1.Rows[dataGridView1.CurrentCell.RowIndex].Selected = false;
        }

        /// <summary>
        /// ヌメリックアップダウンで出力値が変わったとき、書式の桁数より下を切り捨てる
        /// </summary>
        private void numericUpDownChanged(string format, object sender, EventArgs e)
        {
            // This cuts off digits below the format's precision without rounding. For example,
            // with "N1", 12.37 becomes 123.7, then 123, then 12.3; −12.37 becomes −12.3. Assigning
            // Value can re-enter this handler, but the value is then already truncated and stays
            // the same. Formats other than N0 to N5 leave the value unchanged.
            NumericUpDownEx num = (NumericUpDownEx)sender;
            if (format == "N0")
            {
                num.Value = Math.Truncate(num.Value);
            }
            else if (format == "N1")
            {
                num.Value = Math.Truncate(num.Value * 10) / 10;
            }
            else if (format == "N2")
            {
                num.Value = Math.Truncate(num.Value * 100) / 100;
            }
            else if (format == "N3")
            {
                num.Value = Math.Truncate(num.Value * 1000) / 1000;
            }
            else if (format == "N4")
            {
                num.Value = Math.Truncate(num.Value * 10000) / 10000;
            }
            else if (format == "N5")
            {
                num.Value = Math.Truncate(num.Value * 100000) / 100000;
            }
        }

        /// <summary>
        /// 設定ボタンを押したとき
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // 決定の選択をする
            if (MessageBox.Show("設定を変更してよろしいですか\nこの処理場の晴天日は、過去も含めて全て新設定値で再判定されます", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                // Declining the confirmation writes nothing and keeps the form open with changed
                // still false.
                return;
            }

            // データベースの形式に直しておく
            var format = ColumnsConfigSet.nameToFormat("uryou");
            // An empty text box means "no threshold" and is stored as null. Otherwise the numeric
            // Value is converted by decConvForDB with the "uryou" format before binding.
            var nudDay0 = (NumericUpDownEx)this.Controls[("nud_d" + "0")];
            var tenDay0 = (string.IsNullOrEmpty(((TextBox)nudDay0.Controls[1]).Text))
                ? null
                : decConvForDB(nudDay0.Value, format);
            var nudDay1 = (NumericUpDownEx)this.Controls[("nud_d" + "1")];
            var tenDay1 = (string.IsNullOrEmpty(((TextBox)nudDay1.Controls[1]).Text))
                ? null
                : decConvForDB(nudDay1.Value, format);
            var nudDay2 = (NumericUpDownEx)this.Controls[("nud_d" + "2")];
            var tenDay2 = (string.IsNullOrEmpty(((TextBox)nudDay2.Controls[1]).Text))
                ? null
                : decConvForDB(nudDay2.Value, format);

            // DBへ設定する
            int rowChanged = 0;
            // The update, the CHANGES() query and any insert share one open connection, because
            // CHANGES() reports the rows changed by the last statement on that same connection.
            using (SQLiteConnection cn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                cn.Open();
                try
                {
                    using (SQLiteCommand com = cn.CreateCommand())
                    {
                        // Updates the row that matches both kanrisya and syorijou. If no such row
                        // exists, it changes nothing, and the insert below creates it.
                        com.CommandText
                        = "UPDATE uten_judge_uryou_setting SET "
                        + "uten_ll_uryou_day0 = @uten_ll_uryou_day0, uten_ll_uryou_day1 = @uten_ll_uryou_day1, uten_ll_uryou_day2 = @uten_ll_uryou_day2 "
                        + "WHERE kanrisya = @kanrisya AND syorijou = @syorijou;";

                        com.Parameters.Add(new SQLiteParameter("@kanrisya", this.kanrisya));
                        com.Parameters.Add(new SQLiteParameter("@syorijou", this.syorijou));
                        com.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day0", tenDay0));
                        com.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day1", tenDay1));
                        com.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day2", tenDay2));

                        // The row count from ExecuteNonQuery is not used here; the count comes
                        // from CHANGES() below.
                        com.ExecuteNonQuery();
                    }
                    using (SQLiteCommand changeCom = cn.CreateCommand())
                    {
                        changeCom.CommandText
                            = "SELECT CHANGES();";

                        using (SQLiteDataReader changeReader = changeCom.ExecuteReader())
                        {
                            while (changeReader.Read())
                            {
                                // SELECT CHANGES() returns a single row, so the loop leaves
                                // rowChanged as that one value: 0 when the update matched no row.
                                rowChanged = changeReader.GetInt32(0);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // On any error, a message is shown and the method returns. The using block
                    // still disposes the connection, and the config refresh, the changed flag and
                    // closing are all skipped.
                    MessageBox.Show(exc.Message);
                    return;
                }

                // 変更が無ければインサートを行う
                if (rowChanged == 0)
                {
                    // Runs only when the update matched nothing, so together the two statements
                    // behave as an upsert for this pair.
                    try
                    {
                        using (SQLiteCommand com = cn.CreateCommand())
                        {
                            com.CommandText
                            = "INSERT INTO uten_judge_uryou_setting("
                            + "kanrisya, syorijou, uten_ll_uryou_day0, uten_ll_uryou_day1, uten_ll_uryou_day2"
                            + ") VALUES("
                            + "@kanrisya, @syorijou, @uten_ll_uryou_day0, @uten_ll_uryou_day1, @uten_ll_uryou_day2"
                            + ");";

                            com.Parameters.Add(new SQLiteParameter("@kanrisya", this.kanrisya));
                            com.Parameters.Add(new SQLiteParameter("@syorijou", this.syorijou));
                            com.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day0", tenDay0));
                            com.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day1", tenDay1));
                            com.Parameters.Add(new SQLiteParameter("@uten_ll_uryou_day2", tenDay2));

                            // It binds the same five values as the update, so the new row holds
                            // exactly what the update would have written.
                            com.ExecuteNonQuery();
                        }
                    }
                    catch (Exception exc)
                    {
                        // An insert failure returns the same way as an update failure and leaves
                        // changed false.
                        MessageBox.Show(exc.Message);
                        return;
                    }
                }



                // Reached only when every statement succeeded; the using block would also close
                // the connection on dispose.
                cn.Close();
            }
            // 再計算がかかるのでSyorijouConfigSetを更新する
            SyorijouConfigSet.presetSyorijouConfigSet();

            // changedを真にしておく
            this.changed = true;

            // 閉じる
            Close();
        }

        /// <summary>
        /// 削除ボタンを押したとき
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // 決定の選択をする
            if (MessageBox.Show("設定を削除してよろしいですか\n削除した場合、晴天日は過去も含めて全て標準値で再判定されます", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                // Declining leaves the stored setting and changed untouched.
                return;
            }

            // DBの記録を削除する
            using (SQLiteConnection cn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                // Deletes only the row that matches both kanrisya and syorijou. If no row matches,
                // the delete still counts as success and the form goes on to refresh, set changed
                // and close.
                cn.Open();
                try
                {
                    using (SQLiteCommand com = cn.CreateCommand())
                    {
                        com.CommandText
                        = "DELETE FROM uten_judge_uryou_setting WHERE kanrisya = @kanrisya AND syorijou = @syorijou;";

                        com.Parameters.Add(new SQLiteParameter("@kanrisya", this.kanrisya));
                        com.Parameters.Add(new SQLiteParameter("@syorijou", this.syorijou));

                        // Any error is shown in a message box, and the method returns before the
                        // refresh. The form stays open and changed stays false.
                        com.ExecuteNonQuery();
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    return;
                }



                // The refresh, the changed flag and closing follow only after a delete that threw
                // no error.
                cn.Close();
            }
            // 再計算がかかるのでSyorijouConfigSetを更新する
            SyorijouConfigSet.presetSyorijouConfigSet();

            // changedを真にしておく
            this.changed = true;

            // 閉じる
            Close();
        }

        /// <summary>
        /// キャンセルボタンを押したとき
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // 閉じる
            Close();
        }
    }
}
