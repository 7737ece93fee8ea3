/*
 * A user control that lists attached files. On construction it takes clsBien.listFile as LstFile,
 * which the XAML binds to through DataContext. Assigning a new list to LstFile raises
 * PropertyChanged so the view redraws.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Tool
{
    /// <summary>
    /// Interaction logic for DanhSachTaiLieuDinhKem.xaml
    /// </summary>
    public partial class DanhSachTaiLieuDinhKem : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private List<object> _lstFile = new List<object>();

        public DanhSachTaiLieuDinhKem()
        {
            InitializeComponent();
            // Bindings resolve against this control's LstFile property.
            DataContext = this;
            // The same list object as clsBien.listFile is stored, not a copy, so both names refer
            // to one list.
            LstFile = clsBien.listFile;
        }
        public List<object> LstFile
        {
            get
            {
                return _lstFile;
            }
            set
            {
                _lstFile = value;
                OnPropertyChanged("LstFile");
            }
        }

        private void btnXoaFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
