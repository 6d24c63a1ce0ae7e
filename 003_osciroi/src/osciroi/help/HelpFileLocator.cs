/*
 * Launches Viewer with HomeDir joined to the page as one quoted argument; set both static
 * properties before calling Open.
 */
using System.Diagnostics;
using System.IO;

namespace osciroi.help {
	public sealed class HelpFileLocator {
		
		static string viewer;
		static string homeDir;

		public HelpFileLocator() {
			return;
		}
		
		public static string HomeDir {
			get { return homeDir; }
			set { homeDir = value; }
		}
		
		public static string Viewer {
			get { return viewer; }
			set { viewer = value; }
		}
		
		public static void Open( string page ) {
			try {
				// A Win32Exception, such as a viewer that cannot be started, is ignored.
				Process.Start( viewer, "\"" + Path.Combine( homeDir, page ) + "\"" );
			} catch( System.ComponentModel.Win32Exception ) {
			}
			return;
		}
	}
}
