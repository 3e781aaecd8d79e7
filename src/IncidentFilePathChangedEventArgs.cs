using System;

namespace QPIncidents
{
	/// <summary>
	/// 事件文件路径改变时的事件参数，带有新的路径
	/// </summary>
	public class IncidentFilePathChangedEventArgs : EventArgs
	{
		#region 字段
		private string filePath;
		#endregion

		#region 构造器
		public IncidentFilePathChangedEventArgs( string filePath )
		{
			this.filePath = filePath;
		}
		#endregion

		#region 属性
		/// <summary>
		/// the new path of the incident file
		/// </summary>
		public string FilePath
		{
			get
			{
				return this.filePath;
			}
		}
		#endregion
	}
}
