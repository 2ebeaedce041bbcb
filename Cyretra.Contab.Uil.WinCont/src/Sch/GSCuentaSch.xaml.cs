/*
 * Configures an account search panel from two feature flags, showing or hiding the auxiliary
 * fields and the fixed-asset fields, each as label and combo pairs. The asset-group combo is
 * filled from the supplied XML reader only when fixed assets are in use, so otherwise the reader
 * is never read.
 */
using LibCyretra.Aos.Base;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;


namespace Cyretra.Contab.Uil.WinCont.Sch {
    public partial class GSCuentaSch : UserControl {

        public GSCuentaSch(bool initUsaAuxiliares, bool initUsaModuloDeActivoFijo, XmlReader initXmlEntityReader) {
            InitializeComponent();
            if (initUsaAuxiliares) {
                lblTieneAuxiliar.Visibility = System.Windows.Visibility.Visible;
                cmbTieneAuxiliar.Visibility = System.Windows.Visibility.Visible;
                lblGrupoAuxiliar.Visibility = System.Windows.Visibility.Visible;
                cmbGrupoAuxiliar.Visibility = System.Windows.Visibility.Visible;
            } else {
                lblTieneAuxiliar.Visibility = System.Windows.Visibility.Hidden;
                cmbTieneAuxiliar.Visibility = System.Windows.Visibility.Hidden;
                lblGrupoAuxiliar.Visibility = System.Windows.Visibility.Hidden;
                cmbGrupoAuxiliar.Visibility = System.Windows.Visibility.Hidden;
            }
            if (initUsaModuloDeActivoFijo) {
                lblEsActivoFijo.Visibility = System.Windows.Visibility.Visible;
                cmbEsActivoFijo.Visibility = System.Windows.Visibility.Visible;
                lblCodigoGrupoActivo.Visibility = System.Windows.Visibility.Visible;
                cmbCodigoGrupoActivo.Visibility = System.Windows.Visibility.Visible;
                FillComboBoxGrupoActivo(initXmlEntityReader);
            } else {
                lblEsActivoFijo.Visibility = System.Windows.Visibility.Hidden;
                cmbEsActivoFijo.Visibility = System.Windows.Visibility.Hidden;
                lblCodigoGrupoActivo.Visibility = System.Windows.Visibility.Hidden;
                cmbCodigoGrupoActivo.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Rebuilds the asset-group combo with one item per GpResult element, in document order,
        /// using Nombre as the displayed text and Codigo as the value.
        /// </summary>
        private void FillComboBoxGrupoActivo(XmlReader valXmlEntityReader) {
            cmbCodigoGrupoActivo.Items.Clear();
            if (valXmlEntityReader != null) {
                // A null reader or a null XDocument skips filling and leaves the combo with no
                // items.
                var xDoc = LibCyretra.Aos.Base.LibXml.LoadXDoc(valXmlEntityReader);
                if (xDoc != null) {
                    var lista = (from XElement vRecord in xDoc.Descendants("GpResult")
                                 select new LibCyretra.Aos.UI.WpfControls.LibGSCmbGenericItem() {
                                     // If a GpResult has no Nombre or Codigo child, Element
                                     // returns null and reading Value throws
                                     // NullReferenceException.
                                     Text = vRecord.Element("Nombre").Value,
                                     Value = vRecord.Element("Codigo").Value,
                                 }).ToList();
                    // The search-all entry goes first with an empty string as its value; for
                    // example, records A and B give the list all, A, B.
                    lista.Insert(0, new LibCyretra.Aos.UI.WpfControls.LibGSCmbGenericItem() { Text = LibCyretra.Aos.Base.LibEnum.SearchAllComboBox, Value = string.Empty });
                    this.cmbCodigoGrupoActivo.ItemsSource = lista;
                }
            }
            // When the list was filled, index 0 selects the search-all entry.
            this.cmbCodigoGrupoActivo.SelectedIndex = 0;
        }
    }
}
