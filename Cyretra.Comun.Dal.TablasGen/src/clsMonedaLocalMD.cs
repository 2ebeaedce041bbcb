/*
 * Moves local-currency data from the old dbo.MonedaLocal table into Comun.MonedaLocal, mapping the
 * old column names (CodigoMonedaAnt, NumeroDecimales, VigenteDesde, VigenteHasta) to the new ones.
 * CrearVistaDboMonedaLocal defines a compatibility view named MonedaLocal that exposes the new
 * table under those old column names. MigrarMonedaLocal must run before
 * EliminarTablaDboMonedaLocal, because the insert reads from the table that method drops.
 */
using System;
using System.Text;
using LibCyretra.Aos.Dal;

namespace Cyretra.Comun.Dal.TablasGen {
    public class clsMonedaLocalMD {
        /// <summary>
        /// Copies every row in one INSERT ... SELECT; the operator name and last-modified date are
        /// copied as stored, not reset.
        /// </summary>
        public void MigrarMonedaLocal() {
            LibDatabase oData = new LibDatabase();
            StringBuilder insertarSentencia = new StringBuilder();
            insertarSentencia.Append(" INSERT INTO Comun.MonedaLocal (CodigoPais,CodigoMoneda,CodigoDeMonedaAnterior,FactorDeConversion,NumeroDeDecimales,FechaDeVigenciaDesde,FechaDeVigenciaHasta,MostrarEtiquetaMoneda,NombreOperador,FechaUltimaModificacion) ");
            insertarSentencia.Append(" SELECT dbo.MonedaLocal.CodigoPais,dbo.MonedaLocal.CodigoMoneda,dbo.MonedaLocal.CodigoMonedaAnt,dbo.MonedaLocal.FactorDeConversion,dbo.MonedaLocal.NumeroDecimales,dbo.MonedaLocal.VigenteDesde,dbo.MonedaLocal.VigenteHasta,dbo.MonedaLocal.MostrarEtiquetaMoneda,dbo.MonedaLocal.NombreOperador,dbo.MonedaLocal.FechaUltimaModificacion ");
            insertarSentencia.Append(" FROM dbo.MonedaLocal ");
            try {
                oData.Execute(insertarSentencia.ToString());
            } catch (Exception) {
                throw;
            }
        }

        public bool CrearVistaDboMonedaLocal() {
            bool result = false;
            StringBuilder viewStatement = new StringBuilder();
            try {
                viewStatement.AppendLine(" SELECT CodigoPais,CodigoMoneda,CodigoDeMonedaAnterior AS CodigoMonedaAnt ");
                viewStatement.AppendLine(" ,FactorDeConversion,NumeroDeDecimales AS NumeroDecimales ");
                viewStatement.AppendLine(" ,FechaDeVigenciaDesde AS VigenteDesde,FechaDeVigenciaHasta AS VigenteHasta ");
                viewStatement.AppendLine(" ,MostrarEtiquetaMoneda,NombreOperador,FechaUltimaModificacion ");
                viewStatement.AppendLine(" FROM Comun.MonedaLocal ");
                // The view text renames the new columns back to the old names, so code that reads
                // the old column names gets the same shape of data.
                result = LibViews.CreateCompatibilityView("MonedaLocal", viewStatement.ToString(), true);
            }
            catch(Exception) {
                throw;
            }
            return result;
        }

        public void EliminarTablaDboMonedaLocal() {
            LibDatabase oData = new LibDatabase();
            StringBuilder eliminarSentencia = new StringBuilder();
            eliminarSentencia.Append("DROP TABLE dbo.MonedaLocal ");
            try {
                oData.Execute(eliminarSentencia.ToString());
            } catch (Exception) {
                throw;
            }
        }

    }
}
