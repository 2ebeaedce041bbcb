/*
 * Represents one accounting period for lookups, identifying rows by the displayed
 * opening-to-closing date text rather than by the consecutive numbers.
 */
using System;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.Base;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkPeriodoViewModel {
        public int ConsecutivoCompania { get; set; }
        public int ConsecutivoPeriodo { get; set; }
        [LibGridColum("Fecha de Apertura", BindingStringFormat = "dd/MM/yyyy")]
        public DateTime FechaAperturaDelPeriodo { get; set; }
        [LibGridColum("Fecha de Cierre", BindingStringFormat = "dd/MM/yyyy")]
        public DateTime FechaCierreDelPeriodo { get; set; }

        /// <summary>
        /// Joins both dates in the current culture's short-date format with " - " between them, so
        /// equality and hashing follow that format.
        /// </summary>
        public string AperturaCierreStr {
            get {
                return FechaAperturaDelPeriodo.ToShortDateString() + " - " + FechaCierreDelPeriodo.ToShortDateString();
            }
        }

        /// <summary>
        /// Hashes the same string that Equals compares, so equal periods give equal hash codes, as
        /// dictionaries and selection controls require.
        /// </summary>
        public override int GetHashCode() {
            if (LibString.IsNullOrEmpty(AperturaCierreStr))
                return base.GetHashCode();
            else
                return AperturaCierreStr.GetHashCode();
        }
        /// <summary>
        /// Two rows with matching date text are equal even when their company or period consecutive
        /// numbers differ.
        /// </summary>
        public override bool Equals(object obj) {
            return (obj is FkPeriodoViewModel) && string.Equals(this.AperturaCierreStr, ((FkPeriodoViewModel)obj).AperturaCierreStr);
        }

    }
}
