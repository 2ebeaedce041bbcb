using System;
using System.Collections.Generic;
using System.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>Las monedas locales que tuvo un país y la vigente en una fecha.</summary>
    public class clsMonedaLocalActual : IMonedaLocalActual {
        #region Variables
        private IList<MonedaLocal> _Monedas = new List<MonedaLocal>();
        #endregion //Variables

        /// <summary>Carga las monedas locales del país (por su nombre en la tabla País) ; CodigoMoneda da la vigente en cada fecha.</summary>
        public void CargarTodasEnMemoriaYAsignarValoresDeLaActual(string valPais, DateTime valFecha) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("Nombre", valPais, 80);
            Pais vPais = new clsPaisNav().GetData(eProcessMessageType.SpName, "PaisSCH", vParams.Get()).FirstOrDefault();
            _Monedas = new List<MonedaLocal>();
            if (vPais != null) {
                vParams = new LibGpParams();
                vParams.AddInString("CodigoPais", vPais.Codigo, 4);
                _Monedas = new clsMonedaLocalNav().GetData(eProcessMessageType.SpName, "MonedaLocalSCH", vParams.Get());
            }
        }

        /// <summary>El código de la moneda local vigente en la fecha; vacío si no hay ninguna.</summary>
        public string CodigoMoneda(DateTime valFecha) {
            MonedaLocal vMoneda = Vigente(valFecha);
            return vMoneda == null ? "" : vMoneda.CodigoMoneda;
        }

        private MonedaLocal Vigente(DateTime valFecha) {
            return _Monedas.FirstOrDefault(vM => vM.FechaDeVigenciaDesde.Date <= valFecha.Date && valFecha.Date <= vM.FechaDeVigenciaHasta.Date);
        }
    }
}
