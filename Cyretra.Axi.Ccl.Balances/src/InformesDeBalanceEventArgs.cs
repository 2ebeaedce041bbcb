// Lo que un informe de balance le pide al programa anfitrión: las cuentas calculadas (Cuentas,
// CalcularResultadoDelEjercicio) y el factor de inflación (FactorDeInflacion); el anfitrión los llena.
using System;
using System.Data;

namespace Cyretra.Axi.Ccl.Balances {
    /// <summary>
    /// Both delegates take the same argument type. The handler reads the read-only period and
    /// report fields, then writes its answer into Cuentas, CalcularResultadoDelEjercicio or
    /// FactorDeInflacion.
    /// </summary>
    public delegate void ObtenerCuentasCalculadasEventHandler(object sender, InformesDeBalanceEventArgs e);

    public delegate void ObtenerFactorDeInflacionEventHandler(object sender, InformesDeBalanceEventArgs e);

    public class InformesDeBalanceEventArgs : EventArgs {
        #region Propiedades
        /// <summary>
        /// These properties have a private setter, so they are fixed by the constructor and a
        /// handler cannot change the request.
        /// </summary>
        public int ConsecutivoPeriodo { get; private set; }
        public DateTime FechaDesde { get; private set; }
        public DateTime FechaHasta { get; private set; }
        public DateTime FechaCorte { get; private set; }
        public eTipoInforme TipoInforme { get; private set; }
        public eTipoInformeComponenteBalance MostrarInforme { get; private set; }
        public eMetodoDeReexpresionDPC10 MetodoDeReexpresion { get; private set; }
        public bool EsInformeComparativo { get; private set; }
        /// <summary>
        /// These three properties are the only ones with a public setter. They stay null, false and
        /// 0 until a handler assigns them.
        /// </summary>
        public DataTable Cuentas { get; set; }
        public bool CalcularResultadoDelEjercicio { get; set; }
        public decimal FactorDeInflacion { get; set; }
        #endregion Propiedades

        #region Constructores
        /// <summary>
        /// The arguments are stored as given, with no check on the order of the dates. initMetodo
        /// becomes MetodoDeReexpresion.
        /// </summary>
        public InformesDeBalanceEventArgs(int initConsecutivoPeriodo, DateTime initFechaDesde, DateTime initFechaHasta, DateTime initFechaCorte, eTipoInforme initTipoInforme,
            eTipoInformeComponenteBalance initMostrarInforme, eMetodoDeReexpresionDPC10 initMetodo, bool initEsInformeComparativo) {
            ConsecutivoPeriodo = initConsecutivoPeriodo;
            FechaDesde = initFechaDesde;
            FechaHasta = initFechaHasta;
            FechaCorte = initFechaCorte;
            TipoInforme = initTipoInforme;
            MostrarInforme = initMostrarInforme;
            MetodoDeReexpresion = initMetodo;
            EsInformeComparativo = initEsInformeComparativo;
        }
        #endregion Constructores
    }
}
