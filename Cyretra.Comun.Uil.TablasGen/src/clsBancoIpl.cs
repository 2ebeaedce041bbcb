/*
 * Runs insert, update, delete, lookup and next-code requests for Banco records, handing each to a
 * business-rules component chosen at call time. The component is either a remote proxy or a local
 * clsBancoNav, picked from WorkWithRemoting. Insert and update first run ValidateAll, which
 * collects required-field messages for Codigo and Nombre in the base validation info and returns
 * them as text. Each record is wrapped in a one-element list before it reaches DoAction. The
 * ILibView members cast the untyped record to Banco and forward to the typed methods.
 */
using System;
using System.Collections.Generic;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Base;
using System.Security.Permissions;
using System.Xml.Linq;

namespace Cyretra.Comun.Uil.TablasGen
{
    /// <summary>
    /// The ILibView members are implemented explicitly, so forms reach this class through that
    /// interface while the typed methods stay internal or public.
    /// </summary>
    public class clsBancoIpl : LibMROMF, ILibView, IDisposable
    {
        /// <summary>
        /// Stays null until RegistraCliente runs, so every method that uses it calls
        /// RegistraCliente first.
        /// </summary>
        private ILibBusinessComponentWithSearch<IList<Banco>, IList<Banco>> _Reglas;
        /// <summary>
        /// Forms read element 0 of this list, so the constructors leave at least one entry or the
        /// result of a lookup in it.
        /// </summary>
        private IList<Banco> _ListBanco;

        public IList<Banco> ListBanco
        {
            get { return _ListBanco; }
            set { _ListBanco = value; }
        }

        //
        // Constructors
        //
        public clsBancoIpl()
        {
            ListBanco = new List<Banco>();
            ListBanco.Add(new Banco());
        }
        public clsBancoIpl(int initConsecutivo)
        {
            ListBanco = new List<Banco>();
            // Replaces the empty list with whatever BancoGET returns for this consecutive number.
            FindAndSetObject(initConsecutivo);
        }
        public clsBancoIpl(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMfc)
            : base(initAppMemoryInfo, initMfc)
        {
            _ListBanco = new List<Banco>();
            _ListBanco.Add(new Banco());
        }
        //
        // Methods
        //
        internal void Clear(Banco refRecord)
        {
            refRecord.Clear();
        }

        /// <summary>
        /// Runs before each rules call, so the remote/local choice follows the current
        /// WorkWithRemoting value, and a new local instance is built on every call.
        /// </summary>
        private void RegistraCliente()
        {
            if (base.WorkWithRemoting)
            {
                _Reglas = (ILibBusinessComponentWithSearch<IList<Banco>, IList<Banco>>)base.RegisterType();
            }
            else
            {
                _Reglas = new Cyretra.Comun.Brl.TablasGen.clsBancoNav();
            }
        }

        #region ILibView Members

        void ILibView.Clear(object refRecord)
        {
            Clear((Banco)refRecord);
        }

        void IDisposable.Dispose()
        {
        }

        bool ILibView.InsertRecord(object refRecord, out string outErrorMsg)
        {
            return InsertRecord((Banco)refRecord, out outErrorMsg);
        }

        string ILibView.MessageName
        {
            get { return "Banco"; }
        }

        bool ILibView.UpdateRecord(object refRecord,eAccionSR valAction, out string outErrorMsg)
        {
            return UpdateRecord((Banco)refRecord,valAction, out outErrorMsg);
        }

        bool ILibView.DeleteRecord(object refRecord)
        {
            return DeleteRecord((Banco)refRecord);
        }

        /// <summary>
        /// The sequence name is ignored; the next code always comes from the ProximoCodigo query.
        /// </summary>
        object ILibView.NextSequential(string valSequentialName)
        {
            return GenerarProximoCodigo();
        }

        /// <summary>
        /// No specialized actions exist for Banco: this reports failure with an empty message.
        /// </summary>
        bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg)
        {
            outErrorMsg = string.Empty;
            return false;
        }

        #endregion
        /// <summary>
        /// The PrincipalPermission demand throws a SecurityException when the current principal is
        /// not in the Tablas.Insertar role, before any validation runs.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")] 
        internal bool InsertRecord(Banco refRecord, out string outErrorMsg)
        {
            bool valResult = false;
            // Validation runs before RegistraCliente, so a record with missing fields never
            // reaches the rules component and outErrorMsg carries the messages.
            if (ValidateAll(refRecord, eAccionSR.Insertar,out outErrorMsg)) {
                RegistraCliente();
                IList<Banco> LisRecord = new List<Banco>();
                LisRecord.Add(refRecord);
                valResult = _Reglas.DoAction(LisRecord,eAccionSR.Insertar,null).Success;
            }
            return valResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")] 
        internal bool UpdateRecord(Banco refRecord,eAccionSR valAction, out string outErrorMessage)
        {
            bool valResult = false;
            if (ValidateAll(refRecord,valAction, out outErrorMessage)) {
                RegistraCliente();
                IList<Banco> LisRecord = new List<Banco>();
                LisRecord.Add(refRecord);
                valResult = _Reglas.DoAction(LisRecord,eAccionSR.Modificar,null).Success;
            }
            return valResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")] 
        internal bool DeleteRecord(Banco refRecord)
        {
            bool valResult = false;
            RegistraCliente();
            IList<Banco> LisRecord = new List<Banco>();
            LisRecord.Add(refRecord);
            valResult = _Reglas.DoAction(LisRecord,eAccionSR.Eliminar,null).Success;
            return valResult;
        }

        public void FindAndSetObject(int valConsecutivo)
        {
            RegistraCliente();
            LibGpParams insParams = new LibGpParams();
            insParams.AddInInteger("Consecutivo", valConsecutivo);
            // The stored-procedure result replaces ListBanco, so earlier references to the old
            // list no longer track this object.
            ListBanco = _Reglas.GetData(eProcessMessageType.SpName, "BancoGET", insParams.Get());
        }

        public string GenerarProximoCodigo() 
        {
            string valResult = "";
            RegistraCliente();
            XElement resultXml = _Reglas.QueryInfo(eProcessMessageType.QueryNext, "ProximoCodigo", null);
            // Reads the Codigo property from the XML the query returns; an empty string is
            // returned if the call produces nothing readable.
            valResult = LibXml.GetPropertyString(resultXml, "Codigo");
            return valResult;
        }

        /// <summary>
        /// Both checks always run, so messages accumulate for every missing field: with Codigo and
        /// Nombre both blank, two required-field messages appear and the result is false.
        /// </summary>
        public bool ValidateAll(Banco refRecord,eAccionSR valAction, out string outErrorMessage)
        { 
            bool valResult = true;    
            base.ClearValidationInfo();
            // The ternary keeps false once set, so a later passing check cannot turn the result
            // back to true.
            valResult = IsValidCodigo(valAction, refRecord.Codigo, false) ? valResult : false;
            valResult = IsValidNombre(valAction, refRecord.Nombre, false) ? valResult : false;
            outErrorMessage = base.Information.ToString();
            return valResult;
        }

        /// <summary>
        /// Consultar and Eliminar bypass the check. The other actions require a non-empty Codigo.
        /// ValidateAll passes false for the clean flag because it already cleared the info, and
        /// standalone callers pass true to start fresh.
        /// </summary>
        public bool IsValidCodigo(eAccionSR valAction, string valCodigo, bool valCleanInfoBeforeStart)
        {
			bool valResult = true; 
            if (valAction != eAccionSR.Consultar && valAction != eAccionSR.Eliminar) {
                if (valCleanInfoBeforeStart) {
                    base.ClearValidationInfo();
                }
                // The second argument to IsNullOrEmpty is true, which is taken here to treat
                // whitespace-only values as empty.
                if (LibString.IsNullOrEmpty(valCodigo, true)) {
                    base.BuildValidationInfo(MsgRequiredField("Código"));
                    valResult = false;
                }
            } else {
                return true;
            }
            return valResult;
		}

        /// <summary>
        /// Same rule as IsValidCodigo applied to Nombre: only non-query, non-delete actions require
        /// it.
        /// </summary>
        public bool IsValidNombre(eAccionSR valAction, string valNombre, bool valCleanInfoBeforeStart)
        {
			bool valResult = true; 
            if (valAction != eAccionSR.Consultar && valAction != eAccionSR.Eliminar) {
                if (valCleanInfoBeforeStart) {
                    base.ClearValidationInfo();
                }
                if (LibString.IsNullOrEmpty(valNombre, true)) {
                    base.BuildValidationInfo(MsgRequiredField("Nombre"));
                    valResult = false;
                }
            } else {
                return true;
            }
            return valResult;
		}

    }
}
