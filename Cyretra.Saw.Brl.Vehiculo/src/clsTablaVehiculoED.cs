/*
 * Describes the three vehicle tables, each as a clsTablaED registered under its own type through
 * LibMefDalComponentMetadata. Columnas returns one entry per column, pairing the column name with
 * the type text that InsSql builds. The text widths here must match the parameter lengths in
 * clsVehiculoNavs. For example, Nombre is 20 in both places.
 */
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Saw.Brl.Vehiculo {
    [LibMefDalComponentMetadata(typeof(clsMarcaED))]
    public class clsMarcaED : clsTablaED {
        public clsMarcaED() : base("Saw", "Marca", "Marca", 1) {
        }

        public override string[][] Columnas() {
            return new[] { new[] { "Nombre", InsSql.VarCharTypeForDb(20) } };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsModeloED))]
    public class clsModeloED : clsTablaED {
        public clsModeloED() : base("Saw", "Modelo", "Modelo", 1) {
        }

        public override string[][] Columnas() {
            // NombreMarca holds the brand's name, which is the key of Marca, so a model links to
            // its brand by text and not by number.
            return new[] {
                new[] { "Nombre", InsSql.VarCharTypeForDb(20) },
                new[] { "NombreMarca", InsSql.VarCharTypeForDb(20) }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsVehiculoED))]
    public class clsVehiculoED : clsTablaED {
        public clsVehiculoED() : base("Saw", "Vehiculo", "Vehículo", 1) {
        }

        public override string[][] Columnas() {
            // vTexto20 is reused for the four 20-character columns. Placa and CodigoCliente are 10
            // characters and NombreCliente is 80, the same lengths clsVehiculoNav sends.
            string vTexto20 = InsSql.VarCharTypeForDb(20);
            return new[] {
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Placa", InsSql.VarCharTypeForDb(10) },
                new[] { "SerialVIN", vTexto20 },
                new[] { "NombreModelo", vTexto20 },
                new[] { "Ano", InsSql.NumericTypeForDb(4, 0) },
                new[] { "CodigoCliente", InsSql.VarCharTypeForDb(10) },
                new[] { "NombreCliente", InsSql.VarCharTypeForDb(80) },
                new[] { "NumeroPoliza", vTexto20 },
                new[] { "SerialMotor", vTexto20 }
            };
        }
    }
}
