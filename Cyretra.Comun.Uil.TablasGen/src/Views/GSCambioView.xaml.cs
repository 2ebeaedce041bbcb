/*
 * A WPF user control that puts focus in the CambioAMonedaLocal text box and selects its text,
 * either once on render or on double-click. Loaded hooks the presentation source's ContentRendered
 * event and the double-click handler. On render, the control subscribes to the bound
 * CambioViewModel's CambioValueChanged event. When that event fires, the matching text box is
 * rewritten from the view model's value, formatted with DecimalesDeCambio. Exceptions other than
 * AccessViolationException are shown through LibMessages.RaiseError rather than propagated.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.WpfControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSCambioView : UserControl {
            
        public GSCambioView() {
            InitializeComponent();
            // The wiring waits for Loaded because PresentationSource.FromVisual has no source to
            // return before the control is connected to a window.
            Loaded += GSCambioView_Loaded;
        }

        void GSCambioView_Loaded(object sender, RoutedEventArgs e) {
            try {
                PresentationSource.FromVisual((Visual)sender).ContentRendered += GSCambioView_ContentRendered;
                txtcambioAMonedaLocal.MouseDoubleClick += TxtcambioAMonedaLocal_MouseDoubleClick;
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc);
            }
        }
        void GSCambioView_ContentRendered(object sender, EventArgs e) {
            try {
                if (this.DataContext is ViewModel.CambioViewModel) {

                    var vwmDelCambio = this.DataContext as ViewModel.CambioViewModel;
                    vwmDelCambio.CambioValueChanged -= txtCambioAMonedaLocal_ValueChanged;
                    vwmDelCambio.CambioValueChanged += txtCambioAMonedaLocal_ValueChanged;

                    // The handler is detached only in these cases, so focusing happens once; in
                    // other cases it stays attached and CambioValueChanged is removed before being
                    // added again, so only one subscription remains.
                    if (vwmDelCambio.Action == eAccionSR.Insertar || vwmDelCambio.IsInvokedFromExternalModule) {
                        ((PresentationSource)sender).ContentRendered -= GSCambioView_ContentRendered;
                        FocusManager.SetFocusedElement(this, txtcambioAMonedaLocal);
                        txtcambioAMonedaLocal.SelectAll();
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc);
            }
        }

        /// <summary>
        /// Double-clicking reselects the whole value so a new rate can be typed over it.
        /// </summary>
        void TxtcambioAMonedaLocal_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            FocusManager.SetFocusedElement(this, txtcambioAMonedaLocal);
            txtcambioAMonedaLocal.SelectAll();
        }

        void txtCambioAMonedaLocal_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.DataContext is ViewModel.CambioViewModel) {
                    var vwmDelCambio = this.DataContext as ViewModel.CambioViewModel;
                    // The sender's string form is compared with property names, so the view model
                    // must raise the event with a sender that prints as one of them; any other
                    // string reaches default and leaves both boxes untouched.
                    switch (sender.ToString()) {
                        case "CambioAMonedaLocal":
                            {
                                // The box is rewritten when its text reads as nonzero, or as zero
                                // but longer than five characters. For example, a zero-valued text
                                // of four characters stays as typed, while one of eight characters
                                // is replaced by the formatted value.
                                if (txtcambioAMonedaLocal.Text.ToDec() != 0 || (txtcambioAMonedaLocal.Text.ToDec() == 0 && txtcambioAMonedaLocal.Text.Length > 5)) {
                                    txtcambioAMonedaLocal.Text = vwmDelCambio.CambioAMonedaLocal.ToStr(vwmDelCambio.DecimalesDeCambio);
                                    // Selecting zero characters at the end places the caret after
                                    // the last character, so typing continues at the end after the
                                    // text is replaced.
                                    txtcambioAMonedaLocal.Select(txtcambioAMonedaLocal.Text.Length, 0);
                                }

                                break;
                            }
                        case "CambioAMonedaLocalVenta": {
                            // The same length rule applies to the sale-rate box, with the same
                            // DecimalesDeCambio formatting.
                            if (txtcambioAMonedaLocalVenta.Text.ToDec() != 0 || (txtcambioAMonedaLocalVenta.Text.ToDec() == 0 && txtcambioAMonedaLocalVenta.Text.Length > 5)) {
                                txtcambioAMonedaLocalVenta.Text = vwmDelCambio.CambioAMonedaLocalVenta.ToStr(vwmDelCambio.DecimalesDeCambio);
                                txtcambioAMonedaLocalVenta.Select(txtcambioAMonedaLocalVenta.Text.Length, 0);
                            }
                            break;
                        }
                        default:
                            break;
                    }

                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc);
            }
        }
    }
}
