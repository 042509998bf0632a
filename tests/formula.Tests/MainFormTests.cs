/*
 * Drives the WinForms calculator window in the test process: each test creates and shows a new
 * MainForm, and Dispose closes it afterwards. Controls are found by name anywhere in the form's
 * tree, and Calc puts a formula in the formula box, clicks the calculate button and reads the
 * result box. The theories cover operator precedence, functions, number formats and the formulas
 * that must produce "ERROR" instead of an exception.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using formula;
using Xunit;

// One window at a time on the display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace formula.Tests
{
	/// <summary>
	/// Drives MainForm as the program creates it: controls found by their names, buttons clicked.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		private readonly MainForm form = new MainForm();

		public MainFormTests()
		{
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private T Control<T>(string name) where T : Control
		{
			// Find searches nested controls too; a name with no match makes the [0] index throw.
			return (T)form.Controls.Find(name, true)[0];
		}

		private string Calc(string formula)
		{
			Control<TextBox>("textFormula").Text = formula;
			Control<Button>("buttonCalc").PerformClick();
			return Control<TextBox>("textResult").Text;
		}

		[Fact]
		public void Calc_ShowsResultAndCopiesItToClipboard()
		{
			Assert.Equal("14", Calc("2+3*4"));
			Assert.Equal("14", Clipboard.GetText());
		}

		[Fact]
		public void Exit_ClosesForm()
		{
			Control<Button>("buttonExit").PerformClick();
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void RightClick_OpensAboutBox()
		{
			string shownTitle = null;
			// The timer ticks on the UI thread, so it can find the About box while the click call
			// below is still running, read its title and press OK to close it.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) => {
				foreach (Form open in Application.OpenForms) {
					if (open is AboutBox about && about.Visible) {
						timer.Stop();
						shownTitle = about.Controls.Find("labelTitle", true)[0].Text;
						((Button)about.Controls.Find("buttonOK", true)[0]).PerformClick();
						return;
					}
				}
			};
			timer.Start();
			// What a right click on the form's surface raises.
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(form, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 60, 0) });
			// The timer is disposed whether or not it found the box; shownTitle then stays null
			// and the assertion below fails.
			timer.Dispose();

			Assert.Equal("Simple Calculator", shownTitle);
		}

		/// <summary>
		/// "8-3-2" gives 3, so subtraction groups from the left; "2+3*4^2" is 2+3*16=50; "1,5E-3"
		/// shows that a comma is also read as the decimal point.
		/// </summary>
		[Theory]
		[InlineData("8-3-2", "3")]
		[InlineData("2^3", "8")]
		[InlineData("2+3*4^2", "50")]
		[InlineData("3*-2", "-6")]
		[InlineData("-(2)", "-2")]
		[InlineData("+2", "2")]
		[InlineData("SQRT(16)", "4")]
		[InlineData("sin 0", "0")]
		[InlineData("2*PI", "6.28318530717959")]
		[InlineData("LN(1)", "0")]
		[InlineData("LOG(1000)", "3")]
		[InlineData("1,5E-3", "0.0015")]
		[InlineData("2E+3", "2000")]
		public void Calc_FollowsFormulaRules(string formula, string expected)
		{
			Assert.Equal(expected, Calc(formula));
		}

		/// <summary>
		/// "2E3" fails while "2E+3" works, so an exponent needs its sign; each bad formula shows
		/// "ERROR" rather than throwing.
		/// </summary>
		[Theory]
		[InlineData("1/0")]
		[InlineData("X")]
		[InlineData("(1+2")]
		[InlineData("1+2)")]
		[InlineData("2E3")]
		[InlineData("SQRT(-4)")]
		[InlineData("1.2.3")]
		[InlineData("2X")]
		[InlineData("1+")]
		[InlineData("(1+2)%")]
		public void Calc_ShowsErrorForInvalidFormula(string formula)
		{
			Assert.Equal("ERROR", Calc(formula));
		}

		[Fact]
		public void Calc_ReadsDotAsDecimalPointInAnyCulture()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// The German culture uses a comma as its decimal separator, yet "1.5*2" must still
			// give 3.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try {
				Assert.Equal("3", Calc("1.5*2"));
			}
			finally {
				// The culture is restored even if the assertion fails, so later tests run under
				// the original one.
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
