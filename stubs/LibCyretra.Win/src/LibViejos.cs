// Sustituto del marco de trabajo (generación anterior): ayudas de LibCyretra.Base, DefGen, DB, DbAdo,
// CommonModules y Reportes que usan los balances. Lo que la generación nueva ya tiene (LibDefGen,
// LibInsSql, LibDbo) se pide a ella.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace LibCyretra.Base {
    public class LibItemRelatedStrings : LibCyretra.Aos.DefGen.LibItemRelatedStrings {
        public LibItemRelatedStrings(string initDisplayValue, string initDbValue) {
            DisplayValue = initDisplayValue;
            DbValue = initDbValue;
        }
    }

    /// <summary>Pares clave/valor en orden.</summary>
    public class LibCollRelatedStrings : List<LibItemRelatedStrings> {
        public void Add(string valDisplayValue, string valDbValue) {
            Add(new LibItemRelatedStrings(valDisplayValue, valDbValue));
        }
    }

    public static class LibCurrentUser {
        /// <summary>El usuario que opera (Thread.CurrentPrincipal).</summary>
        public static string UserName {
            get { return System.Threading.Thread.CurrentPrincipal.Identity.Name; }
        }
    }

    public static class LibMsg {
        public static void Error(string valMessage) {
            LibCyretra.DefGen.LibDefGen.MostrarMensaje(valMessage);
        }

        /// <summary>Avisa que falta el código de valWhat.</summary>
        public static void CodeMissingFor(string valWhat) {
            LibCyretra.DefGen.LibDefGen.MostrarMensaje("Falta el código para " + valWhat + ".");
        }
    }

    public static class LibError {
        public static void Show(Exception valException) {
            LibCyretra.DefGen.LibDefGen.MostrarMensaje(valException.Message);
        }

        public static void ShowControlledError(Exception valException, string valTitle) {
            LibCyretra.DefGen.LibDefGen.MostrarMensaje(valTitle + ": " + valException.Message);
        }
    }

    public static class LibDiagnostics {
        /// <summary>Abre el archivo con el programa que el sistema le asocia.</summary>
        public static void Shell(string valPath, string valArguments, bool valWait) {
            using (Process vProceso = Process.Start(new ProcessStartInfo(valPath, valArguments) { UseShellExecute = true })) {
                if (valWait && vProceso != null) {
                    vProceso.WaitForExit();
                }
            }
        }
    }
}

namespace LibCyretra.DefGen {
    /// <summary>Los datos generales del programa, como los da la generación nueva (LibCyretra.Aos.DefGen).</summary>
    public static class LibDefGen {
        /// <summary>El formulario principal (MDI) del programa anfitrión; lo fija quien lo crea.</summary>
        public static System.Windows.Forms.Form MainForm { get; set; }

        /// <summary>Quien muestra los mensajes; sin él se escriben en la consola.</summary>
        public static Action<string> MostrarMensaje { get; set; } = Console.WriteLine;

        public static LibCyretra.Aos.DefGen.LibProgramInfo ProgramInfo {
            get { return LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo; }
        }

        public static string DataPath(string valProgramInitials) {
            return LibCyretra.Aos.DefGen.LibDefGen.DataPathUser(valProgramInitials);
        }

        public static bool DateIsGreaterThanDateLimitForEnterData(DateTime valDate, bool valIsForReport, eAccionSR valAction) {
            return LibCyretra.Aos.DefGen.LibDefGen.DateIsGreaterThanDateLimitForEnterData(valDate, valIsForReport, valAction);
        }

        public static bool IsProduct(string valInitials) {
            return LibCyretra.Aos.DefGen.LibDefGen.IsProduct(valInitials);
        }

        public static string MessageDateRestrictionDemoProgram() {
            return LibCyretra.Aos.DefGen.LibDefGen.MessageDateRestrictionDemoProgram();
        }
    }
}

namespace LibCyretra.CommonModules {
    /// <summary>Los niveles de los códigos de cuenta (la clase de la generación nueva).</summary>
    public class LibLevel : LibCyretra.Aos.DefGen.LibLevel {
        public LibLevel(int initMaxLevels, int initFirstLevelLength, int initLevelLength, int initMaxLength, bool initUseZeroAtRight)
            : base(initMaxLevels, initFirstLevelLength, initLevelLength, initMaxLength, initUseZeroAtRight) {
        }
    }
}

namespace LibCyretra.DefGen {
    public static class LibProduct {
        public static string GetInitialsWinAxi() {
            return LibCyretra.Aos.DefGen.LibProduct.GetInitialsWinAxi();
        }
    }
}

namespace LibCyretra.DB {
    public class LibDBProgrammability {
        /// <summary>El nombre sin el esquema ("dbo.Gp_X" da "Gp_X").</summary>
        protected string NameWithoutSchemaOwner(string valName) {
            return (valName ?? string.Empty).Substring((valName ?? string.Empty).LastIndexOf('.') + 1);
        }
    }

    public class LibStoredProc : LibDBProgrammability {
        /// <summary>El nombre completo del procedimiento, con su esquema.</summary>
        public string SpName(string valName) {
            return valName.Contains(".") ? valName : "dbo." + valName;
        }
    }
}

namespace LibCyretra.DbAdo {
    public static class LibDataTable {
        public static bool DataTableHasRows(DataTable valDt) {
            return valDt != null && valDt.Rows.Count > 0;
        }

        public static int RowCount(DataRow[] valRows) {
            return valRows == null ? 0 : valRows.Length;
        }

        public static bool HasAnyRowWithFilter(DataTable valDt, string valFilter) {
            return valDt != null && valDt.Select(valFilter).Length > 0;
        }

        /// <summary>Agrega a valDt una fila nueva con los valores de las columnas de valSource que valDt tiene.</summary>
        public static void AddNewRowToDataTableAndFillItWithSourceValues(DataTable valDt, DataRow valSource) {
            DataRow vRow = valDt.NewRow();
            CopyValuesFromRow1ToRow2(valSource, vRow);
            valDt.Rows.Add(vRow);
        }

        public static void CopyValuesFromRow1ToRow2(DataRow valRow1, DataRow valRow2) {
            foreach (DataColumn vColumn in valRow2.Table.Columns) {
                if (valRow1.Table.Columns.Contains(vColumn.ColumnName)) {
                    valRow2[vColumn.ColumnName] = valRow1[vColumn.ColumnName];
                }
            }
        }

        /// <summary>Copia valCount filas de valDt1 desde valStart al final de valDt2.</summary>
        public static void CopyRowsFromDt1ToDt2(DataTable valDt1, DataTable valDt2, int valStart, int valCount) {
            for (int vI = valStart; vI < valStart + valCount && vI < valDt1.Rows.Count; vI++) {
                AddNewRowToDataTableAndFillItWithSourceValues(valDt2, valDt1.Rows[vI]);
            }
        }
    }
}
