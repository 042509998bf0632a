/*
 * Two data classes for constants. ConstantItem raises PropertyChanged from every setter.
 * ConstantViewModel, the row type bound to the import grid, has plain auto-properties that raise
 * nothing, so code that changes its values must refresh the view itself, as TsvImportWindow does
 * with Items.Refresh. ConstantViewModel also owns a ConstantItems collection created empty in its
 * constructor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SCalc.ViewModel
{
    public class ConstantItem : INotifyPropertyChanged
    {
        private bool _AddCheck;
        private string _Name = "";
        private string _Value = "";
        private int _DeleteFlg;

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// propertyName defaults to the caller's member name, but every setter below passes its
        /// name explicitly, so the event carries those strings.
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
            // The event is raised on every assignment, even when the value does not change.
            set
            {
                _AddCheck = value;
                RaisePropertyChanged("AddCheck");
            }
        }
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                RaisePropertyChanged("Value");
            }
        }

        public int DeleteFlg
        {
            get { return _DeleteFlg; }
            set { _DeleteFlg = value; RaisePropertyChanged("DeleteFlg"); }
        }

        public ConstantItem()
        {
        }
    }

    public class ConstantViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// AddCheck is the import checkbox. It starts false and changes through the TwoWay cell
        /// binding or through the header checkbox handler.
        /// </summary>
        public bool AddCheck { get; set; }

        public long No { get; set; }

        public string ConstantName { get; set; } = string.Empty;
        public string ConstantValue { get; set; } = string.Empty;

        public int DeleteFlg { get; set; }
        /// <summary>
        /// Set by DateTime.Parse when a file is loaded, and turned back into text when passed to
        /// AddConstant.
        /// </summary>
        public DateTime CreateDateTime { get; set; }
        public DateTime? UpdateDateTime { get; set; }

        public string CreateUser { get; set; } = string.Empty;
        public string UpdateUser { get; set; } = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public ConstantViewModel()
        {
            // Created here so ConstantItems is not null right after construction.
            ConstantItems = new ObservableCollection<ConstantItem>();
        }

        public ObservableCollection<ConstantItem> ConstantItems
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
