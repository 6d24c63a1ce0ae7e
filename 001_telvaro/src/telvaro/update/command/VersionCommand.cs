/*
 * A script ver line, holding the version both as its text and as a double for comparison. The text
 * with its dots removed names the archive to download.
 */
using System;
using System.Globalization;

namespace telvaro.update.command
{
	class VersionCommand : UpdateCommand
	{
		static readonly char[] separator = new char[] {'.'};


		private bool _installScheduled;
		private double _doubleVersion;
		private string _stringVersion;


		public double Version
		{
			get { return _doubleVersion; }
		}


		public bool InstallScheduled
		{
			get { return _installScheduled; }
			set { _installScheduled = value; }
		}


		public VersionCommand(string version)
		{
			_stringVersion = version;
			// 1.2.3の場合は1.23（二つ目以降の区切りは数字に詰める）
			string[] parts = _stringVersion.Split(separator, 2);
			// Invariant culture keeps the dot as the decimal point under any locale. A version
			// without a dot, such as 3, parses as 3.0, and a non-numeric part makes Double.Parse
			// throw.
			_doubleVersion = Double.Parse(parts.Length == 1 ? parts[0] : parts[0] + "." + parts[1].Replace(".", ""),
				CultureInfo.InvariantCulture);
		}


		public string GetVersionNumber()
		{
			// 1.2.3の場合は123
			return String.Join("", _stringVersion.Split(separator));
		}


		public override void DoWork()
		{
		}


		public override string ToString()
		{
			return String.Format("version: {0}", _stringVersion);
		}
	}
}
