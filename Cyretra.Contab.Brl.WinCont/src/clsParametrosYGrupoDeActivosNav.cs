using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace Cyretra.Contab.Brl.WinCont {
    /// <summary>Los parámetros generales de Contabilidad (un registro); los nombres de los informes son requeridos.</summary>
    public class clsParametrosGenNav : clsTablaNav<ParametrosGen>, ILibBusinessComponent<IList<ParametrosGen>, IList<ParametrosGen>> {
        public clsParametrosGenNav() : base(new clsParametrosGenED()) {
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            foreach (string vNombre in clsParametrosGenED.NombresDeInformes) {
                vResult = IsValidRequerido(vNombre, (string)typeof(ParametrosGen).GetProperty(vNombre).GetValue(CurrentRecord, null)) && vResult;
            }
            outErrorMessage = Information.ToString();
            return vResult;
        }
    }

    /// <summary>Los parámetros de conciliación de cada compañía; el primer Modificar de una compañía crea su registro.</summary>
    public class clsParametrosConciliacionNav : clsTablaNav<ParametrosConciliacion>, IParametrosConciliacionPdn {
        public clsParametrosConciliacionNav() : base(new clsParametrosConciliacionED()) {
        }

        public override LibResponse DoAction(IList<ParametrosConciliacion> refRecord, eAccionSR valAction, XmlReader valExtended = null) {
            if (valAction == eAccionSR.Modificar && Filas(Tabla, clsFiltro.Crear("ConsecutivoCompania", refRecord[0].ConsecutivoCompania)).Count == 0) {
                valAction = eAccionSR.Insertar;
            }
            return base.DoAction(refRecord, valAction, valExtended);
        }

        /// <summary>Los porcentajes de la ley de costos van de 0 a 100; la cuenta de reexpresión, si se da, existe en el catálogo.</summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            foreach (decimal vPorcentaje in new[] { CurrentRecord.PorcentajeGastoAdmisible, CurrentRecord.PorcentajeGananciaMaxima }.Where(vP => vP < 0 || vP > 100)) {
                BuildValidationInfo("El porcentaje " + vPorcentaje + " debe estar entre 0 y 100.");
                vResult = false;
            }
            if (!LibString.IsNullOrEmpty(CurrentRecord.DiferenciaPorReexpresionEnOtraMoneda, true) && !ExisteValor("Cuenta", "Codigo", CurrentRecord.DiferenciaPorReexpresionEnOtraMoneda)) {
                BuildValidationInfo("No existe la cuenta " + CurrentRecord.DiferenciaPorReexpresionEnOtraMoneda + ".");
                vResult = false;
            }
            outErrorMessage = Information.ToString();
            return vResult;
        }

        /// <summary>
        /// Los datos de conciliación se pueden cambiar mientras la compañía no tenga conciliaciones bancarias (la tabla
        /// Contab.Conciliacion del módulo de bancos; sin ella, no las tiene).
        /// </summary>
        public bool SePuedeModificarDatosDeConciliacion(int valConsecutivoCompania) {
            using (LibDatabase vDb = new LibDatabase()) {
                return !vDb.ExistsValue(DbSchema + ".Conciliacion", "ConsecutivoCompania", vDb.InsSql.ToSqlValue(valConsecutivoCompania));
            }
        }
    }

    /// <summary>Los grupos de activos de cada período; el nombre es requerido. Un grupo que usa una cuenta no se elimina.</summary>
    public class clsGrupoDeActivosNav : clsTablaNav<GrupoDeActivos>, IGrupoDeActivosPdn {
        public clsGrupoDeActivosNav() : base(new clsGrupoDeActivosED()) {
        }

        protected override void AsignarClave(GrupoDeActivos refRecord) {
            if (refRecord.Codigo == 0) {
                using (LibDatabase vDb = new LibDatabase()) {
                    refRecord.Codigo = vDb.NextLngConsecutive(DbSchema + "." + Tabla, "Codigo", clsFiltro.Crear("ConsecutivoPeriodo", refRecord.ConsecutivoPeriodo));
                }
            }
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = IsValidRequerido("Nombre", CurrentRecord.Nombre);
            outErrorMessage = Information.ToString();
            return vResult;
        }

        protected override StringBuilder ValidateFK(GrupoDeActivos valRecord) {
            StringBuilder vResult = new StringBuilder();
            if (Filas("Cuenta", clsFiltro.Crear("ConsecutivoPeriodo", valRecord.ConsecutivoPeriodo, "CodigoGrupoActivo", valRecord.Codigo)).Count > 0) {
                vResult.AppendLine("Cuenta");
            }
            return vResult;
        }

        public XElement GetListaGrupoDeActivos(string valModulo, int valConsecutivoPeriodo) {
            return new XElement("GpData", Filas(Tabla, clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo)));
        }
    }
}
