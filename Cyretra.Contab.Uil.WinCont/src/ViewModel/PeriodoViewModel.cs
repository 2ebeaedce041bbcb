/*
 * Backs the form for a Periodo record. Each bound property reads and writes a field of the
 * underlying model, and most setters mark the record dirty and raise a change notification under
 * the matching name constant. The ten level lengths and names feed a LibLevel helper kept in
 * _NivelesLocal. That helper yields the code length and mask texts, and it reshapes the five
 * report-account codes whenever a level or the trailing-zero flag changes; the same level changes
 * also rebuild the two level combo lists. Report accounts are tied to account records through
 * FkCuentaViewModel links, which ReloadRelatedConnections loads or the Choose commands fill, and
 * the validators named in the attributes check levels, names and codes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.Brl;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    /// <summary>
    /// The Action given at construction splits the behaviour. Insertar creates a period and lets
    /// the user define its level structure, and account codes are only reshaped. Consultar serves
    /// as the report-account screen, where codes are looked up and checked against the period's
    /// account catalogue. Other actions mostly fall through to the base class, apart from the
    /// checks in OnClosing and FechaDeAperturaValidating.
    /// </summary>
    public class PeriodoViewModel : LibInputMasterViewModelMfc<Periodo> {
        #region Constantes

        #region FechaDeAperturaPropertyName

        /// <summary>
        /// These strings must match the property names exactly, because the setters pass them to
        /// RaisePropertyChanged; renaming a property without its constant leaves the view unaware
        /// of its changes.
        /// </summary>
        public const string FechaDeAperturaPropertyName = "FechaDeApertura";

        #endregion //FechaDeAperturaPropertyName
        #region FechaDeCierrePropertyName

        public const string FechaDeCierrePropertyName = "FechaDeCierre";

        #endregion //FechaDeCierrePropertyName
        #region PeriodoCortoPropertyName

        public const string PeriodoCortoPropertyName = "PeriodoCorto";

        #endregion //PeriodoCortoPropertyName
        #region PeriodoCerradoPropertyName

        public const string PeriodoCerradoPropertyName = "PeriodoCerrado";

        #endregion //PeriodoCerradoPropertyName
        #region TipoDeNumeracionPropertyName

        public const string TipoDeNumeracionPropertyName = "TipoDeNumeracion";

        #endregion //TipoDeNumeracionPropertyName
        #region SeccionDatosGeneralesPropertyName

        public const string SeccionDatosGeneralesPropertyName = "SeccionDatosGenerales";

        #endregion //SeccionDatosGeneralesPropertyName
        #region CopiarCatalogoExistentePropertyName

        public const string CopiarCatalogoExistentePropertyName = "CopiarCatalogoExistente";

        #endregion //CopiarCatalogoExistentePropertyName
        #region NombreEmpresaParaCopiarCatalogoPropertyName

        public const string NombreEmpresaParaCopiarCatalogoPropertyName = "NombreEmpresaParaCopiarCatalogo";

        #endregion //NombreEmpresaParaCopiarCatalogoPropertyName
        #region CuentaConCerosALaDerechaPropertyName

        public const string CuentaConCerosALaDerechaPropertyName = "CuentaConCerosALaDerecha";

        #endregion //CuentaConCerosALaDerechaPropertyName
        #region SeccionCierreDeMesPropertyName

        public const string SeccionCierreDeMesPropertyName = "SeccionCierreDeMes";

        #endregion //SeccionCierreDeMesPropertyName
        #region UsaCierreDeMesPropertyName

        public const string UsaCierreDeMesPropertyName = "UsaCierreDeMes";

        #endregion //UsaCierreDeMesPropertyName
        #region FechaDeCierre1PropertyName

        public const string FechaDeCierre1PropertyName = "FechaDeCierre1";

        #endregion //FechaDeCierre1PropertyName
        #region FechaDeCierre2PropertyName

        public const string FechaDeCierre2PropertyName = "FechaDeCierre2";

        #endregion //FechaDeCierre2PropertyName
        #region FechaDeCierre3PropertyName

        public const string FechaDeCierre3PropertyName = "FechaDeCierre3";

        #endregion //FechaDeCierre3PropertyName
        #region FechaDeCierre4PropertyName

        public const string FechaDeCierre4PropertyName = "FechaDeCierre4";

        #endregion //FechaDeCierre4PropertyName
        #region FechaDeCierre5PropertyName

        public const string FechaDeCierre5PropertyName = "FechaDeCierre5";

        #endregion //FechaDeCierre5PropertyName
        #region FechaDeCierre6PropertyName

        public const string FechaDeCierre6PropertyName = "FechaDeCierre6";

        #endregion //FechaDeCierre6PropertyName
        #region FechaDeCierre7PropertyName

        public const string FechaDeCierre7PropertyName = "FechaDeCierre7";

        #endregion //FechaDeCierre7PropertyName
        #region FechaDeCierre8PropertyName

        public const string FechaDeCierre8PropertyName = "FechaDeCierre8";

        #endregion //FechaDeCierre8PropertyName
        #region FechaDeCierre9PropertyName

        public const string FechaDeCierre9PropertyName = "FechaDeCierre9";

        #endregion //FechaDeCierre9PropertyName
        #region FechaDeCierre10PropertyName

        public const string FechaDeCierre10PropertyName = "FechaDeCierre10";

        #endregion //FechaDeCierre10PropertyName
        #region FechaDeCierre11PropertyName

        public const string FechaDeCierre11PropertyName = "FechaDeCierre11";

        #endregion //FechaDeCierre11PropertyName
        #region FechaDeCierre12PropertyName

        public const string FechaDeCierre12PropertyName = "FechaDeCierre12";

        #endregion //FechaDeCierre12PropertyName
        #region Mes1CerradoPropertyName

        public const string Mes1CerradoPropertyName = "Mes1Cerrado";

        #endregion //Mes1CerradoPropertyName
        #region Mes2CerradoPropertyName

        public const string Mes2CerradoPropertyName = "Mes2Cerrado";

        #endregion //Mes2CerradoPropertyName
        #region Mes3CerradoPropertyName

        public const string Mes3CerradoPropertyName = "Mes3Cerrado";

        #endregion //Mes3CerradoPropertyName
        #region Mes4CerradoPropertyName

        public const string Mes4CerradoPropertyName = "Mes4Cerrado";

        #endregion //Mes4CerradoPropertyName
        #region Mes5CerradoPropertyName

        public const string Mes5CerradoPropertyName = "Mes5Cerrado";

        #endregion //Mes5CerradoPropertyName
        #region Mes6CerradoPropertyName

        public const string Mes6CerradoPropertyName = "Mes6Cerrado";

        #endregion //Mes6CerradoPropertyName
        #region Mes7CerradoPropertyName

        public const string Mes7CerradoPropertyName = "Mes7Cerrado";

        #endregion //Mes7CerradoPropertyName
        #region Mes8CerradoPropertyName

        public const string Mes8CerradoPropertyName = "Mes8Cerrado";

        #endregion //Mes8CerradoPropertyName
        #region Mes9CerradoPropertyName

        public const string Mes9CerradoPropertyName = "Mes9Cerrado";

        #endregion //Mes9CerradoPropertyName
        #region Mes10CerradoPropertyName

        public const string Mes10CerradoPropertyName = "Mes10Cerrado";

        #endregion //Mes10CerradoPropertyName
        #region Mes11CerradoPropertyName

        public const string Mes11CerradoPropertyName = "Mes11Cerrado";

        #endregion //Mes11CerradoPropertyName
        #region Mes12CerradoPropertyName

        public const string Mes12CerradoPropertyName = "Mes12Cerrado";

        #endregion //Mes12CerradoPropertyName
        #region SeccionNivelesCuentaPropertyName

        public const string SeccionNivelesCuentaPropertyName = "SeccionNivelesCuenta";

        #endregion //SeccionNivelesCuentaPropertyName
        #region LongitudMaximaCodigoPropertyName

        public const string LongitudMaximaCodigoPropertyName = "LongitudMaximaCodigo";

        #endregion //LongitudMaximaCodigoPropertyName
        #region LongitudActualCodigoPropertyName

        public const string LongitudActualCodigoPropertyName = "LongitudActualCodigo";

        #endregion //LongitudActualCodigoPropertyName
        #region EstructActualCodigoPropertyName

        public const string EstructActualCodigoPropertyName = "EstructActualCodigo";

        #endregion //EstructActualCodigoPropertyName
        #region Nivel1PropertyName

        public const string Nivel1PropertyName = "Nivel1";

        #endregion //Nivel1PropertyName
        #region Nivel2PropertyName

        public const string Nivel2PropertyName = "Nivel2";

        #endregion //Nivel2PropertyName
        #region Nivel3PropertyName

        public const string Nivel3PropertyName = "Nivel3";

        #endregion //Nivel3PropertyName
        #region Nivel4PropertyName

        public const string Nivel4PropertyName = "Nivel4";

        #endregion //Nivel4PropertyName
        #region Nivel5PropertyName

        public const string Nivel5PropertyName = "Nivel5";

        #endregion //Nivel5PropertyName
        #region Nivel6PropertyName

        public const string Nivel6PropertyName = "Nivel6";

        #endregion //Nivel6PropertyName
        #region Nivel7PropertyName

        public const string Nivel7PropertyName = "Nivel7";

        #endregion //Nivel7PropertyName
        #region Nivel8PropertyName

        public const string Nivel8PropertyName = "Nivel8";

        #endregion //Nivel8PropertyName
        #region Nivel9PropertyName

        public const string Nivel9PropertyName = "Nivel9";

        #endregion //Nivel9PropertyName
        #region Nivel10PropertyName

        public const string Nivel10PropertyName = "Nivel10";

        #endregion //Nivel10PropertyName
        #region NombreNivel1PropertyName

        public const string NombreNivel1PropertyName = "NombreNivel1";

        #endregion //NombreNivel1PropertyName
        #region NombreNivel2PropertyName

        public const string NombreNivel2PropertyName = "NombreNivel2";

        #endregion //NombreNivel2PropertyName
        #region NombreNivel3PropertyName

        public const string NombreNivel3PropertyName = "NombreNivel3";

        #endregion //NombreNivel3PropertyName
        #region NombreNivel4PropertyName

        public const string NombreNivel4PropertyName = "NombreNivel4";

        #endregion //NombreNivel4PropertyName
        #region NombreNivel5PropertyName

        public const string NombreNivel5PropertyName = "NombreNivel5";

        #endregion //NombreNivel5PropertyName
        #region NombreNivel6PropertyName

        public const string NombreNivel6PropertyName = "NombreNivel6";

        #endregion //NombreNivel6PropertyName
        #region NombreNivel7PropertyName

        public const string NombreNivel7PropertyName = "NombreNivel7";

        #endregion //NombreNivel7PropertyName
        #region NombreNivel8PropertyName

        public const string NombreNivel8PropertyName = "NombreNivel8";

        #endregion //NombreNivel8PropertyName
        #region NombreNivel9PropertyName

        public const string NombreNivel9PropertyName = "NombreNivel9";

        #endregion //NombreNivel9PropertyName
        #region NombreNivel10PropertyName

        public const string NombreNivel10PropertyName = "NombreNivel10";

        #endregion //NombreNivel10PropertyName
        #region SeccionCuentasInformePropertyName

        public const string SeccionCuentasInformePropertyName = "SeccionCuentasInforme";

        #endregion //SeccionCuentasInformePropertyName
        #region CodigoCuentaCapitalSocialPropertyName

        public const string CodigoCuentaCapitalSocialPropertyName = "CodigoCuentaCapitalSocial";

        #endregion //CodigoCuentaCapitalSocialPropertyName
        #region CodigoCuentaCierreDeEjerciciosAnterioresPropertyName

        public const string CodigoCuentaCierreDeEjerciciosAnterioresPropertyName = "CodigoCuentaCierreDeEjerciciosAnteriores";

        #endregion //CodigoCuentaCierreDeEjerciciosAnterioresPropertyName
        #region CodigoCuentaCierreDelEjercicioPropertyName

        public const string CodigoCuentaCierreDelEjercicioPropertyName = "CodigoCuentaCierreDelEjercicio";

        #endregion //CodigoCuentaCierreDelEjercicioPropertyName
        #region CodigoCuentaDiferenciaEnCalculosReconversionMonetariaPropertyName

        public const string CodigoCuentaDiferenciaEnCalculosReconversionMonetariaPropertyName = "CodigoCuentaDiferenciaEnCalculosReconversionMonetaria";

        #endregion //CodigoCuentaDiferenciaEnCalculosReconversionMonetariaPropertyName
        #region CodigoCuentaSuperavitDeRevaluacionesPropertyName

        public const string CodigoCuentaSuperavitDeRevaluacionesPropertyName = "CodigoCuentaSuperavitDeRevaluaciones";

        #endregion //CodigoCuentaSuperavitDeRevaluacionesPropertyName
        #region NombreOperadorPropertyName

        public const string NombreOperadorPropertyName = "NombreOperador";

        #endregion //NombreOperadorPropertyName
        #region FechaUltimaModificacionPropertyName

        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

        #endregion //FechaUltimaModificacionPropertyName
        #region ConexionNombreEmpresaParaCopiarCatalogoPropertyName

        public const string ConexionNombreEmpresaParaCopiarCatalogoPropertyName = "ConexionNombreEmpresaParaCopiarCatalogo";

        #endregion //ConexionNombreEmpresaParaCopiarCatalogoPropertyName

        #endregion Constantes


        /// <summary>
        /// Used as the caption when a Choose command reports an exception and when OnClosing shows
        /// the validation errors.
        /// </summary>
        public override string ModuleName {
            get { return "Período"; }
        }

        /// <summary>
        /// The setter only writes the model, with no dirty mark or notification. The constructor
        /// overwrites whatever value the initial model had with the company number held in the
        /// global application memory.
        /// </summary>
        public int ConsecutivoCompania {
            get { return Model.ConsecutivoCompania; }
            set {
                if (Model.ConsecutivoCompania != value) {
                    Model.ConsecutivoCompania = value;
                }
            }
        }

        /// <summary>
        /// FindCurrentRecord reads this value from the model it is given and passes it as the key
        /// to the PeriodoGET procedure, so it decides which stored period is reloaded. Like the
        /// other Consecutivo properties, it changes the model silently.
        /// </summary>
        public int ConsecutivoPeriodo {
            get { return Model.ConsecutivoPeriodo; }
            set {
                if (Model.ConsecutivoPeriodo != value) {
                    Model.ConsecutivoPeriodo = value;
                }
            }
        }
        /// <summary>
        /// Each link holds the account record chosen for one report account; null means none is
        /// chosen. The matching Conexion property keeps the model's account number and code in step
        /// with the link, and the matching Codigo setter drops the link when the code becomes
        /// empty.
        /// </summary>
        private FkCuentaViewModel _ConexionCodigoCuentaCapitalSocial;
        private FkCuentaViewModel _ConexionCodigoCuentaCierreDeEjerciciosAnteriores;
        private FkCuentaViewModel _ConexionCodigoCuentaCierreDelEjercicio;
        private FkCuentaViewModel _ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria;
        private FkCuentaViewModel _ConexionCodigoCuentaSuperavitDeRevaluaciones;

        /// <summary>
        /// Level helper built in the constructor from the ten lengths and names. The length, mask
        /// and code-adjusting members all dereference it, so it must exist before any binding reads
        /// them. ActualizaLongitudYEstructuraActualDelCodigo refills it in place after every level
        /// or trailing-zero change.
        /// </summary>
        private LibLevel _NivelesLocal;
        /// <summary>
        /// Starts true, and only InitializeViewModelParaDefinirCuentasInformes sets it false. While
        /// false, SelectedTab points at the report-accounts tab and IsEnabledForAction turns off.
        /// </summary>
        private bool _IsVisibleParaDefinirCuentasInformes = true;

        private bool vUsaAuxiliares;
        private bool vUsaCentroDeCostos;
        private bool vUsaCostoDeVentas;
        private bool vUsaModuloDeActivoFijo;
        private bool vUsaEstructuraDeCostos;

        private bool vCompaniaActualUsaAuxiliares;
        private bool vCompaniaActualUsaCentroDeCostos;
        private bool vCompaniaActualUsaCostoDeVentas;
        private bool vCompaniaActualUsaModuloDeActivoFijo;
        private bool vCompaniaActualUsaEstructuraDeCostos;

        /// <summary>
        /// Source of the level combo for entries. NivelesParaCombo replaces it with a fresh
        /// collection on every change to a level length or name.
        /// </summary>
        private ObservableCollection<LibItemRelatedStrings> _ArrayNivelParaAsientos;

        /// <summary>
        /// Holds the same items as ArrayNivelParaAsientos, but a separate NivelesParaCombo call
        /// builds it, so the two combos never share one collection instance.
        /// </summary>
        private ObservableCollection<LibItemRelatedStrings> _ArrayNivelParaImpresion;

        /// <summary>
        /// Backing value for ActivarModuloCostoDeVenta, which OnClosing reads to decide whether the
        /// form may close without an accepted dialog.
        /// </summary>
        private bool _ActivarModuloCostoDeVenta;

        protected override void InitializeDetails() {
        }
        #region Propiedades

        #region FechaDeApertura

        /// <summary>
        /// Required, and also checked by FechaDeAperturaValidating. The grid attribute shows the
        /// date as day/month/year in list views and printouts.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Fecha de Apertura es requerido.")]
        [LibCustomValidation("FechaDeAperturaValidating")]
        [LibGridColum("Fecha de Apertura", eGridColumType.Date, BindingStringFormat = "dd/MM/yyyy", WidthForPrinting = 20)]
        public DateTime FechaDeApertura {
            get { return Model.FechaDeApertura; }
            set {
                if (Model.FechaDeApertura != value) {
                    Model.FechaDeApertura = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaDeAperturaPropertyName);
                }
            }
        }

        #endregion //FechaDeApertura

        #region PeriodoCerrado

        /// <summary>
        /// Writes the model without marking the record dirty or notifying, so code that sets it
        /// does not refresh IsVisiblePeriodoCerrado, which reads the same model field.
        /// </summary>
        public bool PeriodoCerrado {
            get { return Model.PeriodoCerradoAsBool; }
            set {
                if (Model.PeriodoCerradoAsBool != value) {
                    Model.PeriodoCerradoAsBool = value;
                }
            }
        }

        #endregion //PeriodoCerrado

        #region TipoDeNumeracion

        /// <summary>
        /// New periods get ConsecutivoDiario from InitializeLookAndFeel; the choices offered come
        /// from ArrayTipoNumeracionComprobante.
        /// </summary>
        public eTipoNumeracionComprobante TipoDeNumeracion {
            get { return Model.TipoDeNumeracionAsEnum; }
            set {
                if (Model.TipoDeNumeracionAsEnum != value) {
                    Model.TipoDeNumeracionAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(TipoDeNumeracionPropertyName);
                }
            }
        }

        #endregion //TipoDeNumeracion

        #region CopiarCatalogoExistente

        /// <summary>
        /// Besides its own name, the setter announces every computed property derived from this
        /// flag, since those getters read it and the view has no other way to learn they changed.
        /// While the flag is true, every level and level-name validator returns success at once.
        /// </summary>
        public bool CopiarCatalogoExistente {
            get { return Model.CopiarCatalogoExistenteAsBool; }
            set {
                if (Model.CopiarCatalogoExistenteAsBool != value) {
                    Model.CopiarCatalogoExistenteAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(CopiarCatalogoExistentePropertyName);
                    RaisePropertyChanged(() => IsEnabledNombreEmpresa);
                    RaisePropertyChanged(() => IsEnabledTabNivelesDeCuentas);
                    RaisePropertyChanged(() => IsEnabledTabCuentasDeInformes);
                    RaisePropertyChanged(() => IsEnabledNivelParaAsientos);
                    RaisePropertyChanged(() => IsEnabledNivelParaImpresion);
                    RaisePropertyChanged(() => IsEnabledUsaCuentaConCerosALaDerecha);
                }

            }
        }
        #endregion //CopiarCatalogoExistente

        #region ConsecutivoEmpresaParaCopiarCatalogo

        /// <summary>
        /// This property and the five Copiar flags below write straight to the model with no dirty
        /// mark and no notification, so a change made from code is not echoed to the view.
        /// </summary>
        public int ConsecutivoEmpresaParaCopiarCatalogo {
            get { return Model.ConsecutivoEmpresaParaCopiarCatalogo; }
            set {
                if (Model.ConsecutivoEmpresaParaCopiarCatalogo != value) {
                    Model.ConsecutivoEmpresaParaCopiarCatalogo = value;
                }
            }
        }
        #endregion //ConsecutivoEmpresaParaCopiarCatalogo

        #region CopiarAuxiliares

        public bool CopiarAuxiliares {
            get { return Model.CopiarAuxiliaresAsBool; }
            set {
                if (Model.CopiarAuxiliaresAsBool != value) {
                    Model.CopiarAuxiliaresAsBool = value;
                }
            }
        }

        #endregion //CopiarAuxiliares

        #region CopiarCentrosDeCostos

        public bool CopiarCentrosDeCostos {
            get { return Model.CopiarCentrosDeCostosAsBool; }
            set {
                if (Model.CopiarCentrosDeCostosAsBool != value) {
                    Model.CopiarCentrosDeCostosAsBool = value;
                }
            }
        }

        #endregion //CopiarCentrosDeCostos

        #region CopiarGrupoDeInventarios

        public bool CopiarGrupoDeInventarios {
            get { return Model.CopiarGrupoDeInventariosAsBool; }
            set {
                if (Model.CopiarGrupoDeInventariosAsBool != value) {
                    Model.CopiarGrupoDeInventariosAsBool = value;
                }
            }
        }

        #endregion //CopiarGrupoDeInventarios

        #region CopiarGrupoDeActivoFijo

        public bool CopiarGrupoDeActivoFijo {
            get { return Model.CopiarGrupoDeActivoFijoAsBool; }
            set {
                if (Model.CopiarGrupoDeActivoFijoAsBool != value) {
                    Model.CopiarGrupoDeActivoFijoAsBool = value;
                }
            }
        }

        #endregion //CopiarGrupoDeActivoFijo

        #region CopiarEstructuraDeCosto

        public bool CopiarEstructuraDeCosto {
            get { return Model.CopiarEstructuraDeCostoAsBool; }
            set {
                if (Model.CopiarEstructuraDeCostoAsBool != value) {
                    Model.CopiarEstructuraDeCostoAsBool = value;
                }
            }
        }

        #endregion //CopiarEstructuraDeCosto

        #region NumeroNivelParaAsientos
        /// <summary>
        /// Holds the DbValue of the item picked in ArrayNivelParaAsientos, so its values run from 2
        /// up to the last configured level. InitializeLookAndFeel sets 2 for a new period, and the
        /// setter raises no notification.
        /// </summary>
        public int NumeroNivelParaAsientos {
            get { return Model.NumeroNivelParaAsientos; }
            set {
                if (Model.NumeroNivelParaAsientos != value) {
                    Model.NumeroNivelParaAsientos = value;
                }
            }
        }
        #endregion //NumeroNivelParaAsientos

        #region NumeroNivelParaImpresion
        /// <summary>
        /// Same range and default as NumeroNivelParaAsientos, but its items come from
        /// ArrayNivelParaImpresion.
        /// </summary>
        public int NumeroNivelParaImpresion {
            get { return Model.NumeroNivelParaImpresion; }
            set {
                if (Model.NumeroNivelParaImpresion != value) {
                    Model.NumeroNivelParaImpresion = value;
                }
            }
        }
        #endregion //NumeroNivelParaImpresion
        
        #region CuentaConCerosALaDerecha

        /// <summary>
        /// Toggling the flag calls ActualizaLongitudYEstructuraActualDelCodigo, which pushes the
        /// flag into _NivelesLocal and re-adjusts the five report-account codes. Each stored code
        /// is therefore reshaped at once to the new trailing-zero rule.
        /// </summary>
        public bool CuentaConCerosALaDerecha {
            get { return Model.CuentaConCerosALaDerechaAsBool; }
            set {
                if (Model.CuentaConCerosALaDerechaAsBool != value) {
                    Model.CuentaConCerosALaDerechaAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(CuentaConCerosALaDerechaPropertyName);
                    ActualizaLongitudYEstructuraActualDelCodigo();
                }
            }
        }

        #endregion //CuentaConCerosALaDerecha

        #region Mes1Cerrado

        /// <summary>
        /// Months 1 to 12 each have one such flag. The setter marks the record dirty and notifies
        /// only its own name, and the matching IsVisibleMesCerradoN getter reads the same value.
        /// </summary>
        public bool Mes1Cerrado {
            get { return Model.Mes1CerradoAsBool; }
            set {
                if (Model.Mes1CerradoAsBool != value) {
                    Model.Mes1CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes1CerradoPropertyName);
                }

            }
        }

        #endregion //Mes1Cerrado

        #region Mes2Cerrado

        public bool Mes2Cerrado {
            get { return Model.Mes2CerradoAsBool; }
            set {
                if (Model.Mes2CerradoAsBool != value) {
                    Model.Mes2CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes2CerradoPropertyName);
                }

            }
        }

        #endregion //Mes2Cerrado

        #region Mes3Cerrado

        public bool Mes3Cerrado {
            get { return Model.Mes3CerradoAsBool; }
            set {
                if (Model.Mes3CerradoAsBool != value) {
                    Model.Mes3CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes3CerradoPropertyName);
                }

            }
        }

        #endregion //Mes3Cerrado

        #region Mes4Cerrado

        public bool Mes4Cerrado {
            get { return Model.Mes4CerradoAsBool; }
            set {
                if (Model.Mes4CerradoAsBool != value) {
                    Model.Mes4CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes4CerradoPropertyName);
                }

            }
        }

        #endregion //Mes4Cerrado

        #region Mes5Cerrado

        public bool Mes5Cerrado {
            get { return Model.Mes5CerradoAsBool; }
            set {
                if (Model.Mes5CerradoAsBool != value) {
                    Model.Mes5CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes5CerradoPropertyName);
                }
            }
        }

        #endregion //Mes5Cerrado

        #region Mes6Cerrado

        public bool Mes6Cerrado {
            get { return Model.Mes6CerradoAsBool; }
            set {
                if (Model.Mes6CerradoAsBool != value) {
                    Model.Mes6CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes6CerradoPropertyName);
                }

            }
        }

        #endregion //Mes6Cerrado

        #region Mes7Cerrado

        public bool Mes7Cerrado {
            get { return Model.Mes7CerradoAsBool; }
            set {
                if (Model.Mes7CerradoAsBool != value) {
                    Model.Mes7CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes7CerradoPropertyName);
                }

            }
        }

        #endregion //Mes7Cerrado

        #region Mes8Cerrado

        public bool Mes8Cerrado {
            get { return Model.Mes8CerradoAsBool; }
            set {
                if (Model.Mes8CerradoAsBool != value) {
                    Model.Mes8CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes8CerradoPropertyName);
                }

            }
        }

        #endregion //Mes8Cerrado

        #region Mes9Cerrado

        public bool Mes9Cerrado {
            get { return Model.Mes9CerradoAsBool; }
            set {
                if (Model.Mes9CerradoAsBool != value) {
                    Model.Mes9CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes9CerradoPropertyName);
                }

            }
        }

        #endregion //Mes9Cerrado

        #region Mes10Cerrado

        public bool Mes10Cerrado {
            get { return Model.Mes10CerradoAsBool; }
            set {
                if (Model.Mes10CerradoAsBool != value) {
                    Model.Mes10CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes10CerradoPropertyName);
                }

            }
        }

        #endregion //Mes10Cerrado

        #region Mes11Cerrado

        public bool Mes11Cerrado {
            get { return Model.Mes11CerradoAsBool; }
            set {
                if (Model.Mes11CerradoAsBool != value) {
                    Model.Mes11CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes11CerradoPropertyName);
                }

            }
        }

        #endregion //Mes11Cerrado

        #region Mes12Cerrado

        public bool Mes12Cerrado {
            get { return Model.Mes12CerradoAsBool; }
            set {
                if (Model.Mes12CerradoAsBool != value) {
                    Model.Mes12CerradoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(Mes12CerradoPropertyName);
                }

            }
        }

        #endregion //Mes12Cerrado


        #region LongitudMaximaCodigo

        /// <summary>
        /// This is display text, not a number: the helper's MaxLength followed by " Caracteres", so
        /// a maximum of 12 reads "12 Caracteres". The level validators compare against the same
        /// MaxLength.
        /// </summary>
        public string LongitudMaximaCodigo {
            get { return _NivelesLocal.MaxLength.ToStr() + " Caracteres"; }
        }

        #endregion //LongitudMaximaCodigo

        #region LongitudActualCodigo

        /// <summary>
        /// Built like LongitudMaximaCodigo, but from the helper's CodeLength. Each Nivel setter
        /// raises this name after refilling the helper, so the text shown reflects the new lengths.
        /// </summary>
        public string LongitudActualCodigo {
            get { return _NivelesLocal.CodeLength().ToStr() + " Caracteres"; }
        }

        #endregion //LongitudActualCodigo

        #region EstructActualCodigo

        /// <summary>
        /// Mask text from the helper for the current levels; the Nivel setters refresh it the same
        /// way as LongitudActualCodigo.
        /// </summary>
        public string EstructActualCodigo {
            get { return _NivelesLocal.CodeMask(); }
        }

        #endregion //EstructActualCodigo

        #region Nivel1

        /// <summary>
        /// The steps run in a fixed order: store and notify, rebuild both level combos, refill the
        /// helper and re-adjust the account codes, and only then announce the mask and length.
        /// Those two getters read the helper and would show the old structure if announced earlier.
        /// Nivel2 to Nivel10 follow the same sequence.
        /// </summary>
        [LibCustomValidation("Nivel1Validating")]
        public int Nivel1 {
            get { return Model.Nivel1; }
            set {
                if (Model.Nivel1 != value) {
                    Model.Nivel1 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel1PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel1

        #region Nivel2

        /// <summary>
        /// Nivel1 to Nivel3 have no guard against clearing; instead, their validators reject any
        /// value below 1.
        /// </summary>
        [LibCustomValidation("Nivel2Validating")]
        public int Nivel2 {
            get { return Model.Nivel2; }
            set {
                if (Model.Nivel2 != value) {
                    Model.Nivel2 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel2PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel2

        #region Nivel3

        /// <summary>
        /// Nivel3 also announces IsEnabledNivel4, because IsEnabledLogitudNivel enables level 4
        /// only while this length is above zero.
        /// </summary>
        [LibCustomValidation("Nivel3Validating")]
        public int Nivel3 {
            get { return Model.Nivel3; }
            set {
                if (Model.Nivel3 != value) {
                    Model.Nivel3 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel3PropertyName);
                    RaisePropertyChanged(() => IsEnabledNivel4);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel3

        #region Nivel4

        [LibCustomValidation("Nivel4Al10Validating")]
        public int Nivel4 {
            get { return Model.Nivel4; }
            set {
                if (Model.Nivel4 != value) {
                    // Lengths can only be cleared from the deepest used level upward. With Nivel4
                    // = 2 and Nivel5 = 3, assigning 0 here returns early and leaves 2, with no
                    // dirty mark or notification; Nivel5 must be zeroed first. Any non-zero value
                    // is accepted regardless of Nivel5.
                    if (Model.Nivel5>0 && value==0){ //si Nivel5 esta diligenciado, se mantien el anterior valor.
                        return;
                    }
                    Model.Nivel4 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel4PropertyName);
                    // Announces IsEnabledNivel5, whose enabled state depends on this length being
                    // above zero; each deeper setter does the same for the next level.
                    RaisePropertyChanged(() => IsEnabledNivel5);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel4

        #region Nivel5

        [LibCustomValidation("Nivel4Al10Validating")]
        public int Nivel5 {
            get { return Model.Nivel5; }
            set {
                if (Model.Nivel5 != value) {
                    if (Model.Nivel6 > 0 && value == 0) { //si Nivel6 esta diligenciado, se mantien el anterior valor.
                        return;
                    }
                    Model.Nivel5 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel5PropertyName);
                    RaisePropertyChanged(() => IsEnabledNivel6);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel5

        #region Nivel6

        [LibCustomValidation("Nivel4Al10Validating")]
        public int Nivel6 {
            get { return Model.Nivel6; }
            set {
                if (Model.Nivel6 != value) {
                    if (Model.Nivel7 > 0 && value == 0) { //si Nivel7 esta diligenciado, se mantien el anterior valor.
                        return;
                    }
                    Model.Nivel6 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel6PropertyName);
                    RaisePropertyChanged(() => IsEnabledNivel7);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel6

        #region Nivel7

        [LibCustomValidation("Nivel4Al10Validating")]
        public int Nivel7 {
            get { return Model.Nivel7; }
            set {
                if (Model.Nivel7 != value) {
                    if (Model.Nivel8 > 0 && value == 0) { //si Nivel8 esta diligenciado, se mantien el anterior valor.
                        return;
                    }
                    Model.Nivel7 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel7PropertyName);
                    RaisePropertyChanged(() => IsEnabledNivel8);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel7

        #region Nivel8

        [LibCustomValidation("Nivel4Al10Validating")]
        public int Nivel8 {
            get { return Model.Nivel8; }
            set {
                if (Model.Nivel8 != value) {
                    if (Model.Nivel9 > 0 && value == 0) { //si Nivel9 esta diligenciado, se mantien el anterior valor.
                        return;
                    }
                    Model.Nivel8 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel8PropertyName);
                    RaisePropertyChanged(() => IsEnabledNivel9);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel8

        #region Nivel9

        [LibCustomValidation("Nivel4Al10Validating")]
        public int Nivel9 {
            get { return Model.Nivel9; }
            set {
                if (Model.Nivel9 != value) {
                    if (Model.Nivel10 > 0 && value == 0) { //si Nivel10 esta diligenciado, se mantien el anterior valor.
                        return;
                    }
                    Model.Nivel9 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel9PropertyName);
                    RaisePropertyChanged(() => IsEnabledNivel10);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel9

        #region Nivel10

        /// <summary>
        /// The last level has no deeper one to protect, so it lacks the clearing guard and the
        /// follow-up IsEnabled notification found in Nivel4 to Nivel9.
        /// </summary>
        [LibCustomValidation("Nivel4Al10Validating")]
        public int Nivel10 {
            get { return Model.Nivel10; }
            set {
                if (Model.Nivel10 != value) {
                    Model.Nivel10 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Nivel10PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                    ActualizaLongitudYEstructuraActualDelCodigo();
                    RaisePropertyChanged(EstructActualCodigoPropertyName);
                    RaisePropertyChanged(LongitudActualCodigoPropertyName);
                }
            }
        }

        #endregion //Nivel10

        #region NombreNivel1

        /// <summary>
        /// All ten names are marked required, and each has its own repeated-name validator.
        /// Changing a name rebuilds both combos, whose items show the names. The helper, however,
        /// takes the new name only at its next refill by
        /// ActualizaLongitudYEstructuraActualDelCodigo.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Nombre Nivel 1 es requerido.")]
        [LibCustomValidation("NombreNivel1Validating")]
        public string NombreNivel1 {
            get { return Model.NombreNivel1; }
            set {
                if (Model.NombreNivel1 != value) {
                    Model.NombreNivel1 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel1PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel1

        #region NombreNivel2

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 2 es requerido.")]
        [LibCustomValidation("NombreNivel2Validating")]
        public string NombreNivel2 {
            get { return Model.NombreNivel2; }
            set {
                if (Model.NombreNivel2 != value) {
                    Model.NombreNivel2 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel2PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel2

        #region NombreNivel3

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 3 es requerido.")]
        [LibCustomValidation("NombreNivel3Validating")]
        public string NombreNivel3 {
            get { return Model.NombreNivel3; }
            set {
                if (Model.NombreNivel3 != value) {
                    Model.NombreNivel3 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel3PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel3

        #region NombreNivel4

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 4 es requerido.")]
        [LibCustomValidation("NombreNivel4Validating")]
        public string NombreNivel4 {
            get { return Model.NombreNivel4; }
            set {
                if (Model.NombreNivel4 != value) {
                    Model.NombreNivel4 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel4PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel4

        #region NombreNivel5

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 5 es requerido.")]
        [LibCustomValidation("NombreNivel5Validating")]
        public string NombreNivel5 {
            get { return Model.NombreNivel5; }
            set {
                if (Model.NombreNivel5 != value) {
                    Model.NombreNivel5 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel5PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel5

        #region NombreNivel6

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 6 es requerido.")]
        [LibCustomValidation("NombreNivel6Validating")]
        public string NombreNivel6 {
            get { return Model.NombreNivel6; }
            set {
                if (Model.NombreNivel6 != value) {
                    Model.NombreNivel6 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel6PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel6

        #region NombreNivel7

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 7 es requerido.")]
        [LibCustomValidation("NombreNivel7Validating")]
        public string NombreNivel7 {
            get { return Model.NombreNivel7; }
            set {
                if (Model.NombreNivel7 != value) {
                    Model.NombreNivel7 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel7PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel7

        #region NombreNivel8

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 8 es requerido.")]
        [LibCustomValidation("NombreNivel8Validating")]
        public string NombreNivel8 {
            get { return Model.NombreNivel8; }
            set {
                if (Model.NombreNivel8 != value) {
                    Model.NombreNivel8 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel8PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel8

        #region NombreNivel9

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 9 es requerido.")]
        [LibCustomValidation("NombreNivel9Validating")]
        public string NombreNivel9 {
            get { return Model.NombreNivel9; }
            set {
                if (Model.NombreNivel9 != value) {
                    Model.NombreNivel9 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel9PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel9

        #region NombreNivel10

        [LibRequired(ErrorMessage = "El campo Nombre Nivel 10 es requerido.")]
        [LibCustomValidation("NombreNivel10Validating")]
        public string NombreNivel10 {
            get { return Model.NombreNivel10; }
            set {
                if (Model.NombreNivel10 != value) {
                    Model.NombreNivel10 = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreNivel10PropertyName);
                    ActualizaComboBoxDeNivelesParaAsientos();
                    ActualizaComboBoxDeNivelesParaImpresion();
                }
            }
        }

        #endregion //NombreNivel10

        #region CodigoCuentaCapitalSocial

        /// <summary>
        /// Account number of the linked record, which ReloadRelatedConnections searches by. The
        /// Conexion setter writes the model directly and bypasses this setter, and the number is
        /// zero after the link is cleared.
        /// </summary>
        public int ConsecutivoCuentaCapitalSocial {
            get { return Model.ConsecutivoCuentaCapitalSocial; }
            set {
                if (Model.ConsecutivoCuentaCapitalSocial != value) {
                    Model.ConsecutivoCuentaCapitalSocial = value;
                }
            }
        }

        /// <summary>
        /// The change test compares the raw input, but the model receives the code as reshaped by
        /// the helper's AdjustCode. When the stored result is empty, the link is dropped; the
        /// Conexion setter then zeroes the account number and writes string.Empty back here. Once
        /// the model already holds an empty string, the change test ends that chain.
        /// </summary>
        [LibCustomValidation("CodigoCuentaCapitalSocialValidating")]
        public string CodigoCuentaCapitalSocial {
            get { return Model.CodigoCuentaCapitalSocial; }
            set {
                if (Model.CodigoCuentaCapitalSocial != value) {
                    Model.CodigoCuentaCapitalSocial = _NivelesLocal.AdjustCode(value);
                    IsDirty = true;
                    RaisePropertyChanged(CodigoCuentaCapitalSocialPropertyName);
                    if (CodigoCuentaCapitalSocial.IsNullOrEmpty(true)) {
                        ConexionCodigoCuentaCapitalSocial = null;
                    }
                }
            }
        }
        #endregion //CodigoCuentaCapitalSocial

        #region CodigoCuentaCierreDeEjerciciosAnteriores

        /// <summary>
        /// The four report accounts below repeat the CapitalSocial pattern: a silent account-number
        /// property, plus a code property that reshapes the code, is validated, and drops its link
        /// when emptied.
        /// </summary>
        public int ConsecutivoCuentaCierreDeEjerciciosAnteriores {
            get { return Model.ConsecutivoCuentaCierreDeEjerciciosAnteriores; }
            set {
                if (Model.ConsecutivoCuentaCierreDeEjerciciosAnteriores != value) {
                    Model.ConsecutivoCuentaCierreDeEjerciciosAnteriores = value;
                }
            }
        }

        [LibCustomValidation("CodigoCuentaCierreDeEjerciciosAnterioresValidating")]
        public string CodigoCuentaCierreDeEjerciciosAnteriores {
            get { return Model.CodigoCuentaCierreDeEjerciciosAnteriores; }
            set {
                if (Model.CodigoCuentaCierreDeEjerciciosAnteriores != value) {
                    // Reshaped by the same helper as the other codes, so a later level change
                    // re-adjusts it too.
                    Model.CodigoCuentaCierreDeEjerciciosAnteriores = _NivelesLocal.AdjustCode(value);
                    IsDirty = true;
                    RaisePropertyChanged(CodigoCuentaCierreDeEjerciciosAnterioresPropertyName);
                    if (CodigoCuentaCierreDeEjerciciosAnteriores.IsNullOrEmpty(true)) {
                        ConexionCodigoCuentaCierreDeEjerciciosAnteriores = null;
                    }
                }
            }
        }
        #endregion //CodigoCuentaCierreDeEjerciciosAnteriores

        #region CodigoCuentaCierreDelEjercicio

        public int ConsecutivoCuentaCierreDelEjercicio {
            get { return Model.ConsecutivoCuentaCierreDelEjercicio; }
            set {
                if (Model.ConsecutivoCuentaCierreDelEjercicio != value) {
                    Model.ConsecutivoCuentaCierreDelEjercicio = value;
                }
            }
        }

        [LibCustomValidation("CodigoCuentaCierreDelEjercicioValidating")]
        public string CodigoCuentaCierreDelEjercicio {
            get { return Model.CodigoCuentaCierreDelEjercicio; }
            set {
                if (Model.CodigoCuentaCierreDelEjercicio != value) {
                    // Stored reshaped; emptying it clears the closing-year link and its account
                    // number.
                    Model.CodigoCuentaCierreDelEjercicio = _NivelesLocal.AdjustCode(value);
                    IsDirty = true;
                    RaisePropertyChanged(CodigoCuentaCierreDelEjercicioPropertyName);
                    if (CodigoCuentaCierreDelEjercicio.IsNullOrEmpty(true)) {
                        ConexionCodigoCuentaCierreDelEjercicio = null;
                    }
                }
            }
        }

        #endregion //CodigoCuentaCierreDelEjercicio

        #region CodigoCuentaDiferenciaEnCalculosReconversionMonetaria

        public int ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria {
            get { return Model.ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria; }
            set {
                if (Model.ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria != value) {
                    Model.ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria = value;
                }
            }
        }

        [LibCustomValidation("CodigoCuentaDiferenciaEnCalculosReconversionMonetariaValidating")]
        public string CodigoCuentaDiferenciaEnCalculosReconversionMonetaria {
            get { return Model.CodigoCuentaDiferenciaEnCalculosReconversionMonetaria; }
            set {
                if (Model.CodigoCuentaDiferenciaEnCalculosReconversionMonetaria != value) {
                    // Stored reshaped, and it is validated in Consultar like the other
                    // report-account codes.
                    Model.CodigoCuentaDiferenciaEnCalculosReconversionMonetaria = _NivelesLocal.AdjustCode(value);
                    IsDirty = true;
                    RaisePropertyChanged(CodigoCuentaDiferenciaEnCalculosReconversionMonetariaPropertyName);
                    if (CodigoCuentaDiferenciaEnCalculosReconversionMonetaria.IsNullOrEmpty(true)) {
                        ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria = null;
                    }
                }
            }
        }
        #endregion //CodigoCuentaDiferenciaEnCalculosReconversionMonetaria

        #region CodigoCuentaSuperavitDeRevaluaciones

        public int ConsecutivoCuentaSuperavitDeRevaluaciones {
            get { return Model.ConsecutivoCuentaSuperavitDeRevaluaciones; }
            set {
                if (Model.ConsecutivoCuentaSuperavitDeRevaluaciones != value) {
                    Model.ConsecutivoCuentaSuperavitDeRevaluaciones = value;
                }
            }
        }

        [LibCustomValidation("CodigoCuentaSuperavitDeRevaluacionesValidating")]
        public string CodigoCuentaSuperavitDeRevaluaciones {
            get { return Model.CodigoCuentaSuperavitDeRevaluaciones; }
            set {
                if (Model.CodigoCuentaSuperavitDeRevaluaciones != value) {
                    // Stored reshaped; its field is shown only when
                    // IsVisibleCodigoCuentaSuperavitDeRevaluaciones holds.
                    Model.CodigoCuentaSuperavitDeRevaluaciones = _NivelesLocal.AdjustCode(value);
                    IsDirty = true;
                    RaisePropertyChanged(CodigoCuentaSuperavitDeRevaluacionesPropertyName);
                    if (CodigoCuentaSuperavitDeRevaluaciones.IsNullOrEmpty(true)) {
                        ConexionCodigoCuentaSuperavitDeRevaluaciones = null;
                    }
                }
            }
        }
        #endregion //CodigoCuentaSuperavitDeRevaluaciones

        #region NombreOperador

        /// <summary>
        /// NombreOperador and FechaUltimaModificacion are plain model wrappers that mark the record
        /// dirty on change; nothing in this class fills them.
        /// </summary>
        public string NombreOperador {
            get { return Model.NombreOperador; }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        #endregion //NombreOperador

        #region FechaUltimaModificacion

        public DateTime FechaUltimaModificacion {
            get { return Model.FechaUltimaModificacion; }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        #endregion //FechaUltimaModificacion

        #endregion //Propiedades
        #region Propiedades Input

        /// <summary>
        /// Returns every enum value, fetched anew on each read, in the order the enum helper
        /// returns them.
        /// </summary>
        public eTipoNumeracionComprobante[] ArrayTipoNumeracionComprobante {
            get { return LibEnumHelper<eTipoNumeracionComprobante>.GetValuesInArray(); }
        }

        /// <summary>
        /// The setter has no equality test, so every assignment notifies the view, including the
        /// rebuild after each level change.
        /// </summary>
        public ObservableCollection<LibItemRelatedStrings> ArrayNivelParaAsientos {
            get { return _ArrayNivelParaAsientos; }
            set {
                _ArrayNivelParaAsientos = value;
                RaisePropertyChanged(() => ArrayNivelParaAsientos);
            }
        }

        public ObservableCollection<LibItemRelatedStrings> ArrayNivelParaImpresion {
            get { return _ArrayNivelParaImpresion; }
            set {
                _ArrayNivelParaImpresion = value;
                RaisePropertyChanged(() => ArrayNivelParaImpresion);
            }
        }
        #endregion
        #region Propiedades de Relación

        /// <summary>
        /// When a different link arrives, it is stored and the code name is announced. A non-null
        /// link copies its account number to the model, and copies its code through the Codigo
        /// setter, which reshapes the code and marks the record dirty. The null block stands
        /// outside the change test, so any null assignment, even a repeated one, zeroes the account
        /// number and clears the code. Example: a lookup that yields no account sets the link to
        /// null and empties the stored code.
        /// </summary>
        public FkCuentaViewModel ConexionCodigoCuentaCapitalSocial {
            get {
                return _ConexionCodigoCuentaCapitalSocial;
            }
            set {
                if (_ConexionCodigoCuentaCapitalSocial != value) {
                    _ConexionCodigoCuentaCapitalSocial = value;
                    RaisePropertyChanged(CodigoCuentaCapitalSocialPropertyName);
                    if (ConexionCodigoCuentaCapitalSocial != null) {
                        Model.ConsecutivoCuentaCapitalSocial = ConexionCodigoCuentaCapitalSocial.Consecutivo;
                        CodigoCuentaCapitalSocial = ConexionCodigoCuentaCapitalSocial.Codigo;
                    }

                } if (_ConexionCodigoCuentaCapitalSocial == null) {
                    Model.ConsecutivoCuentaCapitalSocial = 0;
                    CodigoCuentaCapitalSocial = string.Empty;
                }
            }
        }

        /// <summary>
        /// Same link pattern as ConexionCodigoCuentaCapitalSocial, for the account of closings from
        /// earlier years.
        /// </summary>
        public FkCuentaViewModel ConexionCodigoCuentaCierreDeEjerciciosAnteriores {
            get {
                return _ConexionCodigoCuentaCierreDeEjerciciosAnteriores;
            }
            set {
                if (_ConexionCodigoCuentaCierreDeEjerciciosAnteriores != value) {
                    _ConexionCodigoCuentaCierreDeEjerciciosAnteriores = value;
                    RaisePropertyChanged(CodigoCuentaCierreDeEjerciciosAnterioresPropertyName);
                    if (ConexionCodigoCuentaCierreDeEjerciciosAnteriores != null) {
                        Model.ConsecutivoCuentaCierreDeEjerciciosAnteriores = ConexionCodigoCuentaCierreDeEjerciciosAnteriores.Consecutivo;
                        CodigoCuentaCierreDeEjerciciosAnteriores = ConexionCodigoCuentaCierreDeEjerciciosAnteriores.Codigo;
                    }

                } if (_ConexionCodigoCuentaCierreDeEjerciciosAnteriores == null) {
                    Model.ConsecutivoCuentaCierreDeEjerciciosAnteriores = 0;
                    CodigoCuentaCierreDeEjerciciosAnteriores = string.Empty;
                }
            }
        }

        /// <summary>
        /// Same link pattern, for the account that receives the current year's closing.
        /// </summary>
        public FkCuentaViewModel ConexionCodigoCuentaCierreDelEjercicio {
            get {
                return _ConexionCodigoCuentaCierreDelEjercicio;
            }
            set {
                if (_ConexionCodigoCuentaCierreDelEjercicio != value) {
                    _ConexionCodigoCuentaCierreDelEjercicio = value;
                    RaisePropertyChanged(CodigoCuentaCierreDelEjercicioPropertyName);
                    if (ConexionCodigoCuentaCierreDelEjercicio != null) {
                        Model.ConsecutivoCuentaCierreDelEjercicio = ConexionCodigoCuentaCierreDelEjercicio.Consecutivo;
                        CodigoCuentaCierreDelEjercicio = ConexionCodigoCuentaCierreDelEjercicio.Codigo;
                    }

                } if (_ConexionCodigoCuentaCierreDelEjercicio == null) {
                    Model.ConsecutivoCuentaCierreDelEjercicio = 0;
                    CodigoCuentaCierreDelEjercicio = string.Empty;
                }
            }
        }

        public FkCuentaViewModel ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria {
            get {
                return _ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria;
            }
            set {
                if (_ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria != value) {
                    _ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria = value;
                    RaisePropertyChanged(CodigoCuentaDiferenciaEnCalculosReconversionMonetariaPropertyName);
                    if (ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria != null) {
                        Model.ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria = ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria.Consecutivo;
                        CodigoCuentaDiferenciaEnCalculosReconversionMonetaria = ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria.Codigo;
                    }
                }
                if (_ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria == null) {
                    Model.ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria = 0;
                    CodigoCuentaDiferenciaEnCalculosReconversionMonetaria = string.Empty;
                }
            }
        }

        /// <summary>
        /// Same link pattern; its code field is shown only when
        /// IsVisibleCodigoCuentaSuperavitDeRevaluaciones holds.
        /// </summary>
        public FkCuentaViewModel ConexionCodigoCuentaSuperavitDeRevaluaciones {
            get {
                return _ConexionCodigoCuentaSuperavitDeRevaluaciones;
            }
            set {
                if (_ConexionCodigoCuentaSuperavitDeRevaluaciones != value) {
                    _ConexionCodigoCuentaSuperavitDeRevaluaciones = value;
                    RaisePropertyChanged(CodigoCuentaSuperavitDeRevaluacionesPropertyName);
                    if (ConexionCodigoCuentaSuperavitDeRevaluaciones != null) {
                        Model.ConsecutivoCuentaSuperavitDeRevaluaciones = ConexionCodigoCuentaSuperavitDeRevaluaciones.Consecutivo;
                        CodigoCuentaSuperavitDeRevaluaciones = ConexionCodigoCuentaSuperavitDeRevaluaciones.Codigo;
                    }

                } if (_ConexionCodigoCuentaSuperavitDeRevaluaciones == null) {
                    Model.ConsecutivoCuentaSuperavitDeRevaluaciones = 0;
                    CodigoCuentaSuperavitDeRevaluaciones = string.Empty;
                }
            }
        }
        #endregion //Propiedades de Relación
        #region Relay Commands
        public RelayCommand<string> ChooseNombreEmpresaParaCopiarCatalogoCommand { get; private set; }

        /// <summary>
        /// Each Choose command receives the code text typed in its field. InitializeCommands
        /// creates them after the base commands, and their handlers act only in Insertar and
        /// Consultar.
        /// </summary>
        public RelayCommand<string> ChooseCodigoCuentaCapitalSocialCommand { get; private set; }

        public RelayCommand<string> ChooseCodigoCuentaCierreDeEjerciciosAnterioresCommand { get; private set; }

        public RelayCommand<string> ChooseCodigoCuentaCierreDelEjercicioCommand { get; private set; }

        public RelayCommand<string> ChooseCodigoCuentaDiferenciaEnCalculosReconversionMonetariaCommand { get; private set; }

        public RelayCommand<string> ChooseCodigoCuentaSuperavitDeRevaluacionesCommand { get; private set; }
        #endregion //Relay Commands

        #region Propiedades calculadas

        #region IsEnabledNombreEmpresa

        /// <summary>
        /// The company picker for copying a catalogue is usable only on an enabled form with
        /// copying switched on; CopiarCatalogoExistente announces this property when it changes.
        /// </summary>
        public bool IsEnabledNombreEmpresa {
            get { return IsEnabled && CopiarCatalogoExistente; }
        }

        #endregion //IsEnabledNombreEmpresa
        #region IsEnabledNivel1

        /// <summary>
        /// Levels 1 to 3 are enabled whenever the form is. From level 4 on, IsEnabledLogitudNivel
        /// also requires the previous length to be above zero.
        /// </summary>
        public bool IsEnabledNivel1 {
            get { return IsEnabledLogitudNivel(1); }
        }

        #endregion //IsEnabledNivel1
        #region IsEnabledNivel2

        public bool IsEnabledNivel2 {
            get { return IsEnabledLogitudNivel(2); }
        }

        #endregion //IsEnabledNivel2
        #region IsEnabledNivel3

        public bool IsEnabledNivel3 {
            get { return IsEnabledLogitudNivel(3); }
        }

        #endregion //IsEnabledNivel3
        #region IsEnabledNivel4

        public bool IsEnabledNivel4 {
            get { return IsEnabledLogitudNivel(4); }
        }

        #endregion //IsEnabledNivel4
        #region IsEnabledNivel5

        public bool IsEnabledNivel5 {
            get { return IsEnabledLogitudNivel(5); }
        }

        #endregion //IsEnabledNivel5
        #region IsEnabledNivel6

        public bool IsEnabledNivel6 {
            get { return IsEnabledLogitudNivel(6); }
        }

        #endregion //IsEnabledNivel6
        #region IsEnabledNivel7

        public bool IsEnabledNivel7 {
            get { return IsEnabledLogitudNivel(7); }
        }

        #endregion //IsEnabledNivel7
        #region IsEnabledNivel8

        public bool IsEnabledNivel8 {
            get { return IsEnabledLogitudNivel(8); }
        }

        #endregion //IsEnabledNivel8
        #region IsEnabledNivel9

        public bool IsEnabledNivel9 {
            get { return IsEnabledLogitudNivel(9); }
        }

        #endregion //IsEnabledNivel9
        #region IsEnabledNivel10

        public bool IsEnabledNivel10 {
            get { return IsEnabledLogitudNivel(10); }
        }

        #endregion //IsEnabledNivel10

        #region IsVisiblePeriodoCerrado

        /// <summary>
        /// Mirrors PeriodoCerrado, read straight from the model.
        /// </summary>
        public bool IsVisiblePeriodoCerrado {
            get { return Model.PeriodoCerradoAsBool; }
        }

        #endregion //IsVisiblePeriodoCerrado
        #region IsVisibleCodigoCuentaDiferenciaEnCalculosReconversionMonetaria

        public bool IsVisibleCodigoCuentaDiferenciaEnCalculosReconversionMonetaria {
            get {
                return false;
            }
        }

        #endregion //IsVisibleCodigoCuentaDiferenciaEnCalculosReconversionMonetaria

        #region IsVisibleMesCerrado

        /// <summary>
        /// Shown only when the program's country setting is Ecuador.
        /// </summary>
        public bool IsVisibleCodigoCuentaSuperavitDeRevaluaciones {
            get { return LibDefGen.ProgramInfo.IsCountryEcuador(); }
        }

        #region IsVisibleMesCerrado1
        /// <summary>
        /// Each IsVisibleMesCerradoN returns the matching MesNCerrado flag, so a month's closed
        /// marker shows only once that month is flagged closed.
        /// </summary>
        public bool IsVisibleMesCerrado1 {
            get { return Mes1Cerrado; }
        } //IsVisibleMesCerrado1

        #endregion //IsVisibleMesCerrado1

        #region IsVisibleMesCerrado2

        public bool IsVisibleMesCerrado2 {
            get { return Mes2Cerrado; }
        } //IsVisibleMesCerrado2

        #endregion //IsVisibleMesCerrado2

        #region IsVisibleMesCerrado3

        public bool IsVisibleMesCerrado3 {
            get { return Mes3Cerrado; }
        } //IsVisibleMesCerrado3

        #endregion //IsVisibleMesCerrado3

        #region IsVisibleMesCerrado4

        public bool IsVisibleMesCerrado4 {
            get { return Mes4Cerrado; }
        } //IsVisibleMesCerrado4

        #endregion //IsVisibleMesCerrado4

        #region IsVisibleMesCerrado5

        public bool IsVisibleMesCerrado5 {
            get { return Mes5Cerrado; }
        } //IsVisibleMesCerrado5

        #endregion //IsVisibleMesCerrado5

        #region IsVisibleMesCerrado6

        public bool IsVisibleMesCerrado6 {
            get { return Mes6Cerrado; }
        } //IsVisibleMesCerrado6

        #endregion //IsVisibleMesCerrado6

        #region IsVisibleMesCerrado7

        public bool IsVisibleMesCerrado7 {
            get { return Mes7Cerrado; }
        } //IsVisibleMesCerrado7

        #endregion //IsVisibleMesCerrado7

        #region IsVisibleMesCerrado8

        public bool IsVisibleMesCerrado8 {
            get { return Mes8Cerrado; }
        } //IsVisibleMesCerrado8

        #endregion //IsVisibleMesCerrado8

        #region IsVisibleMesCerrado9

        public bool IsVisibleMesCerrado9 {
            get { return Mes9Cerrado; }
        } //IsVisibleMesCerrado9

        #endregion //IsVisibleMesCerrado9

        #region IsVisibleMesCerrado10

        public bool IsVisibleMesCerrado10 {
            get { return Mes10Cerrado; }
        } //IsVisibleMesCerrado10

        #endregion //IsVisibleMesCerrado10

        #region IsVisibleMesCerrado11

        public bool IsVisibleMesCerrado11 {
            get { return Mes11Cerrado; }
        } //IsVisibleMesCerrado11

        #endregion //IsVisibleMesCerrado11

        #region IsVisibleMesCerrado12

        public bool IsVisibleMesCerrado12 {
            get { return Mes12Cerrado; }
        } //IsVisibleMesCerrado12

        #endregion //IsVisibleMesCerrado12

        #endregion //IsVisibleMesCerrado
        #region IsEnabledTabNivelesDeCuentas

        /// <summary>
        /// The level and report-account tabs are locked while an existing catalogue is being
        /// copied. Unlike the combo and trailing-zero switches below, these two ignore IsEnabled.
        /// </summary>
        public bool IsEnabledTabNivelesDeCuentas {
            get { return !CopiarCatalogoExistente; }
        } //IsEnabledTabNivelesDeCuentas

        #endregion //IsEnabledTabNivelesDeCuentas

        #region IsEnabledTabCuentasDeInformes

        public bool IsEnabledTabCuentasDeInformes {
            get { return !CopiarCatalogoExistente; }
        } //IsEnabledTabCuentasDeInformes

        #endregion //IsEnabledTabCuentasDeInformes
        #region IsEnabledNivelParaAsientos

        /// <summary>
        /// Both level combos and the trailing-zero switch need an enabled form and no catalogue
        /// copy; CopiarCatalogoExistente announces all three.
        /// </summary>
        public bool IsEnabledNivelParaAsientos {
            get { return IsEnabled && !CopiarCatalogoExistente; }
        } //IsEnabledNivelParaAsientos

        #endregion //IsEnabledNivelParaAsientos

        #region IsEnabledNivelParaImpresion

        public bool IsEnabledNivelParaImpresion {
            get { return IsEnabled && !CopiarCatalogoExistente; }
        } //IsEnabledNivelParaImpresion

        #endregion //IsEnabledNivelParaImpresion

        #region IsEnabledUsaCuentaConCerosALaDerecha

        public bool IsEnabledUsaCuentaConCerosALaDerecha {
            get { return IsEnabled && !CopiarCatalogoExistente; }
        } //IsEnabledUsaCuentaConCerosALaDerecha

        #endregion //IsEnabledUsaCuentaConCerosALaDerecha

        #region IsVisibleParaDefinirCuentasInformes

        /// <summary>
        /// Exposes the flag cleared by InitializeViewModelParaDefinirCuentasInformes; SelectedTab
        /// and IsEnabledForAction read it.
        /// </summary>
        public bool IsVisibleParaDefinirCuentasInformes {
            get { return _IsVisibleParaDefinirCuentasInformes; }
        } //IsVisibleParaDefinirCuentasInformes

        #endregion //IsVisibleParaDefinirCuentasInformes

        #region SelectedTab
        /// <summary>
        /// Derived only from IsVisibleParaDefinirCuentasInformes: tab index 0 normally, and 3 once
        /// the report-account flag is cleared. The setter discards whatever the view assigns, so
        /// switching tabs never changes this value.
        /// </summary>
        public int SelectedTab {
            get {
                int result = 0; //"Datos Generales" tab is default
                if (IsVisibleParaDefinirCuentasInformes == false) {
                    result = 3; //"Cuentas de Informes" tab
                }
                return result;
            }
            set {
            }
        } //SelectedTab
        #endregion //SelectedTab

        #region IsEnabledForAction

        /// <summary>
        /// The action is available only on an enabled form, and only outside the report-account
        /// mode set by InitializeViewModelParaDefinirCuentasInformes.
        /// </summary>
        public bool IsEnabledForAction {
            get { return IsEnabled && IsVisibleParaDefinirCuentasInformes; }
        } //IsEnabledForAction

        #endregion //IsEnabledForAction

        #region IsVisibleSearch

        /// <summary>
        /// Search buttons appear only in Consultar, the one action in which the Choose commands
        /// open a record lookup; in Insertar the commands just reshape the typed code.
        /// </summary>
        public bool IsVisibleSearch {
            get { return Action == eAccionSR.Consultar; }
        } //IsVisibleSearch

        #endregion //IsVisibleSearch

        private int ConsecutivoCuentaCierreDeEjerciciosAnterioresOriginal { get; set; }

        #region IsVisibleNivel4
        /// <summary>
        /// During Insertar every level field is shown, so the structure can be defined; otherwise
        /// IsVisibleNivel hides levels whose length is zero. Example: editing a period with Nivel4
        /// = 2 and Nivel5 = 0 shows Nivel4 and hides Nivel5.
        /// </summary>
        public bool IsVisibleNivel4 {
            get { return this.IsVisibleNivel(this.Nivel4); }
        }
        #endregion //IsVisibleNivel4

        #region IsVisibleNivel5
        public bool IsVisibleNivel5 {
            get { return this.IsVisibleNivel(this.Nivel5); }
        }
        #endregion //IsVisibleNivel5

        #region IsVisibleNivel6
        public bool IsVisibleNivel6 {
            get { return this.IsVisibleNivel(this.Nivel6); }
        }
        #endregion //IsVisibleNivel6

        #region IsVisibleNivel7
        public bool IsVisibleNivel7 {
            get { return this.IsVisibleNivel(this.Nivel7); }
        }
        #endregion //IsVisibleNivel7

        #region IsVisibleNivel8
        public bool IsVisibleNivel8 {
            get { return this.IsVisibleNivel(this.Nivel8); }
        }
        #endregion //IsVisibleNivel8

        #region IsVisibleNivel9
        public bool IsVisibleNivel9 {
            get { return this.IsVisibleNivel(this.Nivel9); }
        }
        #endregion //IsVisibleNivel9
        #region IsVisibleNivel10
        public bool IsVisibleNivel10 {
            get { return this.IsVisibleNivel(this.Nivel10); }
        }
        #endregion //IsVisibleNivel10

        #region IsReadOnlyDetalleDefCuenta

        /// <summary>
        /// The detail grid is read-only exactly when the form is disabled.
        /// </summary>
        public bool IsReadOnlyDetalleDefCuenta {
            get {
                return !IsEnabled;
            }
        }
        #endregion //IsReadOnlyDetalleDefCuenta
        #region IsVisiblePeriodoCorto
        /// <summary>
        /// Shown only when the program's country setting is Venezuela.
        /// </summary>
        public bool IsVisiblePeriodoCorto {
            get { return LibDefGen.ProgramInfo.IsCountryVenezuela(); }
        }
        #endregion //IsVisiblePeriodoCorto
        #region UltimoMesDeCierreAValidar
        private int UltimoMesDeCierreAValidar { get; set; }
        #endregion UltimoMesDeCierreAValidar
        #region ActivarModuloCostoDeVenta
        /// <summary>
        /// Set by the caller that opens the form, and the setter raises no notification. OnClosing
        /// uses the value to hold the form open until the dialog is accepted.
        /// </summary>
        public bool ActivarModuloCostoDeVenta {
            get {
                return _ActivarModuloCostoDeVenta;
            }
            set {
                if (_ActivarModuloCostoDeVenta!=value) {
                    _ActivarModuloCostoDeVenta=value;
                }
            }
        }
        #endregion ActivarModuloCostoDeVenta
        #endregion //Propiedades calculadas

        #region Constructores
        /// <summary>
        /// The parameterless form starts a new, empty period in Insertar mode.
        /// </summary>
        public PeriodoViewModel()
            : this(new Periodo(), eAccionSR.Insertar) {
        }

        public PeriodoViewModel(Periodo initModel, eAccionSR initAction)
            : base(initModel, initAction, LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            // Insertar always closes the window once the action completes; other actions keep
            // whatever value the base set.
            CloseOnActionComplete = CloseOnActionComplete || initAction == eAccionSR.Insertar;
            // A new period's helper starts without trailing zeros, while other actions take that
            // flag from the company's UsaCeroALaDerecha global value. In both cases the
            // CuentaConCerosALaDerecha property replaces it at the helper's next refill.
            if (initAction == eAccionSR.Insertar) {
                _NivelesLocal = new LibLevel(10, 2, 3, 20, false);
            } else {
                _NivelesLocal = new LibLevel(10, 2, 3, 20, LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania", "UsaCeroALaDerecha"));
            }
            // Loads the helper with the model's current ten lengths and names, so the mask and
            // length texts and the AdjustCode calls work before any level is edited.
            _NivelesLocal.FillArraysOfLevelsAndNames(clsNivelesCuenta.BuildSetOfLevels(Nivel1, Nivel2, Nivel3, Nivel4, Nivel5, Nivel6, Nivel7, Nivel8, Nivel9, Nivel10), clsNivelesCuenta.BuildSetOfNames(NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5, NombreNivel6, NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10));

            DefaultFocusedPropertyName = FechaDeAperturaPropertyName;
            // The company number always comes from global memory, replacing any value in the model
            // passed in.
            Model.ConsecutivoCompania = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania");
            InitializeDetails();
            // Registers the static handler for the named business message, so whoever raises that
            // message gets the user's answer back in it.
            LibBusinessProcess.Register(this, "MensajeDeCorreccionDeEstadoDemostrativoEnCuenta", EjecutarProcesosMensajeDeCorreccionDeEstadoDemostrativoEnCuenta);
        }

        #endregion //Constructores
        #region Metodos

        /// <summary>
        /// In Consultar the form is the report-account screen, so the ribbon's Modificar control is
        /// removed after the base builds the ribbon.
        /// </summary>
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            if (this.Action == eAccionSR.Consultar) {
                this.RibbonData.RemoveRibbonControl("Acciones", "Modificar");
            }
        }

        protected override void InitializeLookAndFeel(Periodo valModel) {
            // Consultar mode gets the caption for defining report accounts, and it is set before
            // the base call runs.
            if(Action==eAccionSR.Consultar){
                this.ActionLabel = "Definir Cuentas de Informe";
            }
            base.InitializeLookAndFeel(valModel);
            // Only a new period gets the default levels (2) and numbering type. Existing periods
            // keep their stored ones.
            if (this.Action == eAccionSR.Insertar) {
                NumeroNivelParaAsientos = 2;
                NumeroNivelParaImpresion = 2;
                TipoDeNumeracion = eTipoNumeracionComprobante.ConsecutivoDiario;
            }
        }

        /// <summary>
        /// Returns null for a null model. Otherwise it reloads the period through the PeriodoGET
        /// procedure, keyed by ConsecutivoPeriodo, and FirstOrDefault yields null when nothing
        /// matches.
        /// </summary>
        protected override Periodo FindCurrentRecord(Periodo valModel) {
            Periodo entity = new Periodo();
            if (valModel == null) return null;
            var arg = new LibGpParams();
            arg.AddInInteger("ConsecutivoPeriodo", valModel.ConsecutivoPeriodo);
            entity = BusinessComponent.GetData(eProcessMessageType.SpName, "PeriodoGET", arg.Get(), UseDetail).FirstOrDefault();

            // In Consultar the loaded record keeps its original earlier-years closing account
            // number in a private property, and it gets an empty GpData XML document in Datos
            // before being returned.
            if (Action == eAccionSR.Consultar && entity != null) {
                ConsecutivoCuentaCierreDeEjerciciosAnterioresOriginal = entity.ConsecutivoCuentaCierreDeEjerciciosAnteriores;
                XElement xEle=new XElement("GpData");
                entity.Datos=LibXml.ToXmlDocument(xEle);
            }
            return entity;
        }

        /// <summary>
        /// All reads and saves go through a new clsPeriodoNav; the validators also create their own
        /// instances of it.
        /// </summary>
        protected override ILibBusinessMasterComponentWithSearch<IList<Periodo>, IList<Periodo>> GetBusinessComponent() {
            return new clsPeriodoNav();
        }

        /// <summary>
        /// Base commands are created first, then the five report-account Choose commands, each
        /// bound to its private handler below.
        /// </summary>
        protected override void InitializeCommands() {
            base.InitializeCommands();

            ChooseCodigoCuentaCapitalSocialCommand = new RelayCommand<string>(ExecuteChooseCodigoCuentaCapitalSocialCommand);

            ChooseCodigoCuentaCierreDeEjerciciosAnterioresCommand = new RelayCommand<string>(ExecuteChooseCodigoCuentaCierreDeEjerciciosAnterioresCommand);

            ChooseCodigoCuentaCierreDelEjercicioCommand = new RelayCommand<string>(ExecuteChooseCodigoCuentaCierreDelEjercicioCommand);

            ChooseCodigoCuentaDiferenciaEnCalculosReconversionMonetariaCommand = new RelayCommand<string>(ExecuteChooseCodigoCuentaDiferenciaEnCalculosReconversionMonetariaCommand);

            ChooseCodigoCuentaSuperavitDeRevaluacionesCommand = new RelayCommand<string>(ExecuteChooseCodigoCuentaSuperavitDeRevaluacionesCommand);
        }

        /// <summary>
        /// For each report account, a lookup is built and the first matching account is assigned to
        /// the link. The lookups are skipped in Insertar, so a new period starts with no links. A
        /// miss leaves the link null, and the link setter then zeroes the account number and clears
        /// the code.
        /// </summary>
        protected override void ReloadRelatedConnections() {
            base.ReloadRelatedConnections();
            Action codigoCuentaCapitalSocial = delegate () {
                // The company and period come from the global Mfc values, not from this record's
                // ConsecutivoCompania or ConsecutivoPeriodo. The stored account number is then
                // added with And, so at most the first matching account in that company and period
                // is returned.
                LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoCompania", LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"));
                criteria.Add(LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoPeriodo", LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo")), eLogicOperatorType.And);
                LibSearchCriteria crit2 = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.Consecutivo", this.ConsecutivoCuentaCapitalSocial);
                crit2.Add(criteria, eLogicOperatorType.And);
                ConexionCodigoCuentaCapitalSocial = FirstConnectionRecordOrDefault<FkCuentaViewModel>("Cuenta", crit2);
            };
            if (Action != eAccionSR.Insertar) {
                codigoCuentaCapitalSocial();
            }
            Action codigoCuentaCierreDeEjerciciosAnteriores = delegate () {
                LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoCompania", LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"));
                criteria.Add(LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoPeriodo", LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo")), eLogicOperatorType.And);
                LibSearchCriteria crit2 = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.Consecutivo", this.ConsecutivoCuentaCierreDeEjerciciosAnteriores);
                crit2.Add(criteria, eLogicOperatorType.And);
                ConexionCodigoCuentaCierreDeEjerciciosAnteriores = FirstConnectionRecordOrDefault<FkCuentaViewModel>("Cuenta", crit2);
            };
            if (Action != eAccionSR.Insertar) {
                codigoCuentaCierreDeEjerciciosAnteriores();
            }
            Action codigoCuentaCierreDelEjercicio = delegate () {
                LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoCompania", LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"));
                criteria.Add(LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoPeriodo", LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo")), eLogicOperatorType.And);
                LibSearchCriteria crit2 = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.Consecutivo", this.ConsecutivoCuentaCierreDelEjercicio);
                crit2.Add(criteria, eLogicOperatorType.And);
                ConexionCodigoCuentaCierreDelEjercicio = FirstConnectionRecordOrDefault<FkCuentaViewModel>("Cuenta", crit2);
            };
            if (Action != eAccionSR.Insertar) {
                codigoCuentaCierreDelEjercicio();
            }
            Action codigoCuentaDiferenciaEnCalculosReconversionMonetaria = delegate () {
                LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoCompania", LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"));
                criteria.Add(LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoPeriodo", LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo")), eLogicOperatorType.And);
                LibSearchCriteria crit2 = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.Consecutivo", this.ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria);
                crit2.Add(criteria, eLogicOperatorType.And);
                ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria = FirstConnectionRecordOrDefault<FkCuentaViewModel>("Cuenta", crit2);
            };
            if (Action != eAccionSR.Insertar) {
                codigoCuentaDiferenciaEnCalculosReconversionMonetaria();
            }
            Action codigoCuentaSuperavitDeRevaluaciones = delegate () {
                LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoCompania", LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"));
                criteria.Add(LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.ConsecutivoPeriodo", LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo")), eLogicOperatorType.And);
                LibSearchCriteria crit2 = LibSearchCriteria.CreateCriteria("Contab.Gv_Cuenta_B1.Consecutivo", this.ConsecutivoCuentaSuperavitDeRevaluaciones);
                crit2.Add(criteria, eLogicOperatorType.And);
                ConexionCodigoCuentaSuperavitDeRevaluaciones = FirstConnectionRecordOrDefault<FkCuentaViewModel>("Cuenta", crit2);
            };
            if (Action != eAccionSR.Insertar) {
                codigoCuentaSuperavitDeRevaluaciones();
            }
        }

        /// <summary>
        /// In Insertar the typed code is only reshaped with the local helper and stored; no record
        /// is looked up. In Consultar a null code becomes empty and is reshaped by the shared
        /// clsNivelesCuenta instance. It then opens a lookup of accounts matching the text within
        /// the global period, and the chosen record becomes the link. Other actions do nothing.
        /// </summary>
        private void ExecuteChooseCodigoCuentaCapitalSocialCommand(string valCodigo) {
            if (Action == eAccionSR.Insertar) {
                CodigoCuentaCapitalSocial = _NivelesLocal.AdjustCode(valCodigo);
            } else if (this.Action == eAccionSR.Consultar) {
                try {
                    if (valCodigo == null) {
                        valCodigo = string.Empty;
                    }
                    valCodigo = clsNivelesCuenta.Instance.AdjustCode(valCodigo, true);
                    LibSearchCriteria Criteria = LibSearchCriteria.CreateCriteriaFromText("Gv_Cuenta_B1.Codigo", valCodigo);
                    LibSearchCriteria FilterCriteria = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", Mfc.GetInt("Periodo"));
                    // Unlike the other four accounts, no EsDeTitulo filter is added here, and the
                    // last argument is Codigo instead of an empty string.
                    ConexionCodigoCuentaCapitalSocial = ChooseRecord<FkCuentaViewModel>("Cuenta", Criteria, FilterCriteria, "Codigo");
                } catch (System.AccessViolationException){
                    throw;
                } catch (Exception exc) {
                    LibMessages.RaiseError.ShowError(exc, ModuleName);
                }
            }
        }

        /// <summary>
        /// Same flow as the capital social command, plus the title-account filter below.
        /// </summary>
        private void ExecuteChooseCodigoCuentaCierreDeEjerciciosAnterioresCommand(string valCodigo) {
            if (Action == eAccionSR.Insertar) {
                CodigoCuentaCierreDeEjerciciosAnteriores = _NivelesLocal.AdjustCode(valCodigo);
            } else if (this.Action == eAccionSR.Consultar) {
                try {
                    if (valCodigo == null) {
                        valCodigo = string.Empty;
                    }
                    valCodigo = clsNivelesCuenta.Instance.AdjustCode(valCodigo, true);
                    LibSearchCriteria Criteria = LibSearchCriteria.CreateCriteriaFromText("Gv_Cuenta_B1.Codigo", valCodigo);
                    LibSearchCriteria FilterCriteria = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", Mfc.GetInt("Periodo"));
                    // When the global MostrarCuentasTituloYMovimiento setting is off, the lookup
                    // lists only accounts whose EsDeTitulo field holds the false value.
                    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento")) {
                        Criteria.Add("EsDeTitulo", eBooleanOperatorType.Equal, LibConvert.BoolToSN(false), eLogicOperatorType.And);
                    }
                    ConexionCodigoCuentaCierreDeEjerciciosAnteriores = ChooseRecord<FkCuentaViewModel>("Cuenta", Criteria, FilterCriteria, string.Empty);
                } catch (System.AccessViolationException){
                    throw;
                } catch (Exception exc) {
                    LibMessages.RaiseError.ShowError(exc, ModuleName);
                }
            }
        }

        /// <summary>
        /// Same flow and title-account filter as the earlier-years command, but the result goes to
        /// the current-year closing link.
        /// </summary>
        private void ExecuteChooseCodigoCuentaCierreDelEjercicioCommand(string valCodigo) {
            if (Action == eAccionSR.Insertar) {
                CodigoCuentaCierreDelEjercicio = _NivelesLocal.AdjustCode(valCodigo);
            } else if (this.Action == eAccionSR.Consultar) {
                try {
                    if (valCodigo == null) {
                        valCodigo = string.Empty;
                    }
                    valCodigo = clsNivelesCuenta.Instance.AdjustCode(valCodigo, true);
                    LibSearchCriteria Criteria = LibSearchCriteria.CreateCriteriaFromText("Gv_Cuenta_B1.Codigo", valCodigo);
                    LibSearchCriteria FilterCriteria = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", Mfc.GetInt("Periodo"));
                    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento")) {
                        Criteria.Add("EsDeTitulo", eBooleanOperatorType.Equal, LibConvert.BoolToSN(false), eLogicOperatorType.And);
                    }
                    ConexionCodigoCuentaCierreDelEjercicio = ChooseRecord<FkCuentaViewModel>("Cuenta", Criteria, FilterCriteria, string.Empty);
                } catch (System.AccessViolationException){
                    throw;
                } catch (Exception exc) {
                    LibMessages.RaiseError.ShowError(exc, ModuleName);
                }
            }
        }

        /// <summary>
        /// Same flow and title-account filter, with the result going to the monetary reconversion
        /// difference link.
        /// </summary>
        private void ExecuteChooseCodigoCuentaDiferenciaEnCalculosReconversionMonetariaCommand(string valCodigo) {
            if (Action == eAccionSR.Insertar) {
                CodigoCuentaDiferenciaEnCalculosReconversionMonetaria = _NivelesLocal.AdjustCode(valCodigo);
            } else if (this.Action == eAccionSR.Consultar) {
                try {
                    if (valCodigo == null) {
                        valCodigo = string.Empty;
                    }
                    valCodigo = clsNivelesCuenta.Instance.AdjustCode(valCodigo, true);
                    LibSearchCriteria Criteria = LibSearchCriteria.CreateCriteriaFromText("Gv_Cuenta_B1.Codigo", valCodigo);
                    LibSearchCriteria FilterCriteria = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", Mfc.GetInt("Periodo"));
                    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento")) {
                        Criteria.Add("EsDeTitulo", eBooleanOperatorType.Equal, LibConvert.BoolToSN(false), eLogicOperatorType.And);
                    }
                    ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria = ChooseRecord<FkCuentaViewModel>("Cuenta", Criteria, FilterCriteria, string.Empty);
                } catch (System.AccessViolationException) {
                    throw;
                } catch (Exception exc) {
                    LibMessages.RaiseError.ShowError(exc, ModuleName);
                }
            }
        }

        /// <summary>
        /// Same flow and title-account filter, with the result going to the revaluation surplus
        /// link.
        /// </summary>
        private void ExecuteChooseCodigoCuentaSuperavitDeRevaluacionesCommand(string valCodigo) {
            if (Action == eAccionSR.Insertar) {
                CodigoCuentaSuperavitDeRevaluaciones = _NivelesLocal.AdjustCode(valCodigo);
            } else if (this.Action == eAccionSR.Consultar) {
                try {
                    if (valCodigo == null) {
                        valCodigo = string.Empty;
                    }
                    valCodigo = clsNivelesCuenta.Instance.AdjustCode(valCodigo, true);
                    LibSearchCriteria Criteria = LibSearchCriteria.CreateCriteriaFromText("Gv_Cuenta_B1.Codigo", valCodigo);
                    LibSearchCriteria FilterCriteria = LibSearchCriteria.CreateCriteria("Gv_Cuenta_B1.ConsecutivoPeriodo", Mfc.GetInt("Periodo"));
                    if (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("ParametrosGen", "MostrarCuentasTituloYMovimiento")) {
                        Criteria.Add("EsDeTitulo", eBooleanOperatorType.Equal, LibConvert.BoolToSN(false), eLogicOperatorType.And);
                    }
                    ConexionCodigoCuentaSuperavitDeRevaluaciones = ChooseRecord<FkCuentaViewModel>("Cuenta", Criteria, FilterCriteria, string.Empty);
                } catch (System.AccessViolationException){
                    throw;
                } catch (Exception exc) {
                    LibMessages.RaiseError.ShowError(exc, ModuleName);
                }
            }
        } 

        /// <summary>
        /// La fecha de apertura, como las demás fechas que se ingresan, no puede pasar del límite del programa de
        /// demostración. Al eliminar o consultar no se revisa.
        /// </summary>
        private ValidationResult FechaDeAperturaValidating() {
            ValidationResult result = ValidationResult.Success;
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Consultar) {
                return result;
            }
            // Every action other than Eliminar and Consultar reaches this check, which receives
            // the current Action. The tooltip text comes from the shared date-limit helper, with
            // the field caption inserted.
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(FechaDeApertura, false, Action)) {
                result = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha de Apertura"));
            }
            return result;
        }

        /// <summary>
        /// Passes all ten lengths and the helper's MaxLength to the period business object, which
        /// decides validity; every Nivel validator calls this.
        /// </summary>
        private bool LaLongitudDelCodigoEsValida() {
            return ((IPeriodoPdn)new clsPeriodoNav()).IsValidLongitudDelCodigo(Nivel1, Nivel2, Nivel3, Nivel4, Nivel5, Nivel6, Nivel7, Nivel8, Nivel9, Nivel10, _NivelesLocal.MaxLength);
        }

        private ValidationResult Nivel1Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            // Any value below 1, negatives included, fails with a message built from the level's
            // name; for example, NombreNivel1 = Grupo gives "El Grupo no puede ser cero." The
            // total-length test runs only when this level is at least 1.
            if (Nivel1<1) {
                result=new ValidationResult("El " + NombreNivel1 + " no puede ser cero.");
            }else if (!LaLongitudDelCodigoEsValida()) {
                result = new ValidationResult("La longitud del código no puede ser mayor a " + _NivelesLocal.MaxLength.ToString().ToStr());
            }
            return result;
        }

        /// <summary>
        /// Same rule as Nivel1Validating, applied to the second level and its name.
        /// </summary>
        private ValidationResult Nivel2Validating() {
            ValidationResult result = ValidationResult.Success;
            if(CopiarCatalogoExistente){
                return result;
            }
            if (Nivel2 < 1) {
                result = new ValidationResult("El " + NombreNivel2 + " no puede ser cero.");
            }else if (!LaLongitudDelCodigoEsValida()) {
                result = new ValidationResult("La longitud del código no puede ser mayor a " + _NivelesLocal.MaxLength.ToString().ToStr());
            }
            return result;

        }

        /// <summary>
        /// Same rule again for the third level; the deeper levels use Nivel4Al10Validating, which
        /// allows zero.
        /// </summary>
        private ValidationResult Nivel3Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Nivel3 < 1) {
                result = new ValidationResult("El " + NombreNivel3 + " no puede ser cero.");
            } else if (!LaLongitudDelCodigoEsValida()) {
                result = new ValidationResult("La longitud del código no puede ser mayor a " + _NivelesLocal.MaxLength.ToString().ToStr());
            }
            return result;
        }

        /// <summary>
        /// Levels 4 to 10 may be zero, so only the total length is checked; seven properties share
        /// this validator.
        /// </summary>
        private ValidationResult Nivel4Al10Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (!LaLongitudDelCodigoEsValida()) {
                result = new ValidationResult("La longitud del código no puede ser mayor a " + _NivelesLocal.MaxLength.ToString().ToStr());
            }
            return result;
        }

        /// <summary>
        /// Runs only in Insertar and only for a non-empty name. The name under test goes first, the
        /// other nine follow, and the business object decides whether it repeats. When two levels
        /// share a name, each of the two fields gets the error from its own validator if the
        /// business object reports the repeat.
        /// </summary>
        private ValidationResult NombreNivel1Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel1) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5, NombreNivel6,
                NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        /// <summary>
        /// Same check, with NombreNivel2 placed first and NombreNivel1 moved into the list of
        /// others.
        /// </summary>
        private ValidationResult NombreNivel2Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel2) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel2, NombreNivel1, NombreNivel3, NombreNivel4, NombreNivel5, NombreNivel6,
                NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        /// <summary>
        /// Same check, with NombreNivel3 placed first.
        /// </summary>
        private ValidationResult NombreNivel3Validating() {
            ValidationResult result = ValidationResult.Success;
            if(CopiarCatalogoExistente){
                return result;
            }
            if (Action == eAccionSR.Insertar &&!LibString.IsNullOrEmpty(NombreNivel3) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel3, NombreNivel1, NombreNivel2, NombreNivel4, NombreNivel5, NombreNivel6,
                NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        private ValidationResult NombreNivel4Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel4) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel4, NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel5, NombreNivel6,
                NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        private ValidationResult NombreNivel5Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel5) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel5, NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel6,
                NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        private ValidationResult NombreNivel6Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel6) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel6, NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5,
                NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        private ValidationResult NombreNivel7Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel7) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel7, NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5,
                NombreNivel6, NombreNivel8, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        private ValidationResult NombreNivel8Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel8) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel8, NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5,
                NombreNivel6, NombreNivel7, NombreNivel9, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        private ValidationResult NombreNivel9Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel9) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel9, NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5,
                NombreNivel6, NombreNivel7, NombreNivel8, NombreNivel10))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }

        private ValidationResult NombreNivel10Validating() {
            ValidationResult result = ValidationResult.Success;
            if (CopiarCatalogoExistente) {
                return result;
            }
            if (Action == eAccionSR.Insertar && !LibString.IsNullOrEmpty(NombreNivel10) && ((IPeriodoPdn)new clsPeriodoNav()).HayNombresDeNivelesRepetidos(NombreNivel10, NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5,
                NombreNivel6, NombreNivel7, NombreNivel8, NombreNivel9))
            {
                result = new ValidationResult("No se admiten nombres de Niveles repetidos");
            }
            return result;
        }
        /// <summary>
        /// Each report-account validator hands its code and link to
        /// CodigoCuentaDeInformeValidating.
        /// </summary>
        private ValidationResult CodigoCuentaCapitalSocialValidating() {
            return CodigoCuentaDeInformeValidating(CodigoCuentaCapitalSocial, ConexionCodigoCuentaCapitalSocial);
        }

        private ValidationResult CodigoCuentaCierreDeEjerciciosAnterioresValidating() {
            return CodigoCuentaDeInformeValidating(CodigoCuentaCierreDeEjerciciosAnteriores, ConexionCodigoCuentaCierreDeEjerciciosAnteriores);
        }

        private ValidationResult CodigoCuentaCierreDelEjercicioValidating() {
            return CodigoCuentaDeInformeValidating(CodigoCuentaCierreDelEjercicio, ConexionCodigoCuentaCierreDelEjercicio);
        }

        private ValidationResult CodigoCuentaDiferenciaEnCalculosReconversionMonetariaValidating() {
            return CodigoCuentaDeInformeValidating(CodigoCuentaDiferenciaEnCalculosReconversionMonetaria, ConexionCodigoCuentaDiferenciaEnCalculosReconversionMonetaria);
        }

        private ValidationResult CodigoCuentaSuperavitDeRevaluacionesValidating() {
            return CodigoCuentaDeInformeValidating(CodigoCuentaSuperavitDeRevaluaciones, ConexionCodigoCuentaSuperavitDeRevaluaciones);
        }

        /// <summary>
        /// Al definir las cuentas de informe (Consultar) el período ya tiene catálogo: un código escrito debe ser el de
        /// la cuenta escogida en él. Al crear el período sólo se guarda el código, ajustado a la estructura.
        /// </summary>
        private ValidationResult CodigoCuentaDeInformeValidating(string valCodigo, FkCuentaViewModel valConexion) {
            ValidationResult result = ValidationResult.Success;
            // Example: in Consultar, typing 1105 with no link, or with a link whose code differs,
            // yields "La cuenta 1105 no existe en el catálogo del período." An empty code passes,
            // and so does any other action.
            if (Action == eAccionSR.Consultar && !LibString.IsNullOrEmpty(valCodigo, true) && (valConexion == null || !LibString.S1IsEqualToS2(valConexion.Codigo, valCodigo))) {
                result = new ValidationResult("La cuenta " + valCodigo + " no existe en el catálogo del período.");
            }
            return result;
        }

        /// <summary>
        /// Builds both level combos once the base has initialized; until a level or name changes,
        /// nothing else fills them. Insertar also loses the ribbon's Salir control.
        /// </summary>
        public override void InitializeViewModel(eAccionSR valAction) {
            base.InitializeViewModel(valAction);
            ActualizaComboBoxDeNivelesParaAsientos();
            ActualizaComboBoxDeNivelesParaImpresion();
            if (valAction == eAccionSR.Insertar) {
                base.RibbonData.RemoveRibbonControl("Acciones", "Salir");
            }
        }

        /// <summary>
        /// Starts from IsEnabled, so levels 1 to 3, and any number outside 4 to 10, follow the form
        /// alone. Example: with Nivel3 = 0, level 4 is disabled even on an enabled form.
        /// </summary>
        private bool IsEnabledLogitudNivel(int valNivel) {
            bool result = IsEnabled;
            switch (valNivel) {
                case 4: result = IsEnabled && Nivel3>0;break;
                case 5: result = IsEnabled && Nivel4 > 0; break;
                case 6: result = IsEnabled && Nivel5 > 0; break;
                case 7: result = IsEnabled && Nivel6 > 0; break;
                case 8: result = IsEnabled && Nivel7 > 0; break;
                case 9: result = IsEnabled && Nivel8 > 0; break;
                case 10: result = IsEnabled && Nivel9 > 0; break;
            }
            return result;
        }

        /// <summary>
        /// Replaces the whole collection rather than editing it, so the bound combo receives a new
        /// list.
        /// </summary>
        private void ActualizaComboBoxDeNivelesParaAsientos() {
            ArrayNivelParaAsientos = NivelesParaCombo();
            RaisePropertyChanged(() => ArrayNivelParaAsientos);
        }

        private void ActualizaComboBoxDeNivelesParaImpresion() {
            ArrayNivelParaImpresion = NivelesParaCombo();
            RaisePropertyChanged(() => ArrayNivelParaImpresion);
        }

        /// <summary>
        /// Pushes the trailing-zero flag into the helper and refills it with the ten lengths and
        /// names. It then re-adjusts each report-account code through its setter. A code that the
        /// new structure reshapes is stored again and marks the record dirty, and a code that
        /// becomes empty drops its link.
        /// </summary>
        private void ActualizaLongitudYEstructuraActualDelCodigo() {
            _NivelesLocal.UseZeroAtRigth = CuentaConCerosALaDerecha;
            _NivelesLocal.FillArraysOfLevelsAndNames(clsNivelesCuenta.BuildSetOfLevels(Nivel1, Nivel2, Nivel3, Nivel4, Nivel5, Nivel6, Nivel7, Nivel8, Nivel9, Nivel10), clsNivelesCuenta.BuildSetOfNames(NombreNivel1, NombreNivel2, NombreNivel3, NombreNivel4, NombreNivel5, NombreNivel6, NombreNivel7, NombreNivel8, NombreNivel9, NombreNivel10));
            CodigoCuentaCapitalSocial = _NivelesLocal.AdjustCode(CodigoCuentaCapitalSocial);
            CodigoCuentaCierreDeEjerciciosAnteriores = _NivelesLocal.AdjustCode(CodigoCuentaCierreDeEjerciciosAnteriores);
            CodigoCuentaCierreDelEjercicio = _NivelesLocal.AdjustCode(CodigoCuentaCierreDelEjercicio);
            CodigoCuentaDiferenciaEnCalculosReconversionMonetaria = _NivelesLocal.AdjustCode(CodigoCuentaDiferenciaEnCalculosReconversionMonetaria);
            CodigoCuentaSuperavitDeRevaluaciones = _NivelesLocal.AdjustCode(CodigoCuentaSuperavitDeRevaluaciones);
        }

        /// <summary>
        /// Offers levels 2 up to the last configured one, never level 1. Example: lengths 1, 2, 2,
        /// 3 with the rest zero give UltimoNivelConfigruado 4, and items 2, 3 and 4 labelled
        /// NombreNivel2 to NombreNivel4.
        /// </summary>
        private ObservableCollection<LibItemRelatedStrings> NivelesParaCombo() {
            ObservableCollection<LibItemRelatedStrings> result = new ObservableCollection<LibItemRelatedStrings>();

            int ultimoNivelConfigurado = UltimoNivelConfigruado();
            for (int Nivel = 2; Nivel <= ultimoNivelConfigurado; Nivel++) {
                result.Add(NivelParaCombo(Nivel));
            }
            return result;
        }

        /// <summary>
        /// Scans from level 10 down and returns the first level with a length above zero, but never
        /// less than 3. The combos therefore always hold at least levels 2 and 3, even when Nivel3
        /// is zero.
        /// </summary>
        private int UltimoNivelConfigruado() {
            if (Nivel10 > 0)
                return 10;
            else if (Nivel9 > 0)
                return 9;
            else if (Nivel8 > 0)
                return 8;
            else if (Nivel7 > 0)
                return 7;
            else if (Nivel6 > 0)
                return 6;
            else if (Nivel5 > 0)
                return 5;
            else if (Nivel4 > 0)
                return 4;
            else
                return 3;
        }

        /// <summary>
        /// DbValue is the level number as text, which becomes NumeroNivelParaAsientos or
        /// NumeroNivelParaImpresion when picked; DisplayValue is the level's current name.
        /// </summary>
        private LibItemRelatedStrings NivelParaCombo(int valNivel) {
            LibItemRelatedStrings result = new LibItemRelatedStrings();
            result.DbValue = valNivel.ToStr();
            switch (valNivel) {
                case 1: result.DisplayValue = NombreNivel1; break;
                case 2: result.DisplayValue = NombreNivel2; break;
                case 3: result.DisplayValue = NombreNivel3; break;
                case 4: result.DisplayValue = NombreNivel4; break;
                case 5: result.DisplayValue = NombreNivel5; break;
                case 6: result.DisplayValue = NombreNivel6; break;
                case 7: result.DisplayValue = NombreNivel7; break;
                case 8: result.DisplayValue = NombreNivel8; break;
                case 9: result.DisplayValue = NombreNivel9; break;
                case 10: result.DisplayValue = NombreNivel10; break;
            }
            return result;
        }

        /// <summary>
        /// Metodo para inicializar los campos que se visualizan en la Ventana de Definicion de Cuentas de Informe
        /// </summary>
        public void InitializeViewModelParaDefinirCuentasInformes() {
            // No notification is raised, so SelectedTab, IsEnabledForAction and
            // IsVisibleParaDefinirCuentasInformes show the change only when read afterwards.
            _IsVisibleParaDefinirCuentasInformes = false;
        }
        
        /// <summary>
        /// The checks run in order, and the first match decides. Modificar and DuplicarRegistro go
        /// straight to the base. In Consultar without cost-of-sales activation, an unaccepted
        /// invalid form also goes to the base, with no message. Otherwise an unaccepted invalid
        /// form shows the validation errors and returns true. Cost-of-sales activation, or Insertar
        /// without an accepted dialog, returns true silently. Only the remaining cases refresh the
        /// accounting parameters before the base runs; an accepted Consultar, for example, triggers
        /// RefrescarParametrosContables.
        /// </summary>
        public override bool OnClosing() {
            if (Action == eAccionSR.Modificar || Action == eAccionSR.DuplicarRegistro) {
                return base.OnClosing();
            }
            if (Action == eAccionSR.Consultar && !ActivarModuloCostoDeVenta && !DialogResult && !IsValid) {
                return base.OnClosing();
            }
            if (!DialogResult &&  !IsValid) {
                LibMessages.RaiseError.ShowError(new CyretraValidationException(Error), ModuleName,this.ModuleName);
                return true;
            }
            if (ActivarModuloCostoDeVenta && !DialogResult) {
                return true;
            }
            if (Action == eAccionSR.Insertar && !DialogResult) {
                return true;
            }
            LibBusinessProcess.Call("RefrescarParametrosContables");
            return base.OnClosing();
        }

        /// <summary>
        /// Example: in Modificar, a length of 0 hides the level and a length of 2 shows it; in
        /// Insertar every level shows.
        /// </summary>
        private bool IsVisibleNivel(int valLongNivel) {
            return (this.Action == eAccionSR.Insertar || valLongNivel > 0);
        }

        /// <summary>
        /// Static, so it holds no reference to the form. The alert shows the message content in its
        /// text, and its answer is stored in Result for the code that raised the message.
        /// </summary>
        private static void EjecutarProcesosMensajeDeCorreccionDeEstadoDemostrativoEnCuenta(LibBusinessProcessMessage valMessage) {
            valMessage.Result = LibMessages.MessageBox.Alert(null, string.Format("En las Cuentas de {0}, fueron corregidos Estados Demostrativos que no correspondían", valMessage.Content.ToStr()), "Estados Demostrativos No Corresponden");
        }

        /// <summary>
        /// Forces the window to close once the base update completes, whatever
        /// CloseOnActionComplete held before.
        /// </summary>
        protected override bool UpdateRecord() {
            this.CloseOnActionComplete = true;
            return base.UpdateRecord();
        }
        #endregion
    }
} //End of namespace Cyretra.Contab.Uil.WinCont.ViewModel
