/*
 * Shows a combo box of balance schemas for the current report type and exposes the chosen one
 * through the EsquemaActual dependency property. A change to ConsecutivoCompania,
 * ConsecutivoPeriodo or InformeBalanceActual rebuilds the list through InitializeControl and
 * FillComboBoxEsquemas. When no schema exists and a period is set, a generated standard schema
 * becomes the only item. Selection flows both ways: picking an item sets EsquemaActual, and
 * setting EsquemaActual from outside selects the matching item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cyretra.Axi.UIL;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using Cyretra.Axi.Ccl.Balances;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public partial class GSEsquemasDeBalance : UserControl {
        #region DPs
        //Esta propiedad se coloca porque al intentar fill el combobox cuando se está en el método contructor ocurre un acceso violation
        public static readonly DependencyProperty ConsecutivoCompaniaProperty = DependencyProperty.Register
        ("ConsecutivoCompania", typeof(int), typeof(GSEsquemasDeBalance), new PropertyMetadata(0, new PropertyChangedCallback(InitializeControl)));

		/// <summary>
		/// Setting this only triggers a refill, because the schema query reads
		/// clsLibBalances.ConsecutivoMultiArchivo rather than this value.
		/// </summary>
		public int ConsecutivoCompania {
			get { return (int)GetValue(ConsecutivoCompaniaProperty); }
			set { SetValue(ConsecutivoCompaniaProperty, value); }
        }

        public static readonly DependencyProperty ConsecutivoPeriodoProperty = DependencyProperty.Register
        ("ConsecutivoPeriodo", typeof(int), typeof(GSEsquemasDeBalance), new PropertyMetadata(0, new PropertyChangedCallback(InitializeControl)));

        /// <summary>
        /// Must be above zero for the standard-schema fallback; with zero, an empty query result
        /// leaves the combo box empty.
        /// </summary>
        public int ConsecutivoPeriodo {
            get { return (int)GetValue(ConsecutivoPeriodoProperty); }
            set { SetValue(ConsecutivoPeriodoProperty, value); }
        }

        /// <summary>
        /// No default value is registered, so this starts as null until a selection or a caller
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty EsquemaActualProperty = DependencyProperty.Register
        ("EsquemaActual", typeof(clsEsquemaDeBalanceNav), typeof(GSEsquemasDeBalance), new PropertyMetadata(new PropertyChangedCallback(EsquemaActualPropertyChanged)));

        public clsEsquemaDeBalanceNav EsquemaActual {
            get { return (clsEsquemaDeBalanceNav)GetValue(EsquemaActualProperty); }
            set { SetValue(EsquemaActualProperty, value); }
        }

        /// <summary>
        /// The value NoAplica makes FillComboBoxEsquemas return without touching the current items.
        /// </summary>
        public static readonly DependencyProperty InformeBalanceActualProperty = DependencyProperty.Register
("InformeBalanceActual", typeof(clsInformeRpt.eInformeBalance), typeof(GSEsquemasDeBalance), new PropertyMetadata(new PropertyChangedCallback(InitializeControl)));

        public clsInformeRpt.eInformeBalance InformeBalanceActual {
            get { return (clsInformeRpt.eInformeBalance)GetValue(InformeBalanceActualProperty); }
            set { SetValue(InformeBalanceActualProperty, value); }
        }

        /// <summary>
        /// Yields null when DataContext is not a clsInformeConfiguracion, and that null is passed
        /// on to ObtenerEsquemaEstandar.
        /// </summary>
        private clsInformeConfiguracion Configuracion
        {
            get
            {
                return DataContext as clsInformeConfiguracion;
            }
        }
        #endregion DPs

        /// <summary>
        /// Reads and writes the label's Text directly, so this is a plain property and cannot be a
        /// binding target.
        /// </summary>
        public string Etiqueta {
            get { return lblEtiqueta.GetValue(TextBlock.TextProperty) as string; }
            set { lblEtiqueta.SetValue(TextBlock.TextProperty, value); }
        }

        public GSEsquemasDeBalance() {
            InitializeComponent();
            // Must follow InitializeComponent, since cmbEsquemas exists only after it runs.
            InitializeEvents();
        }

        private void FillComboBoxEsquemas() {
			if (clsLibBalances.ConsecutivoMultiArchivo == 0 || InformeBalanceActual==clsInformeRpt.eInformeBalance.NoAplica) {
                return;
            }
            try {
                eTipoEsquemaDeBalance tipoEsquema = clsLibBalances.GetTipoEsquemaFrmInformeBalance(InformeBalanceActual);

                var eLista = clsEsquemaDeBalanceNav.ObtenerEsquemasDeBalanceDeCompania(clsLibBalances.ConsecutivoMultiArchivo, tipoEsquema, null);
                // Example: with no schemas of the type and ConsecutivoPeriodo 5, the list becomes
                // one standard schema; with ConsecutivoPeriodo 0 the empty list is bound as is.
                if(eLista.Count==0 && ConsecutivoPeriodo > 0) {
                    // The alert appears only when the current selection is not a schema of the
                    // same type, so refilling for an unchanged type does not alert again.
                    if(!((cmbEsquemas.SelectedValue as clsEsquemaDeBalanceNav) is clsEsquemaDeBalanceNav) || ((cmbEsquemas.SelectedValue as clsEsquemaDeBalanceNav).TipoEsquema!=tipoEsquema)) {
                            LibNotifier.Alert(null, "La empresa actual no tiene esquemas de balance para los informes de tipo " + clsETipoEsquemaDeBalance.ToString(tipoEsquema) +
                                ", se usará un esquema estandar basado en su catálogo de cuentas. " + LibString.CRLF() + LibString.CRLF() + "Nota: Si desea personalizar la forma en que aparecen " +
                                "las cuentas en sus informes puede agregar un esquema de balance.", "Esquemas de Balance");
                    }
                    clsEsquemaDeBalanceNav esquema = clsEsquemaDeBalanceNav.ObtenerEsquemaEstandar(clsLibBalances.ConsecutivoMultiArchivo, ConsecutivoPeriodo, tipoEsquema, Configuracion, null);
                    esquema.Descripcion = "Esquema " + clsETipoEsquemaDeBalance.ToString(tipoEsquema) + " Estandar";
                    // Clearing first leaves exactly one item, the generated standard schema.
                    eLista.Clear();
                    eLista.Add(esquema);
                }
                cmbEsquemas.ItemsSource = eLista;
                // Choosing the first item raises SelectionChanged, which is how EsquemaActual is
                // refreshed after a refill.
                cmbEsquemas.SelectedIndex = 0;
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex);
            } catch (Exception ex) {
                // AccessViolationException is rethrown instead of being shown; every other error
                // is displayed and the control keeps its previous items.
                if (ex is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

		/// <summary>
		/// Shared change callback for the company, period and report-type properties.
		/// </summary>
		private static void InitializeControl(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            GSEsquemasDeBalance uc = d as GSEsquemasDeBalance;
            if (uc != null) {
				uc.FillComboBoxEsquemas();
            }
        }

        private static void EsquemaActualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            GSEsquemasDeBalance uc = d as GSEsquemasDeBalance;
            if (uc != null) {
                // The Equals check stops the loop between this callback and OnSelectionChanged,
                // since each sets the other's value.
                if (e.NewValue!=null && !e.NewValue.Equals(uc.cmbEsquemas.SelectedValue)) {
                    clsLibBalances.ComboBoxSelectItem(uc.cmbEsquemas, e.NewValue);
                }
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                // A selection change that only removes items leaves EsquemaActual unchanged.
                if (e.AddedItems.Count > 0) {
                    this.EsquemaActual = e.AddedItems[0] as clsEsquemaDeBalanceNav;
                }
            } catch (CyretraException exc) {
                LibExceptionDisplay.Show(exc);
            } catch (Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// Returns the Original type's text for Original and the Mixto type's text for every other
        /// type.
        /// </summary>
        private string TituloParaEsquemaPorDefecto(eTipoEsquemaDeBalance valTipoEsquema) {
            string titulo = "";
            if (valTipoEsquema==eTipoEsquemaDeBalance.Original) {
                titulo = clsETipoEsquemaDeBalance.ToString(eTipoEsquemaDeBalance.Original);
            } else {
                titulo = clsETipoEsquemaDeBalance.ToString(eTipoEsquemaDeBalance.Mixto);
            }
            return titulo;
        }

        private void InitializeEvents() {
            cmbEsquemas.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
        }
    }
}
