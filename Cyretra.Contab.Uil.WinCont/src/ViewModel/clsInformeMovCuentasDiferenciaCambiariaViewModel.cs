/*
 * Collects the date range and account range for the report of exchange-difference entries by
 * account, and checks that they are consistent. The date setters swap values whenever a new value
 * would put the start after the end, so the pair stays ordered. Account codes come from two lookup
 * commands. Each command searches accounts of the current period that are flagged
 * EsMonedaExtranjera, optionally leaving out accounts with subaccounts, and copies the chosen
 * record's Codigo into CuentaDesde or CuentaHasta. The LibCustomValidation attributes name two
 * private methods, which check the account order and keep both dates inside the period's opening
 * and closing dates read from global values.
 */
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Dialog;
using LibCyretra.Aos.UI.Mvvm.DynamicEntities;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;

namespace Cyretra.Contab.Uil.WinCont.ViewModel
{
    public class clsInformeMovCuentasDiferenciaCambiariaViewModel : LibInputRptViewModelBase<Comprobante>
    {
        #region Campos

        /// <summary>
        /// Passed to RaisePropertyChanged. The ConexionCuenta setters also raise the code names, so
        /// views bound to CuentaDesde and CuentaHasta refresh when a lookup record changes.
        /// </summary>
        public const string CuentaDesdePropertyName = "CuentaDesde";
        public const string CuentaHastaPropertyName = "CuentaHasta";
        public const string FechaInicialPropertyName = "FechaInicial";
        public const string FechaFinalPropertyName = "FechaFinal";

        DateTime _FechaInicial;
        DateTime _FechaFinal;
        string _CuentaDesde;
        string _CuentaHasta;
        /// <summary>
        /// Hold the records chosen in the lookups. The code properties are copied from their
        /// Codigo, so a code can also be set without a record.
        /// </summary>
        FkCuentaViewModel _ConexionCuentaDesde;
        FkCuentaViewModel _ConexionCuentaHasta;

        /// <summary>
        /// Start of the account range. An empty value leaves that end of the range open, because
        /// IsValidRangoDeCuentas only compares when both codes are filled.
        /// </summary>
        [LibCustomValidation("IsValidRangoDeCuentas")]
        public string CuentaDesde
        {
            get
            {
                return _CuentaDesde;
            }
            set
            {
                _CuentaDesde = value;
                RaisePropertyChanged(CuentaDesdePropertyName);
            }
        }

        [LibCustomValidation("IsValidRangoDeCuentas")]
        public string CuentaHasta
        {
            get
            {
                return _CuentaHasta;
            }
            set
            {
                _CuentaHasta = value;
                IsValidRangoDeCuentas();
                RaisePropertyChanged(CuentaHastaPropertyName);
            }
        }

        /// <summary>
        /// A different record is stored and its Codigo is copied into CuentaDesde. A null record,
        /// whether new or repeated, clears CuentaDesde to empty, which lets the lookup reset the
        /// range start after rejecting a title account.
        /// </summary>
        public FkCuentaViewModel ConexionCuentaDesde
        {
            get { return _ConexionCuentaDesde; }
            set
            {
                if (_ConexionCuentaDesde != value)
                {
                    _ConexionCuentaDesde = value;
                    RaisePropertyChanged(CuentaDesdePropertyName);

                    if (ConexionCuentaDesde != null)
                    {
                        CuentaDesde = ConexionCuentaDesde.Codigo;
                    }
                }
                if (_ConexionCuentaDesde == null)
                {
                    CuentaDesde = String.Empty;
                }
            }
        }

        /// <summary>
        /// Same as ConexionCuentaDesde, applied to the end of the account range.
        /// </summary>
        public FkCuentaViewModel ConexionCuentaHasta
        {
            get { return _ConexionCuentaHasta; }
            set
            {
                if (_ConexionCuentaHasta != value)
                {
                    _ConexionCuentaHasta = value;
                    RaisePropertyChanged(CuentaHastaPropertyName);


                    if (ConexionCuentaHasta != null)
                    {
                        CuentaHasta = ConexionCuentaHasta.Codigo;
                    }
                }
                if (_ConexionCuentaHasta == null)
                {
                    CuentaHasta = String.Empty;
                }
            }
        }

        /// <summary>
        /// Both attributes and the swap below keep the start no later than the end, and
        /// IsValidRangoDeFechas also keeps it inside the current period.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Fecha Inicial es requerido.")]
        [LibCustomValidation("IsValidRangoDeFechas")]
        [Required]
        public DateTime FechaInicial
        {
            get
            {
                return _FechaInicial;
            }
            set
            {
                if (_FechaInicial != value)
                {
                    _FechaInicial = value;
                    RaisePropertyChanged(FechaInicialPropertyName);
                    // If the end now falls before the new start, the two values are exchanged
                    // through the setters. With start day 1 and end day 31, setting the start to
                    // day 45 sets the end to 45 and then the start to 31. Neither nested setter
                    // swaps again, because each comparison then holds.
                    if (LibDate.F1IsLessThanF2(FechaFinal, FechaInicial))
                    {
                        DateTime ValRecordTemp = _FechaFinal;
                        FechaFinal = FechaInicial;
                        FechaInicial = ValRecordTemp;
                    }
                }
            }
        }

        [LibRequired(ErrorMessage = "El campo Fecha Final es requerido.")]
        [LibCustomValidation("IsValidRangoDeFechas")]
        [Required]
        public DateTime FechaFinal
        {
            get
            {
                return _FechaFinal;
            }
            set
            {
                if (_FechaFinal != value)
                {
                    _FechaFinal = value;
                    RaisePropertyChanged(FechaFinalPropertyName);
                    // Mirror of the FechaInicial swap: an end earlier than the start exchanges the
                    // two values.
                    if (LibDate.F1IsGreaterThanF2(FechaInicial, FechaFinal))
                    {
                        DateTime ValRecordTemp = _FechaInicial;
                        FechaInicial = FechaFinal;
                        FechaFinal = ValRecordTemp;
                    }
                }
            }
        }

        /// <summary>
        /// Created in InitializeCommands. The string parameter is the code typed by the user, and
        /// it seeds the account search.
        /// </summary>
        public RelayCommand<string> ChooseCuentaDesdeCommand { get; private set; }
        public RelayCommand<string> ChooseCuentaHastaCommand { get; private set; }

        #endregion //Campos

        #region Constructores

        public clsInformeMovCuentasDiferenciaCambiariaViewModel()
        {
            // The end is set before the start. From the default values, assigning the opening date
            // first would trigger the swap and leave the range at DateTime.MinValue through the
            // closing date.
            FechaFinal = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            FechaInicial = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
            InitLookAndFeelAndDefaultValues();
            InitLookAndFeelAndDefaultValues();
        }

        #endregion //Constructores

        #region Metodos Generados

        /// <summary>
        /// Supplies a new clsCuentaNav as this view model's search component.
        /// </summary>
        protected override ILibBusinessSearch GetBusinessComponent()
        {
            return new clsCuentaNav();
        }
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            ChooseCuentaDesdeCommand = new RelayCommand<string>(ExecuteChooseCuentaDesdeCommand);
            ChooseCuentaHastaCommand = new RelayCommand<string>(ExecuteChooseCuentaHastaCommand);
        }

        #region Metodos Commands
        /// <summary>
        /// Opens an account search for the start of the range and stores the chosen record, then
        /// rejects title accounts when the global settings require it.
        /// </summary>
        void ExecuteChooseCuentaDesdeCommand(String valCodigo)
        {
            try
            {
                // An empty code is replaced by "*", so the search text is never empty.
                if (valCodigo == null || valCodigo == String.Empty)
                {
                    valCodigo = "*";
                }
                // If the typed code equals the current start code, no search is opened.
                if (_CuentaDesde != valCodigo)
                {
                    clsNivelesCuenta.Instance.AdjustCode(valCodigo, true);
                    // The typed code is first passed through clsNivelesCuenta.AdjustCode and then
                    // becomes the editable filter on Gv_Cuenta_B1.Codigo. The period number
                    // becomes a fixed filter, so only accounts of the current period can be
                    // chosen.
                    LibSearchCriteria vDefaultCriteria = LibSearchCriteria.CreateCriteriaFromText("Gv_Cuenta_B1.Codigo", clsNivelesCuenta.Instance.AdjustCode(valCodigo, true));
                    LibSearchCriteria vFixedCriteria = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", (int)LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"));
                    vDefaultCriteria.Add("EsMonedaExtranjera", eBooleanOperatorType.Equal, LibConvert.BoolToSN(true), eLogicOperatorType.And);

                    // When MostrarCuentasTituloYMovimiento is off, the search also requires
                    // TieneSubCuentas to be false.
                    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento"))
                    {
                        vDefaultCriteria.Add("TieneSubCuentas", eBooleanOperatorType.Equal, LibConvert.BoolToSN(false), eLogicOperatorType.And);
                    }
                    // The record returned by ChooseRecord goes through the ConexionCuentaDesde
                    // setter, so CuentaDesde is updated or cleared at once.
                    ConexionCuentaDesde = this.ChooseRecord<FkCuentaViewModel>("Cuenta", vDefaultCriteria, vFixedCriteria, "Codigo");

                    // The same setting is checked again after the choice. A returned account with
                    // subaccounts triggers an alert and is reset to null, which also clears
                    // CuentaDesde.
                    if (ConexionCuentaDesde != null && !(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento")))
                    {
                        if (ConexionCuentaDesde.TieneSubCuentas)
                        {
                            LibMessages.MessageBox.Alert(this, "La Cuenta Seleccionada es de Título.", "Alerta");
                            ConexionCuentaDesde = null;
                        }
                    }
                }
            }
            catch (System.AccessViolationException)
            {
                // AccessViolationException is rethrown. Any other exception goes to the branch
                // below.
                throw;
            }
            catch (Exception excepcion)
            {
                // Other errors are shown under the view model's Title and not rethrown, so a
                // failed lookup leaves the current values as they were.
                LibMessages.RaiseError.ShowError(excepcion, Title);
            }
        }

        void ExecuteChooseCuentaHastaCommand(String valCodigo)
        {
            try
            {
                if (valCodigo == null || valCodigo == String.Empty || LibString.IsNullOrEmpty(valCodigo))
                {
                    valCodigo = "*";
                }
                if (_CuentaHasta != valCodigo)
                {
                    // Works like the start lookup, except that the code filter uses the
                    // unqualified field name "Codigo" here.
                    LibSearchCriteria vDefaultCriteria = LibSearchCriteria.CreateCriteriaFromText("Codigo", clsNivelesCuenta.Instance.AdjustCode(valCodigo, true));
                    LibSearchCriteria vFixedCriteria = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", (int)LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"));
                    vDefaultCriteria.Add("EsMonedaExtranjera", eBooleanOperatorType.Equal, LibConvert.BoolToSN(true), eLogicOperatorType.And);

                    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento"))
                    {
                        vDefaultCriteria.Add("TieneSubCuentas", eBooleanOperatorType.Equal, LibConvert.BoolToSN(false), eLogicOperatorType.And);
                    }
                    // Unlike the start lookup, ChooseRecord is given an empty string as its last
                    // argument.
                    ConexionCuentaHasta = this.ChooseRecord<FkCuentaViewModel>("Cuenta", vDefaultCriteria, vFixedCriteria, "");

                    if (ConexionCuentaHasta != null && !(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento")))
                    {
                        if (ConexionCuentaHasta.TieneSubCuentas)
                        {
                            LibMessages.MessageBox.Alert(this, "La Cuenta Seleccionada es de Título.", "Alerta");
                            ConexionCuentaHasta = null;
                        }
                    }
                }
            }
            catch (System.AccessViolationException)
            {
                throw;
            }
            catch (Exception excepcion)
            {
                LibMessages.RaiseError.ShowError(excepcion, Title);
            }
        }

        #endregion //Metodos Commands

        #endregion //Metodos Generados

        #region Propiedades

        public override string DisplayName
        {
            get { return "Asientos de Diferencia Cambiaria por Cuenta Contable"; }
        }

        public override bool IsSSRS
        {
            // Returns false, so the report is not treated as an SSRS report.
            get { return false; }
        }
        #endregion //Propiedades

        #region Metodos Generados

        private void InitLookAndFeelAndDefaultValues()
        {
            // Both dates are reset to DateTime.MinValue first. Then the closing date can be
            // assigned to the end without a swap, and the opening date to the start after it.
            FechaFinal = new DateTime();
            FechaInicial = new DateTime();
            FechaFinal = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            FechaInicial = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
        }

        /// <summary>
        /// Returns success when either code is empty. An error results only when both are filled
        /// and LibString.S1IsGreaterThanS2 ranks CuentaDesde above CuentaHasta.
        /// </summary>
        private ValidationResult IsValidRangoDeCuentas()
        {
            ValidationResult result = ValidationResult.Success;
            if (!(LibString.IsNullOrEmpty(CuentaHasta)) && !(LibString.IsNullOrEmpty(CuentaDesde)))
            {
                if (LibString.S1IsGreaterThanS2(CuentaDesde, CuentaHasta))
                {
                    result = new ValidationResult("Cuenta desde no debe ser mayor a cuenta hasta.");
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the period's opening and closing dates on each call, so the check follows any
        /// change to the global values.
        /// </summary>
        private ValidationResult IsValidRangoDeFechas()
        {
            DateTime valFechaInicial = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
            DateTime valFechaFinal = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            ValidationResult result = ValidationResult.Success;
            // One message covers three cases: start after end, start before the opening date, or
            // end after the closing date. With a period from day 1 to day 365, a start of day 0
            // fails.
            if ((FechaInicial > FechaFinal) || (FechaInicial < valFechaInicial) || (FechaFinal > valFechaFinal))
            {
                result = new ValidationResult("Esta fecha no pertenece al período actual");
            }
            return result;
        }
        #endregion //Metodos Generados

    }
}
