/*
 * Combo box items for a year-month and for a fiscal year. Each one stores its numbers, builds its
 * display text and returns a key by index. A negative value marks the no-data item, which shows as
 * an empty name.
 */
namespace WindowsFormsApplication1
{
    /// <summary>
    /// 月選択で選択できるリスト項目のクラス（-1:データなし）
    /// </summary>
    public class SelectableMonth
    {
        public int year { get; set; }
        public int month { get; set; }

        public SelectableMonth(int year, int month)
        {
            this.year = year;
            this.month = month;
        }

        /// <summary>
        /// コンボボックスの項目名
        /// </summary>
        public string selectionName
        {
            get
            {
                // Either part being negative gives the empty no-data entry; otherwise the month is
                // padded, so (2024, 6) shows as 2024年06月.
                if (year < 0 || month < 0)
                {
                    return "";
                }
                return year.ToString() + "年" + month.ToString("00") + "月";
            }
        }

        /// <summary>
        /// 0:年 1:月
        /// </summary>
        public int primaryKey(int i)
        {
            // Any index other than 0 returns the month.
            return i == 0 ? year : month;
        }
    }

    /// <summary>
    /// 年度選択で選択できるリスト項目のクラス（-1:データなし）
    /// </summary>
    public class SelectableBYear
    {
        public int bYear { get; set; }

        public SelectableBYear(int bYear)
        {
            this.bYear = bYear;
        }

        /// <summary>
        /// コンボボックスの項目名
        /// </summary>
        public string selectionName
        {
            get
            {
                if (bYear < 0)
                {
                    return "";
                }
                return bYear.ToString() + "年度";
            }
        }

        /// <summary>
        /// 0:年度
        /// </summary>
        public int primaryKey(int i)
        {
            // With a single key, the index is ignored.
            return bYear;
        }
    }
}
