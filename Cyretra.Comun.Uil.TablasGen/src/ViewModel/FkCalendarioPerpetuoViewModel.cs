/*
 * Row shape for perpetual-calendar lookups: a date, its description and its holiday type.
 */
using System;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel{
    public class FkCalendarioPerpetuoViewModel:IFkCalendarioPerpetuoViewModel
    {
		 #region Propiedades
        /// <summary>
        /// Codigo is the only property here without a column attribute.
        /// </summary>
        public string  Codigo {get;set;}
        [LibGridColum("Fecha")]
        public DateTime  Fecha {get;set;}
        [LibGridColum("Descripción")]
        public string  Descripcion {get;set;}
        [LibGridColum("Tipo de Feriado")]
        public eTipoDeFeriado  TipoDeFeriado {get;set;}
        #endregion Propiedades
    }
}
