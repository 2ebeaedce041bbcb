/*
 * Builds and runs stored-procedure calls that return balance-report data as DataTables.
 * DtEsquemaBalanceCuentas turns a schema type into a set of account-definition descriptions, joins
 * them with OR into a filter ANDed onto the period condition, and passes that filter text as a
 * parameter. DtDatosDeFirmas picks one of two signature procedures by a flag. Both go through
 * ExecuteDataTable, which checks that the procedure exists, maps each dictionary value to a typed
 * input parameter by its runtime type, and hands the command to ExecuteCmdAndDataTable, which
 * fills a DataSet and returns its first table or null.
 */
using System;
using LibCyretra.DbAdo;
using LibCyretra.DB.Base;
using System.Data.SqlClient;
using System.Data;
using LibCyretra.DB.DbHelper;
using System.Collections.Generic;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Base;
using LibCyretra.Aos.Base;

namespace Cyretra.Axi.Uil.Balances {
    public class clsBalancesDbAccess {
        /// <summary>
        /// Null or empty input yields an empty string, which makes ExecuteDataTable return null
        /// instead of building a command.
        /// </summary>
        public static string GetFullSpName(string valSpName) {
            if (LibString.IsNullOrEmpty(valSpName)) {
                return string.Empty;
            }
            return new LibCyretra.DB.LibStoredProc().SpName(valSpName);
        }

        public static DataTable DtEsquemaBalanceCuentas(eTipoEsquemaDeBalance valTipoEsquema, int valConsecutivoPeriodo, int valConsecutivoMultiArchivo) {
            eDescripcionDefCuenta[] DefinicionesDeMovimientos = OptieneDefinicionesSegunTipoEsquema(valTipoEsquema);
            // The period condition is the base of the filter, and the account descriptions are
            // appended to it below.
            string SQLWhere = LibDb.Sql.SqlIntValueWithAnd(string.Empty, "ConsecutivoPeriodo", valConsecutivoPeriodo);
            string DefCuentaToSql = string.Empty;
            // Each description is added with OR and an equality operator. For Resultado this gives
            // three equality tests on DescripcionDefCuenta, one per description.
            foreach (eDescripcionDefCuenta DefDescripcionCuenta in DefinicionesDeMovimientos) {
                DefCuentaToSql = LibDb.Sql.SqlValueWithOperators(DefCuentaToSql, "DescripcionDefCuenta", clsEDescripcionDefCuenta.ToString(DefDescripcionCuenta), true, "OR","=");
            }
            // The parentheses keep the OR group together so the period condition applies to every
            // alternative. When the fragment is empty, only the period filter is sent.
            if (!LibString.IsNullOrEmpty(DefCuentaToSql,true)) {
                SQLWhere = SQLWhere + " AND (" + DefCuentaToSql + ")";
            }
            string SpEsquemaBalance = GetFullSpName(clsBalanceSpNames.EsquemaBalanceCuentaDescripcion);
            Dictionary<string, object> Params = new Dictionary<string, object>();
            Params.Add("ConsecutivoMultiArchivo", valConsecutivoMultiArchivo);
            // The filter travels to the procedure as one string parameter alongside
            // ConsecutivoMultiArchivo.
            Params.Add("SqlWhere", SQLWhere);
            return ExecuteDataTable(SpEsquemaBalance, Params);
        }

        /// <summary>
        /// Balance yields five descriptions: ACTIVO, PASIVO, PATRIMONIO, ORDEN and ORDEN_CONTRA.
        /// Resultado yields INGRESO, EGRESO and PATRIMONIO_OPCIONAL. Any other schema value falls
        /// back to the first three of Balance, without the ORDEN entries.
        /// </summary>
        private static eDescripcionDefCuenta[] OptieneDefinicionesSegunTipoEsquema(eTipoEsquemaDeBalance valTipoEsquema)
        {
            List<eDescripcionDefCuenta> Result = new List<eDescripcionDefCuenta>();
            switch (valTipoEsquema) {
                case eTipoEsquemaDeBalance.Balance:
                    Result.Add(eDescripcionDefCuenta.ACTIVO);
                    Result.Add(eDescripcionDefCuenta.PASIVO);
                    Result.Add(eDescripcionDefCuenta.PATRIMONIO);
                    Result.Add(eDescripcionDefCuenta.ORDEN);
                    Result.Add(eDescripcionDefCuenta.ORDEN_CONTRA);
                    break;
                case eTipoEsquemaDeBalance.Resultado:
                    Result.Add(eDescripcionDefCuenta.INGRESO);
                    Result.Add(eDescripcionDefCuenta.EGRESO);
                    Result.Add(eDescripcionDefCuenta.PATRIMONIO_OPCIONAL);
                    break;
                default:
                    Result.Add(eDescripcionDefCuenta.ACTIVO);
                    Result.Add(eDescripcionDefCuenta.PASIVO);
                    Result.Add(eDescripcionDefCuenta.PATRIMONIO);
                    break;
            }
            return Result.ToArray();
        }


        /// <summary>
        /// SqlDataAdapter.Fill opens and closes the connection itself if it is closed. Only the
        /// first result set is returned, and null comes back when the procedure produced none.
        /// </summary>
        public static DataTable ExecuteCmdAndDataTable(SqlCommand valCommand) {
            SqlDataAdapter sqlAdapter = new SqlDataAdapter();
            sqlAdapter.SelectCommand = valCommand;
            DataSet dataSet = new DataSet();
            sqlAdapter.Fill(dataSet);
            if (dataSet.Tables.Count > 0) {
                return dataSet.Tables[0];
            } else {
                return null;
            }
        }

        public static DataTable ExecuteDataTable(string valStoredProcedureName, Dictionary<string,object> valParameters) {
            if (LibString.IsNullOrEmpty(valStoredProcedureName)) {
                return null;
            }
            // The existence check runs before the command is created, so parameters are only built
            // for a name that passed it.
            clsLibBalances.VerificaExisteStoredProcedure(valStoredProcedureName);
            LibAdoCmd objLibCmd = LibDb.Db.InstanceAdoCmd();
            SqlCommand Command = objLibCmd.CreateCmd(valStoredProcedureName);
            if (valParameters != null && valParameters.Count > 0) {
                foreach (KeyValuePair<string, object> item in valParameters) {
                    // Dispatch is by exact runtime type. A value of any type not listed here, such
                    // as long or float, adds no parameter at all. Strings and chars use their own
                    // text length as the parameter size.
                    if (item.Value.GetType() == typeof(string)) {
                        objLibCmd.AddInputParameterString(ref Command, item.Key, 
                                                                        item.Value.ToString().Length, 
                                                                        item.Value.ToString());
                    } else if (item.Value.GetType().IsEnum) {
                        // Enums are passed as their integer value.
                        objLibCmd.AddInputParameterEnum(ref Command, item.Key, (int)item.Value);
                    } else if ( item.Value.GetType() == typeof(int) ) {
                        objLibCmd.AddInputParameterInteger(ref Command, item.Key, (int)item.Value);
                    } else if (item.Value.GetType() == typeof(bool)) {
                        objLibCmd.AddInputParameterBooleanSN(ref Command, item.Key, (bool)item.Value);
                    } else if (item.Value.GetType() == typeof(char)) {
                        objLibCmd.AddInputParameterChar(ref Command, item.Key,
                                                                        item.Value.ToString().Length,
                                                                        item.Value.ToString());
                    } else if (item.Value.GetType() == typeof(decimal)) {
                        objLibCmd.AddInputParameterDecimal(ref Command, item.Key, LibConvert.ToDec(item.Value));
                    } else if (item.Value.GetType() == typeof(double)) {
                        // A double goes through the same decimal parameter after conversion with
                        // LibConvert.ToDec.
                        objLibCmd.AddInputParameterDecimal(ref Command, item.Key, LibConvert.ToDec(item.Value));
                    } else if (item.Value.GetType() == typeof(DateTime)) {
                        objLibCmd.AddInputParameterDate(ref Command, item.Key, LibConvert.ToDate(item.Value));
                    }
                }
            }
            return ExecuteCmdAndDataTable(Command);
        }

        /// <summary>
        /// When valDatosContador is true, the DatosContador procedure is used; otherwise
        /// DatosRepresentanteLegal is used. Both receive only ConsecutivoPeriodo.
        /// </summary>
        public static DataTable DtDatosDeFirmas(int valConsecutivoPeriodo, bool valDatosContador) {
            string SpDatosFirmas = string.Empty;
            if (valDatosContador) {
                SpDatosFirmas = GetFullSpName(clsBalanceSpNames.DatosContador);
            } else {
                SpDatosFirmas = GetFullSpName(clsBalanceSpNames.DatosRepresentanteLegal);
            }
            Dictionary<string, object> Params = new Dictionary<string, object>();
            Params.Add("ConsecutivoPeriodo", valConsecutivoPeriodo);
            return ExecuteDataTable(SpDatosFirmas,Params);
        }
    }
}
