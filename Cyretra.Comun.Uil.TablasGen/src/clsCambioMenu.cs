/*
 * Opens the exchange-rate search window and, for callers that need a single new rate, shows an
 * insert editor and hands the rate back as text. The field _Cambio is the shared state: the
 * editor's OnCambioAMonedaLocalChanged event writes it through CambioAMonedaLocalChanged, and
 * MostrarPantallaParaInsertarCambio reads it once ShowEditor returns. Ejecuta does not read
 * valAction, so every action opens the search window.
 */
using System;
using System.Windows;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System.Collections.Generic;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsCambioMenu : ICambioMenu, ILibMenu {
        /// <summary>
        /// Last rate reported by an editor; it is not reset per call, so a call whose editor never
        /// raises the event returns the previous value, or "0" on the first call.
        /// </summary>
        private decimal _Cambio;

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            CambioMngViewModel mngViewModel = new CambioMngViewModel();
            mngViewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView LibMngView = new LibSearchView(mngViewModel);
            if (valUseInterop == 0) {
                LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                LibMngView.Show();
            } else {
                LibMngView.ShowDialog();
            }
        }

        public string MostrarPantallaParaInsertarCambio(string valCodigoMoneda, DateTime valFechaDeVigencia, bool valUsarLimiteMaximoParaIngresoDeTasaDeCambio = false, decimal valMaximoLimitePermitidoParaLaTasaDeCambio = 0, bool valEsModoAvanzado = false) {
            CambioViewModel viewModelCambio;
            viewModelCambio = new CambioViewModel(valCodigoMoneda, valUsarLimiteMaximoParaIngresoDeTasaDeCambio, valMaximoLimitePermitidoParaLaTasaDeCambio, valEsModoAvanzado);
            viewModelCambio.InitializeViewModel(eAccionSR.Insertar);
            // Set after InitializeViewModel and then locked by IsEnabledFecha = false, so the user
            // edits only the rate for the caller's date.
            viewModelCambio.FechaDeVigencia = valFechaDeVigencia;
            viewModelCambio.OnCambioAMonedaLocalChanged += CambioAMonedaLocalChanged;
            viewModelCambio.IsEnabledFecha = false;
            LibMessages.EditViewModel.ShowEditor(viewModelCambio, true);
            // decimal.ToString uses the current culture, so a rate of 36.5 may come back as
            // "36,5".
            return _Cambio.ToString();
        }

        private void CambioAMonedaLocalChanged(decimal valCambioAMonedaLocal) {
            _Cambio = valCambioAMonedaLocal;
        }        

        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkCambioViewModel>("Cambio", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCambioNav());
        }

       
    }
}
