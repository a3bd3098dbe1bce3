/*
 * Fixed upper limits that other code uses as loop bounds and column counts; maxPrintForm, for
 * example, sets how many printform columns and print_form_setting rows exist.
 */
namespace WindowsFormsApplication1
{
    /// <summary>
    /// 設備数などの上限値
    /// </summary>
    public static class MaxSizeConfig
    {
        public static int maxPumpjou { get; } = 16;//ポンプ場
        public static int maxSyoukatank { get; } = 4;//消化タンク
        public static int maxNousyukuki { get; } = 8;//濃縮設備
        public static int maxDassuiki { get; } = 8;//脱水設備
        public static int maxHannoutank { get; } = 10;//反応タンク
        public static int maxSpecialAnalysis { get; } = 5;//別途分析（9以下。"別分1"の判定のため）
        public static int maxPrintForm { get; } = 10;//帳票
    }
}
