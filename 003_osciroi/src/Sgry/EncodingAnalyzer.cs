// vim:expandtab:autoindent:tabstop=4 shiftwidth=4:
// ============================================================================
// File: EncodingAnalyzer.cs
//
// a Text Encoding heuristic detection for japanese text
// ============================================================================

using System;
using System.IO;
using System.Text;

namespace Sgry
{
	public partial class EncodingAnalyzer
	{
		/// <summary>
		/// Every candidate starts at MAX_SCORE (100) and only loses points. Detection stops once
		/// the runner-up falls to INITIAL_SCORE (50) or below.
		/// </summary>
		private const int INITIAL_SCORE = 50;
		private const int MAX_SCORE     = INITIAL_SCORE*2;

		#region Judge score
		// Following figures are points subtracted from the score of a coding.
		private const int SCR_NG      = 50;	// Indicates that the data are not that coding.
		private const int SCR_CTL     = 10;	// Control char other than newline and tab.
		/// <summary>
		/// Sizes the scr and pnt arrays, so it must equal the number of ENC_ constants below.
		/// </summary>
		private const int SCR_BUF_SZ  = 7;	// Number of candidates.
		private const int SCR_DEFAULT = 6;	// Common score cost for a non-ASCII char.
		private const int SCR_KANA    = 4;	// 1 byte katakana.
		private const int SCR_MIN     = 1;
		#endregion

		#region Candidates
		/// <summary>
		/// These values are the indices into scr and pnt, and the numbers EnumToEnc maps back.
		/// GetScores gives ties to the higher index, so this order decides ties: SJIS beats EUC-JP,
		/// EUC-JP beats JIS, and so on.
		/// </summary>
		private const int ENC_ASCII   = 0;
		private const int ENC_UTF16LE = 1;
		private const int ENC_UTF16BE = 2;
		private const int ENC_UTF8    = 3;
		private const int ENC_JIS     = 4;
		private const int ENC_EUCJP   = 5;
		private const int ENC_SJIS    = 6;
		#endregion


		// this is a wrapper method for 'Judge' method
		// of this class.
		// 'Judge' requires andle look like "out int a, out int b"
		// these parameters are difficult to use.
		#region wrapper
		public static System.Text.Encoding Judge( string filePath )
		{
			bool gottenFromSig, thereAreUsedDefaultCP;
			return Judge(filePath, out gottenFromSig, out thereAreUsedDefaultCP);
		}

		public static System.Text.Encoding Judge( string filePath, out bool gottenFromSig )
		{
			bool thereAreUsedDefaultCP;
			return Judge(filePath, out gottenFromSig, out thereAreUsedDefaultCP);
		}

		/// <summary>
		/// FileShare.ReadWrite lets a file that another process still has open for writing be read.
		/// </summary>
		public static System.Text.Encoding Judge( string filePath, out bool gottenFromSig, out bool thereAreUsedDefaultCP )
		{
			if( filePath == null )
				throw new ArgumentNullException("filePath");

			Encoding enc;
			using( FileStream fs = File.Open(filePath, FileMode.Open,
			                                           FileAccess.Read, FileShare.ReadWrite) )
			{
				enc = Judge(fs, out gottenFromSig, out thereAreUsedDefaultCP);
			}
			return enc;
		}

		public static System.Text.Encoding Judge( Stream stream )
		{
			bool gottenFromSig, thereAreUsedDefaultCP;
			return Judge(stream, out gottenFromSig, out thereAreUsedDefaultCP);
		}

		public static System.Text.Encoding Judge( Stream stream, out bool gottenFromSig )
		{
			bool thereAreUsedDefaultCP;
			return Judge(stream, out gottenFromSig, out thereAreUsedDefaultCP);
		}

		public static System.Text.Encoding Judge( Stream stream, out bool gottenFromSig, out bool thereAreUsedDefaultCP )
		{
			if( stream == null )
				throw new ArgumentNullException("stream");

			// Buffers the stream from its current position to its end. Length needs a seekable
			// stream.
			byte[] buf = new byte[stream.Length - stream.Position];
			int len = 0, n;
			while( len < buf.Length && 0 < (n = stream.Read(buf, len, buf.Length - len)) )
				len += n;

			return Judge(buf, out gottenFromSig, out thereAreUsedDefaultCP);
		}

		public static System.Text.Encoding Judge( byte[] data )
		{
			bool gottenFromSig, thereAreUsedDefaultCP;
			return Judge(data, out gottenFromSig, out thereAreUsedDefaultCP);
		}

		public static System.Text.Encoding Judge( byte[] data, out bool gottenFromSig )
		{
			bool thereAreUsedDefaultCP;
			return Judge(data, out gottenFromSig, out thereAreUsedDefaultCP);
		}
		#endregion


		// Main method
		public static System.Text.Encoding Judge( byte[] text, out bool gottenFromSig, out bool thereAreUsedDefaultCP )
		{
			// Each round advances every surviving candidate by one character from its own position
			// pnt[i]. A candidate whose score reaches 0 or below is no longer advanced. One
			// invalid sequence costs SCR_NG, taking 100 to 50, which already meets the break
			// threshold.
			if( text == null )
				throw new ArgumentNullException("text");

			// Scores
			int[] scr = new int[SCR_BUF_SZ];
			int[] pnt = new int[SCR_BUF_SZ];
			int first  = -1, second = -1;
			for( int i=0; i<scr.Length; i++ )
			{
				scr[i] = MAX_SCORE;
				pnt[i] = 0;
			}

			// check if there is specify char (signature, BOM)
			if( 1 < text.Length && text[0] == 0xFE && text[1] == 0xFF )
			{   // Big endian UNICODE
				gottenFromSig = true;
				thereAreUsedDefaultCP = false;
				return Encoding.BigEndianUnicode;
			}
			if( 1 < text.Length && text[0] == 0xFF && text[1] == 0xFE )
			{   // Small endian UNICODE
				gottenFromSig = true;
				thereAreUsedDefaultCP = false;
				return Encoding.Unicode;
			}
			if( 2 < text.Length && text[0] == 0xEF && text[1] == 0xBB && text[2] == 0xBF )
			{   // UTF-8
				gottenFromSig = true;
				thereAreUsedDefaultCP = false;
				return Encoding.UTF8;
			}

			// ASCII, UTF-16LE, UTF-16BE, UTF-8, ISO-2022-JP, EUC-JP, SHIFT_JIS
			try
			{
				// A candidate that has read all the data is no longer advanced, so a fast reader
				// such as UTF-16 does not end detection while the others are still reading. Every
				// reader takes at least one byte per round, so text.Length rounds read everything.
				// A character cut off at the end throws IndexOutOfRangeException, and that ends
				// detection for all candidates at once.
				for( int round=0; round<text.Length; round++ )
				{
					if( 0 < scr[0] && pnt[0] < text.Length )	Ascii(text, ref pnt[0], ref scr[0]);
					if( 0 < scr[1] && pnt[1]+1 < text.Length )	Unicode(text, ref pnt[1], ref scr[1]);
					if( 0 < scr[2] && pnt[2]+1 < text.Length )	UnicodeBE(text, ref pnt[2], ref scr[2]);
					if( 0 < scr[3] && pnt[3] < text.Length )	Utf8(text, ref pnt[3], ref scr[3]);
					if( 0 < scr[4] && pnt[4] < text.Length )	Jis(text, ref pnt[4], ref scr[4]);
					if( 0 < scr[5] && pnt[5] < text.Length )	EucJp(text, ref pnt[5], ref scr[5]);
					if( 0 < scr[6] && pnt[6] < text.Length )	Sjis(text, ref pnt[6], ref scr[6]);
					GetScores(scr, out first, out second);
					// When ASCII alone holds the top score, GetScores returns second equal to
					// first. The loop then runs until ASCII itself drops or the data ends.
					if( scr[second] <= INITIAL_SCORE )
						break;
				}
			}
			catch( System.IndexOutOfRangeException )
			{
			}

			// An exception can cut a round short after some scores changed, so the scores are
			// read again.
			GetScores(scr, out first, out second);

			// Empty input is never read, so all scores are still 100. The tie then goes
			// to index 6, Shift_JIS, and thereAreUsedDefaultCP is false.
			thereAreUsedDefaultCP = scr[first] < INITIAL_SCORE;
			gottenFromSig = false;
			return EnumToEnc(first);
		}

		/// <summary>
		/// A byte of 128 or more disqualifies ASCII outright.
		/// </summary>
		private static void Ascii( byte[] text, ref int pnt, ref int s )
		{
			byte b = text[pnt++];
			if( 128 <= b ) {
				s = 0;	// This score is denial as ASCII
				pnt++;
			} else {
				if( Utl.IsCtlCode(b) == true )
					s -= SCR_CTL;
			}
		}

		/// <summary>
		/// Lead bytes are tested with IsSjis1Byte1st before the katakana range. So 0xE0-0xFC count
		/// as two-byte leads, and only 0xFD-0xFF reach the last branch.
		/// </summary>
		private static void Sjis( byte[] text, ref int pnt, ref int s )
		{
			byte b = text[pnt++];

			if( Utl.IsCtlCode(b) == true )		// Control code
			{
				s -= SCR_CTL;
			}
			else if( b <= 0x7E )				// 1 byte character of latin
			{}
			else if( b <= 0x80 )				// Unknown: 0x80 (Not in CP932 mapping)
			{
				s -= SCR_NG;
			}
			else if( Utl.IsSjis1Byte1st(b) )	// 2 byte character
			{
				byte b2 = text[pnt++];

				if( Utl.IsSjis1Byte2nd(b2) )	// This is 2 byte char (Valid as SHIFT-JIS)
				{
					// Only valid pairs at or above 0x989F cost SCR_DEFAULT. Lower valid pairs cost
					// nothing.
					if( Utl.IsNormalJpnChar(b, b2) )
						s -= SCR_DEFAULT;
				}
				else			// This is not SHIFT-JIS.
					s -= SCR_NG;
			}
			else if( b <= 0xA0 )				// Unknown: 0xA0
			{
				s -= SCR_NG;
			}
			else if( b <= 0xDF )				// 1 byte of katakana
			{
				s -= SCR_KANA;
			}
			else if( b <= 0xFF )				// Unknown: 0xFD-0xFF
			{
				s -= SCR_NG;
			}
		}

		/// <summary>
		/// Two-byte 0xA1-0xFE pairs cost nothing. Three-byte 0x8F sequences cost
		/// SCR_DEFAULT+SCR_MIN (7), one more than a Shift_JIS pair.
		/// </summary>
		private static void EucJp( byte[] text, ref int pnt, ref int s )
		{
			byte b = text[pnt++];
			
			if( Utl.IsCtlCode(b) == true )		// Control code (LF/CR/etc.)
			{
				s -= SCR_CTL;
			}
			else if( b <= 0x7E ) {				// 1 byte char of JIS X 0201 latin.
			}
			else if( b <= 0x8D ) {				// Unknown: 0x7F-0x8D
				s -= SCR_NG;
			}
			else if( b == 0x8E ) {				// Hankaku KANA
				byte b2 = text[pnt++];
				if( 0xA1 <= b2 && b2 <= 0xDF )
					s -= SCR_KANA;
				else{
					s -= SCR_NG;
				}
			}
			else if( b == 0x8F ) {				// JIS X 0212 Kanji
				byte b2 = text[pnt++];
				if( 0xA1 <= b2 && b2 <= 0xFE ) {
					byte b3 = text[pnt++];
					if( 0xA1 <= b3 && b3 <= 0xFE )
						s -= SCR_DEFAULT+SCR_MIN;
					else
						s -= SCR_NG;
				} else {
					s -= SCR_NG;
				}
			}
			else if( b <= 0xA0 ) {				// Unknown: 0x90-0xA0
				s -= SCR_NG;
			}
			else if( b <= 0xA8 ) {				// 0xA1-0xA8
				byte b2 = text[pnt++];
				if( 0xA1 <= b2 && b2 <= 0xFE ) {
				} else {
					s -= SCR_NG;
				}
			}
			else if( b <= 0xFE ) {				// 0xA9-0xFE
				byte b2 = text[pnt++];
				if( 0xA1 <= b2 && b2 <= 0xFE ) {
				} else {
					s -= SCR_NG;
				}
			}
			else if( b <= 0xFF ) {				// Unknown: 0xFF
				// 0xFF drops EUC-JP at once instead of subtracting points.
				s = 0;
				return;
			}
		}

		/// <summary>
		/// A valid escape is ESC, then one byte in 0x20-0x2F, then a final byte in 0x30-0x7E. Any
		/// other shape sets the score to 0.
		/// </summary>
		private static void Jis( byte[] text, ref int pnt, ref int s )
		{
			byte b = text[pnt++];
			if( b == 0x1B ) {					// Escape sequence
				// An escape cut off at the end costs SCR_NG instead of throwing. pnt is already
				// past the end, so the next round throws and ends detection.
				try
				{	// See if there is following bytes.
					byte b2 = text[pnt++];
					if( 0x20 <= b2 && b2 <= 0x2F )	// Intermediate byte
					{
						byte b3 = text[pnt++];
						if( b3 < 0x30 || 0x7E < b3 )	// Final byte
							s = 0;
					}
					else
						s = 0;
				}
				catch( IndexOutOfRangeException )
				{
					s -= SCR_NG;
				}
			} else {
				if( b < 0x20 ) {
					if( b == '\t' || b == '\n' || b == '\r' ) {
					} else {
						s -= SCR_CTL;
					}
				} else if( 0xA1 <= b && b <= 0xDF ) {
					s -= SCR_KANA;
				} else if( 0x7F < b ) {	// 0x80 <= b
					s -= SCR_NG;
				}
			}
		}

		/// <summary>
		/// The lead byte decides how many bytes are consumed, from 1 to 4. Leads of 5- and 6-byte
		/// forms (0xF8-0xFD) cost SCR_NG. A continuation byte, 0xFE or 0xFF as lead sets the score
		/// to 0.
		/// </summary>
		private static void Utf8( byte[] text, ref int pnt, ref int s )
		{
			byte b = text[pnt++];
			byte b2;
			char wc1, wc2; 
			
			if( (b & 0x80) == 0x00 ) {
				// 0xxxxxxx : 0x00-0x7F ... ASCII
				wc1 = (char)(b & 0x7F); 
				wc2 = '\0';
			} else if((b & 0xe0) == 0xc0){
				// 110xxxxx 10xxxxxx ... 0x0080-0x07FF (Latin-1 2バイト)
				wc1 = (char)((b & 0x1f) << 6); 
				wc2 = '\0';
				b2 = text[pnt++];
				wc1 |= (char)(b2 & 0x7f);
			} else if((b & 0xf0) == 0xe0){
				// 1110xxxx 10xxxxxx 10xxxxxx ... 0x0800-0xFFFF (JIS 208 3バイト)
				wc1 = (char)((b & 0x0f) << 12);
				wc2 = '\0';
				b2 = text[pnt++];
				wc1 |= (char)((b2 & 0x7f) << 6);
				b2 = text[pnt++];
				wc1 |= (char)(b2 & 0x7f);
			} else if((b & 0xf8) == 0xf0){
				// 11110xxx 10xxxxxx 10xxxxxx 10xxxxxx
				// 0x00010000-0x001FFFFF くらいまで
				wc1 = (char)0;
				// In four-byte forms wc2 takes the bits above 16 and wc1 the low 16.
				wc2 = (char)((b & 0x07) << 2);
				b2 = text[pnt++];
				wc2 |= (char)((b2 & 0x30) >> 4);
				wc1 |= (char)((b2 & 0x0f) << 12);
				b2 = text[pnt++];
				wc1 |= (char)((b2 & 0x3f) << 6);
				b2 = text[pnt++];
				wc1 |= (char)(b2 & 0x7f);
			} else if((b & 0xFC) == 0xf8){
				s -= SCR_NG;
				return;
			} else if((b & 0xFE) == 0xFC){
				s -= SCR_NG;
				return;
			} else {
				// もはやUTF8じゃねぇ
				s = 0;
				return;
			}

			// Score
			ScoreChar(wc1, wc2, ref s);
		}

		/// <summary>
		/// Reads little-endian 16-bit units. Judge does not call it for a lone last byte.
		/// </summary>
		private static void Unicode( byte[] text, ref int pnt, ref int s )
		{
			byte lo, hi;
			lo = text[pnt++];
			hi = text[pnt++];
			char wc1 = (char)(lo | (hi << 8));
			char wc2 = (char)0;

			if( 0xD800 <= wc1 && wc1 <= 0xDBFF )	// High surrogate
			{
				// A high surrogate at the very end is scored alone instead of ending detection.
				try
				{
					lo = text[pnt++];
					hi = text[pnt++];
					wc2 = (char)(lo | (hi << 8));
				}
				catch( IndexOutOfRangeException )
				{
				}
			}

			ScoreChar(wc1, wc2, ref s);
		}

		/// <summary>
		/// Big-endian counterpart of Unicode, with the same surrogate handling.
		/// </summary>
		private static void UnicodeBE( byte[] text, ref int pnt, ref int s )
		{
			byte lo, hi;
			hi = text[pnt++];
			lo = text[pnt++];
			char wc1 = (char)(hi << 8 | lo);
			char wc2 = (char)0;

			if( 0xD800 <= wc1 && wc1 <= 0xDBFF )	// High surrogate
			{
				try
				{
					hi = text[pnt++];
					lo = text[pnt++];
					wc2 = (char)(lo | (hi << 8));
				}
				catch( IndexOutOfRangeException )
				{
				}
			}

			ScoreChar(wc1, wc2, ref s);
		}

		#region Utility methods ---
		// This figures Japanese writing usages.
		// wc1 is high, wc2 is low
		private static void ScoreChar( char wc1, char wc2, ref int s )
		{
			// Only wc1 is judged; wc2 is never read. Printable ASCII, 0x2150-0x22FF, 0x3000-0x30FF
			// (CJK symbols, hiragana, katakana) and 0x4E00-0x9FFF (CJK ideographs) cost nothing.
			if( wc1 <= 0x1F || wc1 == 0x7F ) {
				if( wc1 != '\t' && wc1 != '\n' && wc1 != '\r' ) {
					s -= SCR_CTL;
				}
			} else if( wc1 <= '~' ) {
			} else if( 0x2150 <= wc1 && wc1 <= 0x22FF ) {
			} else if( 0x3000 <= wc1 && wc1 <= 0x30FF ) {
			} else if( 0x4E00 <= wc1 && wc1 <= 0x9FFF ) {
			} else if( 0xFF61 <= wc1 && wc1 <= 0xFF9F ) {
				// Halfwidth katakana.
				s -= SCR_KANA;
			}
			else if(
				0x07C0 <= wc1 && wc1 <= 0x08FF ||
				0x0FD0 <= wc1 && wc1 <= 0x10CF ||
				0x1678 <= wc1 && wc1 <= 0x177F ||
				0x18B0 <= wc1 && wc1 <= 0x19DF ||
				0x1A00 <= wc1 && wc1 <= 0x1DBF ||
				0x20C0 <= wc1 && wc1 <= 0x2D7F ||
				0x2DE0 <= wc1 && wc1 <= 0x2E7F ||
				0xA4C8 <= wc1 && wc1 <= 0xABFF ||
				0xFA70 <= wc1 && wc1 <= 0xFAFF ||
				0xFB50 <= wc1 && wc1 <= 0xFE0F ||
				0xFFF0 <= wc1 && wc1 <= 0xFFFD
			) {
				// The listed ranges count as evidence against the candidate. Every other character
				// costs SCR_DEFAULT.
				s -= SCR_NG;
			} else {
				s -= SCR_DEFAULT;	// Common score cost for unknown char in this program
			}
		}

		/// <summary>
		/// Encoding.Default is returned only for numbers outside 0-6, and GetScores never gives one
		/// for a 7-element array.
		/// </summary>
		private static System.Text.Encoding EnumToEnc( int num )
		{
			if( num == 0 )	return Encoding.ASCII;
			if( num == 6 )	return Encoding.GetEncoding("shift_jis");
			if( num == 5 )	return Encoding.GetEncoding("euc-jp");
			if( num == 4 )	return Encoding.GetEncoding("iso-2022-jp");
			if( num == 3 )	return Encoding.UTF8;
			if( num == 1 )	return Encoding.Unicode;
			if( num == 2 )	return Encoding.BigEndianUnicode;
			return Encoding.Default;
		}

		/// <summary>
		/// Single pass in which ties move first to the later index. For example, all scores at 100
		/// give first=6 and second=5. second changes only on later indices, so when index 0 alone
		/// leads, both results are 0.
		/// </summary>
		private static void GetScores( int[] scr, out int first, out int second )
		{
			int i;
			first = second = 0;
			for( i=1; i<scr.Length; i++ )
			{
				if( scr[first] <= scr[i] ) {
					second = first;
					first = i;
				} else if( scr[second] <= scr[i] && scr[i] < scr[first] ) {
					second = i;
				}
			}
		}
		#endregion Utility methods ---
	}
}
