/*
 * Code-behind for a WPF user control whose only logic is building its XAML-defined layout when
 * constructed.
 */
namespace Cyretra.Axi.Uil.Balances.Controles {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// Interaction logic for GSEsquemaDeBalanceMovFormulaInput.xaml
    /// </summary>
    public partial class GSEsquemaDeBalanceMovFormulaInput : UserControl {

        public GSEsquemaDeBalanceMovFormulaInput() {
            // Loads the control's markup; named elements declared there stay null until this runs.
            this.InitializeComponent();
        }
    }
}
