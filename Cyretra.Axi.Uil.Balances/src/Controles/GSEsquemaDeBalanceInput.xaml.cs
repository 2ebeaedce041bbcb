/*
 * Hosts a WPF control that loads, edits, saves, copies or deletes a balance schema: header fields,
 * a type combo and a tree of movement lines, all chosen by the eAccionBalances value in Accion.
 * Each data operation follows one path. A method fills an EsquemaDeBalanceProcessArgs, and
 * RunWorkerAsync disables grpAcciones and starts BrwProgress. BrwProgress_DoWork calls
 * EjecutarAccion, which dispatches on Operacion and reduces the outcome to a schema, a bool or a
 * message string. BrwProgress_ProcessCompleted acts on that value by its runtime type and
 * re-enables the group. The host must set Accion, the consecutivos and Configuracion before
 * calling InitializeLookAndFeel. The field insEsquema carries the loaded schema into later saves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Collections;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Catching;
using Cyretra.Axi.Uil.Balances;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.UI.WpfControls;

namespace Cyretra.Axi.Uil.Balances.Controles {
    /// <summary>   Input de esquemas de balance.
    /// 
    /// Esta clase es el control que permite crear, consultar, actualizar, copiar o eliminar (dependiendo de la acción) un esquema de balance.
    /// Coloca los datos del esquema en los controles visuales designados.
    /// </summary>
    
    public partial class GSEsquemaDeBalanceInput : UserControl {

        /// <summary>
        /// Chooses which branch EjecutarAccion runs on the worker; it is separate from
        /// eAccionBalances, which decides how the save branch behaves.
        /// </summary>
        enum eOperacionInput {
            ListarEsquema = 0,
            GrabarEsquema = 1,
            ActualizarEsquema =2,
        }

        /// <summary>
        /// Period copied into the worker arguments; it is used to build a standard schema on
        /// Insertar and to update a schema from the catalog.
        /// </summary>
        private int mConsecutivoPeriodo = 0;
        private int mConsecutivoMultiArchivo = 0;
        /// <summary>
        /// Identifier of the existing schema that ObtenerEsquema reads for every action other than
        /// Insertar.
        /// </summary>
        private int mConsecutivoEsquema = 0;
        /// <summary>
        /// Backing field for Configuracion; ObtenerEsquema and PuedeIndentar read it, so it must be
        /// set before the first load or indent.
        /// </summary>
        private clsInformeConfiguracion _configuracion = null;
        /// <summary>
        /// Schema currently shown. SetValuesToForm replaces it with each loaded result, and
        /// SetEsquemaDeBalanceValuesFromForm creates it only when it is null and otherwise
        /// overwrites its fields. Saves, copies and deletes therefore act on the same object that
        /// was loaded.
        /// </summary>
        clsEsquemaDeBalanceNav insEsquema = null;
        /// <summary>
        /// Action that drives which groups are locked, which buttons appear and which branch
        /// GrabarEsquema takes.
        /// </summary>
        private eAccionBalances mAccion;

        /// <summary>
        /// Value-type bundle passed as the BrwProgress argument, so the worker gets a copy of the
        /// control's settings taken at call time. BWorker is filled only inside EjecutarAccion, and
        /// EsquemaActual stays null for the load operation.
        /// </summary>
        private struct EsquemaDeBalanceProcessArgs {
            public int ConsecutivoCompania;
            public int ConsecutivoPeriodo;
            public int ConsecutivoEsquema;
            public eTipoEsquemaDeBalance TipoEsquema;
            public LibProgressManager BWorker;
            public eOperacionInput Operacion;
            public clsEsquemaDeBalanceNav EsquemaActual;
            public eAccionBalances Accion;
        }

        /// <summary>
        /// Copied into the args as ConsecutivoCompania and stamped on the schema by
        /// SetEsquemaDeBalanceValuesFromForm and GrabarEsquema.
        /// </summary>
        public int ConsecutivoMultiArchivo {
            get {
                return mConsecutivoMultiArchivo;
            }
            set {
                mConsecutivoMultiArchivo=value;
            }
        }
        public int ConsecutivoPeriodo { 
            get{
            return mConsecutivoPeriodo;
            } 
            set {
                mConsecutivoPeriodo = value;
            }
        }
        public int ConsecutivoEsquema {
            get {
                return mConsecutivoEsquema;
            }
            set {
                mConsecutivoEsquema = value;
            }
        }
        public eAccionBalances Accion {
            get {
                return mAccion;
            }
            set {
                mAccion = value;
            }
        }
        /// <summary>
        /// Type chosen in the combo. cmbTipoEsquema_SelectionChanged sets it, and the value Ninguno
        /// makes ObtenerEsquema return null without reading anything.
        /// </summary>
        public eTipoEsquemaDeBalance TipoEsquemaDeBalance { get; set; }
        internal clsInformeConfiguracion Configuracion {
            get { 
                return _configuracion; 
            } 
            set { 
                _configuracion = value;
                // Also assigns the static clsEsquemaDeBalanceNav.Configuracion, so setting it on
                // one control changes the configuration seen by every use of that class.
                clsEsquemaDeBalanceNav.Configuracion = _configuracion;
            } 
        }
        /// <summary>
        /// Set by BrwProgress_ProcessCompleted to true when a save ends with a true result or an
        /// empty message, and to false after an error message or a false result.
        /// </summary>
        public bool StoreAndExit { get; set; }

        #region Eventos
        /// <summary>
        /// Raised from BrwProgress_ProcessCompleted only after a background operation reports
        /// success, not when the button is pressed.
        /// </summary>
        public event EventHandler BotonGrabarClicked;
        /// <summary>
        /// Raised by OnBotonSalirClicked after any running background process has been asked to
        /// cancel.
        /// </summary>
        public event EventHandler BotonSalirClicked;
        #endregion Eventos

        #region Constructores

        /// <summary>
        /// Constructor de la Clase.
        /// </summary>     
        public GSEsquemaDeBalanceInput(){
            // InitializeComponent must run first because BrwProgress and the other named controls
            // are created by it. The two handlers are attached once here, for the control's
            // lifetime.
            InitializeComponent();
            BrwProgress.DoWork += new DlgtAsyncMethodInvokerHandler(BrwProgress_DoWork);
            BrwProgress.ProcessCompleted += new EventHandler<LibProgressCompletedEventArgs>(BrwProgress_ProcessCompleted);
        }

        #endregion //Constructores
               
        #region Funciones Sobrecargadas

        /// <summary>
        /// Esta funcion llena el combo de tipos de esquema y ajusta los botones según la acción.
        /// </summary>
        public void InitializeLookAndFeel() {
            // The combo is filled before loading so that SelectTipoEsquema finds an item matching
            // the loaded schema's type.
            FillComboBoxTipoEsquema();
            // Only Actualizar, Eliminar and Copiar load the schema here. Any other action,
            // Insertar and Consultar included, returns without loading; their load comes from
            // cmbTipoEsquema_SelectionChanged, which calls ListarEsquema.
            switch (mAccion) {
                case eAccionBalances.Actualizar:                    
                    //se coloca visible el boton actualizar esquema por catalogo
                    this.btnActualizarEsquema.Visibility = Visibility.Visible;
                    break;
                case eAccionBalances.Eliminar:
                    // Eliminar and Copiar reuse btnGrabar under a new caption; GrabarEsquema then
                    // branches on Accion to delete or to insert a copy.
                    this.btnGrabar.Content = "Eliminar";
                    break;
                case eAccionBalances.Copiar:
                    this.btnGrabar.Content = "Copiar";
                    break;
                default:
                    return;
            }
            ListarEsquema();
        }

        private void FillComboBoxTipoEsquema() {

            // Only Actual and Anterior are offered as real types; Ninguno can appear only through
            // the placeholder added for Insertar.
            eTipoEsquemaDeBalance[] tiposEsquema = new eTipoEsquemaDeBalance[] { eTipoEsquemaDeBalance.Actual, eTipoEsquemaDeBalance.Anterior };
            if (Accion == eAccionBalances.Insertar) {
                // The placeholder's Uid "Ninguno" is what cmbTipoEsquema_SelectionChanged and
                // EsquemaValido test; its Content is display text only.
                ComboBoxItem NingunItemItem = new System.Windows.Controls.ComboBoxItem();
                NingunItemItem.Content = "<Seleccione Un Tipo>";
                NingunItemItem.Uid = "Ninguno";
                this.cmbTipoEsquema.Items.Add(NingunItemItem);
            }
            foreach (eTipoEsquemaDeBalance tipo in tiposEsquema) {
                ComboBoxItem cmbItem = new System.Windows.Controls.ComboBoxItem();
                cmbItem.Content = clsETipoEsquemaDeBalance.ToString(tipo);
                // Uid holds the enum name and Content holds the display text from
                // clsETipoEsquemaDeBalance. SelectTipoEsquema and the selection handler match on
                // Content, not on Uid.
                cmbItem.Uid = tipo.ToString();

                this.cmbTipoEsquema.Items.Add(cmbItem);
            }
            // Index 0 is the placeholder when inserting and Actual for every other action.
            this.cmbTipoEsquema.SelectedIndex = 0;
        }
        #region Métodos ejecutados en un BackgroundWorker
        
        private void ListarEsquema() {

            // Loads only for the five listed actions; any other value leaves the form untouched
            // and starts no background work.
            if(mAccion != eAccionBalances.Consultar && mAccion != eAccionBalances.Insertar && mAccion != eAccionBalances.Actualizar && mAccion != eAccionBalances.Eliminar && mAccion != eAccionBalances.Copiar) return;
            EsquemaDeBalanceProcessArgs args = new EsquemaDeBalanceProcessArgs();
            args.TipoEsquema = this.TipoEsquemaDeBalance;
            args.ConsecutivoPeriodo = this.ConsecutivoPeriodo;
            // The company number travels in ConsecutivoCompania, taken from
            // ConsecutivoMultiArchivo.
            args.ConsecutivoCompania = this.ConsecutivoMultiArchivo;
            args.ConsecutivoEsquema = this.ConsecutivoEsquema;
            args.Operacion = eOperacionInput.ListarEsquema;
            args.Accion = this.Accion;

            // EsquemaActual is left null because loading builds or reads a schema and needs no
            // form data.
            RunWorkerAsync(args);
        }

        /// <summary>
        /// Public entry for the save, used both by btnGrabar and by a host. It collects the form
        /// into insEsquema and validates it on the calling thread, and only a valid schema is
        /// queued for the worker.
        /// </summary>
        public void ValidarYGrabarEsquema() {
            EsquemaDeBalanceProcessArgs args = new EsquemaDeBalanceProcessArgs();
            args.TipoEsquema = this.TipoEsquemaDeBalance;
            args.ConsecutivoPeriodo = this.ConsecutivoPeriodo;
            args.ConsecutivoCompania = this.ConsecutivoMultiArchivo;
            args.ConsecutivoEsquema = this.ConsecutivoEsquema;

            // For Eliminar this returns insEsquema without copying any form values, so the loaded
            // record is deleted as it was read.
            args.EsquemaActual = SetEsquemaDeBalanceValuesFromForm();
            args.Operacion = eOperacionInput.GrabarEsquema;
            args.Accion = this.Accion;
            string errMsg = string.Empty;
            // Validation stays on the UI thread because EsquemaValido reads cmbTipoEsquema and
            // moves keyboard focus.
            if (this.EsquemaValido(args.EsquemaActual, ref errMsg)) {
                this.RunWorkerAsync(args);
            } else {
                // On failure no work is queued and grpAcciones stays enabled, so the user can
                // correct the field and retry.
                LibNotifier.Alert(null, errMsg, "Datos Requeridos");
            }

        }

        /// <summary>
        /// Handler path for btnActualizarEsquema. It sends the current form values to be refreshed
        /// from the account catalog, without the validation that the save performs.
        /// </summary>
        private void ActualizarEsquema() {
            EsquemaDeBalanceProcessArgs args = new EsquemaDeBalanceProcessArgs();
            args.TipoEsquema = this.TipoEsquemaDeBalance;
            args.ConsecutivoPeriodo = this.ConsecutivoPeriodo;
            args.ConsecutivoCompania = this.ConsecutivoMultiArchivo;
            args.ConsecutivoEsquema = this.ConsecutivoEsquema;

            args.EsquemaActual = SetEsquemaDeBalanceValuesFromForm();
            args.Operacion = eOperacionInput.ActualizarEsquema;
            args.Accion = this.Accion;
            this.RunWorkerAsync(args);
        }

        private void RunWorkerAsync(EsquemaDeBalanceProcessArgs valArgs) {
            try {
                // The group is disabled before starting and is re-enabled in
                // BrwProgress_ProcessCompleted. If a process is already running, this request is
                // dropped and the running one re-enables the group when it completes.
                this.grpAcciones.IsEnabled = false;
                if(!BrwProgress.IsBusy) {
                    this.BrwProgress.RunProcess(valArgs);
                }
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                // Every handler in this control uses this pattern: AccessViolationException
                // propagates unchanged, and any other exception is shown to the user.
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
            }
        }
        }

        /// <summary>
        /// Runs on the BrwProgress worker and turns every outcome into one object for
        /// BrwProgress_ProcessCompleted: a schema, a bool or an error string. A non-empty error
        /// message replaces whatever result the operation returned.
        /// </summary>
        private object EjecutarAccion(LibProgressManager valWorker, EsquemaDeBalanceProcessArgs valArgs) {
            object result = null;
            try {
                valArgs.BWorker = valWorker;
                string errMsg = string.Empty;
                switch(valArgs.Operacion) {
                    case eOperacionInput.ListarEsquema:
                        // The result may be null, for example when the type is Ninguno.
                        // BrwProgress_ProcessCompleted then matches none of its type tests and
                        // leaves the form as it is.
                        result = this.ObtenerEsquema(valArgs, out errMsg);
                        break;
                    case eOperacionInput.GrabarEsquema:
                        // Boxed bool; true leads to StoreAndExit and BotonGrabarClicked on
                        // completion.
                        result = this.GrabarEsquema(valArgs, out errMsg);
                        break;
                    case eOperacionInput.ActualizarEsquema:
                        result = this.ActualizarEsquemaDesdeCatalogo(valArgs, out errMsg);
                        break;
                }
                // For example, an insert that fails with the message "X" returns false plus "X".
                // The result becomes the string "X", and the completion handler shows it as an
                // alert instead of treating the save as a plain false.
                if(!LibString.IsNullOrEmpty(errMsg)) {
                    result = errMsg;
                }
            } catch(CyretraException exc) {
                // Exceptions become message strings here, so they reach the UI as an alert through
                // the OK completion path rather than as an error completion.
                result = exc.Message;
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                } else {
                result = exc.Message;
            }
            }
            return result;
        }

        #endregion Métodos ejecutados en un BackgroundWorker

        /// <summary>
        /// Called from BrwProgress_ProcessCompleted with a loaded or catalog-updated schema. It
        /// shows the schema and then locks the parts of the form that the action must not change.
        /// </summary>
        private void SetValuesToForm(clsEsquemaDeBalanceNav valEsquema) {
            if(valEsquema != null) {
                // Keeping the loaded object lets a later save update this same instance, with its
                // identifier and movements.
                this.insEsquema = valEsquema;
                this.txtDescripcion.Text = valEsquema.Descripcion;
                this.txtTitulo.Text = valEsquema.TituloInforme;
                SelectTipoEsquema(valEsquema.TipoEsquema);
                this.tvDetalleEsquema.DataContext = valEsquema;
                // The tree's items are bound to the schema's MovimientosDeEsquema through the
                // DataContext set just above, and the first item is selected so the movement panel
                // appears.
                this.tvDetalleEsquema.SetBinding(GSTreeViewGeneric<clsEsquemaDeBalanceMovNav>.ItemsProperty, "MovimientosDeEsquema");
                this.tvDetalleEsquema.SelectFirstItem();
            } else {
                // With a null schema only the tree is cleared; the text boxes keep their previous
                // text and insEsquema is not replaced.
                this.tvDetalleEsquema.Items = new List<clsEsquemaDeBalanceMovNav>();
            }
            // Consultar makes the form read-only and disables btnGrabar. Eliminar and Copiar lock
            // both groups but keep btnGrabar, which now performs the delete or copy.
            if(this.mAccion == eAccionBalances.Consultar) {
                this.grbDatosEsquema.IsEnabled = false;
                this.btnGrabar.IsEnabled = false;
            } else if(this.mAccion == eAccionBalances.Eliminar) {
                this.grbDatosEsquema.IsEnabled = false;
                this.grpDetalleDeEsquma.IsEnabled = false;
            } else if(this.mAccion == eAccionBalances.Copiar) {
                this.grbDatosEsquema.IsEnabled = false;
                this.grpDetalleDeEsquma.IsEnabled = false;
                // For example, a description of "Balance General" becomes "Balance General -
                // Copia". The copy saves that text because SetEsquemaDeBalanceValuesFromForm
                // copies the description for every action other than Eliminar.
                if(!LibString.IsNullOrEmpty(this.txtDescripcion.Text,true)) {
                    this.txtDescripcion.Text += " - Copia";
                }
            }
        }

        /// <summary>
        /// Matches the combo items by display text. If nothing matches, the current selection
        /// stays; if several match, the last one is selected.
        /// </summary>
        private void SelectTipoEsquema(eTipoEsquemaDeBalance valTipoEsquema) {
            if(this.cmbTipoEsquema.Items != null  && this.cmbTipoEsquema.Items.Count > 0) {
               foreach(ComboBoxItem item in this.cmbTipoEsquema.Items) {                   
                   if(item.Content != null &&  item.Content.ToString() == clsETipoEsquemaDeBalance.ToString( valTipoEsquema)){
                       this.cmbTipoEsquema.SelectedItem = item;
                   }
               }
            }
        }
        #region Funciones Para el Manejo de la Grilla
        /// <summary>
        /// Returns null when the tree is missing or nothing is selected; callers that do not check
        /// rely on command gating.
        /// </summary>
        private clsEsquemaDeBalanceMovNav ItemActual() {
            if(this.tvDetalleEsquema == null) {
                return null;
            }
            return this.tvDetalleEsquema.SelectedItem;
        }

        #endregion //Funciones Para el Manejo de la Grilla

        #region Funciones Para Obtener y Actualizar Datos del Esquema
        /// <summary>
        /// Copies the header fields and the tree into insEsquema and returns it. It creates a new
        /// schema only when nothing was loaded, as can happen when inserting.
        /// </summary>
        private clsEsquemaDeBalanceNav SetEsquemaDeBalanceValuesFromForm() {
            if(this.insEsquema == null) {
                this.insEsquema = new clsEsquemaDeBalanceNav();
            }
            try {
                // Deletion skips the copy so the record is removed exactly as loaded.
                if(Accion != eAccionBalances.Eliminar) {
                    this.insEsquema.Descripcion = this.txtDescripcion.Text;
                    this.insEsquema.TituloInforme = this.txtTitulo.Text;
                    this.insEsquema.ConsecutivoMultiArchivo = this.ConsecutivoMultiArchivo;
                    // The type comes from the TipoEsquemaDeBalance property that the combo sets,
                    // not from the loaded schema.
                    this.insEsquema.TipoEsquema = this.TipoEsquemaDeBalance;
                    // Movements are taken in the tree's order, so moving, indenting or inverting
                    // lines in the tree becomes the saved order.
                    this.insEsquema.MovimientosDeEsquema = this.tvDetalleEsquema.ObtenerListaOrdenada();
                }
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }
                else {
                LibExceptionDisplay.Show(exc);
            }

            }
            return this.insEsquema;
        }

        /// <summary>
        /// Runs on the worker and reports failures through outErrMsg instead of throwing.
        /// </summary>
        private clsEsquemaDeBalanceNav ObtenerEsquema(EsquemaDeBalanceProcessArgs args, out string outErrMsg) {
            clsEsquemaDeBalanceNav result = null;
            outErrMsg = string.Empty;
            try {
                // A Ninguno type returns null with no message, so choosing the placeholder loads
                // nothing.
                if(args.TipoEsquema != eTipoEsquemaDeBalance.Ninguno) {
                    if(this.Accion == eAccionBalances.Insertar) {
                        // Insertar builds a standard schema for the period and type, while the
                        // other four actions read the existing schema by ConsecutivoEsquema. Both
                        // calls take the company from clsLibBalances.ConsecutivoMultiArchivo.
                        result = clsEsquemaDeBalanceNav.ObtenerEsquemaEstandar(clsLibBalances.ConsecutivoMultiArchivo, args.ConsecutivoPeriodo, args.TipoEsquema, this.Configuracion, args.BWorker);
                    } else if(this.Accion == eAccionBalances.Consultar || this.Accion == eAccionBalances.Eliminar || this.Accion == eAccionBalances.Actualizar || this.Accion == eAccionBalances.Copiar) {
                        result = clsEsquemaDeBalanceNav.LeerEsquemaDeBalance(clsLibBalances.ConsecutivoMultiArchivo, args.ConsecutivoEsquema, this.Configuracion, args.BWorker);
                    }
                }
            } catch(CyretraException exc) {
                outErrMsg = exc.Message;
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                outErrMsg = exc.Message;
            }
            }
            return result;
        }

        #endregion //Funciones Para Obtener y Actualizar Datos del Esquema

        /// <summary>
        /// Decides whether a tree command applies to the selected movement; Command_CanExecute
        /// calls it with the command name.
        /// </summary>
        private bool PuedeEjecutarseCommandoSobreItemActual(string valCommandName) {
            bool result = false;
            clsEsquemaDeBalanceMovNav itemActual = this.ItemActual();
            // With no selected movement or no command name, every command is disabled.
            if(itemActual == null||LibString.IsNullOrEmpty(valCommandName)) {
                return false;
            }
            bool itemPuedeTenerHijos = this.tvDetalleEsquema.ItemCanHasChilds(itemActual);
            // Editing commands are allowed only while inserting or updating, while the expand,
            // collapse and invert commands and any unlisted name ignore the action.
            bool accionCreacionOModificacion = this.mAccion == eAccionBalances.Insertar || this.mAccion == eAccionBalances.Actualizar;
            switch(valCommandName) {
                case "Insertar":
                    result = accionCreacionOModificacion && itemPuedeTenerHijos && itemActual.NivelDetalle == eNivelDeDetalle.Todos;
                    break;
                case "Modificar":
                    result = result && accionCreacionOModificacion && !clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(itemActual);
                    break;
                case "Eliminar":
                    // Deletion needs a movement that can hold children or is a TextoEtiqueta. A
                    // SubTotalDelTitulo or section movement is refused, and deletion happens only
                    // while inserting or updating; for example, a non-section TextoEtiqueta during
                    // Insertar can be deleted.
                    result = ((itemPuedeTenerHijos || itemActual.TipoMovimiento == eTipoEsquemaDeBalanceMov.TextoEtiqueta) && itemActual.TipoMovimiento != eTipoEsquemaDeBalanceMov.SubTotalDelTitulo);
                    result = accionCreacionOModificacion && result && !clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(itemActual);
                    break;
                case "Subir":
                case "Bajar":
                    // Moving up or down is allowed for labels, title subtotals and section
                    // movements.
                    result = accionCreacionOModificacion && (itemActual.TipoMovimiento == eTipoEsquemaDeBalanceMov.TextoEtiqueta ||
                        itemActual.TipoMovimiento == eTipoEsquemaDeBalanceMov.SubTotalDelTitulo  ||
                        clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(itemActual));
                    break;
                case "Aumentar":
                case "Disminuir":
                    // Indenting and outdenting are allowed for labels, title subtotals, blank
                    // lines and trace lines. Indenting is also checked against the level limit in
                    // PuedeIndentar when it runs.
                    result = accionCreacionOModificacion && (itemActual.TipoMovimiento == eTipoEsquemaDeBalanceMov.TextoEtiqueta ||
                        itemActual.TipoMovimiento == eTipoEsquemaDeBalanceMov.SubTotalDelTitulo ||
                        itemActual.TipoMovimiento == eTipoEsquemaDeBalanceMov.LineaEnBlanco ||
                        itemActual.TipoMovimiento == eTipoEsquemaDeBalanceMov.LineaDeTraza);
                    break;
                case "Cortar":
                    result = accionCreacionOModificacion && !clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(itemActual);
                    break;
                case "Pegar":
                    // Paste needs a previously cut movement in PortaPapeles and a target that can
                    // hold children.
                    result = accionCreacionOModificacion && this.tvDetalleEsquema.PortaPapeles != null && itemPuedeTenerHijos;
                    break;
                case "Expandir":
                case "Colapsar":
                    // Same test as itemPuedeTenerHijos.
                    result = this.tvDetalleEsquema.ItemCanHasChilds(itemActual);
                    break;
                case "Invertir":
                    result = itemPuedeTenerHijos;
                    break;
                default:
                    // Any command name not listed here is enabled.
                    result = true;
                    break;
            }
            return result;
        }
        #region Funciones Sobre el Esquema

        /// <summary>
        /// Runs on the worker; the branch taken depends on Accion. The message returned by the
        /// library calls goes back through outErrMsg, where EjecutarAccion lets it replace the
        /// bool.
        /// </summary>
        private bool GrabarEsquema(EsquemaDeBalanceProcessArgs valArgs,out string outErrMsg) {
            bool result = false;
            clsEsquemaDeBalanceNav itemEsquema = valArgs.EsquemaActual;
            // Stamps the control's company on the schema before any branch writes it.
            itemEsquema.ConsecutivoMultiArchivo = this.ConsecutivoMultiArchivo;
            string errMenssage = string.Empty;
            if(valArgs.Accion == eAccionBalances.Insertar) {
                result = clsEsquemaDeBalanceNav.InsertarEsquemaDeBalance(itemEsquema, valArgs.BWorker, ref errMenssage);
            } else if(valArgs.Accion == eAccionBalances.Actualizar) {
                result = clsEsquemaDeBalanceNav.ActualizarEsquemaDeBalance(itemEsquema, valArgs.BWorker, ref errMenssage);
            } else if(valArgs.Accion == eAccionBalances.Copiar) {
                // Clears Consecutivo before inserting the loaded schema, so the copy is stored as
                // a new schema and the source keeps its own record.
                itemEsquema.Consecutivo = 0;
                result = clsEsquemaDeBalanceNav.InsertarEsquemaDeBalance(itemEsquema, valArgs.BWorker, ref errMenssage);
            } else if(valArgs.Accion == eAccionBalances.Eliminar) {
                // The delete reports no message, so the result is true unless DeleteRecord throws;
                // EjecutarAccion turns such an exception into an alert.
                itemEsquema.DeleteRecord();
                result = true;
            }
            outErrMsg = errMenssage;
            return result;
        }

        /// <summary>
        /// Checks the collected schema before a save. The first failing check sets the message and
        /// decides the outcome.
        /// </summary>
        private bool EsquemaValido(clsEsquemaDeBalanceNav insEsquema, ref string refErrMsg) {
            if(this.Accion == eAccionBalances.Eliminar) {
                // Deleting only needs a schema object; none of the field checks apply.
                return insEsquema != null;
            }
            bool valido = true;
            // With a null schema the method returns true. SetEsquemaDeBalanceValuesFromForm always
            // returns an instance, so a null schema does not reach this check from
            // ValidarYGrabarEsquema.
            if(insEsquema != null) {
                System.Windows.Controls.ComboBoxItem itemSeleccionado = this.cmbTipoEsquema.SelectedItem as System.Windows.Controls.ComboBoxItem;
                // The checks run in order: description, title, type, then movements. The first two
                // also move focus to the empty text box.
                if(LibString.IsNullOrEmpty(insEsquema.Descripcion,true)) {
                    valido = false;
                    refErrMsg = "El campo descripción es obligatorio.";
                    this.txtDescripcion.Focus();
                } else if(LibString.IsNullOrEmpty(insEsquema.TituloInforme,true)) {
                    valido = false;
                    refErrMsg = "El campo Titulo Informe es obligatorio.";
                    this.txtTitulo.Focus();
                }else if(itemSeleccionado == null || itemSeleccionado.Uid == "Ninguno") {
                    valido = false;
                    refErrMsg = "Seleccione un tipo de esquema.";
                }else if(insEsquema.MovimientosDeEsquema == null || insEsquema.MovimientosDeEsquema.Count == 0) {
                    valido = false;
                    refErrMsg = "El esquema que intenta grabar es inválido, puesto que no tiene información de ninguna cuenta.";
                }
            }
            return valido;
        }

        /// <summary>
        /// Refreshes the passed schema in place from the account catalog for the period and returns
        /// it. The completion handler then shows it again through SetValuesToForm.
        /// </summary>
        private clsEsquemaDeBalanceNav ActualizarEsquemaDesdeCatalogo(EsquemaDeBalanceProcessArgs valArgs, out string outErrMsg) {
            clsEsquemaDeBalanceNav esquemaActualizado = valArgs.EsquemaActual;
            outErrMsg = string.Empty;
            if(esquemaActualizado != null) {
                esquemaActualizado.ActualizarEsquemaDesdeCatalogo(valArgs.ConsecutivoPeriodo, valArgs.BWorker);
            }
            return esquemaActualizado;
        }        
        #endregion //Funciones Sobre el Esquema

        #region Eventos que se Levantan

        private void OnBotonGrabarClicked() {
            if (this.BotonGrabarClicked != null) {
                // btnGrabar is passed as the sender, with empty event arguments.
                this.BotonGrabarClicked(this.btnGrabar, EventArgs.Empty);
            }
        }

        private void OnBotonSalirClicked() {
            // Cancels first so that a host closing the control on this event does not leave the
            // worker running.
            if (this.BrwProgress.IsBusy) {
                this.BrwProgress.CancelProcess(true);
            }
            if (this.BotonSalirClicked != null) {
                this.BotonSalirClicked(this.btnSalir, EventArgs.Empty);
            }
        }

        #endregion //Eventos que se Levantan

        #region Manejadores de Eventos

        /// <summary>
        /// Adds a new label line under the selected movement together with its paired subtotal
        /// line.
        /// </summary>
        private void InsertarItem() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            if(ItemActual == null) { return; }
            clsEsquemaDeBalanceMovNav itemInsertado = new clsEsquemaDeBalanceMovNav();
            int cantidadHijosTipoTitulo = this.tvDetalleEsquema.CantidadHijosTipoTitulo(ItemActual);
            // The code is the parent's code followed by the count of title children. For example,
            // parent "1.2" with 3 title children gives "1.2.3".
            itemInsertado.CodigoCuenta = string.Format("{0}.{1}", ItemActual.CodigoCuenta, cantidadHijosTipoTitulo);
            itemInsertado.DescripcionCuenta = "Texto Etiqueta";
            itemInsertado.TipoMovimiento = eTipoEsquemaDeBalanceMov.TextoEtiqueta;
            itemInsertado.MostrarLineaDeTotal = true;
            this.tvDetalleEsquema.InsertItem(itemInsertado, ItemActual);
            // The subtotal is placed right after the label through Orden + 1. The two lines point
            // to each other through Owner, and both are inserted under the same parent.
            clsEsquemaDeBalanceMovNav subTotal = clsEsquemaDeBalanceNav.CreaLineadeSubTotal(itemInsertado);
            subTotal.DescripcionDefCuenta = itemInsertado.DescripcionDefCuenta;
            subTotal.Orden = itemInsertado.Orden + 1;
            subTotal.Owner = itemInsertado;
            itemInsertado.Owner = subTotal;
            this.tvDetalleEsquema.InsertItem(subTotal, ItemActual);
        }

        private void EliminarItem() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            if(ItemActual != null) {
                // Asks for confirmation; only Yes deletes the movement and refreshes the tree.
                if(System.Windows.MessageBox.Show("Se eliminará permanentemente el movimiento de esquema: " + LibString.CRLF()
                        + ItemActual.ToString() + LibString.CRLF()
                        + LibString.CRLF() + "¿Desea Continuar?", "Eliminar Movimiento de Esquema", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == MessageBoxResult.Yes) {
                    this.tvDetalleEsquema.DeleteItem(ItemActual);
                    this.tvDetalleEsquema.Refresh();
                }
            }
        }

        /// <summary>
        /// There is no null check here; Command_CanExecute reports false when no movement is
        /// selected.
        /// </summary>
        private void MoverArribaItemActual() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.MoveUp(ItemActual);
        }

        private void MoverAbajoItemActual() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.MoveDown(ItemActual);
        }

        /// <summary>
        /// Indents only when PuedeIndentar allows it; otherwise it warns that the maximum account
        /// level has been reached.
        /// </summary>
        private void MoverDerechaItemActual() {
            clsEsquemaDeBalanceMovNav itemActual = this.ItemActual();
            if(PuedeIndentar(itemActual)) {
                this.tvDetalleEsquema.Indent(itemActual);
            } else {
                LibNotifier.Warning(null, "No será posible indentar esta línea, pues la misma se encuentra en el nivel máximo, según la definición de niveles en el catalogo de cuentas de esta Compañía.");
            }
        }

        /// <summary>
        /// The limit is the number of account levels in the company's configuration. The selected
        /// movement and each item returned by ObtenerHijos must be strictly below it. For example,
        /// with 4 levels an item at level 3 can indent, but not if one of its children is at level
        /// 4.
        /// </summary>
        private bool PuedeIndentar(clsEsquemaDeBalanceMovNav item) {
            bool result = false;
            int vMaxNivelIndentacion = this.Configuracion.CompaniaActual.NivelesDeCuenta.Count;
            int vItemCurrentIndentation = item.NivelCuenta;
            bool vHijosPuedenIndentar = true;
            this.tvDetalleEsquema.ObtenerHijos(item).ForEach ( 
            delegate(clsEsquemaDeBalanceMovNav hijo) {
                vHijosPuedenIndentar = vHijosPuedenIndentar && hijo.NivelCuenta < vMaxNivelIndentacion;
            });
            if(vItemCurrentIndentation < vMaxNivelIndentacion && vHijosPuedenIndentar) {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Outdent has no level check, because outdenting moves toward level 1.
        /// </summary>
        private void MoverIzquierdaItemActual() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.Outdent(ItemActual);
        }

        /// <summary>
        /// This helper and those below delegate directly to the tree and work on the selected
        /// movement.
        /// </summary>
        private void ExpandirNodoActual() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.Expand(ItemActual);
        }

        private void ColapsarNodoActual() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.Collapse(ItemActual);
        }

        private void InvertirItemsNodoActual() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.InvertirItems(ItemActual);
        }

        private void CortarItemActual() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.Cortar(ItemActual);
        }

        private void PegarDesdePortapapeles() {
            clsEsquemaDeBalanceMovNav ItemActual = this.ItemActual();
            this.tvDetalleEsquema.Pegar(ItemActual);
        }

        #region Bworker
        /// <summary>
        /// Worker entry point. It stores the outcome in manager.Result and returns true when
        /// EjecutarAccion completes. Cancellation is checked only after the operation has finished,
        /// so a cancel request does not interrupt the load or save in progress.
        /// </summary>
        private bool BrwProgress_DoWork(object sender, LibProgressManager manager) {
            try {
                EsquemaDeBalanceProcessArgs args = (EsquemaDeBalanceProcessArgs)manager.Argument;
                manager.Result = this.EjecutarAccion(manager, args);
                if(manager != null && manager.CancellationPending) {
                    manager.CancelProcess();
                }
                return true;
            } catch (CyretraException exc) {
                // An exception escaping EjecutarAccion is stored as the result and false is
                // returned. The completion handler tests only for schema, string and bool, so it
                // shows nothing for an exception result.
                manager.Result = exc;
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                manager.Result = exc;
           }
            }
            return false;
        }

        /// <summary>
        /// Interprets the worker result by its runtime type and re-enables grpAcciones at the end,
        /// whatever the reason.
        /// </summary>
        private void BrwProgress_ProcessCompleted(object sender, LibProgressCompletedEventArgs e) {
            try {
                switch(e.Reason) {
                    // On Error nothing is shown here, though the actions group is still re-enabled
                    // below.
                    case LibProgressCompletedEventArgs.eReason.Error:
                        break;
                    case LibProgressCompletedEventArgs.eReason.Cancel:
                        LibNotifier.Warning(null, "Acción Cancelada");
                        break;
                    case LibProgressCompletedEventArgs.eReason.OK:
                    // Timeout is handled exactly like OK, so any result it carries is applied.
                    case LibProgressCompletedEventArgs.eReason.Timeout:
                        BrwProgress.Visibility = Visibility.Hidden;
                        // A schema result comes from a load or a catalog update and is shown on
                        // the form.
                        if(e.Result is clsEsquemaDeBalanceNav) {
                            this.SetValuesToForm(e.Result as clsEsquemaDeBalanceNav);
                        } else if(e.Result is string) {
                            string errMsg = e.Result as string;
                            // A non-empty string is an error from the worker. An empty string
                            // counts as success and raises BotonGrabarClicked.
                            if(!LibString.IsNullOrEmpty(errMsg)) {
                                this.StoreAndExit = false;
                                LibNotifier.Alert(null, errMsg, "Alerta");
                            } else {
                                this.StoreAndExit = true;
                                this.OnBotonGrabarClicked();
                            }
                        } else if(e.Result is bool) {
                            // A false save result with no message sets StoreAndExit to false,
                            // shows no alert and raises no event.
                            this.StoreAndExit = (bool)e.Result;
                            if(this.StoreAndExit) {
                                this.OnBotonGrabarClicked();
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Re-enabling here pairs with the disable in RunWorkerAsync; if an exception is
                // thrown above, the group stays disabled.
                this.grpAcciones.IsEnabled = true;
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }
        #endregion //Bworker

        /// <summary>
        /// Manejador del evento SelectionChanged del cmbTipoEsquema
        /// </summary>
        /// <param name="sender">Objeto que llama el evento</param>
        /// <param name="e">Argumento del evento</param>
        private void cmbTipoEsquema_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Records the chosen type and reloads the schema for it through ListarEsquema.
            try {
                if(e.AddedItems.Count > 0) {
                    eTipoEsquemaDeBalance selectedTipoEsquema = eTipoEsquemaDeBalance.Ninguno;
                    ComboBoxItem selectedItem = e.AddedItems[0] as ComboBoxItem;
                    // Only a real type is converted from its display text to the enum. The combo
                    // is then disabled, so the type cannot be changed once chosen; the placeholder
                    // leaves the type as Ninguno.
                    if(selectedItem.Content != null && selectedItem.Uid.ToString() != "Ninguno") {
                        selectedTipoEsquema = (eTipoEsquemaDeBalance)new clsETipoEsquemaDeBalance().ToInt(selectedItem.Content.ToString());
                        cmbTipoEsquema.IsEnabled = false;
                    }
                    this.TipoEsquemaDeBalance = selectedTipoEsquema;
                }
                // The reload runs even when no item was added; with Ninguno, ObtenerEsquema
                // returns null and nothing changes.
                this.ListarEsquema();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        /// <summary>
        /// Passes the tree's matches to the search box as an enumerator and selects the first valid
        /// match in the tree.
        /// </summary>
        private void GSSearchTextBoxWpf_Search(object sender, RoutedSearchEventArgs e) {
            try {
                GSSearchTextBoxWpf searchBox = sender as GSSearchTextBoxWpf;
                IEnumerable searchList = this.tvDetalleEsquema.FindAll(searchBox.Text);
                if(searchList != null) {
                    e.SetResult(searchList.GetEnumerator());
                    if(e.ResultSet != null && e.ResultSet.IsValidCurrent) {
                        this.tvDetalleEsquema.SelectedItem = e.ResultSet.Current as clsEsquemaDeBalanceMovNav;
                    }
                }
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void GSSearchTextBoxWpf_NextSearch(object sender, RoutedSearchEventArgs e) {
            try {
                // Moves the tree selection to the next match already held in the search box's
                // result set.
                if(e.ResultSet != null && e.ResultSet.IsValidCurrent) {
                    this.tvDetalleEsquema.SelectedItem = e.ResultSet.Current as clsEsquemaDeBalanceMovNav;
                }
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void btnSalir_Click(object sender, RoutedEventArgs e) {
            try {
                // Cancels any running work and notifies the host through BotonSalirClicked.
                this.OnBotonSalirClicked();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void btnGrabar_Click(object sender, RoutedEventArgs e) {
            try {
                // Validation and the background save both start from here.
                this.ValidarYGrabarEsquema();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void btnExpandirTodo_Click(object sender, RoutedEventArgs e) {
            try {
                // Expands and collapses apply to the whole tree, with no dependence on the action
                // or the selection.
                this.tvDetalleEsquema.ExpandAll();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void btnColapsarTodo_Click(object sender, RoutedEventArgs e) {
            try {
                this.tvDetalleEsquema.CollapseAll();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void btnActualizarEsquema_Click(object sender, RoutedEventArgs e) {
            try {
                // The button is visible only for Actualizar, as set in InitializeLookAndFeel.
                this.ActualizarEsquema();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                } else {
                LibExceptionDisplay.Show(exc);
                }

            }

        }
        #endregion //Manejadores de Eventos

        #region Manejadores de comandos

        private void Command_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            try {
                // Uses the RoutedUICommand name, such as "Insertar" or "Cortar", as the key for
                // PuedeEjecutarseCommandoSobreItemActual.
                e.CanExecute = this.PuedeEjecutarseCommandoSobreItemActual((e.Command as RoutedUICommand).Name);
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdCortar_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                // Each command handler below runs its tree operation on the selected movement,
                // wrapped in the control's shared exception handling.
                this.CortarItemActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdPegar_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.PegarDesdePortapapeles();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdInsertar_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.InsertarItem();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdEliminar_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.EliminarItem();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdSubir_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.MoverArribaItemActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }
                else {
                LibExceptionDisplay.Show(exc);
                }

            }
        }

        private void cmdBajar_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.MoverAbajoItemActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdAumentar_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.MoverDerechaItemActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdDisminuir_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.MoverIzquierdaItemActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdExpandir_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.ExpandirNodoActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdColapsar_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.ColapsarNodoActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdInvertir_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                this.InvertirItemsNodoActual();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void cmdVistaPrevia_Executed(object sender, ExecutedRoutedEventArgs e) {

        }
        #endregion //Manejadores de comandos

        /// <summary>
        /// Lets a host stop the background process; it makes the same call as the Salir path.
        /// </summary>
        internal void CancelAsync() {
            this.BrwProgress.CancelProcess(true);
        }

        /// <summary>
        /// Reports whether BrwProgress is running, so a host can wait or cancel before closing.
        /// </summary>
        internal bool IsBusy() {
            return this.BrwProgress.IsBusy;
        }


        /// <summary>
        /// Shows the movement input panel only while a movement is selected in the tree, and
        /// collapses it otherwise.
        /// </summary>
        private void tvDetalleEsquema_SelectedItemChanged(object sender, GSRoutedTreeItemEventArgs<clsEsquemaDeBalanceMovNav> e) {
            try {
                if(this.tvDetalleEsquema.SelectedItem != null) {
                    this.pnlEsquemMovImput.Visibility = Visibility.Visible;
                } else {
                    this.pnlEsquemMovImput.Visibility = Visibility.Collapsed;
                }
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, "Esquema de Balance");
            } catch(Exception exc) {
                if(exc is AccessViolationException) {
                    throw;
                }else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }
    }
    #endregion 
}
