/*
 * Copies balance schemes from a source company to a destination company. On Loaded, the source
 * company's schemes are listed as one CheckBox each. The copy button or F6 goes through
 * ExcecuteProcess to CopiarEsquemas, and the window closes only when every checked scheme was
 * inserted. A "select all" box and the individual boxes keep each other in step, with
 * mCheckedChanging preventing the two directions from feeding back into each other.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Catching;
using System;
using System.Collections.Generic;
using Cyretra.Axi.Ccl.Balances;

namespace Cyretra.Axi.Uil.Balances {
    /// <summary>
    /// Interaction logic for frmEsquemaDeBalanceCopiador.xaml
    /// </summary>
    public partial class frmEsquemaDeBalanceCopiador : LibFrmProcess {
        #region Variables
        private int mConsecutivoCompaniaDestino;
        private int mConsecutivoCompaniaOrigen;
        private string mNombreCompaniaOrigen;
        /// <summary>
        /// True only while CheckedChanged updates the select-all box. This stops the select-all
        /// handlers from pushing that change back onto every scheme box.
        /// </summary>
        private bool mCheckedChanging;
        #endregion
        public int ConsecutivoCompaniaDestino {
            get { return mConsecutivoCompaniaDestino; }
            set { mConsecutivoCompaniaDestino = value; }
        }

        public int ConsecutivoCompaniaOrigen {
            get { return mConsecutivoCompaniaOrigen; }
            set { mConsecutivoCompaniaOrigen = value; }
        }

        public string NombreCompaniaOrigen {
            get { return mNombreCompaniaOrigen; }
            set { mNombreCompaniaOrigen = value; }
        }

        #region Constructores
        /// <summary>
        /// Only stores the values; the list is filled later by Window_Loaded.
        /// </summary>
        public frmEsquemaDeBalanceCopiador(int iniConsecutivoCompaniaOrigen, int iniConsecutivoCompaniaDestino, string iniNombre) {
            InitializeComponent();
            mNombreCompaniaOrigen = iniNombre;
            mConsecutivoCompaniaOrigen = iniConsecutivoCompaniaOrigen;
            mConsecutivoCompaniaDestino = iniConsecutivoCompaniaDestino;
        }
        #endregion //Constructores

        public void InitializeLookAndFeel() {
            this.txtCompania.Text = mNombreCompaniaOrigen;
            ListarEsquemasDeBalance(mConsecutivoCompaniaOrigen);            
        }

        #region Funciones Privadas
        /// <summary>
        /// Each scheme becomes the Content of a new CheckBox. Because ItemsSource is a list of
        /// CheckBox, lbEsquemas.Items yields CheckBox instances, which the other methods rely on.
        /// When there are no schemes, ItemsSource is left as it was.
        /// </summary>
        private void ListarEsquemasDeBalance(int valConsecutivoCompania) {
            try {
                List<clsEsquemaDeBalanceNav> listaEsquemas = clsEsquemaDeBalanceNav.ObtenerEsquemasDeBalanceDeCompania(valConsecutivoCompania, null);                
                if (listaEsquemas != null && listaEsquemas.Count > 0) {
                    List<CheckBox> listaCheckBoxes = new List<CheckBox>();
                    CheckBox chkBox;
                    foreach (clsEsquemaDeBalanceNav esquema in listaEsquemas) {
                        chkBox = new CheckBox();
                        chkBox.Content = esquema;
                        chkBox.Checked += CheckedChanged;
                        chkBox.Unchecked += CheckedChanged;
                        listaCheckBoxes.Add(chkBox);
                    }
                    this.lbEsquemas.ItemsSource = listaCheckBoxes;
                }
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex);
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        private void ExcecuteProcess() {
            if (CopiarEsquemas()) {
                Close();
            }            
        }

        /// <summary>
        /// Inserts schemes one at a time and stops at the first failed insert, showing refError.
        /// Schemes inserted before the failure remain inserted. With nothing checked, it re-enables
        /// the button and returns false, so the window stays open.
        /// </summary>
        private bool CopiarEsquemas() {
            List<clsEsquemaDeBalanceNav> listaEsquemas = ObtenerEsquemasSeleccionados();            
            if (listaEsquemas != null && listaEsquemas.Count > 0) {
                btnCopiarEsquemas.IsEnabled = false;
                string refError = string.Empty;
                foreach (clsEsquemaDeBalanceNav esquema in listaEsquemas) {
                    // Movements are loaded before the company and consecutive are changed on the
                    // same object.
                    esquema.ObtenerMovimientosDeBalance(null);
                    esquema.ConsecutivoMultiArchivo = ConsecutivoCompaniaDestino;
                    // The source scheme's number is cleared so the inserted copy does not carry
                    // it.
                    esquema.Consecutivo = 0;
                    if(!clsEsquemaDeBalanceNav.InsertarEsquemaDeBalance(esquema, null, ref refError)) {
                        LibNotifier.Error(this, refError, Title);
                        return false;
                    }
                }
                return true;
            }
            btnCopiarEsquemas.IsEnabled = true;
            return false;
        }

        private List<clsEsquemaDeBalanceNav> ObtenerEsquemasSeleccionados() {
            List<clsEsquemaDeBalanceNav> esquemasAuxiliar = new List<clsEsquemaDeBalanceNav>();            
            foreach (CheckBox item in this.lbEsquemas.Items) {
                // A null (indeterminate) state counts as unchecked.
                if (item.IsChecked == true) {
                    clsEsquemaDeBalanceNav esquema = item.Content as clsEsquemaDeBalanceNav;
                    if (esquema != null) {
                        esquemasAuxiliar.Add(esquema);
                    }
                }
            }
            return esquemasAuxiliar;
        }

        private void SetCheckState(bool? valChecked) {
            foreach (CheckBox item in this.lbEsquemas.Items) {
                item.IsChecked = valChecked;
            }
        }

        /// <summary>
        /// An empty list yields true. Example: with three boxes, checking the last of them while
        /// the other two are already checked returns true, and select-all becomes checked.
        /// </summary>
        private bool TodosSeleccionados() {
            bool seleccionados = true;
            foreach (CheckBox item in this.lbEsquemas.Items) {
                if (item.IsChecked != true) {
                    seleccionados = false;
                    break;
                }
            }
            return seleccionados;
        }
        #endregion //Funciones Privadas

        #region Eventos
        private void Window_Loaded(object sender, RoutedEventArgs e) {            
            InitializeLookAndFeel();
        }

        /// <summary>
        /// Escape cancels with DialogResult false. F6 copies only while the copy button is enabled.
        /// Every key is marked handled, so no key press travels further up the element tree.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape) {
                DialogResult = false;
                Close();
            } else if(e.Key == Key.F6 && btnCopiarEsquemas.IsEnabled) {
                ExcecuteProcess();
            }
            e.Handled = true;
        }

        private void btnSalir_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void btnCopiarEsquemas_Click(object sender, RoutedEventArgs e) {
            ExcecuteProcess();
        }

        private void chkSeleccionarTodos_Checked(object sender, RoutedEventArgs e) {
            // Skip when the change came from CheckedChanged, otherwise unchecking one box would
            // uncheck all of them.
            if (mCheckedChanging) {
                return;
            }
            SetCheckState(true);
        }

        private void chkSeleccionarTodos_Unchecked(object sender, RoutedEventArgs e) {
            if (mCheckedChanging) {
                return;
            }
            SetCheckState(false);
        }

        private void CheckedChanged(object sender, RoutedEventArgs e) {
            mCheckedChanging = true;
            // The flag is set around this assignment so the select-all handlers return early
            // instead of rewriting every box.
            chkSeleccionarTodos.IsChecked = TodosSeleccionados();
            mCheckedChanging = false;
        }
        
        #endregion //Eventos
    }
}
