using System;
using System.Windows.Forms;

namespace formula
{
	/// <summary>
	/// Starts the calculator window.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
