using System.Drawing;
using System.IO;
using System.Resources;

namespace osciroi {
	/// <summary>
	/// メニューやボタンの画像を Resource1.resx から取り出す。
	/// </summary>
	internal class Resource1 {
		private static ResourceManager resourceMan;

		/// <summary>
		/// このクラスで使うリソースマネージャ
		/// </summary>
		internal static ResourceManager ResourceManager {
			get {
				if( resourceMan == null ) {
					resourceMan = new ResourceManager( "osciroi.Resource1", typeof(Resource1).Assembly );
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// PNG のバイト列として格納された画像を Bitmap にする。
		/// </summary>
		private static Bitmap GetBitmap( string name ) {
			return new Bitmap( new MemoryStream( (byte[])ResourceManager.GetObject( name ) ) );
		}

		/// <summary>
		/// About
		/// </summary>
		internal static Bitmap About {
			get { return GetBitmap("About"); }
		}

		/// <summary>
		/// Backup
		/// </summary>
		internal static Bitmap Backup {
			get { return GetBitmap("Backup"); }
		}

		/// <summary>
		/// DateTime
		/// </summary>
		internal static Bitmap DateTime {
			get { return GetBitmap("DateTime"); }
		}

		/// <summary>
		/// Filter
		/// </summary>
		internal static Bitmap Filter {
			get { return GetBitmap("Filter"); }
		}

		/// <summary>
		/// Find
		/// </summary>
		internal static Bitmap Find {
			get { return GetBitmap("Find"); }
		}

		/// <summary>
		/// Help
		/// </summary>
		internal static Bitmap Help {
			get { return GetBitmap("Help"); }
		}

		/// <summary>
		/// HideArticle
		/// </summary>
		internal static Bitmap HideArticle {
			get { return GetBitmap("HideArticle"); }
		}

		/// <summary>
		/// Image
		/// </summary>
		internal static Bitmap Image {
			get { return GetBitmap("Image"); }
		}

		/// <summary>
		/// Link
		/// </summary>
		internal static Bitmap Link {
			get { return GetBitmap("Link"); }
		}

		/// <summary>
		/// NewFile
		/// </summary>
		internal static Bitmap NewFile {
			get { return GetBitmap("NewFile"); }
		}

		/// <summary>
		/// NextYear
		/// </summary>
		internal static Bitmap NextYear {
			get { return GetBitmap("NextYear"); }
		}

		/// <summary>
		/// OpenFile
		/// </summary>
		internal static Bitmap OpenFile {
			get { return GetBitmap("OpenFile"); }
		}

		/// <summary>
		/// OtherDay
		/// </summary>
		internal static Bitmap OtherDay {
			get { return GetBitmap("OtherDay"); }
		}

		/// <summary>
		/// Password
		/// </summary>
		internal static Bitmap Password {
			get { return GetBitmap("Password"); }
		}

		/// <summary>
		/// PrevYear
		/// </summary>
		internal static Bitmap PrevYear {
			get { return GetBitmap("PrevYear"); }
		}

		/// <summary>
		/// Print
		/// </summary>
		internal static Bitmap Print {
			get { return GetBitmap("Print"); }
		}

		/// <summary>
		/// Quote
		/// </summary>
		internal static Bitmap Quote {
			get { return GetBitmap("Quote"); }
		}

		/// <summary>
		/// Setting
		/// </summary>
		internal static Bitmap Setting {
			get { return GetBitmap("Setting"); }
		}

		/// <summary>
		/// ShowNewest
		/// </summary>
		internal static Bitmap ShowNewest {
			get { return GetBitmap("ShowNewest"); }
		}

		/// <summary>
		/// ShowOldest
		/// </summary>
		internal static Bitmap ShowOldest {
			get { return GetBitmap("ShowOldest"); }
		}

		/// <summary>
		/// Today
		/// </summary>
		internal static Bitmap Today {
			get { return GetBitmap("Today"); }
		}

		/// <summary>
		/// question
		/// </summary>
		internal static Bitmap question {
			get { return GetBitmap("question"); }
		}
	}
}
