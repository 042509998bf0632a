/*
 * The same pattern for custom formulas. CustomItems notifies bindings from each setter, while
 * CustomViewModel is the plain row type that TsvImportWindow fills from a file and binds to its
 * custom formula grid. CustomViewModel's properties raise no PropertyChanged, so changes made in
 * code reach the grid only after its items are refreshed. The CustomItems collection is created
 * empty in the constructor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SCalc.ViewModel
{
    public class CustomItems : INotifyPropertyChanged
    {
        private bool _AddCheck;
        private int _No;
        private string _FormulaName = "";
        private string _Formula = "";
        private string _Explanation = "";
        private int _DeleteFlg;

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Every setter passes its name explicitly, so the CallerMemberName default applies only
        /// when a caller leaves out the argument.
        /// </summary>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler? handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool AddCheck
        {
            get { return _AddCheck; }
            // The event is raised on every assignment, including one that keeps the same value.
            set
            {
                _AddCheck = value;
                RaisePropertyChanged("AddCheck");
            }
        }
        public int No
        {
            get { return _No; }
            set
            {
                _No = value;
                RaisePropertyChanged("No");
            }
        }
        public string FormulaName
        {
            get { return _FormulaName; }
            set
            {
                _FormulaName = value;
                RaisePropertyChanged("FormulaName");
            }
        }

        public string Formula
        {
            get { return _Formula; }
            set
            {
                _Formula = value;
                RaisePropertyChanged("Formula");
            }
        }

        public string Explanation
        {
            get { return _Explanation; }
            set
            {
                _Explanation = value;
                RaisePropertyChanged("Explanation");
            }
        }

        public int DeleteFlg
        {
            get { return _DeleteFlg; }
            set { _DeleteFlg = value; RaisePropertyChanged("DeleteFlg"); }
        }

        public CustomItems()
        {
        }
    }

    public class CustomViewModel 　: INotifyPropertyChanged
    {
        /// <summary>
        /// Starts false, so every imported row begins unchecked; importBtn_Click stores only the
        /// rows where it is true.
        /// </summary>
        public bool AddCheck { get; set; }

        public long No { get; set; }

        public string FormulaName { get; set; }= string.Empty;
        public string Formula { get; set; } = string.Empty;
        public string Explanation { get; set; } = string.Empty;

        public int DeleteFlg { get; set; }
        /// <summary>
        /// Filled by DateTime.Parse when a file is loaded, and turned back into text with ToString
        /// when passed to AddCustomFormula.
        /// </summary>
        public DateTime CreateDateTime { get; set; }
        public DateTime? UpdateDateTime { get; set; }

        public string CreateUser { get; set; } = string.Empty;
        public string UpdateUser { get; set; } = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public CustomViewModel()
        {
            // Created here so CustomItems holds an empty collection instead of null after
            // construction.
            this.CustomItems = new ObservableCollection<CustomItems>();
        }

        public ObservableCollection<CustomItems> CustomItems
        {
            get;
            set;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
