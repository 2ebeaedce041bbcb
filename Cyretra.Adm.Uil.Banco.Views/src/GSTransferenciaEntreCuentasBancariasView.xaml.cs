using System.Windows.Controls;

namespace Cyretra.Adm.Uil.Banco.Views {
    public partial class GSTransferenciaEntreCuentasBancariasView : UserControl {
        /// <summary>
        /// Constructor only loads the XAML; origin and destination groups mirror each other, so a
        /// field added to one side belongs on both.
        /// </summary>
        public GSTransferenciaEntreCuentasBancariasView() {
            InitializeComponent();
        }
    } //End of class GSTransferenciaEntreCuentasBancariasView
} //End of namespace Cyretra.Adm.Uil.Banco.Views
