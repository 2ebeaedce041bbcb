/*
 * Binds one currency record to the input form. Each property reads and writes straight through to
 * the wrapped Moneda. On a real change it sets IsDirty and raises a notification under the
 * matching name constant. Codigo and Simbolo can be edited only while inserting, so they stay
 * fixed once a record exists. FindCurrentRecord reloads the record by code through the "MonedaGET"
 * procedure on clsMonedaNav.
 */
using System;
using System.Windows;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Brl.TablasGen;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class MonedaViewModel : LibInputViewModel<Moneda> {

		#region Constantes

		/// <summary>
		/// These names are used in RaisePropertyChanged. MonedaMngViewModel also uses
		/// CodigoPropertyName as its sort member, and FindCurrentRecord uses it as the parameter
		/// name.
		/// </summary>
		public const string CodigoPropertyName = "Codigo";
		public const string NombrePropertyName = "Nombre";
		public const string SimboloPropertyName = "Simbolo";
		public const string TipoDeMonedaPropertyName = "TipoDeMoneda";
		#endregion //Constantes

		#region Propiedades

		public override string ModuleName {
			get {
				return "Moneda";
			}
		}

		[LibRequired(ErrorMessage="El campo Código es requerido.")]
        [LibGridColum("Código", Width = 50, WidthForPrinting = 10)]
		public string Codigo {
			get { return Model.Codigo; }
			set {
				// The comparison keeps a write of the same value from marking the record dirty or
				// raising a notification.
				if (Model.Codigo != value) {
					Model.Codigo = value;
					IsDirty = true;
					RaisePropertyChanged(CodigoPropertyName);
				}
			}
		}

		[LibRequired(ErrorMessage="El campo Nombre es requerido.")]
        [LibGridColum("Nombre", Width = 600, WidthForPrinting = 30)]
		public string Nombre {
			get { return Model.Nombre; }
			set {
				if (Model.Nombre != value) {
					Model.Nombre = value;
					IsDirty = true;
					RaisePropertyChanged(NombrePropertyName);
				}
			}
		}
        [LibGridColum("Símbolo")]
		public string Simbolo {
			get { return Model.Simbolo; }
			set {
				if (Model.Simbolo != value) {
					Model.Simbolo = value;
					IsDirty = true;
					RaisePropertyChanged(SimboloPropertyName);
				}
			}
		}
        /// <summary>
        /// The grid shows the enum, while the underlying data column is TipoDeMonedaStr; the model
        /// converts between them through TipoDeMonedaAsEnum.
        /// </summary>
        [LibGridColum("Tipo De Moneda", eGridColumType.Enum, DbMemberPath ="TipoDeMonedaStr")]
		public eTipoDeMoneda TipoDeMoneda {
			get { return Model.TipoDeMonedaAsEnum; }
			set {
				if (Model.TipoDeMonedaAsEnum != value) {
					Model.TipoDeMonedaAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged(TipoDeMonedaPropertyName);
				}
			}
		}

		/// <summary>
		/// True only when the form is enabled and the action is Insertar, so the code is locked
		/// when modifying or consulting.
		/// </summary>
		public bool IsEnabledCodigo {
			get { return IsEnabled && Action == eAccionSR.Insertar; }
		}

		public bool IsEnabledSimbolo {
			get { return IsEnabled && Action == eAccionSR.Insertar; }
		}

		#endregion //Propiedades		

		#region Constructores

		/// <summary>
		/// The parameterless form starts a blank Moneda in insert mode.
		/// </summary>
		public MonedaViewModel() : this(new Moneda(), eAccionSR.Insertar) {
		}
		public MonedaViewModel(Moneda initModel, eAccionSR initAction) : base(initModel, initAction) {
		}

		#endregion //Constructores			

		#region Metodos Generados

		protected override void InitializeLookAndFeel(Moneda valModel) {
			base.InitializeLookAndFeel(valModel);
		}

		protected override Moneda FindCurrentRecord(Moneda valModel) {
			// A null model returns null without querying the database.
			if(valModel == null) {
				return null;
			}

			LibGpParams tmpParams = new LibGpParams();
			// The code is sent as an input string of length 4; the first returned row is used, or
			// null when none matches.
			tmpParams.AddInString(CodigoPropertyName, valModel.Codigo, 4);
			return BusinessComponent.GetData(eProcessMessageType.SpName, "MonedaGET", tmpParams.Get()).FirstOrDefault();
		}

		protected override ILibBusinessComponentWithSearch<IList<Moneda>, IList<Moneda>> GetBusinessComponent() {
			return new clsMonedaNav();
		}

		#endregion //Metodos Generados  


	} //End of class MonedaViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
