/*
 * Drives the diary lexer and turns its tokens into calls on abstract hooks that a subclass
 * renders. __parse_all_tokens loops until EOF, sending "[[" sequences to __parse_option_tag and
 * every other token to parse_with_mode. parse_with_mode uses the first token of each line to pick
 * list, quote or normal mode. cur_parsing_context and cur_mode are the state these methods share
 * during one parse call.
 */
using System;

namespace osciroi.diary {

	public abstract class DiaryContentParser {

		public const string angle_tag = @"&gt;";
		public const string init_angle_tag = @"*・";

		public static readonly char[] link_separator = new char[] { '|' };
		protected static readonly char[] option_separator = new char[] { ':' };

		public virtual void parse(string text) {
			cur_parsing_context = new DiaryContentLexer(text);
			using (cur_parsing_context) {
				__parse_all_tokens();
			}
		}

		/// <summary>
		/// Called with the token after the content. For "[[img:a.png|scl=50]]" filling a line and
		/// followed by a line break, the tokens are OPTION_TAG, TEX, CLOSE_TAG and NL with counts 1
		/// to 4. So is_img_link is true, scale is "50" and the length argument is 4 - 2 = 2, and
		/// the NL is then consumed too.
		/// </summary>
		protected void parse_img_or_link(string content) {
			if (cur_parsing_context.cur_token == DiaryToken.CLOSE_TAG) {
				string[] splitted = content.Split(link_separator, 2);
				cur_parsing_context.consume_token();
				bool is_img_link = (cur_parsing_context.cur_loaded_token_count == 4 && cur_parsing_context.cur_token == DiaryToken.NL);
				if (splitted.Length == 2) {
					string scale = System.Text.RegularExpressions.Regex.Match(splitted[1], @"scl=([0-9]+)").Groups[1].Value;
					__handle_img_or_link(cur_parsing_context.cur_loaded_token_count - 2, splitted[0], scale, is_img_link);
				} else {
					__handle_img_or_link(cur_parsing_context.cur_loaded_token_count - 2, splitted[0], null, is_img_link);
				}
				if (is_img_link) cur_parsing_context.consume_token();
			} else {
				// Without "]]" the markup is passed on as plain text, and the current token is
				// left for the main loop.
				__handle_text(DiaryToken.TEX, cur_parsing_context.cur_loaded_token_count - 2, "[[img:" + content);
			}
		}

		protected void parse_url_schemed(string content) {
			if (cur_parsing_context.cur_token == DiaryToken.CLOSE_TAG) {
				string[] splitted = content.Split(link_separator, 2);
				if (splitted.Length == 2) {
					__handle_schemed_url(cur_parsing_context.cur_loaded_token_count - 1, splitted[0], splitted[1]);
				} else {
					__handle_schemed_url(cur_parsing_context.cur_loaded_token_count - 1, content, content);
				}
				cur_parsing_context.consume_token();
			} else {
				__handle_text(DiaryToken.TEX, cur_parsing_context.cur_loaded_token_count - 2, "[[link:" + content);
			}
		}

		protected void __parse_option_tag() {
			// Split limited to 2 keeps any further colons inside the content, as in URLs; with no
			// colon sp has one element, and the name counts as an unknown option.
			string[] sp = cur_parsing_context.cur_loaded_token.Split(option_separator, 2);
			if (sp.Length == 2 && sp[0] == "img") {
				// [[img:XXX]]
				cur_parsing_context.consume_token();
				parse_img_or_link(sp[1]);
			} else if (sp.Length == 2 && sp[0] == "link") {
				// [[link:XXX|YYY]]
				cur_parsing_context.consume_token();
				parse_url_schemed(sp[1]);
			} else {
				// Unknown names fall back to emitting "[[" as text. The content token is not
				// consumed, so the main loop handles it next as ordinary text.
				__handle_text(DiaryToken.TEX, cur_parsing_context.cur_loaded_token_count - 1, "[[");
			}
		}

		/// <summary>
		/// Repeating LIST mode starts another list item. A real change first closes the old mode,
		/// then opens the new one, and entering LIST also starts its first item; NORMAL has no
		/// hooks of its own.
		/// </summary>
		protected void change_mode(ParseMode another_mode) {
			if (cur_mode == another_mode) {
				switch (cur_mode) {
					case ParseMode.LIST:
						__handle_list_item_start();
						break;
				}
				return;
			}
			switch (cur_mode) {
				case ParseMode.LIST: __change_mode_from_list(); break;
				case ParseMode.QUOTE: __change_mode_from_quote(); break;
			}
			switch (another_mode) {
				case ParseMode.LIST:
					__change_mode_to_list();
					__handle_list_item_start();
					break;
				case ParseMode.QUOTE:
					__change_mode_to_quote();
					break;
			}
			cur_mode = another_mode;
		}

		/// <summary>
		/// Mode is decided only by the first token of a line. "*a" or "・a" gives LIST and drops one
		/// character, "&amp;gt;a" gives QUOTE and drops the prefix, and anything else, a blank line
		/// included, returns to NORMAL. A line opening with "[[" never comes here with count 1, so
		/// it keeps the previous mode.
		/// </summary>
		protected void parse_with_mode(DiaryToken token, int token_count, string token_string) {
			if (token_count == 1) {
				if (init_angle_tag.IndexOf(token_string[0]) >= 0) {
					change_mode(ParseMode.LIST);
					token_string = token_string.Remove(0, 1);
				} else if (token_string.IndexOf(angle_tag) == 0) {
					change_mode(ParseMode.QUOTE);
					token_string = token_string.Remove(0, angle_tag.Length);
				} else {
					change_mode(ParseMode.NORMAL);
				}
			}
			if (token == DiaryToken.NL) {
				if (cur_mode == ParseMode.LIST) {
					__handle_new_list_item();
				} else {
					__handle_block_change();
				}
			} else {
				__handle_text(token, token_count, token_string);
			}
		}

		protected void __parse_all_tokens() {
			cur_parsing_context.consume_token();
			do {
				switch (cur_parsing_context.cur_token) {
					case DiaryToken.OPTION_TAG:
						cur_parsing_context.consume_token();
						__parse_option_tag();
						break;

					default:
						parse_with_mode(cur_parsing_context.cur_token, cur_parsing_context.cur_loaded_token_count, cur_parsing_context.cur_loaded_token);
						cur_parsing_context.consume_token();
						break;
				}
			} while (cur_parsing_context.cur_token != DiaryToken.EOF);
		}

		protected abstract void __change_mode_to_list();
		protected abstract void __change_mode_from_list();
		protected abstract void __change_mode_to_quote();
		protected abstract void __change_mode_from_quote();
		protected abstract void __handle_block_change();
		protected abstract void __handle_new_list_item();
		protected abstract void __handle_img_or_link(int length, string content, string scale, bool with_link);
		protected abstract void __handle_schemed_url(int length, string url, string display_str);
		protected abstract void __handle_list_item_start();
		protected abstract void __handle_text(DiaryToken token, int token_count, string token_string);

		protected DiaryContentLexer cur_parsing_context;
		protected ParseMode cur_mode = ParseMode.NORMAL;
	}

}
