// vim:expandtab:autoindent:tabstop=4 shiftwidth=4:
// ============================================================================
// File: EncodingAnalyzer.Util.cs
//
// a Text Encoding heuristic detection for japanese text (Utility functions)
// ============================================================================

namespace Sgry
{
	public partial class EncodingAnalyzer
	{
		/// <summary>
		/// Byte-range tests shared by the Shift_JIS, EUC-JP and ASCII scorers.
		/// </summary>
		class Utl
		{
			// SHIFT_JIS 1 Byte first
			public static bool IsSjis1Byte1st( byte b )
			{
				// 0x80 ... unknown range
				if( 0x81 <= b && b <= 0x9F )	return true;
				// 0xA0 ... unknown range
				if( 0xE0 <= b && b <= 0xFC )	return true;
				// Other range 0xFD-0xFF ... unknown range
				return false;
			}

			// SHIFT_JIS 1 Byte second
			public static bool IsSjis1Byte2nd( byte b )
			{
				// 0x7F is excluded as a trail byte.
				if( 0x40 <= b && b <= 0x7E )	return true;
				if( 0x80 <= b && b <= 0xFC )	return true;
				return false;
			}

			public static bool IsNormalJpnChar( byte b1, byte b2 )
			{
				// Joins lead and trail into one 16-bit value. For example, 0x98,0x9F gives 0x989F
				// (true), while 0x88,0x9F gives 0x889F (false).
				if( 0x989F <= ((b1 << 8) | b2) )	return true;
				return		false;
			}

			public static bool IsCtlCode( byte b )
			{
				// True for 0x00-0x1F and 0x7F, except tab, LF and CR.
				if( b <= 0x1F || b == 0x7F )
					if( b != '\t' && b != '\n' && b != '\r' )	// Newline and Tab is not suspicious
						return	true;
				return false;
			}
		}
	}
}
