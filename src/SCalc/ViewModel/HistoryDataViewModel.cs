/*
 * Two shapes for calculation history entries. Items notifies bindings from every setter and keeps
 * the date as text. HistoryDataViewModel is a plain record of a stored history row, and only its
 * ImportantFlg raises PropertyChanged. Bindings to Items must use the lower-case property names,
 * because each setter raises the event with exactly that name.
 */
using SCalc.Logic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;


namespace SCalc.ViewModel
{
    public class Items : INotifyPropertyChanged
    {
        private string _formula = "";
        private string _answer = "";
        /// <summary>
        /// The default is DateTime.MinValue formatted with the culture current at construction, so
        /// its text depends on that culture.
        /// </summary>
        private string _dateTime = DateTime.MinValue.ToString();
        private bool _important;
        private bool _calcError;

        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChangedEventHandler? handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string formula
        {
            get { return _formula; }
            set
            {
                _formula = value;
                // The name is passed explicitly; it matches the property name, so the
                // CallerMemberName default would give the same string.
                RaisePropertyChanged("formula");
            }
        }
        public string answer
        {
            get { return _answer; }
            set
            {
                _answer = value;
                RaisePropertyChanged("answer");
            }
        }

        public string dateTime
        {
            get { return _dateTime; }
            set
            {
                _dateTime = value;
                RaisePropertyChanged("dateTime");
            }
        }

        public bool important
        {
            get { return _important; }
            set
            {
                _important = value;
                RaisePropertyChanged("important");
            }
        }
        public bool calcError
        {
            get { return _calcError; }
            set
            {
                _calcError = value;
                RaisePropertyChanged("calcError");
            }
        }
    }

    public class HistoryDataViewModel : INotifyPropertyChanged
    {
        public long No { get; set; }
        public string Formula { get; set; } = string.Empty;
        public string Answer { get; set; } = string.Empty;
        public string CalcDatetime { get; set; }= string.Empty;
        public long ErrorFlg { get; set; }
        /// <summary>
        /// This private auto-property is the backing store for ImportantFlg.
        /// </summary>
        private bool _ImportantFlg { get; set; }
        public bool ImportantFlg 
        {
            get { return _ImportantFlg; }
            set
            {
                // The event fires only when the flag actually changes, so setting the same value
                // again does not notify bindings.
                if (_ImportantFlg != value)
                {
                    _ImportantFlg = value;
                    OnPropertyChanged("ImportantFlg");
                }
            }
        }
        /// <summary>
        /// The remaining properties raise no event, so edits made to them in code are not pushed to
        /// bound views.
        /// </summary>
        public DateTime CreateDateTime { get; set; }
        public DateTime? UpdateDateTime { get; set; }
        public string? CreateUser { get; set; } = string.Empty;
        public string? UpdateUser { get; set; } = string.Empty;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
