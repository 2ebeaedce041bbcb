// Sustituto del marco de trabajo: panel de progreso de los procesos largos (GSProgressPanel), con lo
// que el XAML de los balances le da (nombre y lugar). Sus miembros de proceso (DoWork, RunProcess,
// ProcessCompleted) esperan a los tipos de progreso del marco de trabajo.
using System.Windows.Controls;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSProgressPanel : ProgressBar {
    }
}

// Espacio de nombres que 010 importa con "using" sin usar ningún tipo de él.
namespace LibCyretra.Aos.UI.WpfControls.BusyContent { internal static class clsEspacioDeNombres { } }
