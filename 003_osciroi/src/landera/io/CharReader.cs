/*
 * Reads characters one at a time from a TextReader and lets a parser push back the last character
 * read, giving one character of lookahead. The instance owns the reader, so Dispose also closes a
 * reader passed to the first constructor.
 */
using System;
using System.IO;
using System.Text;

namespace landera.io {
	public class CharReader : IDisposable {
		public const int EOF = -1;

		private TextReader reader;
		private int ch;
		/// <summary>
		/// Set by un_read, so the next read_char returns ch again instead of reading a new
		/// character.
		/// </summary>
		private bool is_unread;
		private bool is_disposed;
		
		public CharReader( TextReader r ) {
			this.reader = r;
			this.is_unread = false;
			return;
		}
		
		public CharReader( string path )
			: this( new StreamReader( path ) ) {
			return;
		}
		
		public CharReader( string path, Encoding enc )
			: this( new StreamReader( path, enc ) ) {
			return;
		}
		
		~CharReader() {
			Dispose( false );
			return;
		}
		
		protected void Dispose( bool disposing ) {
			if( !this.is_disposed ) {
				if( disposing ) {
					this.reader.Dispose();
				}
			}
			this.is_disposed = true;
			return;
		}
		
		public bool IsEOF() {
			return this.ch == -1;
		}
		
		public int read_char() {
			if( this.is_unread ) {
				this.is_unread = false;
				return this.ch;
			} else {
				this.ch = this.reader.Read();
				return this.ch;
			}
		}
		
		/// <summary>
		/// Allows only one character of pushback: a second call with no read_char in between
		/// throws.
		/// </summary>
		public void un_read() {
			if( !this.is_unread ) {
				this.is_unread = true;
				return;
			} else {
				throw new Exception( "cannot unread" );
			}
		}
		
		#region IDisposable メンバ

		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
			return;
		}

		#endregion
	}
}
