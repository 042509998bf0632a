namespace SCalc.Model
{
    /// <summary>
    /// カスタム数式モデル
    /// </summary>
    public class CustomModel
    {
        /// <summary>
        /// No
        /// </summary>
        public long No { get; set; }

        /// <summary>
        /// 数式名
        /// </summary>
        public string FormulaName { get; set; } = string.Empty;

        /// <summary>
        /// 数式
        /// </summary>
        public string Formula { get; set; } = string.Empty;

        /// <summary>
        /// 説明
        /// </summary>
        public string Explanation { get; set; } = string.Empty;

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
