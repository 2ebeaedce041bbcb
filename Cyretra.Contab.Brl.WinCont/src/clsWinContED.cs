/*
 * Declares each Contab table as a class whose Columnas returns name-and-SQL-type pairs built with
 * InsSql. Its base constructor receives the schema, the table name and a display caption. The
 * column names are the same strings the navigation and export classes read back with
 * GetPropertyString and filter on, so renaming one here must be matched in those readers. Tables
 * are linked by matching codes: an Asiento row reaches its Comprobante through NumeroComprobante
 * and its account through CuentaContable. Only clsParametrosGenED adds behaviour, seeding its
 * single row after the table is installed.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.LeyCosto;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

// Las tablas de Contabilidad (esquema Contab) y sus procedimientos; el programa las instala con las demás tablas.
namespace Cyretra.Contab.Brl.WinCont {
    [LibMefDalComponentMetadata(typeof(clsPeriodoED))]
    public class clsPeriodoED : clsTablaED {
        public clsPeriodoED() : base("Contab", "Periodo", "Período", 2) {
        }

        /// <summary>
        /// Builds 53 columns: nine fixed ones, twelve month flags, ten level pairs, five
        /// special-account pairs, and the operator and last-modification columns. The generated
        /// names must stay Mes1Cerrado..Mes12Cerrado, Nivel1..Nivel10 and
        /// NombreNivel1..NombreNivel10, because clsPeriodoNav composes exactly those strings.
        /// </summary>
        public override string[][] Columnas() {
            List<string[]> vResult = new List<string[]> {
                new[] { "ConsecutivoCompania", InsSql.NumericTypeForDb(10, 0) },
                new[] { "ConsecutivoPeriodo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "FechaDeApertura", InsSql.DateTypeForDb() },
                new[] { "FechaDeCierre", InsSql.DateTypeForDb() },
                new[] { "PeriodoCerrado", InsSql.CharTypeForDb(1) },
                new[] { "NumeroNivelParaAsientos", InsSql.NumericTypeForDb(2, 0) },
                new[] { "NumeroNivelParaImpresion", InsSql.NumericTypeForDb(2, 0) },
                new[] { "TipoDeNumeracion", InsSql.CharTypeForDb(1) },
                new[] { "CuentaConCerosALaDerecha", InsSql.CharTypeForDb(1) }
            };
            // One single-character flag per month. AbrirCerrarMes only accepts a field name in
            // this 1..12 range, and BuscarSiExistenMesesAbiertosOCerrados reads all twelve.
            for (int vI = 1; vI <= 12; vI++) {
                vResult.Add(new[] { "Mes" + vI + "Cerrado", InsSql.CharTypeForDb(1) });
            }
            // Each level is a width plus a name of up to 20 characters. EsNivelDefinido counts a
            // level as defined only when its width is above zero and its name matches, so a level
            // of width 0 cannot be chosen for entries or printing. IsValidLongitudDelCodigo
            // compares the sum of the ten widths with a maximum: widths 1, 1, 2, 2, 3 and five
            // zeros give 9, well within the 30 characters of Cuenta.Codigo.
            for (int vI = 1; vI <= 10; vI++) {
                vResult.Add(new[] { "Nivel" + vI, InsSql.NumericTypeForDb(2, 0) });
                vResult.Add(new[] { "NombreNivel" + vI, InsSql.VarCharTypeForDb(20) });
            }
            // Each special account gets a consecutive and a 30-character code, the same width as
            // Cuenta.Codigo, for example ConsecutivoCuentaCapitalSocial and
            // CodigoCuentaCapitalSocial.
            foreach (string vCuenta in new[] { "CapitalSocial", "CierreDeEjerciciosAnteriores", "CierreDelEjercicio", "DiferenciaEnCalculosReconversionMonetaria", "SuperavitDeRevaluaciones" }) {
                vResult.Add(new[] { "ConsecutivoCuenta" + vCuenta, InsSql.NumericTypeForDb(10, 0) });
                vResult.Add(new[] { "CodigoCuenta" + vCuenta, InsSql.VarCharTypeForDb(30) });
            }
            vResult.Add(new[] { "NombreOperador", InsSql.VarCharTypeForDb(20) });
            vResult.Add(new[] { "FechaUltimaModificacion", InsSql.DateTypeForDb() });
            return vResult.ToArray();
        }
    }

    [LibMefDalComponentMetadata(typeof(clsCuentaED))]
    public class clsCuentaED : clsTablaED {
        public clsCuentaED() : base("Contab", "Cuenta", "Cuenta", 2) {
        }

        /// <summary>
        /// Rows exist per period. The exports filter Cuenta by ConsecutivoPeriodo and match on
        /// Codigo, while AsignarEstructuraDeCosto filters by ConsecutivoCompania to reach the
        /// account in every period. TieneSubCuentas, EsActivoFijo and MetodoAjuste are what the AXI
        /// and ISLR exports filter on; MetodoAjuste is char(1) but is read as a number.
        /// SaldoInicial keeps four decimals, which clsSaldos.Monto rounds to two on output.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoPeriodo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Codigo", InsSql.VarCharTypeForDb(30) },
                new[] { "ConsecutivoCompania", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Descripcion", InsSql.VarCharTypeForDb(60) },
                new[] { "TipoCuenta", InsSql.CharTypeForDb(1) },
                new[] { "TieneSubCuentas", InsSql.CharTypeForDb(1) },
                new[] { "NaturalezaDeLaCuenta", InsSql.CharTypeForDb(1) },
                new[] { "TieneAuxiliar", InsSql.CharTypeForDb(1) },
                new[] { "GrupoAuxiliar", InsSql.CharTypeForDb(1) },
                new[] { "EsActivoFijo", InsSql.CharTypeForDb(1) },
                new[] { "CodigoGrupoActivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "MetodoAjuste", InsSql.CharTypeForDb(1) },
                new[] { "SaldoInicial", InsSql.DecimalTypeForDb(25, 4) },
                new[] { "TipoCosto", InsSql.CharTypeForDb(1) },
                new[] { "ConsecutivoCriterioDeDistribucion", InsSql.NumericTypeForDb(10, 0) },
                new[] { "ConsecutivoElementoDelCosto", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "EsMonedaExtranjera", InsSql.CharTypeForDb(1) },
                new[] { "CodigoMoneda", InsSql.VarCharTypeForDb(4) }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsAuxiliarED))]
    public class clsAuxiliarED : clsTablaED {
        public clsAuxiliarED() : base("Contab", "Auxiliar", "Auxiliar", 2) {
        }

        /// <summary>
        /// Codigo is 10 characters wide, the same as Asiento.CodigoAuxiliar, which refers to an
        /// auxiliary by this code.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoPeriodo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Codigo", InsSql.VarCharTypeForDb(10) },
                new[] { "Nombre", InsSql.VarCharTypeForDb(60) },
                new[] { "TipodeAuxiliar", InsSql.CharTypeForDb(1) },
                new[] { "NoRif", InsSql.VarCharTypeForDb(20) },
                new[] { "NoNit", InsSql.VarCharTypeForDb(20) },
                new[] { "NumeroPasaporte", InsSql.VarCharTypeForDb(20) },
                new[] { "NombreOperador", InsSql.VarCharTypeForDb(20) },
                new[] { "FechaUltimaModificacion", InsSql.DateTypeForDb() }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsCentroDeCostosED))]
    public class clsCentroDeCostosED : clsTablaED {
        public clsCentroDeCostosED() : base("Contab", "CentroDeCostos", "Centro de Costos", 3) {
        }

        /// <summary>
        /// Unlike Auxiliar, this table carries both the company and the period. Its 10-character
        /// Codigo matches Asiento.CodigoCentroDeCostos.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoCompania", InsSql.NumericTypeForDb(10, 0) },
                new[] { "ConsecutivoPeriodo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Codigo", InsSql.VarCharTypeForDb(10) },
                new[] { "Descripcion", InsSql.VarCharTypeForDb(60) },
                new[] { "NombreOperador", InsSql.VarCharTypeForDb(20) },
                new[] { "FechaUltimaModificacion", InsSql.DateTypeForDb() }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsComprobanteED))]
    public class clsComprobanteED : clsTablaED {
        public clsComprobanteED() : base("Contab", "Comprobante", "Comprobante", 2) {
        }

        /// <summary>
        /// Numero is text of up to 12 characters, and the exports sort and range-filter it
        /// ordinally, so "10" sorts before "9" unless numbers are padded. The reconversion lookup
        /// counts rows whose EsDeReconversion is "S".
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoPeriodo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Numero", InsSql.VarCharTypeForDb(12) },
                new[] { "Fecha", InsSql.DateTypeForDb() },
                new[] { "Descripcion", InsSql.VarCharTypeForDb(120) },
                new[] { "Status", InsSql.CharTypeForDb(1) },
                new[] { "EsDeApertura", InsSql.CharTypeForDb(1) },
                new[] { "EsDeReconversion", InsSql.CharTypeForDb(1) }
            };
        }
    }

    /// <summary>Los asientos de cada comprobante: la cuenta, el monto y el auxiliar o centro de costos que usan.</summary>
    [LibMefDalComponentMetadata(typeof(clsAsientoED))]
    public class clsAsientoED : clsTablaED {
        public clsAsientoED() : base("Contab", "Asiento", "Asiento", 3) {
        }

        /// <summary>
        /// NumeroComprobante has the same width as Comprobante.Numero, and the export reads a
        /// voucher's entries by that number, ordered by ConsecutivoAsiento. clsSaldos sums
        /// MontoDebe and MontoHaber separately for each CuentaContable, which has the width of
        /// Cuenta.Codigo.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoPeriodo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "NumeroComprobante", InsSql.VarCharTypeForDb(12) },
                new[] { "ConsecutivoAsiento", InsSql.NumericTypeForDb(10, 0) },
                new[] { "CuentaContable", InsSql.VarCharTypeForDb(30) },
                new[] { "Descripcion", InsSql.VarCharTypeForDb(120) },
                new[] { "MontoDebe", InsSql.DecimalTypeForDb(25, 4) },
                new[] { "MontoHaber", InsSql.DecimalTypeForDb(25, 4) },
                new[] { "TipodeAuxiliar", InsSql.CharTypeForDb(1) },
                new[] { "CodigoAuxiliar", InsSql.VarCharTypeForDb(10) },
                new[] { "CodigoCentroDeCostos", InsSql.VarCharTypeForDb(10) }
            };
        }
    }

    /// <summary>Los parámetros generales: la instalación deja su único registro con los valores por defecto.</summary>
    [LibMefDalComponentMetadata(typeof(clsParametrosGenED))]
    public class clsParametrosGenED : clsTablaED {
        /// <summary>
        /// Shared with the seeding in InstallTable, which pairs this list by index with vTitulos,
        /// so both must keep the same length and order.
        /// </summary>
        internal static readonly string[] NombresDeInformes = { "NombreDiarioDeComprobante", "NombreBalanceDeComprobacion", "NombreMovimientoDeUnaCuenta", "NombreMayorAnaliticoDetallado", "NombreBalanceGeneral", "NombreEstadoDeResultado" };
        /// <summary>
        /// Thirteen yes/no options, each a char(1) column; the seeded row sets every one to "N".
        /// </summary>
        private static readonly string[] _ValoresLogicos = { "MostrarCuentasTituloYMovimiento", "RepetirFechaDocumentoAnteriorInsertandoComprobante", "PermitirComprobantesDescuadrados",
            "ImprimirComprobanteDespuesDeInsertar", "VerAuditoriaDeComprobante", "PermitirAsientosEnCero", "RepetirDescripcionComprobanteEnElAsiento", "RepetirDescripcionUltimoAsiento",
            "RepetirNumReferenciaUltimoAsiento", "RepetirFechaDeReferenciaDelUltimoAsiento", "ImprimirDatosDeAuxiliaresYCentros", "ImprimirSignoMenosConNumerosNegativos", "AgregarDatosParaFirmaEnInforme" };

        public clsParametrosGenED() : base("Contab", "ParametrosGen", "Parámetros Generales", 1) {
        }

        /// <summary>
        /// Column order is the key, the cost-centre validation mode, the flags, the six report
        /// names of 60 characters each and the two audit columns, 23 in all.
        /// </summary>
        public override string[][] Columnas() {
            return new[] { new[] { "Secuencial", InsSql.NumericTypeForDb(10, 0) }, new[] { "FormaDeValidarCentroDeCostos", InsSql.CharTypeForDb(1) } }
                .Concat(_ValoresLogicos.Select(vN => new[] { vN, InsSql.CharTypeForDb(1) }))
                .Concat(NombresDeInformes.Select(vN => new[] { vN, InsSql.VarCharTypeForDb(60) }))
                .Concat(new[] { new[] { "NombreOperador", InsSql.VarCharTypeForDb(20) }, new[] { "FechaUltimaModificacion", InsSql.DateTypeForDb() } }).ToArray();
        }

        /// <summary>
        /// After the base installation, inserts the row with Secuencial 1 unless it already exists,
        /// so running the installation again leaves saved options untouched.
        /// </summary>
        public override bool InstallTable() {
            bool vResult = base.InstallTable();
            using (LibDatabase vDb = new LibDatabase()) {
                LibGpParams vParams = new LibGpParams();
                vParams.AddInInteger("Secuencial", 1);
                // The parameter list that carried Secuencial for the existence check is then
                // extended, so the insert also receives Secuencial 1. If the base installation
                // failed, the insert is skipped and false is returned.
                if (vResult && !vDb.ExistsRecord(DbSchema + "." + Tabla, "Secuencial", vParams.Get())) {
                    vParams.AddInString("FormaDeValidarCentroDeCostos", "0", 1);
                    foreach (string vNombre in _ValoresLogicos) {
                        vParams.AddInString(vNombre, "N", 1);
                    }
                    // Default captions, aligned by index with NombresDeInformes; a longer array
                    // here would index past the end of that list.
                    string[] vTitulos = { "Diario de Comprobantes", "Balance de Comprobación", "Movimiento de una Cuenta", "Mayor Analítico Detallado", "Balance General", "Estado de Resultados" };
                    for (int vI = 0; vI < vTitulos.Length; vI++) {
                        vParams.AddInString(NombresDeInformes[vI], vTitulos[vI], 60);
                    }
                    // Inserts through the table's INS stored procedure, and its result replaces
                    // the installation result.
                    vResult = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, Tabla + "INS"), vParams.Get());
                }
            }
            // When the row already existed, this is just the result of the base installation.
            return vResult;
        }
    }

    [LibMefDalComponentMetadata(typeof(clsParametrosConciliacionED))]
    public class clsParametrosConciliacionED : clsTablaED {
        public clsParametrosConciliacionED() : base("Contab", "ParametrosConciliacion", "Parámetros de Conciliación", 1) {
        }

        /// <summary>
        /// DiferenciaPorReexpresionEnOtraMoneda is 30 characters wide, the width of an account code
        /// in Cuenta.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoCompania", InsSql.NumericTypeForDb(10, 0) },
                new[] { "UsaFechaInicioConciliacion", InsSql.CharTypeForDb(1) },
                new[] { "FechaDeInicioConciliacion", InsSql.DateTypeForDb() },
                new[] { "UsaLeyCosto", InsSql.CharTypeForDb(1) },
                new[] { "PorcentajeGastoAdmisible", InsSql.DecimalTypeForDb(25, 4) },
                new[] { "PorcentajeGananciaMaxima", InsSql.DecimalTypeForDb(25, 4) },
                new[] { "DetallarCostoPorElementodelCosto", InsSql.CharTypeForDb(1) },
                new[] { "CalcularSaldoInicialDesdeElPrimerPeriodo", InsSql.CharTypeForDb(1) },
                new[] { "ExpresarBalancesEnDiferentesMonedas", InsSql.CharTypeForDb(1) },
                new[] { "DiferenciaPorReexpresionEnOtraMoneda", InsSql.VarCharTypeForDb(30) },
                new[] { "NombreOperador", InsSql.VarCharTypeForDb(20) },
                new[] { "FechaUltimaModificacion", InsSql.DateTypeForDb() }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsGrupoDeActivosED))]
    public class clsGrupoDeActivosED : clsTablaED {
        public clsGrupoDeActivosED() : base("Contab", "GrupoDeActivos", "Grupo de Activos", 2) {
        }

        /// <summary>
        /// Codigo is numeric here, matching Cuenta.CodigoGrupoActivo. The two depreciation accounts
        /// use the 30-character account-code width.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoPeriodo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Codigo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Nombre", InsSql.VarCharTypeForDb(40) },
                new[] { "CasillaIAE", InsSql.VarCharTypeForDb(10) },
                new[] { "CuentaDepreciacionAcumulada", InsSql.VarCharTypeForDb(30) },
                new[] { "CuentaGastosDepreciacion", InsSql.VarCharTypeForDb(30) }
            };
        }
    }
}
