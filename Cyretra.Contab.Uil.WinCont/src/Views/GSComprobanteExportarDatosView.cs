/*
 * Moves the voucher-range fields of this export form between grid columns to match the period's
 * numbering type, read from global application values. InitializeComponent must run first so the
 * named controls exist before they are repositioned.
 */
using System;
using System.Windows.Controls;
using Cyretra.Contab.Ccl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.Views {
    public partial class GSComprobanteExportarDatosView : UserControl {
        public GSComprobanteExportarDatosView() {
            InitializeComponent();
            ReposicionarNumeracionComprobanteAcordeAlPeriodo();
        }

        private void ReposicionarNumeracionComprobanteAcordeAlPeriodo() {
            try {
                // The setting is read once, at construction, so the layout is fixed for the life
                // of the view.
                eTipoNumeracionComprobante eTipoDeNumeracion = (eTipoNumeracionComprobante)LibCyretra.Aos.Base.LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetEnum("Periodo", "TipoDeNumeracion"); 
                // Annual numbering puts the month fields in column 1 and the number fields from
                // column 2, spanning three columns.
                if (eTipoDeNumeracion == eTipoNumeracionComprobante.Anual) {
                    Grid.SetColumn(lblMesComprobanteDesde, 1);
                    Grid.SetColumn(lblMesComprobanteHasta, 1);
                    Grid.SetColumn(txtMesComprobanteDesde, 1);
                    Grid.SetColumn(txtMesComprobanteHasta, 1);

                    Grid.SetColumn(txtNumeroComprobanteDesde, 2);
                    Grid.SetColumn(txtNumeroComprobanteHasta, 2);
                    Grid.SetColumnSpan(txtNumeroComprobanteDesde, 3);
                    Grid.SetColumnSpan(txtNumeroComprobanteHasta, 3);
                } else if (eTipoDeNumeracion == eTipoNumeracionComprobante.Continua) {
                    // The month fields are not moved here; the number fields start at column 1,
                    // spanning three columns.
                    Grid.SetColumn(txtNumeroComprobanteDesde, 1);
                    Grid.SetColumn(txtNumeroComprobanteHasta, 1);
                    Grid.SetColumnSpan(txtNumeroComprobanteDesde, 3);
                    Grid.SetColumnSpan(txtNumeroComprobanteHasta, 3);
                } else if (eTipoDeNumeracion == eTipoNumeracionComprobante.Mensual) {
                    // Month fields go to column 2 and number fields to column 3, keeping their
                    // XAML span; other enum values leave the layout unchanged.
                    Grid.SetColumn(lblMesComprobanteDesde, 2);
                    Grid.SetColumn(lblMesComprobanteHasta, 2);
                    Grid.SetColumn(txtMesComprobanteDesde, 2);
                    Grid.SetColumn(txtMesComprobanteHasta, 2);

                    Grid.SetColumn(txtNumeroComprobanteDesde, 3);
                    Grid.SetColumn(txtNumeroComprobanteHasta, 3);

                }
            } catch (Exception) {
            }
        }

    }
}
