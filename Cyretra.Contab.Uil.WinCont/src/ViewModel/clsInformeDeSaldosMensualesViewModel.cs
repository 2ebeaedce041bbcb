/*
 * Collects the inputs for the monthly balances report: an account range, a date range inside the
 * open period and a level of detail. Defaults come from global values, namely the period's opening
 * and closing dates and the configured printing level. The level list is built lazily from
 * clsNivelesCuenta after RefreshDefinition. The two choose commands run the account search through
 * ChooseRecord and assign the chosen FkCuentaViewModel to a Conexion property, which copies its
 * code into CuentaDesde or CuentaHasta. Custom validators order the account range, check the dates
 * against the period and compare the level with the accounts' levels.
 */
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;

using Cyretra.Contab.Ccl.WinCont;
using System;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.DefGen;
using Cyretra.Contab.Brl.WinCont;

using LibCyretra.Aos.UI.Mvvm.AppServices;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.ARRpt;
using System.Collections.ObjectModel;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class clsInformeDeSaldosMensualesViewModel : LibInputRptViewModelBase<Comprobante> {
        #region Propiedades
        /// <summary>
        /// These names are passed to RaisePropertyChanged and must equal the property names so
        /// bindings and validation refresh.
        /// </summary>
        public const string CuentaDesdePropertyName = "CuentaDesde";
        public const string CuentaHastaPropertyName = "CuentaHasta";
        public const string NivelDeDetallePropertyName = "NivelDeDetalle";
        public const string NivelSeleccionadoPropertyName = "NivelSeleccionado";
        public const string FechaInicialPropertyName = "FechaInicial";
        public const string FechaFinalPropertyName = "FechaFinal";

        private DateTime _FechaInicial;
        private DateTime _FechaFinal;
		/// <summary>
		/// Holds the selected entry of ArrayNivelDeDetalle, whose DbValue is the 1-based level
		/// number as text.
		/// </summary>
		private LibItemRelatedStrings _NivelDeDetalle;
        /// <summary>
        /// Overwritten from NivelDeDetalle on every read of NivelSeleccionado, so a value set
        /// through that property lasts only until the next get.
        /// </summary>
        private int _NivelSeleccionado;
		private ObservableCollection<LibItemRelatedStrings> _ArrayNivelDeDetalle;
        private string _CuentaDesde;
        private string _CuentaHasta;
        /// <summary>
        /// Holds the records last chosen in the account search; the string properties keep their
        /// codes.
        /// </summary>
        private FkCuentaViewModel _ConexionCuentaDesde;
        private FkCuentaViewModel _ConexionCuentaHasta;

        /// <summary>
        /// Both range ends run IsValidRangoDeCuentas, which can swap them.
        /// </summary>
        [LibCustomValidation("IsValidRangoDeCuentas")]
        public string CuentaDesde {
            get {
                return _CuentaDesde;
            }
            set {
                _CuentaDesde = value;
                RaisePropertyChanged(CuentaDesdePropertyName);
            }
        }
        [LibCustomValidation("IsValidRangoDeCuentas")]
        public string CuentaHasta {
            get {
                return _CuentaHasta;
            }
            set {
                _CuentaHasta = value;
                RaisePropertyChanged(CuentaHastaPropertyName);
            }
        }
        /// <summary>
        /// Copies the chosen account's code into CuentaDesde when the record changes. A null record
        /// always empties CuentaDesde, which is how a rejected title account also clears the typed
        /// code.
        /// </summary>
        public FkCuentaViewModel ConexionCuentaDesde {
            get { return _ConexionCuentaDesde; }
            set {
                if (_ConexionCuentaDesde != value) {
                    _ConexionCuentaDesde = value;
                    // Notification goes out under the code's property name, since the record has
                    // no name constant of its own.
                    RaisePropertyChanged(CuentaDesdePropertyName);
                    if (ConexionCuentaDesde != null) {
                        CuentaDesde = ConexionCuentaDesde.Codigo;

                    }
                }
                if (_ConexionCuentaDesde == null) {
                    CuentaDesde = string.Empty;
                }
            }
        }
        /// <summary>
        /// Mirrors ConexionCuentaDesde for the upper end of the range.
        /// </summary>
        public FkCuentaViewModel ConexionCuentaHasta {
            get { return _ConexionCuentaHasta; }
            set {
                if (_ConexionCuentaHasta != value) {
                    _ConexionCuentaHasta = value;
                    RaisePropertyChanged(CuentaHastaPropertyName);
                    if (ConexionCuentaHasta != null) {
                        CuentaHasta = ConexionCuentaHasta.Codigo;
                    }
                }
                if (_ConexionCuentaHasta == null) {
                    CuentaHasta = string.Empty;
                }
            }
        }
		/// <summary>
		/// Setting an opening date later than FechaFinal swaps the pair. For example, with
		/// FechaFinal at day 10, setting day 20 makes FechaFinal day 20 and reassigns day 10 to
		/// FechaInicial. That nested set finds the order right and stops.
		/// </summary>
		[LibCustomValidation("EsValidoRangoDeFechas")]
		public DateTime FechaInicial {
            get {
                return _FechaInicial;
            }
            set {
                if (_FechaInicial != value) {
                    _FechaInicial = value;
                    RaisePropertyChanged(FechaInicialPropertyName);
                    if (LibDate.F1IsLessThanF2(FechaFinal, FechaInicial)) {
                        DateTime Aux= _FechaFinal;
                        FechaFinal = FechaInicial;
                        FechaInicial=Aux;
                    }                
                }
            }
        }
		
		/// <summary>
		/// No comparison or swap happens here, so order is restored only when FechaInicial changes
		/// or is reported by the validators.
		/// </summary>
		[LibDateValidation("FechaInicial", "FechaFinal", LibDateValidation.eOperator.IsGreaterOrEqualThan)]
        [LibCustomValidation("EsValidoRangoDeFechas")]
        public DateTime FechaFinal {
            get {
                return _FechaFinal;
            }
            set {
                _FechaFinal = value;
                RaisePropertyChanged(FechaFinalPropertyName);
            }
        }



        public RelayCommand<string> ChooseCuentaDesdeCommand { get; private set; }

        public RelayCommand<string> ChooseCuentaHastaCommand { get; private set; }
        #region NivelDeDetalle

        /// <summary>
        /// Validated by EsValidoNivelCuenta against the levels of the chosen account codes.
        /// </summary>
        [LibCustomValidation("EsValidoNivelCuenta")]
		public LibItemRelatedStrings NivelDeDetalle {
			get { return _NivelDeDetalle; }
			set {
                if (_NivelDeDetalle != value) {
					_NivelDeDetalle = value;
					RaisePropertyChanged(NivelDeDetallePropertyName);
				}
			}
		}
        /// <summary>
        /// Reads the level number from NivelDeDetalle's DbValue each time, so NivelDeDetalle must
        /// already be set, as the constructor does through NivelParaInforme.
        /// </summary>
        public int NivelSeleccionado {
            get {
                _NivelSeleccionado=NivelDeDetalle.DbValue.ToInt();
                return _NivelSeleccionado; }
            set {
                _NivelSeleccionado = value;
                RaisePropertyChanged(NivelSeleccionadoPropertyName);
            }
        }


        #endregion //NivelDeDetalle
        #endregion //Propiedades

        #region Constructores
        public clsInformeDeSaldosMensualesViewModel()
            : base() {
            // Closing is assigned before opening so FechaFinal already holds the closing date when
            // FechaInicial is set. The other order would meet a default FechaFinal earlier than
            // the opening date and trigger the swap.
            FechaFinal = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            FechaInicial = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");            
            // Reloads the account level definition before the level list and default level are
            // built from it.
            clsNivelesCuenta.RefreshDefinition();
            InitLookAndFeelAndDefaultValues();
			InitLookAndFeelAndDefaultValues();
		}
        #endregion //Construcotres

        #region Metodos
        /// <summary>
        /// Supplies the account navigation component as the business search for the base class.
        /// </summary>
        protected override ILibBusinessSearch GetBusinessComponent() {
            return new Cyretra.Contab.Brl.WinCont.clsCuentaNav();
        }
        /// <summary>
        /// Creates the choose commands after the base commands; each receives the code text as its
        /// parameter.
        /// </summary>
        protected override void InitializeCommands() {
            base.InitializeCommands();
            ChooseCuentaDesdeCommand = new RelayCommand<string>(ExecuteChooseCuentaDesdeCommand);
            ChooseCuentaHastaCommand = new RelayCommand<string>(ExecuteChooseCuentaHastaCommand);
        }
        /// <summary>
        /// Empty or null input becomes "*" before comparison and search. An unchanged code skips
        /// the search. Otherwise the code goes through AdjustCode and the search is limited to the
        /// current period. Unless the global setting allows title and movement accounts, it is also
        /// limited to accounts without subaccounts.
        /// </summary>
        private void ExecuteChooseCuentaDesdeCommand(string valCodigo) {
            try {
                if (valCodigo == null || valCodigo == string.Empty) {
                    valCodigo = "*";
                }
                if (_CuentaDesde != valCodigo) {
                    clsNivelesCuenta.Instance.AdjustCode(valCodigo, true);
                    LibSearchCriteria CriteriosDefault = LibSearchCriteria.CreateCriteriaFromText("Gv_Cuenta_B1.Codigo", clsNivelesCuenta.Instance.AdjustCode(valCodigo, true));
                    LibSearchCriteria CriteriosVistaDatosConsecutivos = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"));
   				    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen","MostrarCuentasTituloYMovimiento")) {
						// Adds an AND condition so only rows with TieneSubCuentas false are
						// offered.
						CriteriosDefault.Add("TieneSubCuentas", eBooleanOperatorType.IsEqual, LibConvert.BoolToSN(false), eLogicOperatorType.And);
					}
                    ConexionCuentaDesde = this.ChooseRecord<FkCuentaViewModel>("Cuenta", CriteriosDefault, CriteriosVistaDatosConsecutivos, "Codigo");
					// Re-checks the chosen record with the same setting; assigning null empties
					// CuentaDesde through the property setter.
					if (ConexionCuentaDesde != null && !LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen","MostrarCuentasTituloYMovimiento")){
						if (ConexionCuentaDesde.TieneSubCuentas){
							LibMessages.MessageBox.Alert(this, "La Cuenta Seleccionada es de Título.", "Alerta");
							ConexionCuentaDesde = null;
						}
					}
                }
            }
            catch (System.AccessViolationException) {
                // Access violations propagate; every other exception is shown under the report
                // title and swallowed, leaving the current selection as it was.
                throw;
            }
            catch (Exception createdException) {
                LibMessages.RaiseError.ShowError(createdException, Title);

            }
        }
        /// <summary>
        /// Follows the same flow as the Desde command, except that the code criterion names Codigo
        /// without the view prefix and the search gets an empty string as its last argument.
        /// </summary>
        private void ExecuteChooseCuentaHastaCommand(string valCodigo) {
            try {
                if (valCodigo == null || valCodigo == string.Empty) {
                    valCodigo = "*";
                }
                if (_CuentaHasta != valCodigo) {
                    LibSearchCriteria CriteriosDefault = LibSearchCriteria.CreateCriteriaFromText("Codigo", clsNivelesCuenta.Instance.AdjustCode(valCodigo, true));
                    LibSearchCriteria CriteriosVistaDatosConsecutivos = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"));    
                    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen","MostrarCuentasTituloYMovimiento")) {
   					   	CriteriosDefault.Add("TieneSubCuentas", eBooleanOperatorType.IsEqual, LibConvert.BoolToSN(false), eLogicOperatorType.And);
					}
                    ConexionCuentaHasta = this.ChooseRecord<FkCuentaViewModel>("Cuenta", CriteriosDefault, CriteriosVistaDatosConsecutivos, string.Empty);
					if (ConexionCuentaHasta != null && !LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen","MostrarCuentasTituloYMovimiento")){
						if (ConexionCuentaHasta.TieneSubCuentas){
							LibMessages.MessageBox.Alert(this, "La Cuenta Seleccionada es de Título.", "Alerta");
							ConexionCuentaHasta = null;
						}
					}
                }
            }
            catch (System.AccessViolationException) {
                throw;
            }
            catch (Exception createdException) {
                LibMessages.RaiseError.ShowError(createdException, Title);

            }
        }
        #endregion Metodos
        #region Validaciones

        public override string DisplayName {
            get {
                return "Informe De Saldos Mensuales";
            }
        }
        public override bool IsSSRS {
            get {
                return false;
            }
        }

        #endregion //Validaciones
        #region Metodos
		/// <summary>
		/// Dates are first reset to default, FechaFinal before FechaInicial, so the later
		/// assignments see changed values and raise notifications. Closing is then set before
		/// opening for the same no-swap reason as in the constructor, and finally the default level
		/// is chosen.
		/// </summary>
		private void InitLookAndFeelAndDefaultValues(){
			FechaFinal = default(DateTime);
            FechaInicial = default(DateTime);
            FechaFinal = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            FechaInicial = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
			NivelDeDetalle = NivelParaInforme();
		}


		/// <summary>
		/// Turns the 1-based global NumeroNivelParaImpresion into an index. For example, 3 gives
		/// index 2, which is used only if it lies between 0 and the last level with information. A
		/// setting of 0 gives -1 and falls back to entry 0, so the list must hold at least one
		/// level.
		/// </summary>
		LibItemRelatedStrings NivelParaInforme(){
			LibItemRelatedStrings Result = ArrayNivelDeDetalle[0];
			int Aux =  LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Niveles", "NumeroNivelParaImpresion")-1;
			int MaxNiveles=clsNivelesCuenta.Instance.LastLevelIndexWithInformation();
			if (Aux >= 0 && Aux<=MaxNiveles){
				Result = ArrayNivelDeDetalle[Aux];
			}
			return Result;
		}

		#endregion //Metodos
        #region Arrays
		/// <summary>
		/// Built once on first read, with one entry per level index from 0 through
		/// LastLevelIndexWithInformation inclusive. DbValue is the 1-based number as text and
		/// DisplayValue is the level name, so a last index of 2 yields "1", "2" and "3". Because
		/// the list is cached, later definition changes are not picked up.
		/// </summary>
		public ObservableCollection<LibItemRelatedStrings> ArrayNivelDeDetalle{
			get{
				if (_ArrayNivelDeDetalle == null){
					int MaxNiveles = clsNivelesCuenta.Instance.LastLevelIndexWithInformation();
					_ArrayNivelDeDetalle = new ObservableCollection<LibItemRelatedStrings>();
					for (int iIndex = 0; iIndex <=MaxNiveles ; iIndex++) {
						string ValueAux = (iIndex + 1 ).ToStr();
						_ArrayNivelDeDetalle.Add(new LibItemRelatedStrings { DbValue = ValueAux, DisplayValue = clsNivelesCuenta.Instance.LevelNameValueAtPosition(iIndex) });				
					}
				}
				return _ArrayNivelDeDetalle;
			}
		}
		#endregion //Arrays

        #region Validaciones
        /// <summary>
        /// Always returns Success; its work is side effects. Null codes become empty strings, and
        /// when both ends are filled and CuentaDesde compares greater, the ends swap, so "5" and
        /// "1" become "1" and "5".
        /// </summary>
        private ValidationResult IsValidRangoDeCuentas() {
            ValidationResult MyValidationResult = ValidationResult.Success;
            if (CuentaDesde.IsNull()) {
                CuentaDesde = string.Empty;
            }
            if (CuentaHasta.IsNull()) {
                CuentaHasta = string.Empty;
            }
            if (CuentaDesde.S1IsGreaterThanS2(CuentaHasta) && !CuentaDesde.Equals(string.Empty) && !CuentaHasta.Equals(string.Empty)) {
                string Aux = CuentaDesde;
                CuentaDesde = CuentaHasta;
                CuentaHasta = Aux;
            }
            return MyValidationResult;
        }

        /// <summary>
        /// Las fechas van en orden y dentro del período abierto, de su apertura a su cierre.
        /// </summary>
        private ValidationResult EsValidoRangoDeFechas() {
            // Reads the period bounds at each validation and returns one message for either
            // property, whichever condition failed; whether the bounds are inclusive rests on
            // DateIsBetweenF1AndF2.
            ValidationResult MyValidationResult = ValidationResult.Success;
            DateTime FechaApertura = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
            DateTime FechaCierre = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            if (LibDate.F1IsGreaterThanF2(FechaInicial, FechaFinal) || !LibDate.DateIsBetweenF1AndF2(FechaInicial, FechaApertura, FechaCierre) || !LibDate.DateIsBetweenF1AndF2(FechaFinal, FechaApertura, FechaCierre)) {
                MyValidationResult = new ValidationResult("Esta fecha no pertenece al período actual");
            }
            return MyValidationResult;
        }

        /// <summary>
        /// Account levels come from CodeLevel on the raw fields and are compared with the selected
        /// level as text through S1IsGreaterThanS2. Validation fails only when the selected level
        /// is greater than both account levels, for example level 3 against accounts at levels 2
        /// and 1.
        /// </summary>
        private ValidationResult EsValidoNivelCuenta() {
            ValidationResult MyValidationResult = ValidationResult.Success;

            string NivelCuentaDesde = clsNivelesCuenta.Instance.CodeLevel(_CuentaDesde).ToStr();
            string NivelCuentaHasta = clsNivelesCuenta.Instance.CodeLevel(_CuentaHasta).ToStr();
            string NivelADetallar = NivelSeleccionado.ToString();

            if (CuentaDesde.IsNull()) {
                CuentaDesde = string.Empty;
            }
            if (CuentaHasta.IsNull()) {
                CuentaHasta = string.Empty;
            }

            // When both ends are empty the level check is skipped and the result stays Success.
            if (!CuentaDesde.Equals(string.Empty) || !CuentaHasta.Equals(string.Empty)) {
                if (NivelADetallar.S1IsGreaterThanS2(NivelCuentaDesde) && NivelADetallar.S1IsGreaterThanS2(NivelCuentaHasta)) {
                    MyValidationResult = new ValidationResult("'El nivel de detalle a escoger, debe ser menor o igual al mayor nivel de las cuentas escogidas.");
                    return MyValidationResult;
                }
            }


            return MyValidationResult;
        }

        #endregion // Validaciones
    } // clsInformeDeSaldosMensualesViewModel
}// namespace Cyretra.Contab.Uil.WinCont.ViewModel
