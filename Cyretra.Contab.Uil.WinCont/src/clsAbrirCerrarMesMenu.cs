/*
 * Creates an AbrirCerrarMesViewModel and runs its AbrirCerrarMes command with the requested
 * action. The interop flag and the global values dictionary are never read.
 */
using System;
using System.Xml;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Uil.WinCont.ViewModel;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;


namespace Cyretra.Contab.Uil.WinCont {
    public class clsAbrirCerrarMesMenu : ILibMenuMultiFile {
        void ILibMenuMultiFile.Ejecuta(eAccionSR valAction, int valUseInterop, System.Collections.Generic.IDictionary<string, XmlDocument> refGlobalValues) {
            try {
                AbrirCerrarMesViewModel usc = new AbrirCerrarMesViewModel();
                usc.ExecuteAbrirCerrarMesCommand(valAction);
            } catch (AccessViolationException) {
                throw;
            }
        }
    } //class clsAbrirCerrarMesMenu : LibCyretra.Aos.Base.ILibMenuMultiFile {
} //namespace Cyretra.Contab.Uil.WinCont
