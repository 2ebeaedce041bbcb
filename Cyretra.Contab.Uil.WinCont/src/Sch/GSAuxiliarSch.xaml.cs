/*
 * Adapts an auxiliary-account search panel to the configured country. For Ecuador it shows the
 * passport field, relabels the tax-ID captions and adds three result columns; for any other
 * country it hides the passport field and adds two. Result columns are Field elements in the XML
 * document of the listFormat resource, and each helper here appends one such element with Header,
 * XPath, Width and DataType attributes. Appending has no duplicate check, so each call adds
 * another column after those already in the document, in call order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;

namespace Cyretra.Contab.Uil.WinCont.Sch {
    /// <summary>
    /// Lógica de interacción para GSAuxiliarSch.xaml
    /// </summary>
    public partial class GSAuxiliarSch : UserControl {

        public GSAuxiliarSch() {
            InitializeComponent();
            // Either the code EC or the name ECUADOR matches, compared case-insensitively under
            // the current culture. Any other value, such as VE, takes the else branch.
            if (LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo.Country.Equals("EC", StringComparison.CurrentCultureIgnoreCase) || LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo.Country.Equals("ECUADOR", StringComparison.CurrentCultureIgnoreCase)) {
                lblnumeroPasaporte.Visibility = System.Windows.Visibility.Visible;
                txtnumeroPasaporte.Visibility = System.Windows.Visibility.Visible;
                lblNoRif.Content = "Numero RUC";
                lblNoNit.Content = "Numero CI";
                AgregarColumna("Numero RUC", "NoRif", "100", "string");
                AgregarColumna("Numero CI", "NoNit", "100", "string");
                AgregarColumna("Nro Pasaporte", "NumeroPasaporte", "100", "string");
            } else {
                // Hidden, unlike Collapsed, keeps the passport label and box in the layout, so the
                // surrounding controls do not shift.
                lblnumeroPasaporte.Visibility = System.Windows.Visibility.Hidden;
                txtnumeroPasaporte.Visibility = System.Windows.Visibility.Hidden;
                // Outside Ecuador the NoRif box accepts at most 10 characters. The Ecuador branch
                // leaves its MaxLength unchanged.
                txtNoRif.MaxLength = 10;
                AgregarColumna("N° Rif", "NoRif", "100", "string");
                AgregarColumna("N° Nit", "NoNit", "100", "string");
            }
        }

        /// <summary>
        /// Appends a fixed passport column: header Nro Pasaporte, bound to NumeroPasaporte, width
        /// 100, type string. This gives the same result as calling AgregarColumna with those
        /// arguments.
        /// </summary>
        private void ConfiguraColumnaNumeroPasaporte() {
            XmlDataProvider dataProvider = (XmlDataProvider)this.FindResource("listFormat");
            XmlElement nuevoField = dataProvider.Document.CreateElement("Field");
            XmlAttribute nuevoAtributo = dataProvider.Document.CreateAttribute("Header");
            nuevoAtributo.Value = "Nro Pasaporte";
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("XPath");
            nuevoAtributo.Value = "NumeroPasaporte";
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("Width");
            nuevoAtributo.Value = "100";
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("DataType");
            nuevoAtributo.Value = "string";
            nuevoField.Attributes.Append(nuevoAtributo);
            dataProvider.Document.DocumentElement.AppendChild(nuevoField);
        }

        /// <summary>
        /// Appends the NoRif column with the header No Rif when valIsVzla is true and No RUC when
        /// it is false. The other attributes are fixed at 100 and string.
        /// </summary>
        private void ConfiguraColumnaNoRif(bool valIsVzla) {
            XmlDataProvider dataProvider = (XmlDataProvider)this.FindResource("listFormat");
            XmlElement nuevoField = dataProvider.Document.CreateElement("Field");
            XmlAttribute nuevoAtributo = dataProvider.Document.CreateAttribute("Header");
            if (valIsVzla) {
                nuevoAtributo.Value = "No Rif";
            } else {
                nuevoAtributo.Value = "No RUC";
            }
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("XPath");
            nuevoAtributo.Value = "NoRif";
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("Width");
            nuevoAtributo.Value = "100";
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("DataType");
            nuevoAtributo.Value = "string";
            nuevoField.Attributes.Append(nuevoAtributo);
            dataProvider.Document.DocumentElement.AppendChild(nuevoField);
        }

        /// <summary>
        /// Uses the header N° Nit unless valIsVzla is false, in which case it uses No CI, then
        /// delegates to AgregarColumna.
        /// </summary>
        private void ConfiguraColumnaNoNit(bool valIsVzla) {
            string columnName = @"N° Nit";
            if (!valIsVzla) {
                columnName = @"No CI";
            }
            AgregarColumna(columnName, "NoNit", "100", "string");
        }

        /// <summary>
        /// Builds one Field element from the four arguments and appends it as the last child of the
        /// listFormat root. Values are stored verbatim as attribute text, so the width is passed as
        /// a string such as 100. FindResource throws if listFormat cannot be found in the resource
        /// tree.
        /// </summary>
        private void AgregarColumna(string valEncabezadoColumna, string valNombreCampo, string valStrLongitud, string valStrTipoDeDato) {
            XmlDataProvider dataProvider = (XmlDataProvider)this.FindResource("listFormat");
            XmlElement nuevoField = dataProvider.Document.CreateElement("Field");
            XmlAttribute nuevoAtributo = dataProvider.Document.CreateAttribute("Header");
            nuevoAtributo.Value = valEncabezadoColumna;
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("XPath");
            nuevoAtributo.Value = valNombreCampo;
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("Width");
            nuevoAtributo.Value = valStrLongitud;
            nuevoField.Attributes.Append(nuevoAtributo);
            nuevoAtributo = dataProvider.Document.CreateAttribute("DataType");
            nuevoAtributo.Value = valStrTipoDeDato;
            nuevoField.Attributes.Append(nuevoAtributo);
            dataProvider.Document.DocumentElement.AppendChild(nuevoField);

        }
    }
}
