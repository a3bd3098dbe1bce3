/*
 * Declares subclasses of ComboBox, NumericUpDown and TabControl that add no members, plus a
 * memberless class.
 */
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public class ComboBoxEx : ComboBox
    {
    }

    public class NumericUpDownEx : NumericUpDown
    {
    }

    public class TabControlEx : TabControl
    {
    }

    /// <summary>
    /// グラフ設定を記録しておくクラス
    /// </summary>
    public class graphSeries
    {
    }
}
