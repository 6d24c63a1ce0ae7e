/*
 * Base for script commands. Subclasses override DoWork, and callers use Exec, which skips the work
 * for a CheckUpdated command unless updated is true.
 */
namespace telvaro.update.command
{
	class UpdateCommand
	{
		/// <summary>
		/// 更新された時のみ実行。
		/// </summary>
		public bool CheckUpdated
		{
			get
			{
				return _checkupdated;
			}
			set
			{
				_checkupdated = value;
			}
		}
		private bool _checkupdated = false;



		public virtual void DoWork()
		{
		}


		public void Exec(bool updated)
		{
			if (! _checkupdated || updated)
			{
				DoWork();
			}
		}
	}
}
