using System.Windows.Controls;

namespace Cyretra.Adm.Uil.Banco.Views {
    public partial class GSCuentaBancariaView : UserControl {
        /// <summary>
        /// Code-behind holds no logic; fields bind by name to the DataContext, so renaming a XAML
        /// binding path must match the view model property.
        /// </summary>
        public GSCuentaBancariaView() {
            InitializeComponent();
        }
    } //End of class GSCuentaBancariaView
} //End of namespace Cyretra.Adm.Uil.Banco.Views
