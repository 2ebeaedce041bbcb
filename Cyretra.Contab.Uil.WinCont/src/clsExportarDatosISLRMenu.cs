/*
 * Opens an ISLRExportarDatosViewModel in the shared editor. Action, interop flag and global values
 * are ignored. Access violations are rethrown unchanged, and every other exception also propagates
 * because there is no other catch.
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
    public class clsExportarDatosISLRMenu : ILibMenuMultiFile {
        void ILibMenuMultiFile.Ejecuta(eAccionSR valAction, int valUseInterop, System.Collections.Generic.IDictionary<string, XmlDocument> refGlobalValues) {
            try {
                LibMessages.EditViewModel.ShowEditor(new ISLRExportarDatosViewModel());
            } catch (AccessViolationException) {
                throw;
            }
        }
    } //class clsExportarDatosISLRMenu : LibCyretra.Aos.Base.ILibMenuMultiFile {
} //namespace Cyretra.Contab.Uil.WinCont
