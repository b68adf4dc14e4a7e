/*
 * Holds shared string constants for request status values, some text labels and some digit codes.
 */
namespace TimeMgr.Data {
	public class Global {
		//
		// 依頼状態 (RequestStatus)
		//

		// ステータス：新（リクエスト時）
        public const string STATUS_NEW = "新提出";

		// ステータス：予定済み
        public const string STATUS_PLANED = "1";

		// ステータス：完了
        public const string STATUS_FINISHED = "2";

        /// <summary>
        /// Overtime status, stored as text like STATUS_NEW rather than a digit.
        /// </summary>
        public const string STATUS_OVERTIME = "已";

    }
}
