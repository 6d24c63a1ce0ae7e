/*
 * Token kinds the diary lexer returns, and the parser's line modes.
 */
namespace osciroi.diary {
	public enum DiaryToken {
		EOF = 0, 
		TEX = 1,
		OPTION_TAG = 2,
		CLOSE_TAG = 3,
		NL = 4,
	}

	public enum ParseMode {
		NORMAL,
		LIST,
		QUOTE
	}
}
