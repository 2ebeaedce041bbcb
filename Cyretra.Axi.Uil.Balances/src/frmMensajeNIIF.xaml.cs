/*
 * Shows a notice window with two buttons: one closes it, the other opens a PDF manual chosen by
 * the running program's initials.
 */
using System;
using System.IO;
using System.Windows;
using LibCyretra.Aos.UI.Wpf;

namespace Cyretra.Axi.Uil.Balances {
    public partial class frmMensajeNIIF : LibFrmGeneric {
        public frmMensajeNIIF() {
            InitializeComponent();
        }

        private void btnSalir_Click(object sender, RoutedEventArgs e) {
            try {
                Close();
            } catch (Exception ex) {
                LibCyretra.Base.LibError.Show(ex);
            }
        }
        private void btnMasInformacion_Click(object sender, RoutedEventArgs e) {
            try {
                string _manualFileName;
                // With the WinAxi product's initials the AxI manual is used; any other program
                // gets the WinCont manual.
                if (LibCyretra.DefGen.LibDefGen.ProgramInfo.ProgramInitials == LibCyretra.DefGen.LibProduct.GetInitialsWinAxi()) {
                    _manualFileName = "AxI-InstructivoEsquemadeBalances.Pdf";
                } else {
                    _manualFileName = "WinCont-InstructivoEsquemadeBalances.Pdf";
                } 
                // The file is looked up in the data folder of the current program's initials and
                // handed to the shell to open.
                LibCyretra.Base.LibDiagnostics.Shell(Path.Combine(LibCyretra.DefGen.LibDefGen.DataPath(LibCyretra.DefGen.LibDefGen.ProgramInfo.ProgramInitials), _manualFileName), "", false);                
            } catch (System.ComponentModel.Win32Exception ex) {
                // A Win32Exception gets a controlled message suggesting a PDF viewer be installed.
                LibCyretra.Base.LibError.ShowControlledError(ex, "No posee aplicación para visualizar este documento. Se recomienda instalar un visualizador de archivos pdf.");
            } catch (System.Exception ex) {
                LibCyretra.Base.LibError.Show(ex);
            }
        }
    }
}
