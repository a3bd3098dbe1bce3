/*
 * Dialog that asks how a data file should be merged with system data. OK records okClick and the
 * chosen priority, then closes; Cancel only closes and leaves okClick false, so callers read
 * prioritizeSystemData only after okClick is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// データファイルマージの方法選択画面
    /// </summary>
    public class FormB2MergeMethodSelect : Form
    {
        private Button button1;
        private Button button2;
        private RadioButton radioButton1;
        private RadioButton radioButton2;

        public FormB2MergeMethodSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OKボタンで閉じた
        /// </summary>
        public bool okClick { get; private set; }

        /// <summary>
        /// true:システムデータの優先 false:ファイルデータの優先
        /// </summary>
        public bool prioritizeSystemData { get; private set; }

        //OKボタン
        private void button1_Click(object sender, EventArgs e)
        {
            okClick = true;
            // radioButton1 starts checked, so this is true unless the file-data option was picked.
            prioritizeSystemData = radioButton1.Checked;
            Close();
        }

        //キャンセルボタン
        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.button2 = new Button();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.BackColor = Color.FromArgb(200, 220, 240);
            this.button1.Location = new Point(9, 10);
            this.button1.Size = new Size(85, 25);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.BackColor = Color.White;
            this.button2.Location = new Point(100, 10);
            this.button2.Size = new Size(85, 25);
            this.button2.TabIndex = 3;
            this.button2.Text = "キャンセル";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new Point(12, 48);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.Text = "システムデータを優先（両方に値がある項目はシステムの値を残す）";
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(12, 74);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "ファイルデータを優先（両方に値がある項目はファイルの値で上書きする）";
            // 
            // FormB2MergeMethodSelect
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(460, 105);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Font = new Font("Meiryo UI", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = "マージ方法選択";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
