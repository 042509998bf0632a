/*
 * Evaluates an infix arithmetic expression to a double, or returns NaN on any error. The nested
 * tokenizer upper-cases the text and yields operators, numbers and names one at a time.
 * EvalFormula passes each token to SetValue or SetOperatorFunction, which move entries through
 * rpnValueStack into the postfix rpnValueQueue by priority. EndPhase1 flushes what remains on the
 * stack, and DoRpn then reuses the stack for operands, calling one Do_ method per queued operator
 * or function. lastRpnValue carries the previous token so that + and - can be told apart as signs
 * or binary operators.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace formula {
	/// <summary>
	/// 数式の計算
	/// </summary>
	class Formula
	{
		/// <summary>
		/// IsOperator and IsFunction add an array index to the first code of their range. Operator
		/// codes must therefore follow the order of fmOperator (e.g. '^' at index 2 gives
		/// OP_POWER), and function codes the order of functionName. OP_PLUS and OP_MINUS never come
		/// from the tokenizer; SetOperatorFunction assigns them to signs.
		/// </summary>
		private const int TOKEN_ERROR    = 0;
		private const int OP_LEFT_PAREN  = 1;
		private const int OP_RIGHT_PAREN = 2;
		private const int OP_POWER       = 3;
		private const int OP_MUL         = 4;
		private const int OP_DIV         = 5;
		private const int OP_ADD         = 6;
		private const int OP_SUB         = 7;
		private const int OP_PLUS        = 8;
		private const int OP_MINUS       = 9;
		private const int FUNC_ABS       = (31+1);
		private const int FUNC_ACOS      = (32+1);
		private const int FUNC_ASIN      = (33+1);
		private const int FUNC_ATAN      = (34+1);
		private const int FUNC_COS       = (35+1);
		private const int FUNC_SIN       = (36+1);
		private const int FUNC_TAN       = (37+1);
		private const int FUNC_LN        = (38+1);
		private const int FUNC_EXP       = (39+1);
		private const int FUNC_LOG       = (40+1);
		private const int FUNC_PI        = (41+1);
		private const int FUNC_SQRT      = (42+1);
		private const int NUMERIC_VALUE  = (1023+1);
		private const int STRING_VALUE   = (1024+1);
		
		private static readonly char[] fmOperator = { '(', ')', '^', '*', '/', '+', '-' };
		/// <summary>
		/// Matched exactly against the upper-cased name; "LN" at index 7 gives FUNC_ABS+7, which is
		/// FUNC_LN.
		/// </summary>
		private static readonly string[] functionName = { "ABS", "ACOS", "ASIN", "ATAN", "COS", "SIN", "TAN", 
			                                       "LN", "EXP", "LOG", "PI", "SQRT" };
		
		/// <summary>
		/// トークンを抽出するクラス
		/// </summary>
		private class FormulaToken {
			/// <summary>
			/// currentIndex is the read position; errorAtIndex is where the last lexical error was
			/// found, or -1.
			/// </summary>
			private string inputFormula;
			private int currentIndex;
			private int errorAtIndex;
		
			public FormulaToken() {
				inputFormula = "";
				currentIndex = 0;
				errorAtIndex = -1;
			}
			public void SetFormula(string str) {
				// Upper-casing makes function names case-insensitive and treats 'e' and 'E' alike;
				// resetting both indexes lets one tokenizer be reused.
				inputFormula = str.ToUpper();
				currentIndex = 0;
				errorAtIndex = -1;
			}
			
			/// <summary>
			/// Returns the next token text and sets tokenType to an operator code, NUMERIC_VALUE,
			/// STRING_VALUE or TOKEN_ERROR; once the input is used up it returns an empty string.
			/// </summary>
			public string GetToken(out int tokenType) {
				tokenType = TOKEN_ERROR;
				if (inputFormula.Length == currentIndex) {
					return "";
				}
				
				StringBuilder sb = new StringBuilder();
				
				char c;
				// Skips whitespace; trailing blanks reach the end check and yield an empty string.
				do {
					if (inputFormula.Length == currentIndex) {
						return "";
					}
					c = inputFormula[currentIndex];
					currentIndex++;
				} while (Char.IsWhiteSpace(c));
				
				// Operators are single characters, so "*" is returned at once with OP_MUL.
				int isOperator = IsOperator(c);
				if (isOperator > 0) {
					sb.Append(c);
					tokenType = isOperator;
					return sb.ToString();
				}
				
				// 数値の場合
				if (Char.IsDigit(c) == true) {
					// Accepts digits, at most one separator and one exponent; a comma is stored as
					// '.', so "1,5E-3" becomes "1.5E-3".
					tokenType = NUMERIC_VALUE;
					bool isExpExist = false;
					bool isDotExist = false;
					
					sb.Append(c);
					while (true) {
						if (inputFormula.Length == currentIndex) {
							// Treating end of input as a blank lets the terminator test below end
							// the number there.
							c = ' ';
						}
						else {
							c = inputFormula[currentIndex];
							if (Char.IsDigit(c) == true) {
								sb.Append(c);
								currentIndex++;
								continue;
							}
						}
						
						// Whitespace or an operator ends the number, so "12+3" yields "12" and
						// leaves '+' for the next call.
						if ((Char.IsWhiteSpace(c) == true) || (IsOperator(c) != TOKEN_ERROR)) {
							return sb.ToString();
						}
						if ((c == '.') || (c == ',')) {
							// A second separator, or one after the exponent, is an error, e.g.
							// "1.2.3" or "1E+2.5".
							if ((isDotExist == true) || (isExpExist == true)) {
								errorAtIndex = currentIndex;
								tokenType = TOKEN_ERROR;
								return sb.ToString();
							}
							c = '.';
							isDotExist = true;
							sb.Append(c);
							currentIndex++;
						}
						else if (c == 'E') {
							if (isExpExist == true) {
								errorAtIndex = currentIndex;
								tokenType = TOKEN_ERROR;
								return sb.ToString();
							}
							isExpExist = true;
							sb.Append(c);
							currentIndex++;
							if (inputFormula.Length == currentIndex) {
								c = ' ';
							}
							else {
								c = inputFormula[currentIndex];
							}
							// The exponent marker needs a sign right after it: "2E+3" is read as
							// 2000, but "2E3" and a trailing "2E" are errors.
							switch (c) {
							case '+':
							case '-':
								sb.Append(c);
								currentIndex++;
								break;
							default:
								errorAtIndex = currentIndex;
								tokenType = TOKEN_ERROR;
								return sb.ToString();
							}
						}
						else {
							break;
						}
					} // end of while
					
					// Reached when a number is followed by a character that is not a digit,
					// whitespace, an operator, a separator or 'E', such as the 'X' in "2X"; the
					// partial number is discarded.
					errorAtIndex = currentIndex;
					tokenType = TOKEN_ERROR;
					return "";
				}
				
				// 文字列の場合
				if (Char.IsLetter(c) == true) {
					// Letters and digits continue a name, so "SQRT2" is one token and fails the
					// function lookup, while "SQRT 2" and "SQRT(2)" work.
					tokenType = STRING_VALUE;
					sb.Append(c);
					while (true) {
						if (inputFormula.Length == currentIndex) {
							c = ' ';
							break;
						}
						c = inputFormula[currentIndex];
						if (Char.IsLetterOrDigit(c) != true) {
							break;
						} 
						sb.Append(c);
						currentIndex++;
					}
					return sb.ToString();
				}
				
				// Any other character, such as '%' or a leading '.', is a lexical error.
				errorAtIndex = currentIndex;
				tokenType = TOKEN_ERROR;
				return "";
			}

			/// <summary>
			/// Returns TOKEN_ERROR, which is 0, when c is not an operator; callers rely on 0
			/// meaning "not an operator".
			/// </summary>
			public static int IsOperator(char c) {
				int size = fmOperator.Length;
				for (int idx = 0; idx < size; idx++) {
					if (c == fmOperator[idx]) {
						return idx + OP_LEFT_PAREN;  // +1
					}
				}
				return TOKEN_ERROR;
			}

			public static int IsFunction(string str) {
				int size = functionName.Length;
				for (int idx = 0; idx < size; idx++) {
					if (str.Equals(functionName[idx]) == true) {
						return idx + FUNC_ABS;
					}
				}
				return TOKEN_ERROR;
			}

			public int ErrorAtIndex {
				get { return errorAtIndex; }
			}
		}
		
		/// <summary>
		/// Entry of both stacks: type is a token code, value is used only for numbers, and priority
		/// ranks entries during conversion: 0 brackets and unary plus, 10 binary +/-, 20 * and /,
		/// 30 ^, 40 unary minus, 50 functions, 70 numbers.
		/// </summary>
		private struct RpnValue {
			public int priority;
			public int type;
			public double value;
		};

		// 数式の計算に使用するトークナイザ
		private FormulaToken formulaToken;
		// RPN変換用の中間バッファ
		private Stack<RpnValue> rpnValueStack;
		// 式のスタックから取り出したものを保持するバッファ
		private Queue<RpnValue> rpnValueQueue;
		// 前回のトークンを記録するバッファ
		private RpnValue lastRpnValue;

		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Formula() {
			// The stack holds pending entries during conversion and operands during DoRpn; the
			// queue carries the postfix form between the two phases.
			formulaToken = new FormulaToken();
			
			rpnValueStack = new Stack<RpnValue>();
			rpnValueQueue = new Queue<RpnValue>();
			
			// Starting as TOKEN_ERROR makes a leading + or - a sign.
			lastRpnValue.type = TOKEN_ERROR;
		}
		
		/// <summary>
		/// 演算のみの計算式を計算する
		/// </summary>
		/// <returns></returns>
		public double EvalFormula(string str) {
			// キューをクリアする
			rpnValueQueue.Clear();
			
			// スタックをクリアする
			rpnValueStack.Clear();
			
			// A leading + or - of this formula is a sign, whatever the last one ended with.
			lastRpnValue.type = TOKEN_ERROR;
			
			// 数式のトークナイズ(トークン切り出し)を開始する
			formulaToken.SetFormula(str);
			
			// ループ内でトークンを切り出し、RPN変換のスタックへ順次Pushしながら
			// 数式コード(逆ポーランド)化を行う。
			while (true) {
				// Any tokenizer error, unknown name or unmatched ')' returns NaN at once.
				int tokenType;
				string token = formulaToken.GetToken(out tokenType);

				// An error token is empty too; only the end of the input leaves no error index.
				if ((token.Length == 0) && (formulaToken.ErrorAtIndex < 0)) {
					break;
				}

				if (tokenType == TOKEN_ERROR) {
					return double.NaN;
				}
				
				// トークン毎の処理
				if (tokenType == NUMERIC_VALUE) {
					double d;
					try {
						d = Convert.ToDouble(token, CultureInfo.InvariantCulture);
					}
					catch {
						return double.NaN;
					}
					SetValue(d);
					continue;
				}
				// Codes from 1 up to FUNC_ABS-1 are brackets and operators.
				if ((tokenType >= OP_LEFT_PAREN) && (tokenType <= (FUNC_ABS - 1))) {
					if (SetOperatorFunction(tokenType) == false) {
						return double.NaN;
					}
					continue;
				}
				if (tokenType == STRING_VALUE) {
					// 関数名を求める
					int id = FormulaToken.IsFunction(token);
					// An unknown name such as "X" fails; for a known function SetOperatorFunction
					// always takes its push branch and returns true.
					if (id == TOKEN_ERROR) {
						return double.NaN;
					}
					// 演算子の時と同じ処理を実施する
					SetOperatorFunction(id);
					continue;
				}
			}

			// RPN変換(第1段)
			EndPhase1();
			
			// キューに入った順にDoRPN()に渡し、DoRPNスタック上で計算を行う
			return DoRpn();
		}

		/// <summary>
		/// 数値をスタックに格納する
		/// </summary>
		/// <param name="value"></param>
		private void SetValue(double value) {
			RpnValue lrpn;
			// Priority 70 is above every operator's, so the next operator or ')' always moves the
			// number to the queue first.
			lrpn.priority = 70;
			lrpn.type = NUMERIC_VALUE;
			lrpn.value = value;
			lastRpnValue = lrpn;
			rpnValueStack.Push(lrpn);
		}

		/// <summary>
		/// 演算子をスタックに格納する
		/// </summary>
		/// <param name="opNum"></param>
		/// <returns></returns>
		private bool SetOperatorFunction(int opNum) {
			// Assigns a priority, then pushes '(', pops back to the matching '(' for ')', or pops
			// entries of equal or higher priority before pushing; e.g. "2+3*4" queues 2 3 4 * +
			// and gives 14.
			RpnValue lpnew;
			lpnew.value = 0.0d;
			lpnew.type = opNum;

			if (opNum < (FUNC_ABS)) {
				switch (opNum) {
				case OP_LEFT_PAREN:                   // 開き括弧の場合
					lpnew.priority = 0;
					break;
				case OP_RIGHT_PAREN:                  // 閉じ括弧の場合
					lpnew.priority = 0;
					break;
				case OP_POWER:                        // べき乗の場合
					lpnew.priority = 30;
					break;
				case OP_MUL:                          // 乗算の場合
				case OP_DIV:                          // 除算の場合
					lpnew.priority = 20;
					break;
				case OP_ADD:
				case OP_SUB:
					// + and - are binary only after a number, ')' or a function; "PI-1" stays
					// binary, while in "3*-2" the '-' follows '*' and becomes OP_MINUS.
					if ((lastRpnValue.type == NUMERIC_VALUE) ||
					    (lastRpnValue.type == OP_RIGHT_PAREN) ||
					    (((lastRpnValue.type >= (FUNC_ABS))) && 
					     ((lastRpnValue.type <= (1023))))) {
						lpnew.priority = 10;
					}
					else if (opNum == OP_ADD){
						// A sign plus changes nothing, so it is recorded in lastRpnValue but never
						// stacked.
						lpnew.type = OP_PLUS;
						lpnew.priority = 0;
					}
					else {	// 一つ前が演算子かなにか
						// Priority 40 keeps a pending '*' on the stack, so "3*-2" queues 3 2 MINUS
						// * and gives -6.
						lpnew.type = OP_MINUS;
						lpnew.priority = 40;
					}
					break;
				default:
					return false;
				}
			}
			else {
				// A function waits on the stack until a lower priority or the end flushes it after
				// its argument: "SIN(0)+1" queues 0 SIN 1 +.
				lpnew.priority = 50;
			}
			
			// Recorded before the ')' branch changes lpnew, so a following + or - sees
			// OP_RIGHT_PAREN and is binary.
			lastRpnValue = lpnew;
			
			if (lpnew.type == OP_PLUS) {
			}
			else if (lpnew.type == OP_LEFT_PAREN) {
				// ( , プッシュするだけ
				rpnValueStack.Push (lpnew);
			}
			else if (lpnew.type == OP_RIGHT_PAREN) {
				// ) , 引き渡し
				lpnew.type = TOKEN_ERROR;
				// With the type cleared first, an empty stack leaves no OP_LEFT_PAREN in lpnew, so
				// the check below reports a ')' without a '('. Entries above the '(' go to the
				// queue and the '(' is dropped.
				while (rpnValueStack.Count > 0) {
					lpnew = rpnValueStack.Pop();
					if (lpnew.type == OP_LEFT_PAREN) {
						break;
					}
					rpnValueQueue.Enqueue (lpnew);
				}
				if (lpnew.type != OP_LEFT_PAREN) {
					// ()がない
					return false;
				}
			}
			else {
				// x
				while (rpnValueStack.Count > 0) {
					RpnValue lpsp = rpnValueStack.Peek();
					// Equal priority is popped, so binary operators group left: "8-3-2" queues 8 3
					// - 2 - and gives 3. A '(' at 0 stops the popping.
					if (lpsp.priority < lpnew.priority) {
						break;
					}
					lpsp = rpnValueStack.Pop();
					rpnValueQueue.Enqueue (lpsp);
				}
				rpnValueStack.Push (lpnew);
			}
			return true;
		}

		/// <summary>
		/// スタック終了時の処理
		/// </summary>
		private void EndPhase1() {
			// スタック上の残りのノードをすべて取りだす
			while (rpnValueStack.Count > 0) {
				// A '(' left by a missing ')' is queued too; in "(1+2" it reaches DoRpn and fails
				// there.
				RpnValue lpn = rpnValueStack.Pop();
				rpnValueQueue.Enqueue(lpn);
			}
		}

		/// <summary>
		/// Do RPN
		/// </summary>
		private double DoRpn() {
			rpnValueStack.Clear();
			
			// Numbers are pushed, and each operator or function pops its operands and pushes the
			// result; any failed step returns NaN.
			while (rpnValueQueue.Count > 0) {
				RpnValue lpn = rpnValueQueue.Dequeue();
				bool fReturn = true;
				switch (lpn.type) {
				case OP_POWER:
					fReturn = Do_POWER();
					break;
				case OP_MUL:
					fReturn = Do_MUL();
					break;
				case OP_DIV:
					fReturn = Do_DIV();
					break;
				case OP_ADD:
					fReturn = Do_ADD();
					break;
				case OP_SUB:
					fReturn = Do_SUB();
					break;
				case OP_MINUS:
					fReturn = Do_MINUS();
					break;
				case FUNC_ABS:
					fReturn = Do_ABS();
					break;
				case FUNC_ACOS:
					fReturn = Do_ACOS();
					break;
				case FUNC_ASIN:
					fReturn = Do_ASIN();
					break;
				case FUNC_ATAN:
					fReturn = Do_ATAN();
					break;
				case FUNC_COS:
					fReturn = Do_COS();
					break;
				case FUNC_SIN:
					fReturn = Do_SIN();
					break;
				case FUNC_TAN:
					fReturn = Do_TAN();
					break;
				case FUNC_LN:
					fReturn = Do_LN();
					break;
				case FUNC_EXP:
					fReturn = Do_EXP();
					break;
				case FUNC_LOG:
					fReturn = Do_LOG();
					break;
				case FUNC_PI:
					fReturn = Do_PI();
					break;
				case FUNC_SQRT:
					fReturn = Do_SQRT();
					break;
				case NUMERIC_VALUE:
					rpnValueStack.Push(lpn);
					break;
				// Any other code, such as a leftover '(', fails.
				default:
					fReturn = false;
					break;
				}
				if (fReturn == false) {
					return double.NaN;
				}
			}
			
			// スタックのトップを返す
			if (rpnValueStack.Count == 1) {
				RpnValue retRpn = rpnValueStack.Pop();
				return retRpn.value;
			}
			
			return double.NaN;
		}
		private bool Do_POWER() {
			if (rpnValueStack.Count < 2) {
				return false;
			}
			RpnValue x2;
			RpnValue x1;
			// The top entry is the right operand: "2^3" queues 2 3 ^ and gives 8.
			x2 = rpnValueStack.Pop();
			x1 = rpnValueStack.Pop();
			RpnValue xrslt = new RpnValue();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Pow(x1.value, x2.value);
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		
		private bool Do_MUL() {
			if (rpnValueStack.Count < 2) {
				return false;
			}
			RpnValue x2;
			RpnValue x1;
			x2 = rpnValueStack.Pop();
			x1 = rpnValueStack.Pop();
			RpnValue xrslt = new RpnValue();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = x1.value * x2.value;
			rpnValueStack.Push(xrslt);
			
			return true;
		}

		private bool Do_DIV() {
			if (rpnValueStack.Count < 2) {
				return false;
			}
			RpnValue x2;
			x2 = rpnValueStack.Pop();
			// A zero divisor fails, and is checked before the dividend is popped.
			if (x2.value == 0.0) {
				return false;
			}
			RpnValue x1;
			x1 = rpnValueStack.Pop();
			RpnValue xrslt = new RpnValue();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = x1.value / x2.value;
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		
		private bool Do_ADD() {
			if (rpnValueStack.Count < 2) {
				return false;
			}
			RpnValue x2;
			RpnValue x1;
			x2 = rpnValueStack.Pop();
			x1 = rpnValueStack.Pop();
			RpnValue xrslt = new RpnValue();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = x1.value + x2.value;
			rpnValueStack.Push(xrslt);
			return true;
		}
		
		private bool Do_SUB() {
			if (rpnValueStack.Count < 2) {
				return false;
			}
			RpnValue x2;
			RpnValue x1;
			x2 = rpnValueStack.Pop();
			x1 = rpnValueStack.Pop();
			RpnValue xrslt = new RpnValue();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = x1.value - x2.value;
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		
		private bool Do_MINUS() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x1;
			x1 = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = -x1.value;
			rpnValueStack.Push(xrslt);
			
			return true;
		}

		private bool Do_ABS() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			if (x.value < 0.0) {
				xrslt.value = -x.value;
			}
			else {
				xrslt.value = x.value;
			}
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		
		private bool Do_ACOS() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			// Acos and Asin give NaN outside [-1, 1], so ACOS(2) fails.
			xrslt.value = Math.Acos(x.value);
			if (double.IsNaN(xrslt.value) == true) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		private bool Do_ASIN() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Asin(x.value);
			if (double.IsNaN(xrslt.value) == true) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		private bool Do_ATAN() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Atan(x.value);
			if (double.IsNaN(xrslt.value) == true) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		private bool Do_SIN() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Sin(x.value);
			if (double.IsNaN(xrslt.value) == true) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		private bool Do_COS() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Cos(x.value);
			if (double.IsNaN(xrslt.value) == true) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		private bool Do_TAN() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Tan(x.value);
			if (double.IsNaN(xrslt.value) == true) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			
			return true;
		}
		private bool Do_LN() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Log(x.value);
			// Zero gives negative infinity and a negative argument gives NaN, so both fail.
			if ((double.IsNaN(xrslt.value) == true) || (double.IsInfinity(xrslt.value))) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			return true;
		}
		
		private bool Do_EXP() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.Exp(x.value);
			// Overflow fails, e.g. EXP(710) is infinite.
			if ((double.IsNaN(xrslt.value) == true) || (double.IsInfinity(xrslt.value))) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			return true;
		}
		
		private bool Do_LOG() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			// Base 10, so LOG(1000) gives 3; zero and negatives fail as in Do_LN.
			xrslt.value = Math.Log10(x.value);
			if ((double.IsNaN(xrslt.value) == true) || (double.IsInfinity(xrslt.value))) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			return true;
		}
		
		private bool Do_PI() {
			// Takes no operand, so "2*PI" queues 2 PI * and gives about 6.283.
			RpnValue xrslt = new RpnValue();
			xrslt.type = NUMERIC_VALUE;
			xrslt.value = Math.PI;
			rpnValueStack.Push(xrslt);
			return true;
		}
		
		private bool Do_SQRT() {
			if (rpnValueStack.Count < 1) {
				return false;
			}
			RpnValue xrslt = new RpnValue();
			RpnValue x;
			x = rpnValueStack.Pop();
			xrslt.type = NUMERIC_VALUE;
			// A negative argument gives NaN, so SQRT(-4) fails.
			xrslt.value = Math.Sqrt(x.value);
			if ((double.IsNaN(xrslt.value) == true) || (double.IsInfinity(xrslt.value))) {
				return false;
			}
			rpnValueStack.Push(xrslt);
			return true;
		}
	}
}
