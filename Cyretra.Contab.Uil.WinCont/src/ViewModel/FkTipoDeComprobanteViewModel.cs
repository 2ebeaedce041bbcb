/*
 * Plain data holder implementing IFkTipoDeComprobanteViewModel. It has two auto-properties that
 * LibGridColum shows as columns titled Código and Nombre. It has no validation, logic or change
 * notification.
 */
using System;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm.Helpers;
namespace Cyretra.Contab.Uil.WinCont.ViewModel {

    #region FkTipoDeComprobanteViewModel
    public class FkTipoDeComprobanteViewModel : IFkTipoDeComprobanteViewModel {
        [LibGridColum("Código")]
        public String CodigoDelTipo {
            get;
            set;
        }
		
        [LibGridColum("Nombre")]
        public String NombreDelTipo {
            get;
            set;
        }
        /*Fin de las Props*/
        public FkTipoDeComprobanteViewModel():base() {
        }

    }/*Fin de la Clase*/
    #endregion FkTipoDeComprobanteViewModel
} /*Fin del Namespace*/
