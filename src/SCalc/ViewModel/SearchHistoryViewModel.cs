/*
 * Holds the search conditions for the history list: a number, formula text, answer text, an
 * important-only flag and a date as text. Each public property stores its value in a private
 * auto-property and raises PropertyChanged with its own name on every assignment.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SCalc.ViewModel
{
    public class SearchHistoryViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChangedEventHandler? handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private int _no { get; set; }
        public int No
        {
            get { return _no; }
            set
            {
                _no = value;
                RaisePropertyChanged("No");
            }
        }

        // Formula Search textBoxによって値が変わる用
        private string _searchFormula { get; set; }

        /// <summary>
        /// No initializer is given, so SearchFormula, SearchAnswer and SearchDateTime start as
        /// null, not as empty strings, until a value is set.
        /// </summary>
        public string SearchFormula
        {
            get { return _searchFormula; }
            set
            {
                _searchFormula = value;
                RaisePropertyChanged("SearchFormula");
            }
        }

        // Answer Search textBoxによって値が変わる用
        private string _searchAnswer { get; set; }
        public string SearchAnswer
        {
            get { return _searchAnswer; }
            set
            {
                _searchAnswer = value;
                RaisePropertyChanged("SearchAnswer");
            }
        }

        // Important Search checkboxによって値が変わる用
        private bool _searchImportantCheck { get; set; }
        public bool SearchImportantCheck
        {
            get { return _searchImportantCheck; }
            set
            {
                _searchImportantCheck = value;
                RaisePropertyChanged("SearchImportantCheck");
            }
        }

        // Datetime Search datepickerによって値が変わる用
        private string _searchDateTime { get; set; }
        /// <summary>
        /// The date is kept as a string, so any conversion to or from a date is left to the code
        /// that sets or reads it.
        /// </summary>
        public string SearchDateTime
        {
            get { return _searchDateTime; }
            set
            {
                _searchDateTime = value;
                RaisePropertyChanged("SearchDateTime");
            }
        }
    }
}
