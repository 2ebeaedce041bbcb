namespace Cyretra.Contab.Ccl.WinCont {
    /// <summary>
    /// Grupo de un auxiliar; en la base de datos, su valor de un dígito. Las pantallas de esta versión lo nombran
    /// en singular (Cliente) y en plural (Clientes): los dos nombres de un grupo comparten valor.
    /// </summary>
    public enum eGrupoAuxiliar {
        Cliente = 0, Clientes = 0,
        Proveedor = 1, Proveedores = 1,
        Empleado = 2, Empleados = 2,
        SinGrupo = 3, Otros = 3
    }

    public enum eTipoCuenta {
        Desconocido = 0, GrupoDeCuenta, SubGrupoDeCuenta, CuentaPrincipalGrupo, Cumulativa, CuentaDeOrden, CuentaDeOrden2,
        ContileRegulaCompras7, ContileRegulaVentas8
    }

    public enum eTipoNumeracionComprobante {
        Mensual = 0, Anual, Continua, AnualPorMes, ConsecutivoDiario
    }

    public enum eTipoDeExportacionComprobante {
        RangoDeFechas = 0, RangoDeComprobantes, APartirDeUnComprobante
    }

    public enum eCualesComprobantesExportar {
        TodosLosComprobantes = 0, SoloAprobados, SoloContabilizados
    }

    public enum eStatusComprobante {
        Borrador = 0, Aprobado, Contabilizado
    }

    /// <summary>Qué partidas lleva la exportación al programa de ajuste por inflación: monetarias, no monetarias o ambas.</summary>
    public enum ePartidaExportacionAxi {
        Todos = 0, Ambas = 0, Monetarias, NoMonetarias
    }

    public enum eDPC10MetodoAjuste {
        ImporteAjustadoASaldosYMovimientos = 0, ImporteAjustadoASaldos
    }

    public enum eMetodoAjuste {
        Monetaria = 0, NoMonetaria
    }

    public enum eNaturalezaDeLaCuenta {
        Deudora = 0, Acreedora
    }

    public enum eExpresarBalancesEnMonedaExtrangera {
        ExpresadoEnUnicaMonedaFuncional = 0, ConBaseEnUnicaMonedaFuncional, BalancePrimerPeriodoEnMonedaExtrangera
    }

    public enum eFormaDeValidarCentroDeCostos {
        NoValidar = 0, Advertir, NoPermitir
    }

    public enum eFormaDeEscogerCompania {
        PorCodigo = 0, PorNombre
    }

    public enum eEscogerCompañiaAlEntrar {
        Siempre = 0, LaUltimaUsada
    }

    /// <summary>Cómo se asigna el costo de una cuenta: directo, por un criterio de distribución o por un elemento del costo.</summary>
    public enum eTipoCosto {
        DIRECTO = 0, INDIRECTO, ELEMENTOCOSTO
    }
}
