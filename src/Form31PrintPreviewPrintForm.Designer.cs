namespace WindowsFormsApplication1
{
    partial class Form31PrintPreviewPrintForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button10 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(310, 616);
            // 
            // button10
            // 
            this.button10.BackColor = System.Drawing.Color.White;
            this.button10.Location = new System.Drawing.Point(191, 10);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(85, 25);
            this.button10.TabIndex = 2;
            this.button10.Text = "エクセル出力";
            this.button10.UseVisualStyleBackColor = false;
            this.button10.Click += new System.EventHandler(this.outputExcel);
            // 
            // Form31PrintPreviewPrintForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 561);
            this.Controls.Add(this.button10);
            this.Name = "Form31PrintPreviewPrintForm";
            this.Text = "帳票印刷";
            this.Load += new System.EventHandler(this.Form31PrintPreviewPrintForm_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.button10, 0);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button button10;
    }
}
