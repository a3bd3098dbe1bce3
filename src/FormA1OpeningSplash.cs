/*
 * Borderless, centered splash window with no taskbar entry that shows the program title with its
 * version above a status line, which callers replace through ProgressMessage while startup work
 * runs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 起動時の進捗表示画面
    /// </summary>
    public class FormA1OpeningSplash : Form
    {
        private Label label1;
        private Label label2;

        public FormA1OpeningSplash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 進捗メッセージ
        /// </summary>
        public string ProgressMessage
        {
            set
            {
                this.label2.Text = value;
                // Refresh repaints the label at once, so new text shows even while the UI thread
                // is busy and not pumping messages.
                this.label2.Refresh();
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new Font("Meiryo UI", 14F, FontStyle.Bold);
            this.label1.Location = new Point(20, 30);
            this.label1.Size = new Size(360, 40);
            this.label1.Text = "水質管理データ " + ThisProgramConfig.version;
            // 
            // label2
            // 
            this.label2.Font = new Font("Meiryo UI", 9F);
            this.label2.Location = new Point(20, 100);
            this.label2.Size = new Size(360, 30);
            this.label2.Text = "起動中";
            // 
            // FormA1OpeningSplash
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 150);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
