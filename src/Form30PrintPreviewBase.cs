/*
 * Print preview window whose printDocument1 renders both the on-screen preview and the real print.
 * Each PrintPage event draws one page from the static PrintContainer data; only the "Datalist"
 * type produces output. printRowNo carries the next row across pages and is reset by BeginPrint,
 * so each preview or print pass starts from the first row.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 印刷プレビューの基本フォーム（PrintContainerの内容を描画・印刷する）
    /// </summary>
    public partial class Form30PrintPreviewBase : Form
    {
        /// <summary>
        /// 次に印刷する行
        /// </summary>
        private int printRowNo = 0;

        public Form30PrintPreviewBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PrintContainerの内容でプレビューを作り直す
        /// </summary>
        protected void makePreview()
        {
            // Resets to the first page and invalidates the preview, so the preview control runs
            // printDocument1 again.
            printPreviewControl1.StartPage = 0;
            printPreviewControl1.InvalidatePreview();
        }

        private void button1_Click(object sender, EventArgs e) // 印刷
        {
            //Monoのプレビューは印刷先をプレビューのまま残すので、プリンタに戻す
            printDocument1.PrintController = new StandardPrintController();
            printDocument1.Print();
        }

        private void button2_Click(object sender, EventArgs e) // 閉じる
        {
            this.Close();
        }

        private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
        {
            // Preview and print share printRowNo, so each pass must restart at row 0.
            printRowNo = 0;
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Any other printType draws nothing and ends after one blank page.
            switch (PrintContainer.printType)
            {
                case "Datalist":
                    printDatalist(e);
                    break;
            }
        }

        /// <summary>
        /// 一覧表（見出しと入るだけの行）を1ページ描く
        /// </summary>
        private void printDatalist(PrintPageEventArgs e)
        {
            //Monoの印刷は文字の位置をポイント単位で扱うので、印刷（プレビュー以外）はポイント単位で描く
            float unit = 1;
            if (printDocument1.PrintController is StandardPrintController)
            {
                e.Graphics.PageUnit = GraphicsUnit.Point;
                // MarginBounds is in hundredths of an inch and a point is 1/72 inch, so 0.72
                // converts, e.g. 100 → 72 points; the row padding is scaled the same way.
                unit = 0.72f;
            }
            RectangleF m = new RectangleF(e.MarginBounds.X * unit, e.MarginBounds.Y * unit, e.MarginBounds.Width * unit, e.MarginBounds.Height * unit);
            using (Font titleFont = new Font("Meiryo UI", 11F))
            using (Font font = new Font("Meiryo UI", 8F))
            {
                //管理者・処理場と年月
                e.Graphics.DrawString(PrintContainer.comboBox1.Text + "　" + PrintContainer.comboBox2.Text, titleFont, Brushes.Black, m.Left, m.Top);
                float y = m.Top + titleFont.GetHeight(e.Graphics) * 1.5f;
                // Font height plus 6 units of padding per row.
                float rowHeight = font.GetHeight(e.Graphics) + 6 * unit;

                //列見出しは単位を含めて2行分
                drawDatalistRow(e.Graphics, font, -1, m, y, rowHeight * 2);
                y += rowHeight * 2;
                // Stops before a row would cross the bottom margin; printRowNo persists, so the
                // next page continues from there.
                for (; printRowNo < PrintContainer.dataGridView1.RowCount && y + rowHeight <= m.Bottom; printRowNo++)
                {
                    drawDatalistRow(e.Graphics, font, printRowNo, m, y, rowHeight);
                    y += rowHeight;
                }
                e.HasMorePages = printRowNo < PrintContainer.dataGridView1.RowCount;
            }
        }

        /// <summary>
        /// 1行を描く（rowNo = -1 は列見出し）。列幅は画面の列幅をページ幅に合わせて拡縮する
        /// </summary>
        private void drawDatalistRow(Graphics g, Font font, int rowNo, RectangleF m, float y, float height)
        {
            DataGridView dgv = PrintContainer.dataGridView1;
            // Maps the summed screen widths of the printed columns onto the margin width; e.g.
            // printWidth 800 and margin 650 gives 0.8125.
            float scale = m.Width / PrintContainer.printWidth;
            float x = m.Left;
            using (StringFormat sf = new StringFormat())
            {
                sf.LineAlignment = StringAlignment.Center;
                foreach (int c in PrintContainer.printColumnsNo)
                {
                    float width = dgv.Columns[c].Width * scale;
                    string alignment = dgv.Columns[c].DefaultCellStyle.Alignment.ToString();
                    // Headers are always centred; cells follow the column alignment by enum-name
                    // suffix, e.g. MiddleRight → Far.
                    sf.Alignment = rowNo < 0 || alignment.EndsWith("Center") ? StringAlignment.Center
                                 : alignment.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Near;
                    string text = rowNo < 0 ? dgv.Columns[c].HeaderText : Convert.ToString(dgv.Rows[rowNo].Cells[c].FormattedValue);
                    g.DrawRectangle(Pens.Black, x, y, width, height);
                    // Text is inset 2 units on each side so it does not touch the cell border.
                    g.DrawString(text, font, Brushes.Black, new RectangleF(x + 2, y, width - 4, height), sf);
                    x += width;
                }
            }
        }
    }
}
