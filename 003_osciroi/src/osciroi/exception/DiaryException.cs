/*
 * Exception whose message joins a main phrase and an optional second line.
 */
using System;

namespace osciroi.exception {

	class DiaryException : Exception {
		public DiaryException(string main_phrase)
			: base(main_phrase) {
		}

		public DiaryException(string main_phrase, string sub_phrase)
			: base(main_phrase + Environment.NewLine + sub_phrase) {
		}
	}

}
