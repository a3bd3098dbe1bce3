/*
 * Combo box item pairing an administrator with a plant. It shows both joined by a full-width space
 * and returns either part by index. Equality and hashing compare both strings, so duplicate pairs
 * are found by value.
 */
namespace WindowsFormsApplication1
{
    /// <summary>
    /// 管理者・処理場の選択リスト項目のクラス
    /// </summary>
    public class KanrisyaSyorijou
    {
        public string kanrisya { get; set; }
        public string syorijou { get; set; }

        public KanrisyaSyorijou(string kanrisya, string syorijou)
        {
            this.kanrisya = kanrisya;
            this.syorijou = syorijou;
        }

        /// <summary>
        /// コンボボックスの項目名
        /// </summary>
        public string selectionName
        {
            get { return kanrisya + "　" + syorijou; }
        }

        /// <summary>
        /// 0:管理者 1:処理場
        /// </summary>
        public string primaryKey(int i)
        {
            // Any index other than 0 returns syorijou.
            return i == 0 ? kanrisya : syorijou;
        }

        //List.Containsで重複を除くため、値で比較する
        public override bool Equals(object obj)
        {
            KanrisyaSyorijou ks = obj as KanrisyaSyorijou;
            return ks != null && ks.kanrisya == kanrisya && ks.syorijou == syorijou;
        }

        public override int GetHashCode()
        {
            // The newline separator keeps pairs such as ("ab", "c") and ("a", "bc") from joining
            // to the same string before hashing.
            return (kanrisya + "\n" + syorijou).GetHashCode();
        }
    }
}
