/*
 * Represents one row of an auxiliary lookup grid. Columns come from the LibGridColum attributes in
 * ColumnOrder 1 to 6. The auxiliary type lives in one backing field that can be read and written
 * either as the enum or as text.
 */
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.Base;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkAuxiliarViewModel : IFkAuxiliarViewModel {
         private eGrupoAuxiliar _TipodeAuxiliar;

         public int ConsecutivoPeriodo { get; set; }
         public int Consecutivo { get; set; }
         /// <summary>
         /// The grid shows the enum description, and printing reads TipodeAuxiliarStr, which
         /// returns that same description.
         /// </summary>
         [LibGridColum("Tipo de Auxiliar", eGridColumType.ItemDescription, ColumnOrder = 1, PrintingMemberPath= "TipodeAuxiliarStr")]
         public eGrupoAuxiliar TipodeAuxiliar {
             get { return _TipodeAuxiliar; }
             set { _TipodeAuxiliar = value; }
         }
         [LibGridColum("Código", Width = 150, ColumnOrder = 2)]
         public string Codigo { get; set;}
         [LibGridColum("Nombre", ColumnOrder = 3)]
         public string Nombre { get; set;}
         [LibGridColum("NroRif", ColumnOrder = 4)]
         public string NoRif { get; set; }
         [LibGridColum("NoNif", ColumnOrder = 5)]
         public string NoNit { get; set; }
         [LibGridColum("Nro Pasaporte", ColumnOrder = 6)]
         public string NumeroPasaporte { get; set;}


         /// <summary>
         /// Shares _TipodeAuxiliar with TipodeAuxiliar: the getter returns the description, and the
         /// setter parses the text through DbValueToEnum, so assigning here also changes
         /// TipodeAuxiliar.
         /// </summary>
         public string TipodeAuxiliarStr {
             get { return LibEnumHelper.GetDescription(TipodeAuxiliar); }
             set { _TipodeAuxiliar = (eGrupoAuxiliar)value.DbValueToEnum(); } }
    }
}
