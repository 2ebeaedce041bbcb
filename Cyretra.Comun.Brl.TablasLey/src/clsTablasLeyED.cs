using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Brl.TablasLey {
    /// <summary>
    /// Una tabla de ley y sus procedimientos; el programa la instala con las demás tablas. La primera columna
    /// es la clave.
    /// </summary>
    public abstract class clsTablasLeyED : LibED, ILibMefDalComponent {
        #region Variables
        private readonly string _Tabla;
        private readonly string _Nombre;
        #endregion //Variables

        protected clsTablasLeyED(string initTabla, string initNombre) {
            DbSchema = "Comun";
            _Tabla = initTabla;
            _Nombre = initNombre;
        }

        /// <summary>Nombre y tipo de cada columna.</summary>
        protected abstract string[][] Columnas();

        string ILibMefDalComponent.DbSchema {
            get { return DbSchema; }
        }

        string ILibMefDalComponent.Name {
            get { return _Nombre; }
        }

        string ILibMefDalComponent.Table {
            get { return _Tabla; }
        }

        bool ILibMefDalComponent.InstallTable() {
            string[][] vColumnas = Columnas();
            string[] vNombres = vColumnas.Select(vC => vC[0]).ToArray();
            string vTabla = DbSchema + "." + _Tabla;
            string vSp = DbSchema + ".Gp_" + _Tabla;
            string vClave = "@" + vNombres[0] + vColumnas[0][1];
            string vTimeStamp = ", @TimeStampAsInt" + InsSql.BigintTypeForDb() + Environment.NewLine;
            string vWhere = " WHERE " + vNombres[0] + " = @" + vNombres[0];
            string vWhereTimeStamp = vWhere + " AND CAST(fldTimeStamp AS BIGINT) = @TimeStampAsInt";
            string vParametros = string.Join(", ", vColumnas.Select(vC => "@" + vC[0] + vC[1]));
            bool vResult = insDbo.Exists(vTabla) || insDbo.Create(vTabla, SqlCreateTable(vColumnas));
            using (LibStoredProc vProc = new LibStoredProc()) {
                vResult = vProc.CreateStoredProcedure(vSp + "INS", vParametros + Environment.NewLine, "INSERT INTO " + vTabla + " (" + string.Join(", ", vNombres) + ") VALUES (@" + string.Join(", @", vNombres) + ")") && vResult;
                vResult = vProc.CreateStoredProcedure(vSp + "UPD", vParametros + vTimeStamp, "UPDATE " + vTabla + " SET " + string.Join(", ", vNombres.Skip(1).Select(vN => vN + " = @" + vN)) + vWhereTimeStamp) && vResult;
                vResult = vProc.CreateStoredProcedure(vSp + "DEL", vClave + vTimeStamp, "DELETE FROM " + vTabla + vWhereTimeStamp) && vResult;
                vResult = vProc.CreateStoredProcedure(vSp + "GET", vClave + Environment.NewLine, "SELECT *, CAST(fldTimeStamp AS BIGINT) AS fldTimeStampBigint FROM " + vTabla + vWhere) && vResult;
                vResult = vProc.CreateStoredProcedure(vSp + "SCH", "@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = NULL" + Environment.NewLine, "EXEC ('SELECT * FROM " + vTabla + " ' + @SQLWhere + ' ORDER BY " + vNombres[0] + "')") && vResult;
            }
            return vResult;
        }

        private string SqlCreateTable(string[][] valColumnas) {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine(InsSql.CreateTable(_Tabla, DbSchema) + " ( ");
            foreach (string[] vColumna in valColumnas) {
                vSql.AppendLine(vColumna[0] + vColumna[1] + " CONSTRAINT nn" + _Tabla + vColumna[0] + " NOT NULL, ");
            }
            vSql.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ", ");
            vSql.AppendLine("CONSTRAINT p_" + _Tabla + " PRIMARY KEY CLUSTERED (" + valColumnas[0][0] + " ASC))");
            return vSql.ToString();
        }
    }

    [LibMefDalComponentMetadata(typeof(clsValorUTED))]
    public class clsValorUTED : clsTablasLeyED {
        public clsValorUTED() : base("ValorUT", "Unidad Tributaria") {
        }

        protected override string[][] Columnas() {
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
    public class clsTarifaN2ED : clsTablasLeyED {
        public clsTarifaN2ED() : base("TarifaN2", "Tarifa N° 2") {
        }

        protected override string[][] Columnas() {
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
    public class clsTablaRetencionED : clsTablasLeyED {
        public clsTablaRetencionED() : base("TablaRetencion", "Tabla Retención") {
        }

        protected override string[][] Columnas() {
            string vDecimal = InsSql.DecimalTypeForDb(25, 4);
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
