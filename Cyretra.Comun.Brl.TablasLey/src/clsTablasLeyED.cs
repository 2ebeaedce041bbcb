/*
 * Describes the storage of three law tables to clsTablaED. Each class gives the base the Comun
 * schema, a table name and a readable name, and its Columnas lists every column as a pair of name
 * and database type built with InsSql. The LibMefDalComponentMetadata attribute on each class
 * names that class's own type.
 */
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Brl.TablasLey {
    [LibMefDalComponentMetadata(typeof(clsValorUTED))]
    public class clsValorUTED : clsTablaED {
        public clsValorUTED() : base("Comun", "ValorUT", "Unidad Tributaria", 1) {
        }

        public override string[][] Columnas() {
            // Besides the four fields that clsValorUTImpExp imports, the table has NombreOperador
            // and FechaUltimaModificacion.
            return new[] {
                new[] { "FechaEnGacetaOficial", InsSql.DateTypeForDb() },
                new[] { "FechaDeInicioDeVigencia", InsSql.DateTypeForDb() },
                new[] { "MontoUnidadTributaria", InsSql.DecimalTypeForDb(25, 4) },
                new[] { "CodigoMoneda", InsSql.VarCharTypeForDb(4) },
                new[] { "NombreOperador", InsSql.VarCharTypeForDb(20) },
                new[] { "FechaUltimaModificacion", InsSql.DateTypeForDb() }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsTarifaN2ED))]
    public class clsTarifaN2ED : clsTablaED {
        public clsTarifaN2ED() : base("Comun", "TarifaN2", "Tarifa N° 2", 1) {
        }

        public override string[][] Columnas() {
            // The 25,4 decimal type is built once and shared by the four amount columns.
            string vDecimal = InsSql.DecimalTypeForDb(25, 4);
            return new[] {
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "UTDesde", vDecimal },
                new[] { "UTHasta", vDecimal },
                new[] { "Porcentaje", vDecimal },
                new[] { "Sustraendo", vDecimal }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsTablaRetencionED))]
    public class clsTablaRetencionED : clsTablaED {
        public clsTablaRetencionED() : base("Comun", "TablaRetencion", "Tabla Retención", 1) {
        }

        public override string[][] Columnas() {
            string vDecimal = InsSql.DecimalTypeForDb(25, 4);
            // These sizes bound the lengths that clsTablaRetencionNav passes for Codigo, Concepto
            // and TipoDePersona; UsaTarifaN2 is kept in a one-character column.
            return new[] {
                new[] { "Codigo", InsSql.VarCharTypeForDb(6) },
                new[] { "Concepto", InsSql.VarCharTypeForDb(100) },
                new[] { "TipoDePersona", InsSql.VarCharTypeForDb(4) },
                new[] { "PorcentajeBaseImponible", vDecimal },
                new[] { "PorcentajeRetencion", vDecimal },
                new[] { "UsaTarifaN2", InsSql.CharTypeForDb(1) }
            };
        }
    }
}
