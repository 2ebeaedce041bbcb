// Nombres de los procedimientos de los balances; clsBalancesDbAccess.GetFullSpName les pone el esquema.
namespace Cyretra.Axi.Ccl.Balances {
    /// <summary>
    /// The fields are static but not const, so they can be reassigned at run time. Each value is
    /// only its own field name, with no schema. For example, clsLeerFirmas turns DatosContador into
    /// a dbo procedure name through ToSpName.
    /// </summary>
    public static class clsBalanceSpNames {
        public static string BGActivoFijo = "BGActivoFijo";
        public static string BGDeOrden = "BGDeOrden";
        public static string BGDepreciacionAF = "BGDepreciacionAF";
        public static string BGInventarios = "BGInventarios";
        public static string BGOtrosActivos = "BGOtrosActivos";
        public static string BGPasivos = "BGPasivos";
        public static string BGPatrimonio = "BGPatrimonio";
        public static string BalanceMovCtasDePatrimonio = "BalanceMovCtasDePatrimonio";
        /// <summary>
        /// These two names are read only through clsLeerFirmas.Leer, which always places them in
        /// the dbo schema.
        /// </summary>
        public static string DatosContador = "DatosContador";
        public static string DatosRepresentanteLegal = "DatosRepresentanteLegal";
        public static string EsquemaBalanceCuentaDescripcion = "EsquemaBalanceCuentaDescripcion";
        public static string GyPAsientosDeCierre = "GyPAsientosDeCierre";
        public static string GyPAsientosDeReserva = "GyPAsientosDeReserva";
        public static string GyPCostoVenta = "GyPCostoVenta";
        public static string GyPEgresos = "GyPEgresos";
        public static string GyPIngresos = "GyPIngresos";
    }
}
