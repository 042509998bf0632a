/*
 * Runs the calculator window. Calc, or Enter because the form's AcceptButton is buttonCalc,
 * evaluates the input through a new Formula and shows the result or ERROR. Exit closes the form,
 * and a right click on the form opens the about box.
 */
using System;
using System.Windows.Forms;

namespace formula
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public partial class MainForm : Form
	{
		/// <summary>
		/// フォーム
		/// </summary>
		public MainForm ()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// 計算
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void buttonCalc_Click (object sender, EventArgs e)
		{
			string FormulaStr = textFormula.Text;
			// A new Formula per click starts with empty stacks and no previous token.
			Formula lfmeval = new Formula();
			// 計算の実行
			double dRslt = lfmeval.EvalFormula(FormulaStr);
			// エラーの場合
			if (double.IsNaN(dRslt) == true) {
				// NaN is the only failure signal from EvalFormula, and nothing is copied to the
				// clipboard in that case.
				textResult.Text = "ERROR";
				return;
			}
			// 文字列に変換
			string slRslt = Convert.ToString(dRslt);
			// 結果をクリップボードにコピーする
			Clipboard.SetDataObject(slRslt, true);
			// 結果表示
			textResult.Text = slRslt;
			return;
		}
		/// <summary>
		/// 終了する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void buttonExit_Click (object sender, EventArgs e)
		{
			// 終了する
			Close ();
		}
		
		
		/// <summary>
		/// 右クリック押下可
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnClick(object sender, MouseEventArgs e) {
			// The form's MouseClick fires only over its own surface, not over its child controls.
			if (e.Button == MouseButtons.Right) {
				using (AboutBox lAboutBox = new AboutBox()) {
					lAboutBox.ShowDialog();
				}
			}
			return;
		}
	}
}
