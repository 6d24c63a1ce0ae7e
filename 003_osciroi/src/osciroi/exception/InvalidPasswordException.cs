/*
 * Exception type carrying a fixed message for a wrong password.
 */
namespace osciroi.exception {

	/// <summary>
	/// 日記を開くときに渡されたパスワードが日記のものと一致しないことを示す。
	/// </summary>
	class InvalidPasswordException : DiaryException {
		public InvalidPasswordException()
			: base("パスワードが違います。") {
		}
	}

}
