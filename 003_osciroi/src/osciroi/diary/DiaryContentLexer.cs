/*
 * Splits diary text into tokens one at a time: each consume_token call reads the next token, and
 * cur_token, cur_loaded_token and cur_loaded_token_count describe it until the next call. A
 * doubled "[[" or "]]" becomes OPTION_TAG or CLOSE_TAG, and one or two CR/LF characters become NL.
 * Everything else, single brackets included, joins TEX runs. Dispose releases the character
 * reader.
 */
using System;
using System.Text;
using System.IO;
using landera.io;

namespace osciroi.diary {

	/// <summary>
	/// 日記を読み込んで、識別トークンを順に返す lexer.
	/// 特に余計なことをしないため、ここに来る文字列は原則サニタイズ済みのものに限る。
	/// </summary>
	public sealed class DiaryContentLexer : IDisposable
	{
		/// <summary>
		/// Number of tokens read since the last NL token, counting the NL itself; the first token
		/// of each line has count 1.
		/// </summary>
		private int cur_token_count;
		private bool disposed;
		private DiaryToken current_token;
		private CharReader cur_reader;
		private StringBuilder cur_token_buf = new StringBuilder();
		private static readonly char[] delimiters = new char[] { '[', ']' };

		public DiaryContentLexer (string text)
		{
			cur_reader = new CharReader(new StringReader(text));
		}

		~DiaryContentLexer ()
		{
			Dispose (false);
		}

		void Dispose (bool disposing)
		{
			if (!disposed) {
				if (disposing) {
					cur_reader.Dispose ();
				}
			}
			disposed = true;
		}

		#region open properties.

		/// <summary>
		/// 現在注目しているトークン.
		/// </summary>
		public DiaryToken cur_token
		{
			get { return current_token; }
		}

		/// <summary>
		/// 現在注目しているトークンとして読み込まれた文字列.
		/// </summary>
		public string cur_loaded_token
		{
			get { return cur_token_buf.ToString(); }
		}

		/// <summary>
		/// 現在の行で読み込んだトークンの数.
		/// </summary>
		public int cur_loaded_token_count
		{
			get { return cur_token_count; }
		}
		#endregion

		#region methods
		/// <summary>
		/// 消費して次のトークンを取得する。
		/// </summary>
		/// <returns>まだ読むトークンがあれば true</returns>
		public bool consume_token()
		{
			// Resetting here, not when the NL is read, lets the NL token report its position in
			// the line it ends.
			if (current_token == DiaryToken.NL) cur_token_count = 0;
			cur_token_buf.Remove(0, cur_token_buf.Length);
			
			int x = cur_reader.read_char();
			
			if (x < 0) {
				current_token = DiaryToken.EOF;
				return false;
			}
			switch (x) {
				// For "[a]" the lone '[' stays in the buffer, and the text run adds "a" and stops
				// at ']', giving TEX "[a".
				case '[': // [[option]], tex
					cur_token_buf.Append('[');	
					int x2 = cur_reader.read_char();
					if (x2 == '[') {
						current_token = DiaryToken.OPTION_TAG;
						cur_token_buf.Append('[');
						cur_token_count++;
					} else {
						cur_reader.un_read();
						__read_tex_token();
					}
					break;
				case ']': // ]], tex
					cur_token_buf.Append(']');
					int x3 = cur_reader.read_char();
					if (x3 == ']') {
						current_token = DiaryToken.CLOSE_TAG;
						cur_token_buf.Append(']');
						cur_token_count++;
					} else {
						cur_reader.un_read();
						__read_tex_token();
					}
					break;
				default:
					if (is_NL_char(x)) {
						cur_reader.un_read();
						__read_NL_token();
					} else {
						cur_reader.un_read();
						__read_tex_token();
					}
					break;
			}

			return true;
		}

		public static bool is_delimiter(int c)
		{
			switch(c) {
				case '[':
				case ']':
					return true;
				default:
					return false;
			}
		}

		public static bool is_NL_char(int c)
		{
			switch (c) {
				case 0x000A: case 0x000D: // LF, CR
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Stops before a bracket or line-break character and hands it to un_read, so the next
		/// consume_token starts from it.
		/// </summary>
		public void __read_tex_token()
		{
			current_token = DiaryToken.TEX;
			int p;
			while ((p = cur_reader.read_char()) >= 0) {
				if (is_delimiter(p) || is_NL_char(p)) {
					cur_reader.un_read();
					break;
				}
				cur_token_buf.Append((char)p);
			}
			cur_token_count++;
		}

		public void __read_NL_token()
		{
			current_token = DiaryToken.NL;
			int p;
			// Takes at most two line-break characters, so "\r\n" is one NL token, while three LFs
			// in a row give two NL tokens.
			for (int i = 0; i < 2; i++) {
				p = cur_reader.read_char();
				if (p < 0 || !is_NL_char(p)) {
					cur_reader.un_read();
					break;
				}
				cur_token_buf.Append((char)p);
			}
			cur_token_count++;
		}
		#endregion

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
	}
}
