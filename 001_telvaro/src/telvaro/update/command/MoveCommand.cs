/*
 * Moves one file with File.Move. The source is relative to the current directory, and an existing
 * destination makes File.Move throw.
 */
using System.IO;


namespace telvaro.update.command
{
	class MoveCommand : UpdateCommand
	{
		private string _src, _dest;

		public MoveCommand(string src, string dest)
		{
			_src = src;
			_dest = dest;
		}

		public override void DoWork()
		{
			File.Move(_src, _dest);
		}

		public override string ToString()
		{
			return string.Format("move: \"{0}\" \"{1}\"", _src, _dest);
		}
	}
}
