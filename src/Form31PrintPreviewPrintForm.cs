/*
 * Shows a print preview of a data grid with a chosen set of columns and exports those same columns
 * to an Excel workbook. On load, makeInputForm adds one button per print form plus name labels
 * read from print_form_setting, then viewPrintPreview("printform1") picks column indexes and their
 * total width, stores them with the grid and combo boxes in PrintContainer, and calls makePreview.
 * outputExcel reuses the printColumnsNo and printFormName left by the latest viewPrintPreview, so
 * the workbook matches the preview last shown. The dataGridView1, comboBox1 and comboBox2
 * properties must be assigned before the form loads, because the first preview and the export read
 * them directly.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SQLite;
using ClosedXML.Excel;

namespace WindowsFormsApplication1
{
    public partial class Form31PrintPreviewPrintForm : Form30PrintPreviewBase

    {
        /// <summary>
        /// Grid column indexes in print order, refilled by each viewPrintPreview and read by
        /// outputExcel for both the header and the cells.
        /// </summary>
        private List<int> printColumnsNo = new List<int>();

        /// <summary>
        /// Prefix of the export file name; empty until viewPrintPreview runs, then "全列" or "帳票"
        /// followed by the form number.
        /// </summary>
        private string printFormName = "";

        /// <summary>
        /// Grid whose columns and rows are previewed and exported; this class only reads it, so the
        /// caller sets it.
        /// </summary>
        public DataGridView dataGridView1
        {
            get;
            set;
        }



        /// <summary>
        /// Its selected item is cast to KanrisyaSyorijou in outputExcel, and its first two primary
        /// keys become parts of the file name.
        /// </summary>
        public ComboBox comboBox1
        {
            get;
            set;
        }



        /// <summary>
        /// Its selected item is cast to SelectableMonth; a year or month below 1 names the file for
        /// the whole period.
        /// </summary>
        public ComboBox comboBox2
        {
            get;
            set;
        }

        public Form31PrintPreviewPrintForm()
        {
            InitializeComponent();
        }







        /// <summary>
        /// makeInputForm runs first so the buttons exist, and the preview of form 1 fills
        /// printColumnsNo, so Excel export works even before any button is clicked.
        /// </summary>
        private void Form31PrintPreviewPrintForm_Load(object sender, EventArgs e)
        {
            //帳票ボタンの表示
            makeInputForm();

            //初期値印刷設定で印刷プレビューを表示
            viewPrintPreview("printform1");
        }

        /// <summary>
        /// Buttons stack 30 px apart from Top 10, and each label's Top is (form - 1) * 30 + 14, 4
        /// px below its button; for example form 3 gets a button at 70 and a label at 74. Labels
        /// are placed by form_no, so a row whose form_no exceeds maxPrintForm still gets a label
        /// without a button.
        /// </summary>
        private void makeInputForm()
        {
            for (int i = 0; i < MaxSizeConfig.maxPrintForm; i++)
            {

                //対象フォームボタン**************************************************
                Button button = new Button();
                // The name doubles as the settings column queried in viewPrintPreview; the third
                // button, for example, is "printform3".
                button.Name = "printform" + (i + 1).ToString();
                button.Text = "帳票" + (i + 1).ToString();
                button.Size = new Size(85, 25);
                button.BackColor = Color.White;
                button.Font = new Font("メイリオ", 9, FontStyle.Regular, GraphicsUnit.Point, 128);
                button.Top = 10 + i * 30;
                button.Left = 9;
                // All buttons share one handler, which tells them apart only by Name.
                button.Click += new EventHandler(this.selectButtonClick);
                this.panel1.Controls.Add(button);

            }

            //帳票設定の初回状態を行に表記
            FunctionForDatabase.setPrintFormRow();

            //帳票設定のフォーム名を読込
            using (SQLiteConnection connection = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT form_no, name FROM print_form_setting ORDER BY form_no;";
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            //印刷設定
                            int form = reader.GetInt32(0);
                            string name = reader.GetString(1);


                            Label label = new Label();
                            label.Text = name;
                            label.Font = new Font("メイリオ", 9, FontStyle.Regular, GraphicsUnit.Point, 128);
                            label.AutoSize = true;
                            label.Top = (form - 1) * 30 + 14;
                            label.Left = 100;
                            this.panel1.Controls.Add(label);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These buttons pass only printformN names, so the "all" branch of viewPrintPreview runs
        /// only when a caller passes "all".
        /// </summary>
        private void selectButtonClick(object sender, EventArgs e)
        {
            //ボタンの名前を取得
            string buttonName = ((Button)sender).Name;

            //指定された帳票の印刷状態を確認
            this.viewPrintPreview(buttonName);

        }

        /// <summary>
        /// Selects which grid columns to print and sums their widths, then hands both to
        /// PrintContainer before makePreview draws the preview from them.
        /// </summary>
        private void viewPrintPreview(string printForm)
        {
            


            //プレビューに送るデータを記録
            PrintContainer.printType = "Datalist";
            PrintContainer.dataGridView1 = this.dataGridView1;
            PrintContainer.comboBox1 = this.comboBox1;
            PrintContainer.comboBox2 = this.comboBox2;



            //表示する対象の列（表示順に記述）を取得
            printColumnsNo.Clear();
            // Sum of the chosen columns' Width values; for example a 120 px date column plus two
            // 80 px columns gives 280.
            int printWidth = 0;

            //対象全列
            if (printForm=="all"){

                // Keeps every column in grid order except id, kanrisya and syorijou, whatever
                // their Visible setting.
                printFormName = "全列";
                //対象の列のみ抽出する　帳票タイプ「全列」の場合
                for (int columnNo = 0; columnNo < this.dataGridView1.Columns.Count; columnNo++)
                {
                    //非表示列はスキップ、その他の列を抽出
                    if ((this.dataGridView1.Columns[columnNo].Name != "id") &&
                        (this.dataGridView1.Columns[columnNo].Name != "kanrisya") &&
                        (this.dataGridView1.Columns[columnNo].Name != "syorijou"))
                    { printColumnsNo.Add(columnNo);
                        printWidth += this.dataGridView1.Columns[columnNo].Width;
                    }
                }
            }
            else
            {

                //対象リストIDが指定された場合は該当する印刷項目を記録する
                //0行の日付名称を記録
                printFormName = "帳票" + printForm.Replace("printform", "");

                // The date column always leads a numbered form, so even when the query is skipped
                // or returns no rows one column is still printed; "printform3" yields the name
                // "帳票3".
                printColumnsNo.Add(ColumnsConfigSet.nameToIndex("sokutei_dt"));
                printWidth += this.dataGridView1.Columns["sokutei_dt"].Width;


                //対象の列のみ抽出する　印刷設定帳表の対象の帳票フォームの列を抽出
                //列名として埋め込むため、帳票列名の形式のみ許可する
                if (Regex.IsMatch(printForm, @"^printform[0-9]+$"))
                {
                    using (SQLiteConnection connection = new SQLiteConnection(DataBaseConfig.ConnectionString))
                    {
                        connection.Open();
                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            // printForm has already matched ^printform[0-9]+$ at this point, so
                            // only a column name of that form is joined into the SQL text; a value
                            // of any other form skips this query and leaves only the date column
                            // selected.
                            command.CommandText = "SELECT column_name FROM suishitsu_kanri_setting WHERE " + printForm + " = 1;";
                            // Columns are appended in the order the reader returns them, as the
                            // query sets no ORDER BY.
                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    string column_name = reader.GetString(0);
                                    printColumnsNo.Add(ColumnsConfigSet.nameToIndex(column_name));
                                    printWidth += this.dataGridView1.Columns[column_name].Width;
                                }
                            }
                        }
                    }
                }



            }


            // The same list instance is handed over, so the Clear at the start of the next call
            // also empties what PrintContainer holds.
            PrintContainer.printColumnsNo = printColumnsNo;

            PrintContainer.printWidth = printWidth;


            //該当する印刷設定を元に、描画用のPictureBoxを作成
            this.makePreview();
        }




        /// <summary>
        /// Excelファイル
        /// </summary>
        private void outputExcel(object sender,EventArgs e)
        {


            //保存ダイアログで出力ファイル名と出力場所を確定
            SaveFileDialog dlg = new SaveFileDialog();
            //保存先のファイル名
            KanrisyaSyorijou kanri = (KanrisyaSyorijou)this.comboBox1.SelectedItem;
            // The management keys come out as strings and go into the file name unchanged.
            string kanrisya = kanri.primaryKey(0);
            string syorijou = kanri.primaryKey(1);
            SelectableMonth selectableMonth = (SelectableMonth)this.comboBox2.SelectedItem;
            int reportYear = selectableMonth.primaryKey(0);
            int reportMonth = selectableMonth.primaryKey(1);
            string selectedMonth;
            // Either part below 1 selects the whole-period label instead of a date.
            if (reportYear < 1 || reportMonth < 1)
            {
                selectedMonth = "全期間";
            }
            else
            {
                // Zero-pads by prefixing zeros and keeping the last digits: 2023 gives
                // "00002023".Substring(4, 4) = "2023", and 7 gives "007".Substring(1, 2) = "07",
                // so the result is "202307".
                selectedMonth = ("0000" + reportYear.ToString()).Substring(reportYear.ToString().Length, 4) + ("00" + reportMonth.ToString()).Substring(reportMonth.ToString().Length, 2);
            }
            // Yields names such as "帳票3_" + kanrisya + "_" + syorijou + "_202307" as the dialog's
            // suggested name.
            string fileName = printFormName + "_" + kanrisya + "_" + syorijou + "_" + selectedMonth;
            //上記を基本形に、実際の出力時に変化させる
            string extension = "xlsx";

                // ダイアログの表示
            dlg.FileName = fileName + "." + extension;
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            dlg.Filter =  "Excel ブック(*.xlsx)|*.xlsx";
            //ダイアログの種類
            dlg.FilterIndex = 1;
            //ダイアログタイトル
            dlg.Title = "帳票出力(エクセル形式)";
            // Restores the process's current directory after the dialog closes.
            dlg.RestoreDirectory = true;
            //同名ファイルが存在するとき上書き保存するか確認
            dlg.OverwritePrompt = true;
            //存在しないフォルダ名が指定されたときにファイル名を警告
            dlg.CheckPathExists = true;


            // ダイアログを表示し、戻り値が[OK]の場合は、選択したファイルに出力する
            if (dlg.ShowDialog() == DialogResult.OK)
            {


                //　ファイル出力中スプラッシュ画面表示
                FormA2ProgressSplash sp = new FormA2ProgressSplash();
                sp.Owner = this;
                sp.Show();
                sp.Refresh();


                //保存ダイアログで選択したファイル名（フルパスで取得される）
                fileName = dlg.FileName;
                //拡張子はドットと4文字なのでそれ以外なら補填
                extension = fileName.Substring(fileName.Length - 5);
                // The last five characters are compared case-insensitively, so ".XLSX" is accepted
                // while "report.xls" becomes "report.xls.xlsx".
                if (!extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase)) { fileName = fileName + ".xlsx"; }
               


                
                

                // Workbook作成
                XLWorkbook workbook = new XLWorkbook();


                //Excelにデータを出力
                IXLWorksheet worksheet = workbook.Worksheets.Add("Sheet1");

                // Row 1 holds the headers; cln counts output columns starting at 1.
                int row = 1, cln = 0;

                //ヘッダ
                foreach (int columno in this.printColumnsNo)
                {
                    cln = cln + 1;
                    worksheet.Cell(row, cln).SetValue(this.dataGridView1.Columns[columno].HeaderText);
                    // Forced to text so a header that looks like a number stays a label.
                    worksheet.Cell(row, cln).SetDataType(XLDataType.Text);
                    worksheet.Cell(row, cln).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    worksheet.Cell(row, cln).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    worksheet.Cell(row, cln).Style.Font.Bold = true;
                }



                // Percent added per row, with 0 for an empty grid to avoid dividing by zero; with
                // 250 rows each row adds 0.4, so the message updates every 25 rows.
                decimal progress_delta = this.dataGridView1.RowCount > 0 ? (decimal)100 / this.dataGridView1.RowCount : 0;
                decimal progress = 0;
                for (int rowno = 0; rowno < this.dataGridView1.RowCount; rowno++)
                {
                    // Data starts on row 2, under the header.
                    row = rowno + 2;
                    cln = 0;
                    progress = progress + progress_delta;
                    if (progress >= 10)
                    {
                        // Reports the share done rounded to the nearest 10 percent; after row 25
                        // of 250, 25/250*10 = 1 gives "10%".
                        sp.ProgressMessage = "データ出力中（" + (Math.Round((decimal)(rowno + 1) / this.dataGridView1.RowCount * 10) * 10).ToString() + "%）";
                        // Lets the splash repaint during the long loop.
                        Application.DoEvents();
                        progress = 0;
                    }

                    foreach (int columno in this.printColumnsNo)
                    {
                        cln = cln + 1;

                        string columnAlignment = this.dataGridView1.Columns[columno].DefaultCellStyle.Alignment.ToString();
                        string columnFormat = this.dataGridView1.Columns[columno].DefaultCellStyle.Format;
                        string setValue = this.dataGridView1.Rows[rowno].Cells[columno].Value.ToString();
                        DateTime dt;
                        decimal dc;
                        // The grid column's Format decides the cell type; in the Excel patterns
                        // "aaa" shows the weekday, and a value that fails DateTime.TryParse leaves
                        // the cell empty, though its alignment is still set below.
                        if (columnFormat == "yyyy/MM/dd ddd HH:mm:ss")
                        {
                            if (DateTime.TryParse(setValue, out dt))
                            {
                                worksheet.Cell(row, cln).Value = dt;
                                worksheet.Cell(row, cln).SetDataType(XLDataType.DateTime);
                                worksheet.Cell(row, cln).Style.NumberFormat.Format = "yyyy/MM/dd aaa HH:mm:ss";
                            }
                        }
                        else if (columnFormat == "yyyy/MM/dd ddd")
                        {
                            if (DateTime.TryParse(setValue, out dt))
                            {
                                worksheet.Cell(row, cln).Value = dt;
                                worksheet.Cell(row, cln).SetDataType(XLDataType.DateTime);
                                worksheet.Cell(row, cln).Style.NumberFormat.Format = "yyyy/MM/dd aaa";
                            }
                        }
                        else if (decimal.TryParse(setValue, out dc))
                        {
                            worksheet.Cell(row, cln).Value = dc;
                            if (columnFormat == "N0") { worksheet.Cell(row, cln).Style.NumberFormat.Format = "#,##0"; }
                            else if (columnFormat == "N1") { worksheet.Cell(row, cln).Style.NumberFormat.Format = "#,##0.0"; }
                            else if (columnFormat == "N2") { worksheet.Cell(row, cln).Style.NumberFormat.Format = "#,##0.00"; }
                            else if (columnFormat == "N3") { worksheet.Cell(row, cln).Style.NumberFormat.Format = "#,##0.000"; }
                            else if (columnFormat == "N4") { worksheet.Cell(row, cln).Style.NumberFormat.Format = "#,##0.0000"; }
                            else if (columnFormat == "N5") { worksheet.Cell(row, cln).Style.NumberFormat.Format = "#,##0.00000"; }
                        }
                        else
                        {
                            // Only values no branch above could parse reach here, stored as text.
                            worksheet.Cell(row, cln).SetValue(setValue);
                            worksheet.Cell(row, cln).SetDataType(XLDataType.Text);
                        }
                        // Only MiddleCenter and MiddleRight are mapped; any other alignment
                        // becomes left, and vertical alignment is always centered.
                        if (columnAlignment == "MiddleCenter")
                        {
                            worksheet.Cell(row, cln).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                            worksheet.Cell(row, cln).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        }
                        else if (columnAlignment == "MiddleRight")
                        {
                            worksheet.Cell(row, cln).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                            worksheet.Cell(row, cln).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        }
                        else
                        {
                            worksheet.Cell(row, cln).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                            worksheet.Cell(row, cln).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                        }
                    }
                }


                sp.ProgressMessage = "ワークシート成型中";
                Application.DoEvents();

                //表示範囲に罫線・フォント種を追加し直す
                worksheet.Range(1, 1, row, cln).Style.Border.InsideBorder = XLBorderStyleValues.Thin;
                worksheet.Range(1, 1, row, cln).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                worksheet.Range(1, 1, row, cln).Style.Font.SetFontSize(9).Font.SetFontName("Meiryo UI");


                //Excelの表示範囲を列ごとに自動調整する
                worksheet.ColumnsUsed().AdjustToContents();

                sp.ProgressMessage = "ファイル保存中";
                Application.DoEvents();
                // ファイル保存
                try
                {
                    // Any failure while saving is reported with one message, and the workbook and
                    // splash are disposed afterwards in either case.
                    workbook.SaveAs(fileName);
                    MessageBox.Show("帳票のエクセル出力が完了しました");
                }
                catch
                {
                    MessageBox.Show("ファイルが使用中等の理由により、保存できませんでした");
                }
                workbook.Dispose();
                sp.Close();
                sp.Dispose();
                // Gives focus back to this form once the splash is closed.
                this.Activate();

            }


        }

    }
}
