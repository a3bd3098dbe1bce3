/*
 * Small borderless, centered window whose single label fills the form; setting ProgressMessage
 * replaces the text and repaints it at once, so the message shows during blocking work.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 処理中の進捗表示画面
    /// </summary>
    public class FormA2ProgressSplash : Form
    {
        private Label label1;

        public FormA2ProgressSplash()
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
                this.label1.Text = value;
                this.label1.Refresh();
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Fill;
            this.label1.Font = new Font("Meiryo UI", 9F);
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.Text = "処理中";
            // 
            // FormA2ProgressSplash
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(300, 60);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
