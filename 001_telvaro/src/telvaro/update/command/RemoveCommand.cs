/*
 * Deletes a file, or a directory with everything in it. If neither exists it throws
 * FileNotFoundException, which UpdateScript.BeginUpdate turns into a cancel and rollback.
 */
using System.IO;


namespace telvaro.update.command
{
	class RemoveCommand : UpdateCommand
	{
		private string _path;

		public RemoveCommand(string path)
		{
			_path = path;
		}

		public override void DoWork()
		{
			if (File.Exists(_path))
			{
				File.Delete(_path);
			}
			else if (Directory.Exists(_path))
			{
				Directory.Delete(_path, true);
			}
			else
			{
				throw new FileNotFoundException("削除する対象が見つかりません。", _path);
			}
		}

		public override string ToString()
		{
			return string.Format("delete: \"{0}\"", _path);
		}
	}
}
