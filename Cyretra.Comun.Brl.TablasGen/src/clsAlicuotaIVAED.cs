/*
 * Creates the IVA rate table in the Comun schema and its five procedures for insert, update,
 * delete, get and search. InstallTable creates the table only when it does not exist yet, then
 * creates each procedure from the text built by cColumnas, SqlParametros and SqlWhere. The method
 * returns true only if the table step and every procedure creation succeed. Rows are keyed by
 * FechaDeInicioDeVigencia, and update and delete also require the stored timestamp to match.
 */
using System;
using System.ComponentModel.Composition;
using System.Text;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>La tabla de alícuotas del IVA y sus procedimientos; el programa la instala con las demás tablas.</summary>
    [LibMefDalComponentMetadata(typeof(clsAlicuotaIVAED))]
    public class clsAlicuotaIVAED : LibED, ILibMefDalComponent {
        private const string cColumnas = "FechaDeInicioDeVigencia, MontoAlicuotaGeneral, MontoAlicuota2, MontoAlicuota3, PorcentajePasajeAereo, NombreOperador, FechaUltimaModificacion";

        /// <summary>
        /// Every table and procedure name below starts with this schema.
        /// </summary>
        public clsAlicuotaIVAED() {
            DbSchema = "Comun";
        }

        string ILibMefDalComponent.DbSchema {
            get { return DbSchema; }
        }

        string ILibMefDalComponent.Name {
            get { return "Alícuota IVA"; }
        }

        string ILibMefDalComponent.Table {
            get { return "AlicuotaIVA"; }
        }

        bool ILibMefDalComponent.InstallTable() {
            // The || stops early: when the table already exists, Create is not called.
            bool vResult = insDbo.Exists(DbSchema + ".AlicuotaIVA") || insDbo.Create(DbSchema + ".AlicuotaIVA", SqlCreateTable());
            using (LibStoredProc vSp = new LibStoredProc()) {
                // The procedure is created before "&& vResult" is evaluated. As a result, every
                // procedure is attempted even after an earlier failure, and one failure leaves the
                // result false.
                vResult = vSp.CreateStoredProcedure(DbSchema + ".Gp_AlicuotaIVAINS", SqlParametros(false), "INSERT INTO " + DbSchema + ".AlicuotaIVA (" + cColumnas + ") VALUES (@" + cColumnas.Replace(", ", ", @") + ")") && vResult;
                // The UPDATE sets every column except the key. If the row was written after it was
                // read, its timestamp no longer equals @TimeStampAsInt and no row is updated.
                vResult = vSp.CreateStoredProcedure(DbSchema + ".Gp_AlicuotaIVAUPD", SqlParametros(true), "UPDATE " + DbSchema + ".AlicuotaIVA SET MontoAlicuotaGeneral = @MontoAlicuotaGeneral, MontoAlicuota2 = @MontoAlicuota2, MontoAlicuota3 = @MontoAlicuota3, PorcentajePasajeAereo = @PorcentajePasajeAereo, NombreOperador = @NombreOperador, FechaUltimaModificacion = @FechaUltimaModificacion" + SqlWhere(true)) && vResult;
                // Delete needs only the key and the timestamp that was read.
                vResult = vSp.CreateStoredProcedure(DbSchema + ".Gp_AlicuotaIVADEL", "@FechaDeInicioDeVigencia" + InsSql.DateTypeForDb() + ", @TimeStampAsInt" + InsSql.BigintTypeForDb() + Environment.NewLine, "DELETE FROM " + DbSchema + ".AlicuotaIVA" + SqlWhere(true)) && vResult;
                // The GET does not check the timestamp. It returns fldTimeStampBigint, which a
                // caller can send back as @TimeStampAsInt to update or delete the row.
                vResult = vSp.CreateStoredProcedure(DbSchema + ".Gp_AlicuotaIVAGET", "@FechaDeInicioDeVigencia" + InsSql.DateTypeForDb() + Environment.NewLine, "SELECT *, CAST(fldTimeStamp AS BIGINT) AS fldTimeStampBigint FROM " + DbSchema + ".AlicuotaIVA" + SqlWhere(false)) && vResult;
                // @SQLWhere is inserted as is between the table name and ORDER BY, so it must
                // carry the WHERE keyword itself. The rows always come out ordered by start date.
                vResult = vSp.CreateStoredProcedure(DbSchema + ".Gp_AlicuotaIVASCH", "@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = NULL" + Environment.NewLine, "EXEC ('SELECT * FROM " + DbSchema + ".AlicuotaIVA ' + @SQLWhere + ' ORDER BY FechaDeInicioDeVigencia')") && vResult;
            }
            return vResult;
        }

        private string SqlCreateTable() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine(InsSql.CreateTable("AlicuotaIVA", DbSchema) + " ( ");
            // This column is NOT NULL and is the clustered primary key (set in the last
            // constraint), so there is one row for each start date.
            vSql.AppendLine("FechaDeInicioDeVigencia" + InsSql.DateTypeForDb() + " CONSTRAINT nnAliIvaFechaDeInicioDeVigencia NOT NULL, ");
            // Each amount and percentage defaults to 0 when an insert leaves it out.
            vSql.AppendLine("MontoAlicuotaGeneral" + InsSql.DecimalTypeForDb(25, 4) + " CONSTRAINT d_AliIvaMontoAlicuotaGeneral DEFAULT (0), ");
            vSql.AppendLine("MontoAlicuota2" + InsSql.DecimalTypeForDb(25, 4) + " CONSTRAINT d_AliIvaMontoAlicuota2 DEFAULT (0), ");
            vSql.AppendLine("MontoAlicuota3" + InsSql.DecimalTypeForDb(25, 4) + " CONSTRAINT d_AliIvaMontoAlicuota3 DEFAULT (0), ");
            vSql.AppendLine("PorcentajePasajeAereo" + InsSql.DecimalTypeForDb(25, 4) + " CONSTRAINT d_AliIvaPorcentajePasajeAereo DEFAULT (0), ");
            vSql.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
            vSql.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
            // The UPDATE and DELETE compare this value, cast to BIGINT, with @TimeStampAsInt.
            vSql.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ", ");
            vSql.AppendLine("CONSTRAINT p_AlicuotaIVA PRIMARY KEY CLUSTERED (FechaDeInicioDeVigencia ASC))");
            return vSql.ToString();
        }

        private string SqlParametros(bool valConTimeStamp) {
            string vDecimal = InsSql.DecimalTypeForDb(25, 4);
            return "@FechaDeInicioDeVigencia" + InsSql.DateTypeForDb() + ", @MontoAlicuotaGeneral" + vDecimal + ", @MontoAlicuota2" + vDecimal + ", @MontoAlicuota3" + vDecimal
                + ", @PorcentajePasajeAereo" + vDecimal + ", @NombreOperador" + InsSql.VarCharTypeForDb(20) + ", @FechaUltimaModificacion" + InsSql.DateTypeForDb()
                + (valConTimeStamp ? ", @TimeStampAsInt" + InsSql.BigintTypeForDb() : "") + Environment.NewLine;
        }

        /// <summary>
        /// Update and delete pass true to add the timestamp match. The get procedure passes false
        /// and matches on the date alone.
        /// </summary>
        private string SqlWhere(bool valConTimeStamp) {
            return " WHERE FechaDeInicioDeVigencia = @FechaDeInicioDeVigencia" + (valConTimeStamp ? " AND CAST(fldTimeStamp AS BIGINT) = @TimeStampAsInt" : "");
        }
    }
}
