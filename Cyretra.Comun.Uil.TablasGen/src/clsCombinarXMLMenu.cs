/*
 * Menu entry that opens the editor for combining XML files and turns failures into on-screen
 * messages. The action, handler and refGlobalValues arguments are not read; every call opens a new
 * editor.
 */
using System;
using System.Windows;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System.Collections.Generic;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsCombinarXMLMenu : ILibMenuMultiFile {

        public clsCombinarXMLMenu() {
        }

        void ILibMenuMultiFile.Ejecuta(eAccionSR valAction, int handler, IDictionary<string, XmlDocument> refGlobalValues) {
            try {
                CombinarArchivosXMLViewModel viewModel = new CombinarArchivosXMLViewModel();
                LibMessages.EditViewModel.ShowEditor(viewModel, true);
            } catch (System.AccessViolationException) {
                throw;
            } catch (CyretraException ex) {
                // Consistency warnings show as a warning box; every other CyretraException goes
                // through the error display.
                if (ex.ExceptionManagementType == eExceptionManagementType.WarningMessage) {
                    LibMessages.MessageBox.Warning(null, ex.Message, "Validación de Consistencia");
                } else {
                    LibMessages.RaiseError.ShowError(ex);
                }
            } catch (Exception e) {
                LibMessages.RaiseError.ShowError(e);
            }
        }
    }
}
