namespace SCalc.Model
{
    /// <summary>
    /// 検索履歴モデル
    /// </summary>
    public class SearchHistoryModel
    {
        /// <summary>
        /// No
        /// </summary>
        public long No { get; set; }

        /// <summary>
        /// 検索計算式
        /// </summary>
        public string SearchFormula { get; set; } = string.Empty;

        /// <summary>
        /// 検索計算結果
        /// </summary>
        public string SearchAnswer { get; set; } = string.Empty;

        /// <summary>
        /// 重要チェック
        /// </summary>
        public long SearchImportantCheck { get; set; }

        /// <summary>
        /// 作成日時
        /// </summary>
        public DateTime CreateDateTime { get; set; } = new DateTime();

        /// <summary>
        /// 更新日時
        /// </summary>
        public DateTime? UpdateDateTime { get; set; }

        /// <summary>
        /// 作成者
        /// </summary>
        public string CreateUser { get; set; } = string.Empty;

        /// <summary>
        /// 更新者
        /// </summary>
        public string UpdateUser { get; set; } = string.Empty;
    }
}
