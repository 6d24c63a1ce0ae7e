/*
 * Holds one diary entry: its date, set only by a constructor, plus a title, tags, content,
 * creation time and an order number that callers may change. Title, tags and content start as
 * empty strings, not null.
 */
namespace osciroi.diary {
	using System;
	
	public sealed class DiaryItem {
		public const string HASH_SEP = ";";

		private int item_number;
		private DateTime item_date;
		private DateTime item_created_date;
		private string item_title = "";
		private string item_tags = "";
		private string item_content = "";

		public DiaryItem(DateTime date) {
			this.item_date = date;
		}

		public DiaryItem(DateTime date, string title, string tags, string content) {
			this.item_date = date;
			this.item_title = title;
			this.item_tags = tags;
			this.item_content = content;
		}

		#region open properties
		public DateTime Date {
			get { return this.item_date; }
		}
		public string Content {
			get { return this.item_content; }
			set { this.item_content = value; }
		}

		public string Title {
			get { return this.item_title; }
			set { this.item_title = value; }
		}
		/// <summary>
		/// Category reads and writes the tags field.
		/// </summary>
		public string Category {
			get { return this.item_tags; }
			set { this.item_tags = value; }
		}

		public DateTime CreateDate {
			get { return this.item_created_date; }
			set { this.item_created_date = value; }
		}

		public int ItemOrder {
			get { return this.item_number; }
			set { this.item_number = value; }
		}
		#endregion

		#region methods
		/// <summary>
		/// Content is wrapped on its own lines, as in "date: [...]\ncontent: [\n...]".
		/// </summary>
		public override string ToString() {
			return String.Format("date: [{0}]\ncontent: [\n{1}]", item_date, item_content);
		}
		#endregion
	}
}
