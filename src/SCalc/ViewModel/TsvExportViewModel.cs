/*
 * Holds an observable list of strings, dataStrings, which the constructor replaces with an empty
 * collection so that it is not null after construction.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection.Metadata;


namespace SCalc.ViewModel
{
    public class TsvExportViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public ObservableCollection<string> dataStrings = null;
        public TsvExportViewModel()
        {
            dataStrings = new ObservableCollection<string>();
        }
    }
}
