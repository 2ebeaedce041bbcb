/*
 * Opens an AsignarEstructuraDeCostoViewModel in the shared editor and shows any failure to the
 * user instead of passing it up. The one exception is an access violation, which is rethrown.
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
    public class clsAsignarEstructuraDeCostoMenu : ILibMenuMultiFile {

        void ILibMenuMultiFile.Ejecuta(eAccionSR valAction, int handler, System.Collections.Generic.IDictionary<string, XmlDocument> refGlobalValues) {
            try {
                LibMessages.EditViewModel.ShowEditor(new AsignarEstructuraDeCostoViewModel());
            } catch (AccessViolationException) {
                throw;
            } catch (LibCyretra.Aos.Catching.CyretraException exc) {
                if (exc.ExceptionManagementType == LibCyretra.Aos.Catching.eExceptionManagementType.ValidateRule) {
                    LibMessages.MessageBox.Warning(null, exc.Message, "Validación de Consistencia");
                }
                else {
                    LibMessages.RaiseError.ShowError(exc);
                }
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc);
            }

        }
    } //class clsAsignarEstructuraDeCostoMenu : LibCyretra.Aos.Base.ILibMenuMultiFile {
} //namespace Cyretra.Contab.Uil.WinCont
