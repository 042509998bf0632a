/*
 * Groups the history, constant and custom formula view models with the formula text for the main
 * window; only FormulaText raises PropertyChanged.
 */
using System.ComponentModel;

namespace SCalc.ViewModel
{
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public HistoryDataViewModel HistoryDataViewModel { get; set; }

        public ConstantViewModel ConstantViewModel { get; set; }

        public CustomViewModel CustomViewModel { get; set; }

        public string? _formulaText { get; set; }

        public string FormulaText
        {
            get => _formulaText;

            set
            {
                // The event is raised on every assignment, even when the text is unchanged.
                _formulaText = value;
                OnPropertyChanged("FormulaText");
            }
        }

        private Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public MainWindowViewModel()
        {
            // The constructor creates HistoryDataViewModel and ConstantViewModel only, so
            // CustomViewModel stays null until something assigns it.
            this.HistoryDataViewModel = new HistoryDataViewModel();
            this.ConstantViewModel = new ConstantViewModel();
        }
    }
}
