namespace Cyretra.Comun.Uil.TablasGen.Sch {
    /// <summary>
    /// Lógica de interacción para GSMunicipioCiudadSch.xaml
    /// </summary>
    public partial class GSMunicipioCiudadSch : System.Windows.Controls.UserControl {
        /// <summary>
        /// Search fields and sort order come from the XAML. There is no code-behind logic.
        /// </summary>
        public GSMunicipioCiudadSch() {
            InitializeComponent();
        } //GSMunicipioCiudadSch
    }//GSMunicipioCiudadSch
}//Cyretra.Comun.Uil.TablasGen.Sch
