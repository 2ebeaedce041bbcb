using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Saw.Brl.Vehiculo {
    /// <summary>
    /// Una tabla de vehículos y sus procedimientos; el programa la instala con las demás tablas. La primera columna
    /// es la clave.
    /// </summary>
    public abstract class clsTablaVehiculoED : LibED, ILibMefDalComponent {
        #region Variables
        private readonly string _Tabla;
        private readonly string _Nombre;
        #endregion //Variables

        protected clsTablaVehiculoED(string initTabla, string initNombre) {
            DbSchema = "Saw";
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
                vResult = vProc.CreateStoredProcedure(vSp + "UPD", vParametros + vTimeStamp, "UPDATE " + vTabla + " SET " + string.Join(", ", vNombres.Skip(vNombres.Length > 1 ? 1 : 0).Select(vN => vN + " = @" + vN)) + vWhereTimeStamp) && vResult;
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

    [LibMefDalComponentMetadata(typeof(clsMarcaED))]
    public class clsMarcaED : clsTablaVehiculoED {
        public clsMarcaED() : base("Marca", "Marca") {
        }

        protected override string[][] Columnas() {
            return new[] { new[] { "Nombre", InsSql.VarCharTypeForDb(20) } };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsModeloED))]
    public class clsModeloED : clsTablaVehiculoED {
        public clsModeloED() : base("Modelo", "Modelo") {
        }

        protected override string[][] Columnas() {
            return new[] {
                new[] { "Nombre", InsSql.VarCharTypeForDb(20) },
                new[] { "NombreMarca", InsSql.VarCharTypeForDb(20) }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsVehiculoED))]
    public class clsVehiculoED : clsTablaVehiculoED {
        public clsVehiculoED() : base("Vehiculo", "Vehículo") {
        }

        protected override string[][] Columnas() {
            string vTexto20 = InsSql.VarCharTypeForDb(20);
            return new[] {
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Placa", InsSql.VarCharTypeForDb(10) },
                new[] { "SerialVIN", vTexto20 },
                new[] { "NombreModelo", vTexto20 },
                new[] { "Ano", InsSql.NumericTypeForDb(4, 0) },
                new[] { "CodigoCliente", InsSql.VarCharTypeForDb(10) },
                new[] { "NombreCliente", InsSql.VarCharTypeForDb(80) },
                new[] { "NumeroPoliza", vTexto20 },
                new[] { "SerialMotor", vTexto20 }
            };
        }
    }
}
