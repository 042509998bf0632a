namespace SCalc.Model
{
    /// <summary>
    /// 履歴モデル
    /// </summary>
    public class HistoryModel
    {
        /// <summary>
        /// No
        /// </summary>
        public long No { get; set; }

        /// <summary>
        /// 計算式
        /// </summary>
        public string Formula { get; set; } = string.Empty;

        /// <summary>
        /// 計算結果
        /// </summary>
        public string Answer { get; set; } = string.Empty;

        /// <summary>
        /// 計算日
        /// </summary>
        public string CalcDatetime { get; set; } = string.Empty;

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public long ErrorFlg { get; set; }

        /// <summary>
        /// 重要フラグ
        /// </summary>
        public long ImportantFlg { get; set; }

        /// <summary>
        /// 削除フラグ
        /// </summary>
        public long DeleteFlg { get; set; }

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
