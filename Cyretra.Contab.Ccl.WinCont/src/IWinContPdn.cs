/*
 * Declares the contracts through which the accounting screens call business processes, plus the
 * column sets a screen shows when a record is picked from another table. Most process methods
 * identify their data by company and period consecutive numbers and report the outcome as a bool.
 * Lookups such as BuscarCuenta and GetListaGrupoDeActivos return an XElement instead. The voucher,
 * inflation-adjustment and income-tax exports also take a LibProgressManager. The Fk interfaces
 * hold only properties, so any view model with those members can stand for a picked row.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using LibCyretra.Aos.Base;

// Los procesos de Contabilidad que las pantallas piden a la capa de negocio (Cyretra.Contab.Brl.WinCont).
namespace Cyretra.Contab.Ccl.WinCont {
    public interface IPeriodoPdn {
        /// <summary>Abre o cierra el mes que nombra la columna ("Mes1Cerrado".."Mes12Cerrado") del período.</summary>
        bool AbrirCerrarMes(int valConsecutivoCompania, int valConsecutivoPeriodo, string valCampoMes, bool valCerrar);
        /// <summary>Con valAbiertos, si el período tiene algún mes abierto; si no, si tiene alguno cerrado.</summary>
        bool BuscarSiExistenMesesAbiertosOCerrados(int valConsecutivoCompania, int valConsecutivoPeriodo, bool valAbiertos);
        /// <summary>
        /// Takes the same level number and name pair as CambiarPrimerNivelAsiento, and both act on
        /// one period of one company.
        /// </summary>
        bool CambiarNivelParaImpresion(int valConsecutivoCompania, int valConsecutivoPeriodo, int valNumeroNivel, string valNombreNivel);
        bool CambiarPrimerNivelAsiento(int valConsecutivoCompania, int valConsecutivoPeriodo, int valNumeroNivel, string valNombreNivel);
        /// <summary>
        /// Judges a period from its opening and closing dates alone, with no company or period
        /// number.
        /// </summary>
        bool EsUnPeriodoRegular(DateTime valFechaApertura, DateTime valFechaCierre);
        /// <summary>
        /// Receives one length per level, ten in all, and the maximum code length they are checked
        /// against.
        /// </summary>
        bool IsValidLongitudDelCodigo(int valNivel1, int valNivel2, int valNivel3, int valNivel4, int valNivel5, int valNivel6, int valNivel7, int valNivel8, int valNivel9, int valNivel10, int valMaxLength);
        /// <summary>
        /// Compares the candidate name with nine others, so one level's name can be tested against
        /// the rest.
        /// </summary>
        bool HayNombresDeNivelesRepetidos(string valNombreAProbar, string valNombre1, string valNombre2, string valNombre3, string valNombre4, string valNombre5, string valNombre6, string valNombre7, string valNombre8, string valNombre9);
    }

    public interface ICuentaPdn {
        /// <summary>
        /// The criterion and cost-element numbers travel together, and valTipoCosto names which
        /// kind of assignment applies: direct, by distribution criterion or by cost element.
        /// </summary>
        bool AsignarEstructuraDeCosto(int valConsecutivoCompania, int valConsecutivoCriterioDeDistribucion, int valConsecutivoElementoDelCosto, eTipoCosto valTipoCosto, string valCodigoCuenta);
        /// <summary>
        /// Takes only the period, with no company, plus the target file and the delimiter.
        /// </summary>
        bool ExportarCatalogoDeCuentas(int valConsecutivoPeriodo, string valArchivo, eExportDelimiterType valSeparador);
        /// <summary>
        /// Finds an account by code within one company and period and returns it as XML, not as a
        /// typed record.
        /// </summary>
        XElement BuscarCuenta(int valConsecutivoCompania, int valConsecutivoPeriodo, string valCodigo);
    }

    /// <summary>
    /// Auxiliary groups and types are passed here as strings, not as eGrupoAuxiliar values.
    /// </summary>
    public interface IAuxiliarPdn {
        bool GenerarAuxiliares(int valConsecutivoPeriodo, int valConsecutivoCompania, string valGrupoAuxiliar);
        bool BuscarPorCodigoYTipo(int valConsecutivoPeriodo, string valCodigo, string valTipodeAuxiliar);
        /// <summary>
        /// Swaps an old code for a new one within a period. UnificarAuxiliar has the same shape,
        /// with valSustituirPor as the replacement code.
        /// </summary>
        bool SustituirElCodigo(int valConsecutivoPeriodo, string valCodigoViejo, string valCodigoNuevo, string valTipodeAuxiliar);
        bool UnificarAuxiliar(int valConsecutivoPeriodo, string valCodigo, string valSustituirPor, string valTipodeAuxiliar);
    }

    public interface ICentroDeCostosPdn {
        bool BuscarPorCodigo(int valConsecutivoCompania, string valCodigo);
        /// <summary>
        /// Receives all the centers to update as one list, not as an old and new code pair.
        /// </summary>
        bool SustituirElCodigo(IList<CentroDeCostos> valListaParaActualizar);
    }

    public interface IComprobantePdn {
        /// <summary>
        /// valTipoDeExportacion chooses a date range, a voucher-number range or a start voucher, so
        /// the number pair and the date pair are both passed. valCuales names which statuses are
        /// included.
        /// </summary>
        bool ExportarComprobantes(int valConsecutivoPeriodo, string valArchivo, eExportDelimiterType valSeparador, bool valExportarApertura,
            eTipoDeExportacionComprobante valTipoDeExportacion, eCualesComprobantesExportar valCuales, string valNumeroDesde, string valNumeroHasta,
            DateTime valFechaInicial, DateTime valFechaFinal, LibProgressManager valManager);
    }

    public interface IAXIPdn {
        bool Exportar(int valConsecutivoCompania, int valConsecutivoPeriodo, string valArchivo, ePartidaExportacionAxi valPartida, eDPC10MetodoAjuste valMetodoAjuste,
            eExportDelimiterType valSeparador, bool valSoloActivosFijosDelPeriodo, bool valExportaAAxiDos, bool valIncluyeCuentasTitulo, LibProgressManager valManager);
    }

    public interface IISLRPdn {
        bool Exportar(int valConsecutivoCompania, int valConsecutivoPeriodo, string valRutaArchivo, DateTime valFechaApertura, DateTime valFechaCierre, LibProgressManager valManager);
    }

    public interface INoComun {
        bool SePuedeAplicarReconversionMonetaria(DateTime valFechaApertura, DateTime valFechaCierre);
        /// <summary>
        /// Returns a date rather than a flag. SePuedeAplicarReconversionMonetaria takes a period's
        /// opening and closing dates.
        /// </summary>
        DateTime FechaAplicaciondeReconversionMonetaria();
    }

    public interface IComprobanteRecMonet {
        bool ExisteComprobanteReconversionMonetaria(int valConsecutivoPeriodo);
        /// <summary>
        /// The bool says whether such a period exists, and the out parameter carries its
        /// consecutive number.
        /// </summary>
        bool ExistePeriodoDeReconversionMonetaria(out int outConsecutivoPeriodo);
    }

    public interface IParametrosConciliacionPdn {
        bool SePuedeModificarDatosDeConciliacion(int valConsecutivoCompania);
    }

    public interface IGrupoDeActivosPdn {
        /// <summary>
        /// The module is named by a string, and the result is XML.
        /// </summary>
        XElement GetListaGrupoDeActivos(string valModulo, int valConsecutivoPeriodo);
    }

    // Lo que las pantallas muestran de un registro cuando lo escogen desde otra tabla; lo implementa el
    // FkXxxViewModel de su tabla.
    public interface IFkAuxiliarViewModel {
        int ConsecutivoPeriodo { get; set; }
        int Consecutivo { get; set; }
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    public interface IFkCentroDeCostosViewModel {
        int ConsecutivoPeriodo { get; set; }
        int Consecutivo { get; set; }
        string Codigo { get; set; }
        string Descripcion { get; set; }
    }

    /// <summary>
    /// Account rows carry no consecutive number; an account is named by its code within a period.
    /// </summary>
    public interface IFkCuentaViewModel {
        int ConsecutivoPeriodo { get; set; }
        string Codigo { get; set; }
        string Descripcion { get; set; }
    }

    /// <summary>
    /// Here Codigo is an int, unlike the string codes of the other Fk interfaces.
    /// </summary>
    public interface IFkGrupoDeActivosViewModel {
        int ConsecutivoPeriodo { get; set; }
        int Codigo { get; set; }
        string Nombre { get; set; }
    }

    /// <summary>
    /// There is no period or company here; a voucher type is named by its code and name only.
    /// </summary>
    public interface IFkTipoDeComprobanteViewModel {
        string CodigoDelTipo { get; set; }
        string NombreDelTipo { get; set; }
    }
}
