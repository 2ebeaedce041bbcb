using System;
using System.Collections.Generic;
using System.Text;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    /// <summary>Operaciones propias de la tabla de cambio que la capa de datos ofrece a la de negocio.</summary>
    public interface ICambioDatPdn {
        LibResponse InsertarListaDeCambio(IList<Cambio> valListOfRecords, bool valAsignarConsecutivo);
        LibResponse UpdateListaDeCuentas(IList<Cambio> valListOfRecords);
        int Execute(string valSql, StringBuilder valXmlParamsExpression);
    }
}
