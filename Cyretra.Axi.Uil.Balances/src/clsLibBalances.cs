/*
 * Static helpers for the balance screens: selecting ComboBox entries by value, sorting periods,
 * mapping a report kind to its schema type, deriving an account level from its code, and querying
 * DataTables with filter expressions. Existence checks for the schema tables and for stored
 * procedures throw an alert exception that names the missing object. ConsecutivoMultiArchivo is
 * process-wide state that clsWrpBalance writes each time it builds a report configuration, so it
 * holds the value from the most recent initialization.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Windows.Controls;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.DB;
using LibCyretra.DbAdo;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.DefGen;
using LibCyretra.Aos.Catching;

namespace Cyretra.Axi.Uil.Balances {
    internal class clsLibBalances {
        /// <summary>
        /// Shared by every caller in the process. clsWrpBalance.InicializarInformeConfiguracion
        /// sets it to the company key under Axi and to the period key otherwise, and each later
        /// call overwrites it.
        /// </summary>
        public static int ConsecutivoMultiArchivo {
            get;
            set;
        }

        /// <summary>
        /// Returns -1 for an empty combo or no match. The branch depends on the type of the
        /// selected item, not of the items. With a ComboBoxItem selected, items are matched on the
        /// string form of their Content, so "2019" finds an item whose Content is 2019. With no
        /// selection, Items.IndexOf compares the value with the items themselves.
        /// </summary>
        internal static int ComboBoxIndexOf(ComboBox valCombo, object valValue) {
            int result = -1;
            if (valCombo.Items.Count > 0) {
                if (valCombo.SelectedItem is ComboBoxItem) {
                    for (int i = 0; i < valCombo.Items.Count; i++) {
                        if (valCombo.Items[i] is ComboBoxItem) {
                            if ((valCombo.Items[i] as ComboBoxItem).Content.ToString() == valValue.ToString()) {
                                result = i;
                                // Stops at the first match, so duplicate contents resolve to the
                                // lowest index.
                                break;
                            }
                        }
                    }
                } else {
                    result = valCombo.Items.IndexOf(valValue);
                }
            }
            return result;
        }

        internal static void ComboBoxSelectItem(ComboBox valCombo, object valItem) {
            if (valCombo.Items.Count > 0 && valItem != null) {
                // The item is passed as a string, so in the IndexOf branch only string items can
                // match. A result of -1 leaves the combo with no selection.
                int Indice = ComboBoxIndexOf(valCombo, valItem.ToString());
                valCombo.SelectedIndex = Indice;
            }
        }

        /// <summary>
        /// Sorts the list in place. The descending case swaps the comparands instead of negating
        /// the result. List.Sort is not stable, so periods with equal keys can end up in any order.
        /// </summary>
        internal static void OrdenarPeriodos(List<clsPeriodo> valPeriodos, bool valCreciente) {
            if (valCreciente) {
                valPeriodos.Sort(delegate (clsPeriodo valPeriodo1, clsPeriodo valPeriodo2) { return valPeriodo1.ConsecutivoPeriodo.CompareTo(valPeriodo2.ConsecutivoPeriodo); });
            } else {
                valPeriodos.Sort(delegate (clsPeriodo valPeriodo1, clsPeriodo valPeriodo2) { return valPeriodo2.ConsecutivoPeriodo.CompareTo(valPeriodo1.ConsecutivoPeriodo); });
            }
        }

        /// <summary>
        /// Any report kind outside both groups falls to the default BalanceGeneral, so only the
        /// five income-statement kinds yield EstadoResultado.
        /// </summary>
        internal static eTipoEsquemaDeBalance GetTipoEsquemaFrmInformeBalance(clsInformeRpt.eInformeBalance valInformeBalance) {
            eTipoEsquemaDeBalance result = eTipoEsquemaDeBalance.BalanceGeneral;
            switch (valInformeBalance) {
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFiscal:
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero:
                case clsInformeRpt.eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                case clsInformeRpt.eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoContable: {
                        result = eTipoEsquemaDeBalance.EstadoResultado;
                        break;
                    }
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFiscal:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoActualizado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralSaldosReajuste:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero:
                case clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos:
                case clsInformeRpt.eInformeBalance.BalanceGeneralPorDiferencnias:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoContable: {
                        result = eTipoEsquemaDeBalance.BalanceGeneral;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// The level is one more than the number of dots, counted as the length lost when the dots
        /// are removed. "1.2.03" has length 6 and length 4 without dots, giving 2 + 1 = 3. A code
        /// with no dots is level 1, and a null or empty code is level 0.
        /// </summary>
        public static int NivelCuentaSegunCodigo(string valCodigo) {
            int result = 0;
            if (!LibString.IsNullOrEmpty(valCodigo)) {
                result = LibString.Len(valCodigo) - LibString.Len(LibString.Replace(valCodigo, ".", "")) + 1;
            }
            return result;
        }

        public static void ShowCollection(IEnumerable collection) {
                var list = new System.Windows.Controls.ListView();
                list.ItemsSource = collection;

            var popup = new System.Windows.Window {
                Content = list
            };

            popup.ShowDialog();
            }

        /// <summary>
        /// Returns the first row matched by a DataTable.Select expression. It returns null when the
        /// table is null or empty, the filter is empty, or nothing matches.
        /// </summary>
        public static DataRow FindDataTableRow(DataTable valDt, string valFilter) {
            DataRow result = null;
            if (valDt != null && LibDataTable.DataTableHasRows(valDt) && !LibString.IsNullOrEmpty(valFilter)) {
                DataRow[] drArray = valDt.Select(valFilter);
                if (drArray != null && drArray.Length > 0) {
                    result = drArray[0];
                }
            }
            return result;
        }

        /// <summary>
        /// Sums through DataTable.Compute over the rows that match the filter. It returns 0 without
        /// computing when the table is null or empty, the filter is empty, or the column is absent,
        /// so an empty filter never means all rows here.
        /// </summary>
        public static decimal SumDataTableRows(DataTable valDt, string valColumn, string valFilter) {
            decimal result;
            result = 0;
            if (valDt != null && LibDataTable.DataTableHasRows(valDt) && !LibString.IsNullOrEmpty(valFilter) && valDt.Columns.Contains(valColumn)) {
                result = LibConvert.ToDec(valDt.Compute("SUM(" + valColumn + ")", valFilter));
            }
            return result;
        }

        public static string DateFormatTemp() {
            return DateFormat(LibDb.Sql.CurrentDateFormat);
        }

        /// <summary>
        /// The setting is uppercased first, so "mm/dd/yyyy" also yields "mdy". Every unrecognized
        /// value falls back to "dmy".
        /// </summary>
        public static string DateFormat(string valServerDateFormatValueInSettings) {
            valServerDateFormatValueInSettings = LibString.UCase(valServerDateFormatValueInSettings);
            string result;
            if (valServerDateFormatValueInSettings == "MM/DD/YYYY") {
                result = "mdy";
            } else if (valServerDateFormatValueInSettings == "YYYY/MM/DD") {
                result = "ymd";
            } else {
                result = "dmy";
            }
            return result;
        }
        /// <summary>
        /// Derives from LibDBProgrammability so it can call NameWithoutSchemaOwner on an instance.
        /// SpExists returns false without querying the database when nothing is left after the
        /// owner is stripped.
        /// </summary>
        private class StoredProcedureHelper : LibDBProgrammability {
            public static bool SpExists(string valName) {
                bool result = false;
                string resultSP = new StoredProcedureHelper().NameWithoutSchemaOwner(valName);
                if (LibString.Len(resultSP) > 0) {
                    result = LibDb.Db.StoredProcedureExists(resultSP);
                }
                return result;
            }
        }


        /// <summary>
        /// The header table is checked first, so when both tables are missing only the header table
        /// is named.
        /// </summary>
        public static void VerificaExistenTablasDeEsquemaDeBalance() {
            var navc = new clsEsquemaDeBalanceNav();
            var navd = new clsEsquemaDeBalanceMovNav();
            string tableName = navc.GetTableName();
            string tableMovName = navd.GetTableName();
            if (!LibDb.Db.TableExists(tableName)) {
                throw new CyretraAlertException("Error en Base de datos" + LibString.CRLF() + "La tabla " + tableName + " no existe.");
            }
            if (!LibDb.Db.TableExists(tableMovName)) {
                throw new CyretraAlertException("Error en Base de datos" + LibString.CRLF() + "La tabla " + tableMovName + " no existe.");
            }
        }

        /// <summary>
        /// Throws the same alert when the name reduces to empty after the owner is stripped.
        /// </summary>
        public static void VerificaExisteStoredProcedure(string valStoredProcedureName) {
            if (!StoredProcedureHelper.SpExists(valStoredProcedureName)) {
                throw new CyretraAlertException("Error en Base de datos" + LibString.CRLF() + "El procedimiento almacenado " + valStoredProcedureName + " no existe.");
            }
        }

        public static bool IsRunningAxi() {
            return LibDefGen.ProgramInfo.ProgramInitials.Equals(LibProduct.GetInitialsWinAxi(), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
