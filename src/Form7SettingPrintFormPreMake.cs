/*
 * Lets the user pick which data columns a numbered print form (帳票) prints, with a check box per
 * column laid out on tab pages. There are two modes, chosen in the Load handler. With preMake set,
 * the form stays hidden: makeInputForm builds the tab pages, check boxes and labels from the
 * column configuration, reporting progress on winSplash, and the form then closes. Otherwise
 * setInputForm fills the existing check boxes from the database, which requires the tab pages and
 * check boxes from makeInputForm to already be on tabControl1. button1 writes the checks back as
 * printformN flags and the form name in one transaction. button3 reloads a preset from
 * SettingPrintSet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SQLite;

namespace WindowsFormsApplication1
{
    public class Form7SettingPrintFormPreMake : Form
    {
        /// <summary>
        /// Per-slot row counters, indexed by the slot number putPlaceNo. Each control placed in a
        /// slot moves that slot's next row down by one line height.
        /// </summary>
        private int[] placeCount;

        private IContainer components;
        private Button button1;
        private Button button2;
        private Label label1;
        private Button button3;
        private Label label2;
        private TextBox printFormName;
        private Label label3;

        /// <summary>
        /// A field initializer creates this control, so it exists before InitializeComponent runs.
        /// Nothing is placed on it until makeInputForm adds it to the form.
        /// </summary>
        private TabControl tabControl1 = new TabControlEx();

        List<ColumnConfig> ccSet = ColumnsConfigSet.getSet;
        List<Tuple<string, string>> inputTabConfigList = InputTab.inputTabConfigList;
        /// <summary>
        /// Extra slack added to the size of placeCount. A negative putPlaceNo is mapped to slot 14,
        /// and that index must also fit.
        /// </summary>
        int place = 4;

        public Form7SettingPrintFormPreMake()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Grid whose columns decide which check boxes setInputForm, button1 and button3 visit. Its
        /// ColumnCount also drives the progress steps.
        /// </summary>
        public DataGridView dgv { get; set; }

        /// <summary>
        /// When true, Load only builds the controls, hidden, and then closes the form.
        /// </summary>
        public bool preMake { get; set; }

        public bool changed { get; set; }

        public int printFormNo { get; set; }

        /// <summary>
        /// Splash window that receives progress text while makeInputForm runs. It must be set
        /// whenever preMake is true.
        /// </summary>
        public FormA1OpeningSplash winSplash { get; set; }

        private void Form7SettingPrintFormPreMake_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();
            // SuspendLayout above holds layout in both branches until ResumeLayout at the end.
            if (preMake)
            {
                this.Visible = false;
                makeInputForm();
                this.Close();
            }
            else
            {
                // printFormNo is shown as-is in the title and the hint label. It is also spliced
                // into the printformN column name in the SQL below.
                this.Text = "帳票印刷列設定　帳票" + printFormNo.ToString();
                label2.Text = "帳票" + printFormNo.ToString() + "　印刷する列にチェックを入れてください";

                // inputForm 作成
                setInputForm();
                // The size is set again here, after setInputForm has run, so the tab control keeps
                // the 992x539 area below the header buttons.
                tabControl1.SelectedIndex = 0;
                tabControl1.Size = new System.Drawing.Size(992, 539);
                this.ActiveControl = button2;
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Builds one tab page per inputTabConfigList entry, then one check box and label pair per
        /// column configuration. It also adds the two hidden scroll buttons. Controls are named
        /// after the column, so later code finds a check box with
        /// TabPages[page].Controls[columnName].
        /// </summary>
        private void makeInputForm()
        {
            //
            // TabPage
            //
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom
                          | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Location = new Point(9, 42);
            tabControl1.Size = new Size(992, 539);
            tabControl1.SizeMode = TabSizeMode.Fixed;
            tabControl1.Multiline = true;
            tabControl1.ItemSize = new Size(73, 19);
            tabControl1.Appearance = TabAppearance.FlatButtons;
            // Item1 of each config tuple becomes the tab caption. Page order follows list order,
            // and the page index computed from putPlaceNo relies on that order.
            this.Controls.Add(tabControl1); // Formに追加
            //
            // TabPage
            //
            for (int i = 0; i < inputTabConfigList.Count; i++)
            {
                TabPage tabPage = new TabPage();
                tabPage.Text = inputTabConfigList[i].Item1;
                tabPage.BorderStyle = BorderStyle.None;
                tabPage.Font = new Font("Meiryo UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
                tabPage.BackColor = Color.WhiteSmoke;
                tabPage.AutoScroll = true;
                tabPage.AutoScrollMargin = new Size(0, 6);
                tabControl1.Controls.Add(tabPage);  // TabControlに追加
            }
            // Monoは最初のページ追加で選択変更を起こすので、ページを作ってから登録する
            tabControl1.SelectedIndexChanged += new EventHandler(inputTabChanged);

            // Vertical distance in pixels between consecutive rows in one slot.
            const int lineDif = 27;
            const int initialY = 4;

            // Slot numbers run up to (pages + 1) * 10, plus the extra room from place. For
            // example, with 5 pages there are 64 entries.
            placeCount = new int[(inputTabConfigList.Count + 1) * 10 + place];

            // progress
            int num = 0;
            int count = dgv.ColumnCount;
            // With 50 grid columns the interval is 2, so progress reaches 10 on every fifth column
            // and a message is shown. A grid with zero columns makes this decimal division throw.
            decimal interval = (decimal)100/(decimal)count;
            decimal progress = 0;

            foreach (ColumnConfig c in ccSet)
            {
                num++;

                // progress
                progress += interval;
                if (progress >= 10)
                {
                    // The percentage is rounded to the nearest ten. For example, num 5 of count 50
                    // gives 0.1 * 10 = 1, which shows as 10%.
                    winSplash.ProgressMessage = "帳票印刷列設定フォーム生成中（" + (Math.Round(((decimal)num / count) * 10, 0) * 10).ToString() + "%）";
                    Application.DoEvents();
                    progress = 0;
                }

                // These five columns get no check box. Every later lookup by column name must skip
                // the same names, or Controls[name] finds nothing and the cast result is null.
                if (c.Name == "id") { continue; }
                if (c.Name == "del_flg") { continue; }
                if (c.Name == "kanrisya") { continue; } // 最新号の出力なので不要
                if (c.Name == "syorijou") { continue; } // 最新号の出力なので不要
                if (c.Name == "sokutei_dt") { continue; } // 最新号の出力なので不要

                // putPlaceNo packs a page and a column: tens give the page, units give the column.
                // Negative values fall back to slot 14, which is page 0, column 3.
                int inputTabNo = c.putPlaceNo; // 1030
                if (inputTabNo < 0) { inputTabNo = 14; }
                // For example, slot 23 gives page index 23 / 10 - 1 = 1, the second tab.
                int inputTabPageNo = (inputTabNo / 10) - 1;
                // The unit digit minus one gives a zero-based column. Slot 23 gives 23 - 20 - 1 =
                // 2, so xPos = 2 * 242 + 5 = 489. Slot 14 gives column 3, so xPos is 731.
                int xPosNo = (inputTabNo - (inputTabPageNo + 1) * 10 - 1);
                int xPos = (xPosNo) * 242 + 5;

                // Check Box
                CheckBox cb = new CheckBox();
                cb.Name = c.Name;
                cb.Size = new Size(20, 20);
                // The check box sits 158 px right of its label, in the same row. Both are placed
                // at row * 27 + 4, with small offsets (+1 and +3) to line them up vertically.
                cb.Location = new Point(158 + xPos, placeCount[inputTabNo] * lineDif + initialY + 1);
                // The initial check comes from the configuration's Visible flag. setInputForm
                // overwrites it with the stored print setting.
                cb.Checked = c.Visible;
                this.tabControl1.TabPages[inputTabPageNo].Controls.Add(cb);

                // Label
                Label lb = new Label();
                lb.Name = "tl_" + c.Name;
                lb.Text = c.HeaderText + c.unit;
                lb.Font = new Font("Meiryo UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
                lb.AutoSize = true;
                lb.Location = new Point(xPos, placeCount[inputTabNo] * lineDif + initialY + 3);
                lb.TextAlign = ContentAlignment.MiddleLeft;
                this.tabControl1.TabPages[inputTabPageNo].Controls.Add(lb);

                // The next column configured for the same slot goes one row lower.
                placeCount[inputTabNo]++;
            }
            //
            // Up/Down button
            //
            Button buttonS1 = new Button();
            // Both scroll buttons start hidden. tabViewSetting shows them when the selected page
            // has a vertical scrollbar, and finds them by these names in this.Controls.
            buttonS1.Name = "buttonS1"; // up
            buttonS1.Size = new Size(30, 20);
            buttonS1.Location = new Point(940, 580);
            buttonS1.Font = new Font("Meiryo UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            buttonS1.TextAlign = ContentAlignment.BottomCenter;
            buttonS1.Text = "1";
            buttonS1.TabStop = false;
            buttonS1.Visible = false;
            buttonS1.Click += (sender, args) =>
            {
                // Scrolls the current page to its top.
                tabPageScroll(0, sender, args);
            };
            this.Controls.Add(buttonS1); // Formに追加

            Button buttonS2 = new Button();
            buttonS2.Name = "buttonS2";// down
            buttonS2.Size = new Size(30, 20);
            buttonS2.Location = new Point(970, 580);
            buttonS2.Font = new Font("Meiryo UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            buttonS2.TextAlign = ContentAlignment.BottomCenter;
            buttonS2.Text = "2";
            buttonS2.TabStop = false;
            buttonS2.Visible = false;
            buttonS2.Click += (sender, args) =>
            {
                // Scrolls the current page down by 486 px, which is roughly one visible page
                // height.
                tabPageScroll(486, sender, args);
            };
            this.Controls.Add(buttonS2); // Formに追加
        }

        private void inputTabChanged(object sender, EventArgs e)
        {
            int i = this.tabControl1.SelectedIndex;
            tabViewSetting(i);
        }

        /// <summary>
        /// Shows or hides both scroll buttons together, depending on whether the page at
        /// selectedIndex currently shows a vertical scrollbar. It throws if makeInputForm has not
        /// added the buttons.
        /// </summary>
        private void tabViewSetting(int selectedIndex)
        {
            if (this.tabControl1.TabPages[selectedIndex].VerticalScroll.Visible == true)
            {
                ((Button)this.Controls["buttonS1"]).Visible = true;
                ((Button)this.Controls["buttonS2"]).Visible = true;
                return;
            }

            ((Button)this.Controls["buttonS1"]).Visible = false;
            ((Button)this.Controls["buttonS2"]).Visible = false;
        }

        private void tabPageScroll(int positionY, object sender, EventArgs e)
        {
            int i = this.tabControl1.SelectedIndex;
            // For a scrollable panel, AutoScrollPosition takes a positive offset to scroll down,
            // although reading it back returns negative values.
            this.tabControl1.TabPages[i].AutoScrollPosition = new Point(0, positionY);
        }

        /// <summary>
        /// Restores the saved state for printFormNo in three steps: the form name, then every check
        /// box cleared, then a check set for each column stored as printed. The order matters
        /// because the database lists only the checked columns.
        /// </summary>
        private void setInputForm()
        {
            this.SuspendLayout();
            //DBからの現在値refresh
            using (SQLiteConnection con = new SQLiteConnection(DataBaseConfig.ConnectionString))// using を付けることでDisposeが実行して、Closeされる
            {
                con.Open();//DB open

                string sql = "SELECT name FROM print_form_setting WHERE form_no = @form_no;";
                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.Add(new SQLiteParameter("@form_no", printFormNo));

                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        // If several rows match, the last one's name remains. If none match, the
                        // text box keeps its previous content.
                        while (rdr.Read()) // 各行を読み込む
                        {
                            string name = rdr.GetString(0);
                            this.printFormName.Text = name;
                        }
                    }
                }
            }

            //inputTab表示上チェックはずし
            foreach (DataGridViewColumn c in this.dgv.Columns)
            {
                // Same skip list as makeInputForm, because these columns have no check box to look
                // up.
                if (c.Name == "id") { continue; }
                if (c.Name == "del_flg") { continue; }
                if (c.Name == "kanrisya") { continue; }// 最新号の出力なので不要
                if (c.Name == "syorijou") { continue; }// 最新号の出力なので不要
                if (c.Name == "sokutei_dt") { continue; }// 最新号の出力なので不要

                // columns設定のindex取得
                int i = ColumnsConfigSet.nameToIndex(c.Name);
                int inputTabNo = ccSet[i].putPlaceNo; // 1_10_30
                if (inputTabNo < 0) { inputTabNo = 14; }
                int inputTabPageNo = (inputTabNo / 10) - 1; // 1

                // Only the page index is needed, because control names are unique within a page.
                // The position in the row does not matter here.
                CheckBox cb = (CheckBox)this.tabControl1.TabPages[inputTabPageNo].Controls[c.Name];
                cb.Checked = false;
            }

            //inputTab表示上チェック
            using (SQLiteConnection con = new SQLiteConnection(DataBaseConfig.ConnectionString))// using を付けることでDisposeが実行して、Closeされる
            {
                con.Open();//DB open

                // The column name is formed from the form number. For example, form 3 reads
                // printform3.
                string sql = "SELECT column_name FROM suishitsu_kanri_setting WHERE printform"
                              + printFormNo.ToString() + " = 1;";
                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;

                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read()) // 各行を読み込む
                        {
                            string colName = rdr.GetString(0);

                            // columns設定のindex取得
                            int i = ColumnsConfigSet.nameToIndex(colName);
                            int inputTabNo = ccSet[i].putPlaceNo; // 1_10_30
                            if (inputTabNo < 0) { inputTabNo = 14; }
                            int inputTabPageNo = (inputTabNo / 10) - 1; // 1

                            CheckBox cb = (CheckBox)this.tabControl1.TabPages[inputTabPageNo].Controls[colName];
                            cb.Checked = true;
                        }
                    }
                }
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Saves the current checks and the form name. One UPDATE per grid column is built, all are
        /// concatenated, and they run as a single command inside one transaction.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) // 設定
        {
            // 変更項目保存用
            string[] sql = new string[ccSet.Count];

            // Ensures the setting rows exist before the UPDATE statements below target them.
            FunctionForDatabase.setSuishitsuKanriRow(); // suishitsu_kanri_settingが無ければ作る

            FormA2ProgressSplash progressForm = new FormA2ProgressSplash();
            progressForm.Owner = this;
            progressForm.Show();
            progressForm.Refresh();

            // 項目チック
            int num = 0;

            // progress
            int count = dgv.ColumnCount;
            decimal interval = (decimal)100 / (decimal)count;
            decimal progress = 0;

            // num advances only for columns that are not skipped, so sql is filled from index 0
            // without gaps. Unused trailing entries stay null and add nothing when concatenated.
            foreach (DataGridViewColumn c in this.dgv.Columns)
            {

                // progress
                progress += interval;
                if (progress >= 10)
                {
                    progressForm.ProgressMessage = "表示データ設定保存中（" + (Math.Round(((decimal)num / count) * 10, 0) * 10).ToString() + "%）";
                    Application.DoEvents();
                    progress = 0;
                }

                if (c.Name == "id") { continue; }
                if (c.Name == "del_flg") { continue; }
                if (c.Name == "kanrisya") { continue; }// 最新号の出力なので不要
                if (c.Name == "syorijou") { continue; }// 最新号の出力なので不要
                if (c.Name == "sokutei_dt") { continue; }// 最新号の出力なので不要

                //出力用　数値変換
                sql[num] += "UPDATE suishitsu_kanri_setting SET printform" + printFormNo.ToString() + " = ";
                // columns設定のindex取得
                int i = ColumnsConfigSet.nameToIndex(c.Name);
                // The same page calculation as makeInputForm, so the check box is found on the
                // page where it was created.
                int inputTabNo = ccSet[i].putPlaceNo; // 1_10_30
                if (inputTabNo < 0) { inputTabNo = 14; }
                int inputTabPageNo = (inputTabNo / 10) - 1; // 1
                CheckBox cb = (CheckBox)this.tabControl1.TabPages[inputTabPageNo].Controls[c.Name];

                // The check state is stored as 1 or 0 in the printformN column of the row for that
                // column_name.
                if (cb.Checked)
                {
                    sql[num] += "1";
                }
                else
                {
                    sql[num] += "0";
                }

                sql[num] += " WHERE column_name='" + c.Name + "';";

                num++;
            }

            // Ensures the print_form_setting row exists before the name UPDATE appended below.
            FunctionForDatabase.setPrintFormRow();

            // 結合
            string sqlAll = "";

            for (int i = 0; i < ccSet.Count; i++)
            {
                sqlAll += sql[i];
            }

            // The form name goes in through the @name parameter, while the form number is
            // concatenated into the text. Several statements share this one command.
            sqlAll += "UPDATE print_form_setting SET name=@name WHERE form_no = " + printFormNo.ToString() + ";";

            if (sqlAll != "")
            {
                // DBに反映
                using (SQLiteConnection con = new SQLiteConnection(DataBaseConfig.ConnectionString))
                {
                    con.Open();
                    // Either all column flags and the name are committed, or none of them are. On
                    // an exception the transaction rolls back and the message is shown.
                    using (SQLiteTransaction transaction = con.BeginTransaction())//トランザクションの開始
                    {
                        try
                        {
                            //UPDATE
                            using (SQLiteCommand command = con.CreateCommand())
                            {
                                command.CommandText = sqlAll;
                                command.Parameters.Add(new SQLiteParameter("@name", this.printFormName.Text));
                                command.ExecuteNonQuery();
                            }
                            transaction.Commit();//コミット
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }

            // The progress window is closed and disposed before this form closes. Activate returns
            // focus from the progress window to this form first.
            progressForm.Close();  // プログレスフォームを閉じる
            progressForm.Dispose();
            this.Activate();  // メインフォームをアクティブにする
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e) // キャンセル
        {
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e) // defalut
        {
            // The default button is No, so pressing Enter cancels. The preset only changes the
            // check boxes and name on screen until the user saves.
            DialogResult result = MessageBox.Show("初期状態を呼び出しますか？"
                                          + "\n（［設定する］を押すまでは確定しません）",
                                          "デフォルト呼出",
                                          MessageBoxButtons.YesNo,
                                          MessageBoxIcon.None,
                                          MessageBoxDefaultButton.Button2);

            if (result == DialogResult.No) { return; }

            //inputTab表示上チェックはずし
            foreach (DataGridViewColumn c in this.dgv.Columns)
            {
                if (c.Name == "id") { continue; }
                if (c.Name == "del_flg") { continue; }
                if (c.Name == "kanrisya") { continue; }// 最新号の出力なので不要
                if (c.Name == "syorijou") { continue; }// 最新号の出力なので不要
                if (c.Name == "sokutei_dt") { continue; }// 最新号の出力なので不要

                // columns設定のindex取得
                int i = ColumnsConfigSet.nameToIndex(c.Name);
                int inputTabNo = ccSet[i].putPlaceNo; // 1030
                if (inputTabNo < 0) { inputTabNo = 14; }
                int inputTabPageNo = inputTabNo / 10 - 1; // 1

                CheckBox cb = (CheckBox)this.tabControl1.TabPages[inputTabPageNo].Controls[c.Name];
                cb.Checked = false;
            }

            string[] printSet;
            // printFormNo is 1-based, so form 1 reads preset index 0. Element 0 of a preset is the
            // form name, and each later element is a column name to check.
            printSet = SettingPrintSet.getSet[printFormNo - 1]; //初期セット呼出

            // An empty preset leaves every box cleared, as done by the loop above, and keeps the
            // current name.
            if(printSet.Length != 0)
            {
                int j = 0;

                foreach (string s in printSet)
                {
                    if (j == 0) // 最初は帳票名
                    {
                        this.printFormName.Text = s;
                    }
                    else
                    {
                        //inputTab表示上チェック
                        // columns設定のindex取得
                        int i = ColumnsConfigSet.nameToIndex(s);
                        int inputTabNo = ccSet[i].putPlaceNo; // 1_10_30
                        if (inputTabNo < 0) { inputTabNo = 14; }
                        int inputTabPageNo = (inputTabNo / 10) - 1; // 1

                        CheckBox cb = (CheckBox)this.tabControl1.TabPages[inputTabPageNo].Controls[s];
                        cb.Checked = true;
                    }

                    j++;
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container, then hands off to Form's own disposal, which
        /// also disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fixed header: save, cancel and default buttons, the name box drawn over a
        /// bordered white label, and the hint label. The tab area is added separately by
        /// makeInputForm.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form7SettingPrintFormPreMake));
            this.button1 = new Button();
            this.button2 = new Button();
            this.label1 = new Label();
            this.button3 = new Button();
            this.label2 = new Label();
            this.printFormName = new TextBox();
            this.label3 = new Label();
            this.SuspendLayout();
            //
            // button1
            //
            this.button1.BackColor = Color.FromArgb(200, 220, 240);
            this.button1.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button1.Location = new Point(9, 10);
            this.button1.Name = "button1";
            this.button1.Size = new Size(85, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "設定する";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            //
            // button2
            //
            this.button2.BackColor = Color.White;
            this.button2.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button2.Location = new Point(100, 10);
            this.button2.Name = "button2";
            this.button2.Size = new Size(85, 25);
            this.button2.TabIndex = 1;
            this.button2.Text = "キャンセル";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new Point(282, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(32, 18);
            this.label1.TabIndex = 12;
            this.label1.Text = "名前";
            //
            // button3
            //
            this.button3.BackColor = Color.White;
            this.button3.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button3.Location = new Point(191, 10);
            this.button3.Name = "button3";
            this.button3.Size = new Size(85, 25);
            this.button3.TabIndex = 13;
            this.button3.Text = "デフォルト呼出";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new Point(527, 14);
            this.label2.Name = "label2";
            this.label2.Size = new Size(224, 18);
            this.label2.TabIndex = 12;
            this.label2.Text = "印刷する列にチェックを入れてください";
            //
            // printFormName
            //
            this.printFormName.BorderStyle = BorderStyle.None;
            this.printFormName.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.printFormName.Location = new Point(320, 15);
            this.printFormName.Name = "printFormName";
            this.printFormName.Size = new Size(200, 16);
            this.printFormName.TabIndex = 14;
            //
            // label3
            //
            this.label3.BackColor = Color.White;
            this.label3.BorderStyle = BorderStyle.FixedSingle;
            this.label3.Location = new Point(318, 10);
            this.label3.Name = "label3";
            this.label3.Size = new Size(204, 25);
            this.label3.TabIndex = 12;
            //
            // Form7SettingPrintFormPreMake
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(1008, 601);
            this.Controls.Add(this.printFormName);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(1024, 640);
            this.Name = "Form7SettingPrintFormPreMake";
            this.ShowInTaskbar = false;
            this.Text = "帳票印刷列設定";
            this.Load += new EventHandler(this.Form7SettingPrintFormPreMake_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
