using SCalc.Logic;
using System;
using System.Windows;

namespace SCalc.Window
{
    public partial class CopyRightWindow : System.Windows.Window
    {
        public CopyRightWindow()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // コンストラクタ宣言
            SCalc.Logic.SettingLogic settingLogic = new SCalc.Logic.SettingLogic();

            // 言語設定の取得
            string language = settingLogic.GetLanguage();

            // The comparison is exact and case-sensitive: "Japanese" or an empty string matches
            // neither branch, and the title and labels keep their markup values.
            if (language == "japanese")
            {
                this.Title = "コピーライト";

                this.copyRight.Content = "Ⓒ 2024 山田太郎";

                // Each piece ends with Environment.NewLine, so the notice shows as exactly seven
                // lines, broken only at these points.
                this.right.Content
                    = "本ソフトウェアおよびそのプログラムコード、" + Environment.NewLine
                        + "デザイン、ロゴなどに関する全ての著作権および知的財産権は" + Environment.NewLine
                        + "著作者に帰属します。" + Environment.NewLine
                        + "本ソフトウェアの改変、リバースエンジニアリング、逆アセンブル、" + Environment.NewLine
                        + "逆コンパイルなどの行為は禁止されています。" + Environment.NewLine
                        + "また、購入者個人にのみ非独占的な使用権が許諾されており、" + Environment.NewLine
                        + "他者に対する譲渡、再配布、商業利用も認められていません。";

                this.commercialUse.Content
                    = "本ソフトウェアを第三者に" + Environment.NewLine
                        + "販売、レンタル、または配布することを禁止します。";

                this.copyRightString.Content
                    = "このソフトウェアの一部または全てを" + Environment.NewLine
                        + "無断で複製・転載・改変することを禁じます。";

                this.responsibility.Content = "この著作物の使用に伴う一切の責任を負いません。";
            }
            else if (language == "english")
            {

                this.Title = "Copy Right";

                this.copyRight.Content = "Ⓒ 2024 Taro Yamada";

                // The English notice is six lines: it keeps the Japanese layout of line breaks but
                // joins two of the clauses into one line.
                this.right.Content
                    = "All copyrights and intellectual property rights " + Environment.NewLine
                        + "regarding this software and its program code, " + Environment.NewLine
                        + "design, logo, etc. belong to the author. " + Environment.NewLine
                        + "Modification, reverse engineering, disassembly, decompilation, etc. of this software is prohibited. " + Environment.NewLine
                        + "In addition, non-exclusive usage rights are granted only to the individual purchaser, " + Environment.NewLine
                        + "and transfer, redistribution, or commercial use to others is not permitted.";

                this.commercialUse.Content
                    = "Selling, renting, or distributing " + Environment.NewLine
                        + "this software to third parties is prohibited.";

                this.copyRightString.Content
                    = "Copying, reprinting, or modifying part or all " + Environment.NewLine
                        + "of this software without permission is prohibited.";

                // Unlike the single-line Japanese liability text, the English one is split over
                // two lines.
                this.responsibility.Content
                    = "We do not assume any liability associated " + Environment.NewLine
                        + "with the use of this copyrighted material.";
            }
        }
    }
}
