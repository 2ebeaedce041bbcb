namespace Cyretra.Comun.Uil.TablasGen.Sch {
    /// <summary>
    /// Lógica de interacción para GSMonedaSch.xaml
    /// </summary>
    public partial class GSMonedaSch : System.Windows.Controls.UserControl {
        /// <summary>
        /// Search fields and sort order come from the XAML. There is no code-behind logic.
        /// </summary>
        public GSMonedaSch() {
            InitializeComponent();
        } //GSMonedaSch
    }//GSMonedaSch
}//Cyretra.Comun.Uil.TablasGen.Sch
