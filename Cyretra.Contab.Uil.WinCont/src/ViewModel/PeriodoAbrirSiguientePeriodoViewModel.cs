/*
 * Declares an internal view model class with no members, so by itself it holds no state and does
 * nothing.
 */
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    internal class PeriodoAbrirSiguientePeriodoViewModel {
    }
}
