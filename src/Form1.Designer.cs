namespace WindowsFormsApplication1
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.dataMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.dataImportMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.outputMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.annualReportMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.settingMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.printFormSettingMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.seitenJudgeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.dataMergeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.specialAnalysisMergeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.yearDataMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.monthlyReportMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new WindowsFormsApplication1.ComboBoxEx();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox2 = new WindowsFormsApplication1.ComboBoxEx();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataMenu,
            this.outputMenu,
            this.settingMenu});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1008, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // dataMenu
            // 
            this.dataMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataImportMenu,
            this.dataMergeMenu,
            this.specialAnalysisMergeMenu});
            this.dataMenu.Name = "dataMenu";
            this.dataMenu.Text = "データ";
            // 
            // dataImportMenu
            // 
            this.dataImportMenu.Name = "dataImportMenu";
            this.dataImportMenu.Text = "データインポート";
            this.dataImportMenu.Click += new System.EventHandler(this.dataImportMenu_Click);
            // 
            // outputMenu
            // 
            this.outputMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printMenu,
            this.monthlyReportMenu,
            this.annualReportMenu,
            this.yearDataMenu});
            this.outputMenu.Name = "outputMenu";
            this.outputMenu.Text = "出力";
            // 
            // yearDataMenu
            // 
            this.yearDataMenu.Name = "yearDataMenu";
            this.yearDataMenu.Text = "年度毎集計出力";
            this.yearDataMenu.Click += new System.EventHandler(this.yearDataMenu_Click);
            // 
            // monthlyReportMenu
            // 
            this.monthlyReportMenu.Name = "monthlyReportMenu";
            this.monthlyReportMenu.Text = "月報出力";
            this.monthlyReportMenu.Click += new System.EventHandler(this.monthlyReportMenu_Click);
            // 
            // annualReportMenu
            // 
            this.annualReportMenu.Name = "annualReportMenu";
            this.annualReportMenu.Text = "年報出力";
            this.annualReportMenu.Click += new System.EventHandler(this.annualReportMenu_Click);
            // 
            // settingMenu
            // 
            this.settingMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printFormSettingMenu,
            this.seitenJudgeMenu});
            this.settingMenu.Name = "settingMenu";
            this.settingMenu.Text = "設定";
            // 
            // seitenJudgeMenu
            // 
            this.seitenJudgeMenu.Name = "seitenJudgeMenu";
            this.seitenJudgeMenu.Text = "晴天日判定雨量設定";
            this.seitenJudgeMenu.Click += new System.EventHandler(this.seitenJudgeMenu_Click);
            // 
            // printMenu
            // 
            this.printMenu.Name = "printMenu";
            this.printMenu.Text = "帳票印刷";
            this.printMenu.Click += new System.EventHandler(this.printMenu_Click);
            // 
            // printFormSettingMenu
            // 
            this.printFormSettingMenu.Name = "printFormSettingMenu";
            this.printFormSettingMenu.Text = "帳票印刷列設定";
            // 
            // dataMergeMenu
            // 
            this.dataMergeMenu.Name = "dataMergeMenu";
            this.dataMergeMenu.Text = "データファイルマージ";
            this.dataMergeMenu.Click += new System.EventHandler(this.dataMergeMenu_Click);
            // 
            // specialAnalysisMergeMenu
            // 
            this.specialAnalysisMergeMenu.Name = "specialAnalysisMergeMenu";
            this.specialAnalysisMergeMenu.Text = "別途分析ファイル読込";
            this.specialAnalysisMergeMenu.Click += new System.EventHandler(this.specialAnalysisMergeMenu_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.label1.Location = new System.Drawing.Point(9, 36);
            this.label1.Name = "label1";
            this.label1.Text = "管理者・処理場";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.comboBox1.Location = new System.Drawing.Point(100, 32);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(250, 23);
            this.comboBox1.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.label2.Location = new System.Drawing.Point(370, 36);
            this.label2.Name = "label2";
            this.label2.Text = "年月";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.comboBox2.Location = new System.Drawing.Point(410, 32);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(120, 23);
            this.comboBox2.TabIndex = 2;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeight = 40;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.dataGridView1.Location = new System.Drawing.Point(0, 64);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(1008, 601);
            this.dataGridView1.TabIndex = 3;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 665);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "水質管理データ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem dataMenu;
        private System.Windows.Forms.ToolStripMenuItem dataImportMenu;
        private System.Windows.Forms.ToolStripMenuItem outputMenu;
        private System.Windows.Forms.ToolStripMenuItem annualReportMenu;
        private System.Windows.Forms.ToolStripMenuItem settingMenu;
        private System.Windows.Forms.ToolStripMenuItem printMenu;
        private System.Windows.Forms.ToolStripMenuItem printFormSettingMenu;
        private System.Windows.Forms.ToolStripMenuItem seitenJudgeMenu;
        private System.Windows.Forms.ToolStripMenuItem dataMergeMenu;
        private System.Windows.Forms.ToolStripMenuItem specialAnalysisMergeMenu;
        private System.Windows.Forms.ToolStripMenuItem yearDataMenu;
        private System.Windows.Forms.ToolStripMenuItem monthlyReportMenu;
        private System.Windows.Forms.Label label1;
        private ComboBoxEx comboBox1;
        private System.Windows.Forms.Label label2;
        private ComboBoxEx comboBox2;
        private System.Windows.Forms.DataGridView dataGridView1;
    }
}
