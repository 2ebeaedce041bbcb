/*
 * Drives a dialog that exports accounting vouchers ("comprobantes") of the current period to a
 * file, running the export on a background worker with a progress panel. The user picks a file
 * path, a delimiter, which vouchers to include (by status), and a selection mode: a date range, a
 * number range, or everything from one voucher onward. Selection state lives in the bound
 * properties. HabilitaODeshabilitaObjetos recomputes the *IsEnabled flags whenever the mode or the
 * opening-voucher option changes. Voucher numbers are held split into type, month and number
 * according to the period's numbering scheme; NumeroComprobanteABuscar joins them back for lookups
 * and for the export. The ribbon's Exportar button runs ExecuteCustomActionCommand, which
 * validates, starts the worker and then closes the dialog when the worker reports completion.
 */
using System;
using System.Windows;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Collections.ObjectModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Dialog;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.DefGen;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class ComprobanteExportarDatosViewModel : LibGenericViewModel {
        #region Miembros de Status        
        public override string ModuleName { get { return "Exportar Comprobantes"; } }
        /// <summary>
        /// Set to true by every bound property setter when its value actually changes.
        /// </summary>
        bool IsDirty { get; set; }
        string CustomAction { get; set; }
        #endregion //Miembros de Status
        #region Variables
        eTipoDeExportacionComprobante _TipoDeExportacion;
        eExportDelimiterType _TipoDeSeparacion;
        string _NombreDelArchivo;
        eCualesComprobantesExportar _CualesComprobantes;
        bool _ExportarComprobanteDeApertura;
        string _TipoComprobanteDesde;
        string _TipoComprobanteHasta;
        string _MesComprobanteDesde;
        string _MesComprobanteHasta;
        string _NumeroComprobanteDesde;
        string _NumeroComprobanteHasta;
        DateTime _FechaInicial;
        DateTime _FechaFinal;
        /// <summary>
        /// Period bounds read from the global "Periodo" values in the constructor; LaFechaEsValida
        /// rejects any FechaInicial or FechaFinal outside them.
        /// </summary>
        DateTime _FechaAperturaPeriodo;
        DateTime _FechaCierrePeriodo;
        #endregion //Variables
        #region Constantes de Nombre de Propiedades
        public const string TipoDeExportacionPropertyName = "TipoDeExportacion";
        public const string TipoDeSeparacionPropertyName = "TipoDeSeparacion";
        public const string NombreDelArchivoPropertyName = "NombreDelArchivo";
        public const string CualesComprobantesPropertyName = "CualesComprobantes";
        public const string ExportarComprobanteDeAperturaPropertyName = "ExportarComprobanteDeApertura";
        public const string TipoComprobanteDesdePropertyName = "TipoComprobanteDesde";
        public const string TipoComprobanteHastaPropertyName = "TipoComprobanteHasta";
        public const string MesComprobanteDesdePropertyName = "MesComprobanteDesde";
        public const string MesComprobanteHastaPropertyName = "MesComprobanteHasta";
        public const string NumeroComprobanteDesdePropertyName = "NumeroComprobanteDesde";
        public const string NumeroComprobanteHastaPropertyName = "NumeroComprobanteHasta";
        public const string FechaInicialPropertyName = "FechaInicial";
        public const string FechaFinalPropertyName = "FechaFinal";
        #endregion //Constantes de Nombre de Propiedades
        #region Validaciones
        #region Codigo Especifico

        /// <summary>
        /// Wraps LaFechaEsValida so that its message becomes a ValidationResult; it returns Success
        /// when the date passes both the demo restriction and the period-range check.
        /// </summary>
        ValidationResult FechaInicialValidating()
        {
            ValidationResult result = ValidationResult.Success;
            string message;
            if (!LaFechaEsValida(FechaInicial, "Fecha Inicial", out message))
            {
                result = new ValidationResult(message);
            }
            return result;
        }
        #endregion //Codigo Especifico
        #region Codigo Especifico

        /// <summary>
        /// Same as FechaInicialValidating, but for FechaFinal, with "Fecha Final" as the label used
        /// in the message.
        /// </summary>
        ValidationResult FechaFinalValidating()
        {
            ValidationResult result = ValidationResult.Success;
            string message;
            if (!LaFechaEsValida(FechaFinal, "Fecha Final", out message))
            {
                result = new ValidationResult(message);
            }
            return result;
        }
        #endregion //Codigo Especifico
        #endregion //Validaciones
        #region Propiedades
		/// <summary>
		/// Changing the mode recomputes which inputs are enabled. The *IsEnabled flags are plain
		/// auto-properties that raise no notifications, so this setter announces them by name after
		/// recomputing.
		/// </summary>
		public eTipoDeExportacionComprobante TipoDeExportacion {
			get { return _TipoDeExportacion; }
			set {
				if(_TipoDeExportacion!= value) {
					_TipoDeExportacion = value;
					IsDirty = true;
					RaisePropertyChanged(TipoDeExportacionPropertyName);
                    HabilitaODeshabilitaObjetos();
                    RaisePropertyChanged("FechaIsEnabled");
                    RaisePropertyChanged("NumeroDesdeIsEnabled");
                    RaisePropertyChanged("NumeroHastaIsEnabled");
				}
			}
		}//TipoDeExportacion

		public eExportDelimiterType TipoDeSeparacion {
			get { return _TipoDeSeparacion; }
			set {
				if(_TipoDeSeparacion!= value) {
					_TipoDeSeparacion = value;
					IsDirty = true;
					RaisePropertyChanged(TipoDeSeparacionPropertyName);
				}
			}
		}//TipoDeSeparacion
        /// <summary>
        /// The attribute names NombreDelArchivoValidating, which checks that the drive and the
        /// parent folder of this path exist.
        /// </summary>
        [LibCustomValidation("NombreDelArchivoValidating")]
		public string NombreDelArchivo {
			get { return _NombreDelArchivo; }
			set {
				if(_NombreDelArchivo!= value) {
					_NombreDelArchivo = value;
					IsDirty = true;
					RaisePropertyChanged(NombreDelArchivoPropertyName);
				}
			}
		}//NombreDelArchivo

		public eCualesComprobantesExportar CualesComprobantes {
			get { return _CualesComprobantes; }
			set {
				if(_CualesComprobantes!= value) {
					_CualesComprobantes = value;
					IsDirty = true;
					RaisePropertyChanged(CualesComprobantesPropertyName);
				}
			}
		}//CualesComprobantes

		/// <summary>
		/// Turning the opening-voucher option on forces the mode and the status filter and clears
		/// all number fields, through HabilitaODeshabilitaObjetos. That call is why the setter
		/// re-announces every *IsEnabled flag, including the two that a mode change leaves
		/// untouched.
		/// </summary>
		public bool ExportarComprobanteDeApertura {
			get { return _ExportarComprobanteDeApertura; }
			set {
				if(_ExportarComprobanteDeApertura!= value) {
					_ExportarComprobanteDeApertura = value;
					IsDirty = true;
					RaisePropertyChanged(ExportarComprobanteDeAperturaPropertyName);
                    HabilitaODeshabilitaObjetos();
                    RaisePropertyChanged("TipoDeExportacionIsEnabled");
                    RaisePropertyChanged("CualesComprobantesIsEnabled");
                    RaisePropertyChanged("FechaIsEnabled");
                    RaisePropertyChanged("NumeroDesdeIsEnabled");
                    RaisePropertyChanged("NumeroHastaIsEnabled");
                }
			}
		}//ExportarComprobanteDeApertura

		public string TipoComprobanteDesde {
			get { return _TipoComprobanteDesde; }
			set {
				if(_TipoComprobanteDesde!= value) {
					_TipoComprobanteDesde = value;
					IsDirty = true;
					RaisePropertyChanged(TipoComprobanteDesdePropertyName);
				}
			}
		}//TipoComprobanteDesde

		public string TipoComprobanteHasta {
			get { return _TipoComprobanteHasta; }
			set {
				if(_TipoComprobanteHasta!= value) {
					_TipoComprobanteHasta = value;
					IsDirty = true;
					RaisePropertyChanged(TipoComprobanteHastaPropertyName);
				}
			}
		}//TipoComprobanteHasta
        /// <summary>
        /// The attribute names MesComprobanteDesdeValidating, which accepts 1 to 12 only when the
        /// month is relevant and not empty.
        /// </summary>
        [LibCustomValidation("MesComprobanteDesdeValidating")]
		public string MesComprobanteDesde {
			get { return _MesComprobanteDesde; }
			set {
				if(_MesComprobanteDesde!= value) {
					_MesComprobanteDesde = value;
					IsDirty = true;
					RaisePropertyChanged(MesComprobanteDesdePropertyName);
				}
			}
		}//MesComprobanteDesde
        [LibCustomValidation("MesComprobanteHastaValidating")]
		public string MesComprobanteHasta {
			get { return _MesComprobanteHasta; }
			set {
				if(_MesComprobanteHasta!= value) {
					_MesComprobanteHasta = value;
					IsDirty = true;
					RaisePropertyChanged(MesComprobanteHastaPropertyName);
				}
			}
		}//MesComprobanteHasta
        /// <summary>
        /// The attribute names NumeroComprobanteDesdeValidating, which requires a value in the
        /// number-range and from-one-voucher modes.
        /// </summary>
        [LibCustomValidation("NumeroComprobanteDesdeValidating")]
		public string NumeroComprobanteDesde {
			get { return _NumeroComprobanteDesde; }
			set {
				if(_NumeroComprobanteDesde!= value) {
					_NumeroComprobanteDesde = value;
					IsDirty = true;
					RaisePropertyChanged(NumeroComprobanteDesdePropertyName);
				}
			}
		}//NumeroComprobanteDesde
        [LibCustomValidation("NumeroComprobanteHastaValidating")]
		public string NumeroComprobanteHasta {
			get { return _NumeroComprobanteHasta; }
			set {
				if(_NumeroComprobanteHasta!= value) {
					_NumeroComprobanteHasta = value;
					IsDirty = true;
					RaisePropertyChanged(NumeroComprobanteHastaPropertyName);
				}
			}
		}//NumeroComprobanteHasta
        /// <summary>
        /// The attribute names FechaInicialValidating, which checks the date against the demo limit
        /// and the period bounds.
        /// </summary>
        [LibCustomValidation("FechaInicialValidating")]
		public DateTime FechaInicial {
			get { return _FechaInicial; }
			set {
				if(_FechaInicial!= value) {
					_FechaInicial = value;
					IsDirty = true;
					RaisePropertyChanged(FechaInicialPropertyName);
				}
			}
		}//FechaInicial
        [LibCustomValidation("FechaFinalValidating")]
		public DateTime FechaFinal {
			get { return _FechaFinal; }
			set {
				if(_FechaFinal!= value) {
					_FechaFinal = value;
					IsDirty = true;
					RaisePropertyChanged(FechaFinalPropertyName);
				}
			}
		}//FechaFinal

        /// <summary>
        /// These arrays supply the combo box items; each read builds a new array of every value of
        /// its enum.
        /// </summary>
        public eTipoDeExportacionComprobante[] ArrayTipoDeExportacionComprobante { get { return LibEnumHelper<eTipoDeExportacionComprobante>.GetValuesInArray(); } }		
        public eExportDelimiterType[] ArrayExportDelimiterType { get { return LibEnumHelper<eExportDelimiterType>.GetValuesInArray(); } }        
        public eCualesComprobantesExportar[] ArrayCualesComprobantesExportar { get { return LibEnumHelper<eCualesComprobantesExportar>.GetValuesInArray(); } }
        public RelayCommand CustomActionCommand { get; private set; }

        public RelayCommand<string> ChooseNumeroComprobanteDesdeCommand { get; private set; }
        public RelayCommand<string> ChooseNumeroComprobanteHastaCommand { get; private set; }

        /// <summary>
        /// True when the application runs in cloud mode, as reported by LibDefGen.
        /// </summary>
        public bool IsReadOnly { get { return LibDefGen.IsRunningCloudMode(); } }

        /// <summary>
        /// Computed by HabilitaODeshabilitaObjetos. They have no change notification of their own,
        /// so callers must raise PropertyChanged for them by name.
        /// </summary>
        public bool FechaIsEnabled { get; set; }
        public bool NumeroDesdeIsEnabled { get; set; }
        public bool NumeroHastaIsEnabled { get; set; }
        public bool TipoDeExportacionIsEnabled { get; set; }
        public bool CualesComprobantesIsEnabled { get; set; }
        /// <summary>
        /// Set once in the constructor from the numbering scheme; they do not change afterwards, so
        /// they are never re-announced.
        /// </summary>
        public bool IsVisibleTipoComprobante { get; set; }
        public bool IsVisibleMesComprobante { get; set; }

        FkComprobanteViewModel _ConexionNumeroComprobanteDesde;
        /// <summary>
        /// Holds the record chosen in the "from" lookup. Setting it raises a change for
        /// NumeroComprobanteDesdePropertyName, and a null value clears NumeroComprobanteDesde, even
        /// when the reference did not change.
        /// </summary>
        public FkComprobanteViewModel ConexionNumeroComprobanteDesde {
            get { return _ConexionNumeroComprobanteDesde; }
            set {
                if (_ConexionNumeroComprobanteDesde != value) {
                    _ConexionNumeroComprobanteDesde = value;
                    RaisePropertyChanged(NumeroComprobanteDesdePropertyName);
                }
				// The null check sits outside the equality guard, so assigning null again still
				// empties the number field.
				if (_ConexionNumeroComprobanteDesde == null) {
				    NumeroComprobanteDesde = string.Empty;
				}
            }
        }

        FkComprobanteViewModel _ConexionNumeroComprobanteHasta;
        public FkComprobanteViewModel ConexionNumeroComprobanteHasta {
            get { return _ConexionNumeroComprobanteHasta; }
            set {
                if (_ConexionNumeroComprobanteHasta != value) {
                    _ConexionNumeroComprobanteHasta = value;
                    RaisePropertyChanged(NumeroComprobanteHastaPropertyName);
                }
				if (_ConexionNumeroComprobanteHasta == null) {
				    NumeroComprobanteHasta = string.Empty;
				}
            }
        }

        /// <summary>
        /// Numbering scheme of the current period, read once in the constructor. It decides which
        /// parts a voucher number has. Mensual means type + month + number, AnualPorMes means month
        /// + number, and anything else means number only.
        /// </summary>
        eTipoNumeracionComprobante _TipoNumeracion;
        #endregion //Propiedades
		#region Constructores

		/// <summary>
		/// The order of steps matters here. The mode setter already calls
		/// HabilitaODeshabilitaObjetos, but only if the value changes, so the explicit call near
		/// the end guarantees that the flags are computed. The period bounds are loaded before the
		/// dates are assigned, so the dates start inside the range that their validators check.
		/// </summary>
		public ComprobanteExportarDatosViewModel() {
			IsDirty = false;
			Title = ModuleName;
            NombreDelArchivo = GenerarNombreArchivoDeExportacion("CO", "EXP");
            TipoDeExportacionIsEnabled = true;
            // Date range is the starting mode; its setter also recomputes the enabled flags when
            // this differs from the field's default.
            TipoDeExportacion = eTipoDeExportacionComprobante.RangoDeFechas;
            _TipoNumeracion = (eTipoNumeracionComprobante)LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetEnum("Periodo", "TipoDeNumeracion");
            IsVisibleTipoComprobante = false;
            IsVisibleMesComprobante = false;
            // Mensual shows both the type and the month inputs, AnualPorMes shows only the month,
            // and any other scheme hides both, matching the parts that NumeroComprobanteABuscar
            // joins.
            if (_TipoNumeracion == eTipoNumeracionComprobante.Mensual)
            {
                IsVisibleTipoComprobante = true;
                IsVisibleMesComprobante = true;
            }
            else if (_TipoNumeracion == eTipoNumeracionComprobante.AnualPorMes)
            {
                IsVisibleMesComprobante = true;
            }            
            // Defaults the export range to the whole current period.
            _FechaAperturaPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
            _FechaCierrePeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            FechaInicial = _FechaAperturaPeriodo;
            FechaFinal = _FechaCierrePeriodo;
            HabilitaODeshabilitaObjetos();
            IsVisibleProgressPanel = false;
            // The progress manager is handed to the business process in EjecutarElProceso. Its
            // report events are forwarded to the background worker so that progress reaches the UI
            // thread.
            _ProgressManager = new LibProgressManager(this);
            _ProgressManager.ReportProgressEvent += new DlgtReportProgressEventHandler(ProgressManager_ReportProgressEvent);
            _ProgressManager.IsIndeterminate = true;
        }// ComprobanteExportarDatosViewModel
        /// <summary>
        /// Adds the Exportar button after the base ribbon exists.
        /// </summary>
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            CreaTabDeProcesos();
        }

        /// <summary>
        /// The button's command is read from CustomActionCommand at this moment, so it depends on
        /// InitializeCommands having assigned that property before the ribbon is built.
        /// </summary>
        private void CreaTabDeProcesos()
        {
            if (RibbonData != null)
            { //Puede no existir si lo invocan desde la barra de acceso rápido lo que se rompería el sistema
                // Targets the first control group of the first tab; position 0 puts Exportar ahead
                // of the controls already there.
                ObservableCollection<LibRibbonControlData> lTabMainBarControlDataCollection = RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection;
                int CurrentBtnPos = 0;
                LibRibbonButtonData lActionButton = new LibRibbonButtonData();
                lActionButton.Label = "Exportar";
                lActionButton.Command = CustomActionCommand;
                lActionButton.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/export.png", UriKind.Relative);
                lActionButton.ToolTipDescription = "Exportar Comprobantes";
                lActionButton.ToolTipTitle = "Exportar Comprobantes";
                lTabMainBarControlDataCollection.Insert(CurrentBtnPos, lActionButton);
            }
        }//CreaTabDeProcesos

        
		#endregion //Constructores
		#region Métodos Generados

		/// <summary>
		/// Wires the export action and the two voucher lookups; the lookups receive the typed
		/// number text as their parameter.
		/// </summary>
		protected override void InitializeCommands() {
			base.InitializeCommands();
            CustomActionCommand = new RelayCommand(ExecuteCustomActionCommand);
            ChooseNumeroComprobanteDesdeCommand = new RelayCommand<string>(ExecuteChooseComprobanteDesdeCommand);
            ChooseNumeroComprobanteHastaCommand = new RelayCommand<string>(ExecuteChooseComprobanteHastaCommand);
		}// InitializeCommands
        #endregion //Métodos Generados
        #region Codigo Especifico
        /// <summary>
        /// Builds a path in LibWorkPaths.ImportExportDir. The name is valNombreInicial, then the
        /// day and month through IntToStr2, then the last two characters of the year, then ".EXP";
        /// the extension is always the literal ".EXP".
        /// </summary>
        string GenerarNombreArchivoDeExportacion(string valNombreInicial, string valExtension)
        {
            string vResult = System.IO.Path.Combine(LibWorkPaths.ImportExportDir, valNombreInicial + LibConvert.IntToStr2(LibDate.Today().Day) + LibConvert.IntToStr2(LibDate.Today().Month) + LibString.Right(LibConvert.ToStr(LibDate.Today().Year), 2) + ".EXP");
            return vResult;
        }

        /// <summary>
        /// Reports only a missing drive or folder. The file itself does not need to exist, because
        /// the export writes it.
        /// </summary>
        ValidationResult NombreDelArchivoValidating()
        {
            if (!RutaDeAlmacenamientoEsValida(NombreDelArchivo))
            {
                return new ValidationResult("No existe la ruta especificada.");
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// A null, malformed or root-only path makes GetParent or FullName throw, or yields a null
        /// parent. The catch turns any such failure into false, so the validator shows "No existe
        /// la ruta especificada." instead of an exception.
        /// </summary>
        bool RutaDeAlmacenamientoEsValida(string valRutayNombreDelArchivo)
        {
            try
            {
                return LibIO.DriveExists(valRutayNombreDelArchivo) && LibIO.DirExists(System.IO.Directory.GetParent(valRutayNombreDelArchivo).FullName);
            }
            catch(Exception)
            {
                return false;
            }
        }//RutaDeAlmacenamientoEsValida

        /// <summary>
        /// Keeps the enabled state consistent with the opening-voucher option and the mode. It can
        /// run re-entrantly: setting TipoDeExportacion here calls back into this method, and the
        /// equality guard in that setter stops the second level from recursing further.
        /// </summary>
        void HabilitaODeshabilitaObjetos()
        {
            if (ExportarComprobanteDeApertura){
                // Exporting the opening voucher ignores every user filter. The mode and status are
                // pinned and all six number parts are blanked, so that stale values cannot reach
                // EjecutarElProceso.
                TipoDeExportacion = eTipoDeExportacionComprobante.APartirDeUnComprobante;
                CualesComprobantes = eCualesComprobantesExportar.TodosLosComprobantes;
                TipoComprobanteDesde = "";
                MesComprobanteDesde = "";
                NumeroComprobanteDesde = "";
                TipoComprobanteHasta = "";
                MesComprobanteHasta = "";
                NumeroComprobanteHasta = "";
                TipoDeExportacionIsEnabled = false;
                CualesComprobantesIsEnabled= false;
            }
            else
            {
                TipoDeExportacionIsEnabled = true;
                CualesComprobantesIsEnabled= true;
            }    
            // Each input is enabled only in its own mode. Dates go with RangoDeFechas. "Hasta"
            // goes only with RangoDeComprobantes. "Desde" goes with both RangoDeComprobantes and
            // APartirDeUnComprobante, because that mode needs a start but no end.
            FechaIsEnabled = !ExportarComprobanteDeApertura && TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeFechas;
            NumeroHastaIsEnabled = !ExportarComprobanteDeApertura && TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeComprobantes;
            NumeroDesdeIsEnabled = !ExportarComprobanteDeApertura &&(TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeComprobantes 
                                                || TipoDeExportacion == eTipoDeExportacionComprobante.APartirDeUnComprobante);
        }//HabilitaODeshabilitaObjetos
        /// <summary>
        /// Returns true and an empty message when the date is allowed. The demo-date restriction is
        /// checked first, so its message wins when both checks would fail.
        /// </summary>
        bool LaFechaEsValida(DateTime valFecha, string valNombreParaMensaje, out string outMensajeDeValidacion)
        {
            bool mResult = true;
            outMensajeDeValidacion = string.Empty;
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFecha, false, eAccionSR.Imprimir)){
                mResult = false;
                outMensajeDeValidacion = LibDefGen.TooltipMessageDateRestrictionDemoProgram(valNombreParaMensaje);
            } else if (!LibDate.DateIsBetweenF1AndF2(valFecha, _FechaAperturaPeriodo, _FechaCierrePeriodo)){
                mResult = false;
                outMensajeDeValidacion = "La " + valNombreParaMensaje + " NO pertenece al período actual.";
            }
            return mResult;
        }//LaFechaEsValida

        /// <summary>
        /// Opens the voucher lookup for the "from" side. The typed text is prefixed with the
        /// current type and month parts, so that a partial entry searches within that prefix.
        /// Either the chosen record's number is split back into the three fields, or all three are
        /// cleared when nothing is chosen.
        /// </summary>
        void ExecuteChooseComprobanteDesdeCommand(string valNumero)
        {
            try
            {
                // A null parameter is treated as empty, so the search text becomes just the type
                // and month prefix.
                if (valNumero == null)
                   valNumero = string.Empty;                
                LibSearchCriteria mFilterNumero;
                // Limits the lookup to the current period, found through its ConsecutivoPeriodo
                // global.
                LibSearchCriteria mFilterPeriodo  = LibSearchCriteria.CreateCriteria("ConsecutivoPeriodo"
                    , LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"));
                // Adds a status condition only for SoloAprobados or SoloContabilizados; other
                // choices leave the status open.
                if (CualesComprobantes == eCualesComprobantesExportar.SoloAprobados){
                    mFilterPeriodo.Add(LibSearchCriteria.CreateCriteria("Status"
                            , eStatusComprobante.Aprobado), eLogicOperatorType.And); 
                } else if (CualesComprobantes == eCualesComprobantesExportar.SoloContabilizados){
                    mFilterPeriodo.Add(LibSearchCriteria.CreateCriteria("Status"
                                 , eStatusComprobante.Contabilizado), eLogicOperatorType.And);
                }
                // In Mensual numbering, type "AB", month "03" and typed "12" give the search text
                // "AB0312".
                mFilterNumero = LibSearchCriteria.CreateCriteriaFromText("Numero", NumeroComprobanteABuscar(valNumero, TipoComprobanteDesde, _MesComprobanteDesde));
                ConexionNumeroComprobanteDesde = LibFKRetrievalHelper.ChooseRecord<FkComprobanteViewModel>("Comprobante", mFilterNumero, mFilterPeriodo,
                    new clsComprobanteProcesos(), string.Empty);
                // The property was just assigned from the lookup result, so this tests whether the
                // user chose a record.
                if (ConexionNumeroComprobanteDesde != null)
                {
                    AsignaPropiedadesNumeroComprobanteDesde(ConexionNumeroComprobanteDesde.Numero);
                }
                else
                {
                    NumeroComprobanteDesde = string.Empty;
                    TipoComprobanteDesde = string.Empty;
                    MesComprobanteDesde = string.Empty;
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception e)
            {
                LibMessages.RaiseError.ShowError(e, Title);
            }
        }// ExecuteChooseComprobanteDesdeCommand
        /// <summary>
        /// Mirror of ExecuteChooseComprobanteDesdeCommand for the "to" side, using the Hasta type,
        /// month and number fields and ConexionNumeroComprobanteHasta.
        /// </summary>
        void ExecuteChooseComprobanteHastaCommand(string valNumero)
        {
            try
            {
                if (valNumero == null)
                    valNumero = string.Empty;
                LibSearchCriteria mFilterNumero;
                LibSearchCriteria mFilterPeriodo = LibSearchCriteria.CreateCriteria("ConsecutivoPeriodo"
                    , LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"));
                if (CualesComprobantes == eCualesComprobantesExportar.SoloAprobados){
                    mFilterPeriodo.Add(LibSearchCriteria.CreateCriteria("Status"
                            , eStatusComprobante.Aprobado), eLogicOperatorType.And); 
                } else if (CualesComprobantes == eCualesComprobantesExportar.SoloContabilizados){
                    mFilterPeriodo.Add(LibSearchCriteria.CreateCriteria("Status"
                                 , eStatusComprobante.Contabilizado), eLogicOperatorType.And);
                }
                mFilterNumero = LibSearchCriteria.CreateCriteriaFromText("Numero", NumeroComprobanteABuscar(valNumero, TipoComprobanteHasta, MesComprobanteHasta));
                ConexionNumeroComprobanteHasta = LibFKRetrievalHelper.ChooseRecord<FkComprobanteViewModel>("Comprobante", mFilterNumero, mFilterPeriodo,
                    new clsComprobanteProcesos(), string.Empty);
                if (ConexionNumeroComprobanteHasta != null){
                    AsignaPropiedadesNumeroComprobanteHasta(ConexionNumeroComprobanteHasta.Numero);
                } else {
                    NumeroComprobanteHasta = string.Empty;
                    TipoComprobanteHasta = string.Empty;
                    MesComprobanteHasta = string.Empty;
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception e){
                LibMessages.RaiseError.ShowError(e, Title);
            }
        }//ExecuteChooseComprobanteHastaCommand
        /// <summary>
        /// Joins the parts into the stored voucher number according to _TipoNumeracion.
        /// DistribuyeLaNumeracionDelComprobante performs the reverse split, so the two must agree
        /// on the order of the parts.
        /// </summary>
        string NumeroComprobanteABuscar(string valNumero, string valTipo, string valMes)
        {
            string result = string.Empty;
            if (_TipoNumeracion == eTipoNumeracionComprobante.Mensual)
            {
                // For example, type "AB", month "03" and number "0045" give "AB030045".
                result = valTipo + valMes + valNumero;
            }
            else if (_TipoNumeracion == eTipoNumeracionComprobante.AnualPorMes)
            {
                result = valMes + valNumero;
            }
            else //eTipoNumeracionComprobante.Anual
            {
                result = valNumero;
            }
            return result;
        }//NumeroComprobanteABuscar
        /// <summary>
        /// Splits the chosen number with DistribuyeLaNumeracionDelComprobante and stores the parts
        /// in the "from" fields.
        /// </summary>
        void AsignaPropiedadesNumeroComprobanteDesde(string valNumeroEscogido)
        {
            string mTipo;
            string mMes;
            string mNumero;
            DistribuyeLaNumeracionDelComprobante(valNumeroEscogido, out mTipo, out mMes, out mNumero);
            TipoComprobanteDesde = mTipo;
            MesComprobanteDesde = mMes;
            NumeroComprobanteDesde = mNumero;
        }//AsignaPropiedadesNumeroComprobanteDesde
        void AsignaPropiedadesNumeroComprobanteHasta(string valNumeroEscogido)
        {
            string mTipo;
            string mMes;
            string mNumero;
            DistribuyeLaNumeracionDelComprobante(valNumeroEscogido, out mTipo, out mMes, out mNumero);
            TipoComprobanteHasta = mTipo;
            MesComprobanteHasta = mMes;
            NumeroComprobanteHasta = mNumero;
        }//AsignaPropiedadesNumeroComprobanteHasta

        /// <summary>
        /// Splits a stored number by fixed positions. Mensual takes 2 characters of type, 2 of
        /// month and 4 of number. AnualPorMes takes 2 of month and 6 of number. Any other scheme
        /// keeps the whole value as the number. All outputs start empty, so the unused parts stay
        /// "".
        /// </summary>
        void DistribuyeLaNumeracionDelComprobante(string valNumeroEscogido, out string outTipo, out string outMes, out string outNumero)
        {
            outTipo = string.Empty;
            outMes = string.Empty;
            outNumero = string.Empty;
            if (_TipoNumeracion == eTipoNumeracionComprobante.Mensual)
            {
                // For "AB030045", the parts are type "AB", month "03" and number "0045".
                outTipo = LibString.SubString(valNumeroEscogido, 0, 2);
                outMes = LibString.SubString(valNumeroEscogido, 2, 2);
                outNumero = LibString.SubString(valNumeroEscogido, 4, 4);
            }
            else if (_TipoNumeracion == eTipoNumeracionComprobante.AnualPorMes)
            {
                // For "03000045", the parts are month "03" and number "000045".
                outMes = LibString.SubString(valNumeroEscogido, 0, 2);
                outNumero = LibString.SubString(valNumeroEscogido, 2, 6);
            }
            else
            {
                outNumero = valNumeroEscogido;
            }
        }//DistribuyeLaNumeracionDelComprobante

        /// <summary>
        /// Checked only when the "from" month is in use: opening-voucher export off and a
        /// number-based mode. An empty month passes; "13" or "0" gives "Introduzca mes válido.".
        /// </summary>
        ValidationResult MesComprobanteDesdeValidating()
        {
            if (!ExportarComprobanteDeApertura) {
                if (TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeComprobantes || TipoDeExportacion == eTipoDeExportacionComprobante.APartirDeUnComprobante) {
                    if (!LibString.IsNullOrEmpty(MesComprobanteDesde)) {
                        int mMes = LibConvert.ToInt(MesComprobanteDesde);
                        if (mMes < 1 || mMes > 12) {
                            return new ValidationResult("Introduzca mes válido.");
                        }
                    }
                }
            }
            return ValidationResult.Success;
        }// MesComprobanteDesdeValidating

        ValidationResult MesComprobanteHastaValidating()
        {
            if (!ExportarComprobanteDeApertura) {
                // The "to" month matters only in RangoDeComprobantes, because
                // APartirDeUnComprobante has no upper end.
                if (TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeComprobantes && !LibString.IsNullOrEmpty(MesComprobanteHasta)) {
                    int mMes = LibConvert.ToInt(MesComprobanteHasta);
                    if (mMes < 1 || mMes > 12) {
                        return new ValidationResult("Introduzca mes válido.");
                    }
                }
            }
            return ValidationResult.Success;
        }// MesComprobanteHastaValidating

        /// <summary>
        /// An empty "from" number fails in both number-based modes; date-range and opening-voucher
        /// exports skip the check.
        /// </summary>
        ValidationResult NumeroComprobanteDesdeValidating()
        {
            if (!ExportarComprobanteDeApertura) {
                if (TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeComprobantes || TipoDeExportacion == eTipoDeExportacionComprobante.APartirDeUnComprobante) {
                    if (LibString.IsNullOrEmpty(NumeroComprobanteDesde)) {
                        return new ValidationResult("Introduzca número válido de comprobante.");
                    }
                }
            }
            return ValidationResult.Success;
        }// NumeroComprobanteDesdeValidating

        ValidationResult NumeroComprobanteHastaValidating()
        {
            // The "to" number is required only for RangoDeComprobantes, with the opening-voucher
            // option off.
            if (!ExportarComprobanteDeApertura && TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeComprobantes && LibString.IsNullOrEmpty(NumeroComprobanteHasta)) {
                return new ValidationResult("Introduzca número válido de comprobante.");
            }
            return ValidationResult.Success;
        }// NumeroComprobanteHastaValidating

        /// <summary>
        /// Returns false when a number-based mode lacks the numbers it needs: both ends for a
        /// range, the start for APartirDeUnComprobante. In every other case it returns true.
        /// </summary>
        bool PuedoContinuarConLaExportacion()
        {
            bool aceptar = true;
            if (!ExportarComprobanteDeApertura) {
                if (TipoDeExportacion == eTipoDeExportacionComprobante.RangoDeComprobantes)
                {
                    aceptar = !LibString.IsNullOrEmpty(NumeroComprobanteDesde) && !LibString.IsNullOrEmpty(NumeroComprobanteHasta);
                }
                else if (TipoDeExportacion == eTipoDeExportacionComprobante.APartirDeUnComprobante)
                {
                    aceptar = !LibString.IsNullOrEmpty(NumeroComprobanteDesde);
                }
            }
            return aceptar;
        }//PuedoContinuarConLaExportacion
        /// <summary>
        /// Runs on the worker thread through BWorker_DoWork, so it must not touch UI elements
        /// directly. The period is re-read from the globals, the numbers are rejoined into their
        /// stored form, and the process's result becomes DialogResult.
        /// </summary>
        void EjecutarElProceso(LibProgressManager refManager)
        {
            IComprobantePdn mClspComprobantePdn = new clsComprobanteProcesos();            
            int mConsecutivoPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");            
            // Both ends are always passed, even in modes that ignore them. With the
            // opening-voucher option on they were blanked earlier, so under every scheme they join
            // to "".
            DialogResult = mClspComprobantePdn.ExportarComprobantes(mConsecutivoPeriodo, NombreDelArchivo, TipoDeSeparacion, ExportarComprobanteDeApertura, TipoDeExportacion, CualesComprobantes, 
                NumeroComprobanteABuscar(NumeroComprobanteDesde, TipoComprobanteDesde, MesComprobanteDesde), NumeroComprobanteABuscar(NumeroComprobanteHasta, TipoComprobanteHasta, MesComprobanteHasta),
                FechaInicial, FechaFinal, refManager);
        }//EjecutarElProceso

        #endregion //Codigo Especifico
        #region BackGroundWork
        #region Variables
        decimal _ProgressValue;
        /// <summary>
        /// Starts at 100 to match the percent scale that ReportProgress receives.
        /// </summary>
        decimal _ProgressMaximum = 100;
        string _ProgressPrimaryMessage;
        string _ProgressSecondaryMessage;
        BackgroundWorker _BWorker;
        bool _IsVisibleProgressPanel;
        LibProgressManager _ProgressManager;
        #endregion Variables
        #region Propiedades
        public string ProgressPrimaryMessage
        {
            get { return _ProgressPrimaryMessage; }
            set
            {
                if (_ProgressPrimaryMessage != value)
                {
                    _ProgressPrimaryMessage = value;
                    RaisePropertyChanged(ProgressPrimaryMessagePropertyName);
                }
            }
        } //ProgressPrimaryMessage
        public string ProgressSecondaryMessage
        {
            get { return _ProgressSecondaryMessage; }
            set
            {
                if (_ProgressSecondaryMessage != value)
                {
                    _ProgressSecondaryMessage = value;
                    RaisePropertyChanged(ProgressSecondaryMessagePropertyName);
                }
            }
        } //ProgressSecondaryMessage
        public decimal ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                if (_ProgressValue != value)
                {
                    _ProgressValue = value;
                    RaisePropertyChanged(ProgressValuePropertyName);
                }
            }
        } //ProgressValue
        public decimal ProgressMaximum
        {
            get { return _ProgressMaximum; }
            set
            {
                if (_ProgressMaximum != value)
                {
                    _ProgressMaximum = value;
                    RaisePropertyChanged(ProgressMaximumPropertyName);
                }
            }
        } //ProgressMaximum
        public bool IsVisibleProgressPanel
        {
            get { return _IsVisibleProgressPanel; }
            set
            {
                if (_IsVisibleProgressPanel != value)
                {
                    _IsVisibleProgressPanel = value;
                    RaisePropertyChanged(IsVisibleProgressPanelPropertyName);
                }
            }
        } //IsVisibleProgressPanel
        #endregion Propiedades
        #region PropertyNames
        public const string ProgressValuePropertyName = "ProgressValue";
        public const string ProgressMaximumPropertyName = "ProgressMaximum";
        public const string ProgressPrimaryMessagePropertyName = "ProgressPrimaryMessage";
        public const string ProgressSecondaryMessagePropertyName = "ProgressSecondaryMessage";
        public const string IsVisibleProgressPanelPropertyName = "IsVisibleProgressPanel";
        #endregion PropertyNames
        /// <summary>
        /// A fresh worker is created for each run. It reports progress, and cancellation is
        /// switched off.
        /// </summary>
        void InitializeBackgroundWorker()
        {
            _BWorker = new BackgroundWorker();
            _BWorker.WorkerReportsProgress = true;
            _BWorker.WorkerSupportsCancellation = false;
            _BWorker.DoWork += new DoWorkEventHandler(BWorker_DoWork);
            _BWorker.ProgressChanged += new ProgressChangedEventHandler(BWorker_ProgressChanged);
            _BWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWorker_RunWorkerCompleted);
        }//InitializeBackgroundWorker     
        #region CloseWindow

        /// <summary>
        /// Returns true after alerting that the process cannot be cancelled while a worker is busy;
        /// otherwise it defers to the base class.
        /// </summary>
        public override bool OnClosing()
        {
            if (_BWorker != null && _BWorker.IsBusy)
            {
                LibMessages.MessageBox.Alert(this, "El proceso no puede ser cancelado!", ModuleName);
                return true;
            }
            return base.OnClosing();
        }
        #endregion CloseWindow
        #region Eventos
        /// <summary>
        /// Runs when the Exportar button is pressed. It ignores a second press while a worker is
        /// busy, reports validation errors instead of starting, and otherwise shows the progress
        /// panel and starts the export in the background.
        /// </summary>
        void ExecuteCustomActionCommand()
        {
            try
            {
                MoveFocusIfNecessary();
                if (_BWorker != null && _BWorker.IsBusy)
                {
                    return;
                }
                // IsValid and Error come from the base class's validation; the error text is
                // wrapped in CyretraValidationException so that ShowError can present it.
                if (!IsValid)
                {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(Error), ModuleName, ModuleName);
                }
                else
                {
                    InitializeBackgroundWorker();
                    ProgressValue = 0;
                    IsVisibleProgressPanel = true;
                    // Makes bound controls re-query whether CancelCommand can run now that a
                    // worker exists.
                    CancelCommand.RaiseCanExecuteChanged();
                    _BWorker.RunWorkerAsync();
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception e)
            {
                // A failure while starting is shown and the dialog asks to close, rather than
                // staying in a half-started state.
                LibMessages.RaiseError.ShowError(e, ModuleName);
                RaiseRequestCloseEvent();
            }
        }
        /// <summary>
        /// Forwards progress from the business process to the worker. ReportProgress raises
        /// BWorker_ProgressChanged on the thread that started the worker. _BWorker is assigned
        /// before RunWorkerAsync starts the process that raises these reports.
        /// </summary>
        void ProgressManager_ReportProgressEvent(object sender, LibReportProgressEventArgs e)
        {
            // PercentProgress is cast to int, so fractions are dropped; the two messages travel as
            // a two-element array in UserState.
            _BWorker.ReportProgress((int)e.PercentProgress, new string[] { e.PrimaryMessage, e.SecondaryMessage });
        } //ProgressManager_ReportProgressEvent     
        #endregion Eventos
        #region BackGround Events
        /// <summary>
        /// Runs EjecutarElProceso off the UI thread; any exception it throws is delivered to
        /// BWorker_RunWorkerCompleted as e.Error.
        /// </summary>
        void BWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            EjecutarElProceso(_ProgressManager);
        } //BWorker_DoWork    
        /// <summary>
        /// Runs after the worker finishes. AccessViolationException is rethrown. Any other error is
        /// shown with DialogResult set to true before the dialog closes. On success the panel is
        /// hidden, _BWorker is cleared so OnClosing stops blocking, the user is told the export
        /// finished, and the dialog closes.
        /// </summary>
        void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                DialogResult = true;
                LibMessages.MessageBox.Alert(this, "La acción ha sido cancelada por el usuario.", ModuleName);
            }
            else if (e.Error != null)
            {
                if (e.Error is AccessViolationException)
                {
                    throw e.Error;
                }
                else
                {
                    DialogResult = true;
                    LibMessages.RaiseError.ShowError(e.Error, "Error", ModuleName, string.Empty);
                    RaiseRequestCloseEvent();
                    return;
                }

            }
            else
            {
                IsVisibleProgressPanel = false;
                // Clearing the worker lets OnClosing and the busy check in
                // ExecuteCustomActionCommand treat the process as finished.
                _BWorker = null;
                CancelCommand.RaiseCanExecuteChanged();
                LibMessages.MessageBox.Information(this, "El proceso de exportación ha concluido.", ModuleName);
                DialogResult = true;
                RaiseRequestCloseEvent();
            }
        } //BWorker_RunWorkerCompleted     
        /// <summary>
        /// Applies a report on the UI thread. It unpacks the two messages that
        /// ProgressManager_ReportProgressEvent packed by index, then adds the reported percentage
        /// to ProgressValue rather than replacing it.
        /// </summary>
        void BWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string[] messages = e.UserState as string[];
            ProgressPrimaryMessage = messages[0];
            ProgressSecondaryMessage = messages[1];
            // Values wrap instead of stopping. From 95, a report of 10 gives 105; the next report
            // sees 105 > 100 and resets the value to 0.
            if (ProgressValue <= ProgressMaximum)
            {
                ProgressValue += e.ProgressPercentage;
            }
            else if (ProgressValue > ProgressMaximum)
            {
                ProgressValue = 0;
            }
        } //BWorker_ProgressChanged   
        #endregion BackGround Events
        #endregion BackGroundWork

    }
}
