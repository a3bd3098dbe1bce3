/*
 * Builds the default print-form presets: five named sets of column names, followed by name-only
 * placeholders until the list holds maxPrintForm entries. Each getSet call builds a new list, so
 * callers may change it freely.
 */
using System.Collections.Generic;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 帳票印刷の初期設定（[0]:帳票名、[1～]:印刷する列名）
    /// </summary>
    public static class SettingPrintSet
    {
        public static List<string[]> getSet
        {
            get
            {
                List<string[]> set = new List<string[]>();
                set.Add(new string[] { "水量・雨量", "kion", "uryou", "wv_ryuunyuu", "wv_houryuu" });
                set.Add(new string[] { "流入水質", "wt_ryuunyuu", "ph_ryuunyuu", "bod_ryuunyuu", "cod_ryuunyuu", "ss_ryuunyuu", "tn_ryuunyuu", "tp_ryuunyuu" });
                set.Add(new string[] { "放流水質", "ph_houryuukou", "bod_houryuukou", "cod_houryuukou", "ss_houryuukou", "bod_jokyo_sougou", "cod_jokyo_sougou", "ss_jokyo_sougou" });
                set.Add(new string[] { "反応タンク", "mlss_hannoutank_all", "mlvss_hannoutank_all", "sv_hannoutank_all", "svi_hannoutank_all", "st_hannoutank_all", "srt_hannoutank_all" });
                set.Add(new string[] { "汚泥", "ov_nama", "oc_nama", "ov_yojou", "oc_yojou", "ov_dassui_output_all", "ov_hansyutsu_all" });
                // Numbering continues from the count, so with five presets and a maximum of 10 the
                // placeholders are 帳票6 to 帳票10; these hold only a name and therefore select no
                // columns.
                for (int i = set.Count + 1; i <= MaxSizeConfig.maxPrintForm; i++)
                {
                    set.Add(new string[] { "帳票" + i.ToString() });
                }
                return set;
            }
        }
    }
}
