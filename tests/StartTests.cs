/*
 * Shows the main form in a fresh working folder, then expects all four tables to exist and
 * print_form_setting to hold exactly MaxSizeConfig.maxPrintForm rows.
 */
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartCreatesTablesAndPrintFormRows()
        {
            using (new TestFolder())
            {
                Form1 form = new Form1();
                form.Show();
                // Lets queued window messages run before the form is closed.
                Application.DoEvents();
                form.Close();

                // SQLite returns COUNT(*) as a 64-bit integer, so the expected values are long.
                Assert.Equal(4L, TestFolder.Scalar("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name IN ('suishitsu_kanri','uten_judge_uryou_setting','suishitsu_kanri_setting','print_form_setting');"));
                Assert.Equal((long)MaxSizeConfig.maxPrintForm, TestFolder.Scalar("SELECT COUNT(*) FROM print_form_setting;"));
            }
        }
    }
}
