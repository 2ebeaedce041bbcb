// Sustituto del marco de trabajo (generación anterior): las órdenes ADO.NET a SQL Server de los
// procedimientos (LibAdoCmd). La conexión es la de la clave "ConexionSqlServer" del archivo de
// configuración; no hay servidor SQL en estas máquinas, así que sin esa clave la orden falla al abrirse.
using System;
using System.Data;
using System.Data.SqlClient;
using LibCyretra.Aos.Cnf;

namespace LibCyretra.DbAdo {
    public class LibAdoCmd {
        public SqlCommand CreateCmd(string valStoredProcedureName) {
            return new SqlCommand(valStoredProcedureName, new SqlConnection(LibAppSettings.ReadAppSettingsKey("ConexionSqlServer"))) { CommandType = CommandType.StoredProcedure };
        }

        public void AddInputParameterString(ref SqlCommand refCommand, string valName, int valLength, string valValue) {
            refCommand.Parameters.Add("@" + valName, SqlDbType.VarChar, Math.Max(valLength, 1)).Value = valValue;
        }

        public void AddInputParameterChar(ref SqlCommand refCommand, string valName, int valLength, string valValue) {
            refCommand.Parameters.Add("@" + valName, SqlDbType.Char, Math.Max(valLength, 1)).Value = valValue;
        }

        public void AddInputParameterEnum(ref SqlCommand refCommand, string valName, int valValue) {
            refCommand.Parameters.Add("@" + valName, SqlDbType.Char, 1).Value = valValue.ToString();
        }

        public void AddInputParameterInteger(ref SqlCommand refCommand, string valName, int valValue) {
            refCommand.Parameters.Add("@" + valName, SqlDbType.Int).Value = valValue;
        }

        public void AddInputParameterBooleanSN(ref SqlCommand refCommand, string valName, bool valValue) {
            refCommand.Parameters.Add("@" + valName, SqlDbType.Char, 1).Value = valValue ? "S" : "N";
        }

        public void AddInputParameterDecimal(ref SqlCommand refCommand, string valName, decimal valValue) {
            refCommand.Parameters.Add("@" + valName, SqlDbType.Decimal).Value = valValue;
        }

        public void AddInputParameterDate(ref SqlCommand refCommand, string valName, DateTime valValue) {
            refCommand.Parameters.Add("@" + valName, SqlDbType.DateTime).Value = valValue;
        }
    }
}
