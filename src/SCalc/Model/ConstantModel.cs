namespace SCalc.Model
{
    /// <summary>
    /// 定数モデル
    /// </summary>
    public class ConstantModel
    {
        /// <summary>
        /// No
        /// </summary>
        public long No { get; set; }

        /// <summary>
        /// 定数名
        /// </summary>
        public string ConstantName { get; set; } = string.Empty;

        /// <summary>
        /// 定数値
        /// </summary>
        public string ConstantValue { get; set; } = string.Empty;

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
