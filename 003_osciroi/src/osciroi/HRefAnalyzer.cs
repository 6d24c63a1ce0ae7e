/*
 * Classifies a link target by testing a fixed series of regular expressions in order and returning
 * the first one that matches. The parts it extracts are kept in fields and read afterwards through
 * Index, Value, Date and UseBrowser. Fields are not reset between calls, so a property keeps its
 * old value when the latest result does not set it.
 */
using System;
using System.Text.RegularExpressions;

using osciroi.diary;

namespace osciroi {
	public sealed class HRefAnalyzer {
		int index;
		bool useBrowser;
		string option;
		DateTime date;
		
		/// <summary>
		/// Reads the eight digits as four for the year, two for the month and two for the day.
		/// Digits that name no real date, such as month 13, make the DateTime constructor throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private DateTime ConvertFormatDate( string srcDate ) {
			return new DateTime( int.Parse( srcDate.Substring( 0, 4 ) ), int.Parse( srcDate.Substring( 4, 2 ) ), int.Parse( srcDate.Substring( 6, 2 ) ) );
		}
		
		public HRefType Analyze( string href ) {
			Match m;
			// Patterns are anchored only at the end, so any prefix is accepted. Because this test
			// runs first, a target with "@ctg:" followed by any text is a category search even if
			// it also holds another marker.
			if( ( m = Regex.Match( href, @"@ctg:(.+)$" ) ).Success ) {
				option = m.Groups[ 1 ].Value;
				return HRefType.SearchCategory;
			}
			if( ( m = Regex.Match( href, @"@open:(.+)$" ) ).Success ) {
				option = m.Groups[ 1 ].Value;
				useBrowser = DiaryHtmlBuilder.URLPATTERN.IsMatch( m.Groups[ 1 ].Value );
				return HRefType.Open;
			}
			if( Regex.IsMatch( href, @"@today$" ) ) {
				return HRefType.Today;
			}
			if( Regex.IsMatch( href, @"@prev$" ) ) {
				return HRefType.Prev;
			}
			if( Regex.IsMatch( href, @"@next$" ) ) {
				return HRefType.Next;
			}
			if( Regex.IsMatch( href, @"@back$" ) ) {
				return HRefType.Back;
			}
			// "@edit:" followed by eight date digits and "_3" gives Index 3. A very long index
			// makes int.Parse throw OverflowException.
			if( ( m = Regex.Match( href, @"@edit:([0-9]{8})_([0-9]+)$" ) ).Success ) {
				date = this.ConvertFormatDate( m.Groups[ 1 ].Value );
				index = int.Parse( m.Groups[ 2 ].Value );
				return HRefType.Edit;
			}
			if( ( m = Regex.Match( href, @"@del:([0-9]{8})_([0-9]+)$" ) ).Success ) {
				date = this.ConvertFormatDate( m.Groups[ 1 ].Value );
				index = int.Parse( m.Groups[ 2 ].Value );
				return HRefType.Delete;
			}
			if( ( m = Regex.Match( href, @"@show:([0-9]{8})_([0-9]+)$" ) ).Success ) {
				date = this.ConvertFormatDate( m.Groups[ 1 ].Value );
				index = int.Parse( m.Groups[ 2 ].Value );
				return HRefType.Show;
			}
			if( href.Contains( "javascript:" ) ) {
				option = href;
				return HRefType.JavaScript;
			}
			return HRefType.Unknown;
		}
		
		public int Index {
			get { return index; }
		}
		
		public string Value {
			get { return option; }
		}

		public DateTime Date {
			get { return date; }
		}
		
		public bool UseBrowser {
			get { return useBrowser; }
		}
	}
}
