/*
 * Re-encodes every file in the diary's text directory whose name matches Diary.TxtFileRx. Each
 * file is read whole in targetEnc and the same path is overwritten in saveEnc.
 */
using System.Text;
using System.IO;

namespace osciroi.diary {
	class DiaryEncodeConverter {
		public static void Convert(
			Diary diary, Encoding targetEnc, Encoding saveEnc
		) {
			string[] files = Directory.GetFiles( Diary.GetTextDirPath( diary.FilePath ) );
			string text, file;
			TextReader reader;
			TextWriter writer;
			foreach( string path in files ) {
				file = Path.GetFileName( path );
				if( Diary.TxtFileRx.IsMatch( file ) ) {
					reader = new StreamReader( path , targetEnc );
					try {
						text = reader.ReadToEnd();
					} finally {
						if( reader != null ) reader.Dispose();
					}
					// The file is read completely and closed before being reopened for overwrite,
					// because both steps use the same path.
					writer = new StreamWriter( path, false, saveEnc );
					try {
						writer.Write( text );
					} finally {
						if( writer != null ) writer.Dispose();
					}
				}
			}
			return;
		}
	}
}
