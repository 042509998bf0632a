/*
 * The about box that a right click on MainForm opens: the program's title and version, read from
 * the assembly, and an OK button that closes it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace formula
{
	/// <summary>
	/// Description of AboutBox.
	/// </summary>
	public partial class AboutBox : Form
	{
		public AboutBox()
		{
			InitializeComponent();
			Assembly assembly = Assembly.GetExecutingAssembly();
			string title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
			this.Text = "About " + title;
			this.labelTitle.Text = title;
			this.labelVersion.Text = "Version " + assembly.GetName().Version.ToString();
		}
	}
}
