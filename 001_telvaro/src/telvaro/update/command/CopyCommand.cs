/*
 * Copies the source, resolved against the current directory, to the destination through
 * FileEx.Copy, always overwriting.
 */
using System;
using landera.io;


namespace telvaro.update.command
{
	class CopyCommand : UpdateCommand
	{
		private string _src, _dest;

		public CopyCommand(string src, string dest)
		{
			_src = src;
			_dest = dest;
		}

		public override void DoWork()
		{
			FileEx.Copy(_src, _dest, true);
		}

		public override string ToString()
		{
			return String.Format("copy: \"{0}\" \"{1}\"", _src, _dest);
		}
	}
}
