/*
 * Represents one voucher lookup row with four visible columns: number, date in an 80-wide date
 * column, description, and status shown through its enum description. ConsecutivoPeriodo has no
 * column and is carried hidden.
 */
using System;
using System.Windows;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Contab.Brl.WinCont;
namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkComprobanteViewModel {
        public int ConsecutivoPeriodo { get; set; }
        [LibGridColum("Número")]
        public string Numero { get; set; }
        [LibGridColum("Fecha", eGridColumType.Date,Width=80)]
        public DateTime Fecha { get; set; }
        [LibGridColum("Descripción")]
        public string Descripcion { get; set; }
        [LibGridColum("Status", eGridColumType.ItemDescription)]
        public eStatusComprobante Status { get; set; }
    }
}
