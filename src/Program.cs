using System;
using System.Windows.Forms;

namespace QPIncidents
{
	/// <summary>
	/// 程序入口
	/// </summary>
	static class Program
	{
		/// <summary>
		/// runs the main window
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new QPIncidentsForm());
		}
	}
}
