/*
 * Lists the stored search history in a grid and copies a selected row's formula or answer to the
 * clipboard. On load it localizes the title and the copy headers. It then reads SearchHistoryModel
 * records through SearchHistoryLogic, turns each into a SearchHistoryViewModel with display-ready
 * values, and binds that list to SearchHistoryGrid. Both copy handlers cast the selected item back
 * to SearchHistoryViewModel, which works because the grid's items come only from that list.
 */
using SCalc.Logic;
using SCalc.Model;
using System.Collections.Generic;
using System.Windows;
using SCalc.ViewModel;

namespace SCalc.Window
{
    /// <summary>
    /// SearchHistoryWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SearchHistoryWindow : System.Windows.Window
    {
        public SearchHistoryWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // コンストラクタ宣言
            SCalc.Logic.SettingLogic settingLogic = new SCalc.Logic.SettingLogic();

            // 言語設定の取得
            string language = settingLogic.GetLanguage();

            // Unlike the other windows, any value other than "japanese", including an empty one,
            // falls to the English captions.
            if (language == "japanese")
            {
                this.Title = "検索履歴";

                this.formula_Copy.Header = "式コピー";

                this.solution_Copy.Header = "解コピー";
            }
            else
            {

                this.Title = "SearchHistory";

                this.formula_Copy.Header = "FormulaCopy";

                this.solution_Copy.Header = "SolutionCopy";
            }

            SearchHistoryLogic searchHistoryLogic = new SearchHistoryLogic();
            // This empty list is replaced at once by the one GetSearchHistory returns.
            List<SearchHistoryModel> searchHistoryModels = new List<SearchHistoryModel>();

            searchHistoryModels = searchHistoryLogic.GetSearchHistory();

            List<SearchHistoryViewModel> searchHistoryViewModels = new List<SearchHistoryViewModel>();
            // The index runs from 0 to Count - 1, so an empty history adds no rows and the grid
            // shows nothing.
            for (int i = 0; i <= (searchHistoryModels.Count - 1); i++)
            {
                // No is cast to int. The date uses a 24-hour clock with seconds, and '/' in a
                // custom format is replaced by the current culture's date separator.
                SearchHistoryViewModel searchHistoryViewModel = new SearchHistoryViewModel()
                {
                    No = (int)searchHistoryModels[i].No,
                    SearchFormula = searchHistoryModels[i].SearchFormula,
                    SearchAnswer = searchHistoryModels[i].SearchAnswer,
                    SearchDateTime = searchHistoryModels[i].CreateDateTime.ToString("yyyy/MM/dd HH:mm:ss")
                };

                // The stored flag is an integer: 0 becomes false, and any other value, such as 1
                // or -1, becomes true.
                if (searchHistoryModels[i].SearchImportantCheck == 0)
                {
                    searchHistoryViewModel.SearchImportantCheck = false;
                }
                else
                {
                    searchHistoryViewModel.SearchImportantCheck = true;
                }

                searchHistoryViewModels.Add(searchHistoryViewModel);
            }

            // 明示的にDataContextを設定します。
            this.SearchHistoryGrid.DataContext = searchHistoryViewModels;
            // 明示的にItemsSourceに表示するViewModelのリストを指定します。
            this.SearchHistoryGrid.ItemsSource = searchHistoryViewModels;
        }

        /// <summary>
        /// 解をコピーするボタンをクリック時
        /// 「選択行の解をクリップボードへコピーする。」
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void solution_Copy_Click(object sender, RoutedEventArgs e)
        {
            // コンストラクタ宣言
            SearchHistoryViewModel searchHistoryViewModel = new SearchHistoryViewModel();

            // With no row selected nothing is copied and the clipboard keeps its previous content.
            if (this.SearchHistoryGrid.SelectedItem == null)
            {
                return;
            }

            // The cast holds because every item bound to the grid is a SearchHistoryViewModel.
            System.Windows.Clipboard.SetText(((SearchHistoryViewModel)this.SearchHistoryGrid.SelectedItem).SearchAnswer);
        }

        /// <summary>
        /// 式をコピーするボタンをクリック時
        /// 「選択行の式をクリップボードへコピーする。」
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void formula_Copy_Click(object sender, RoutedEventArgs e)
        {
            // コンストラクタ宣言
            SearchHistoryViewModel searchHistoryViewModel = new SearchHistoryViewModel();

            // Same guard as the answer copy: without a selected row the handler returns at once.
            if (this.SearchHistoryGrid.SelectedItem == null)
            {
                return;
            }

            System.Windows.Clipboard.SetText(((SearchHistoryViewModel)this.SearchHistoryGrid.SelectedItem).SearchFormula);
        }
    }
}
