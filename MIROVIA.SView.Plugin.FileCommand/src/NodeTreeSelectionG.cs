/*
 * Holds one selected PropertyModelItemG and raises PropertyChanged on every assignment to
 * MySelectedItem, so WPF bindings refresh.
 */
using System.ComponentModel;
using System.Windows.Controls;


namespace MIROVIA.SView.Plugin.FileCommand 
{
    public class NodeTreeSelectionG : INotifyPropertyChanged
    {
        private PropertyModelItemG _selectedItem;
        public PropertyModelItemG MySelectedItem
        {
            get { return _selectedItem; }
            set
            {                
                // There is no equality check, so assigning the same item again still raises the
                // event.
                _selectedItem = value;
                if (PropertyChanged != null)  //当值变更时,确保被通知到
                {
                    // This string must match the property name exactly, or bindings to
                    // MySelectedItem won't update.
                    PropertyChanged(this, new PropertyChangedEventArgs("MySelectedItem"));
                }
            }
        }



        #region ---- INotifyPropertyChanged 成员 Begin ----       

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
