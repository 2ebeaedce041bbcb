/*
 * Data-access component for Ubigeo records in the "Comun" schema. It maps insert, update, delete,
 * queries, foreign-key lookups and XML import onto stored procedures and table-existence checks
 * through LibDatabase. Each write copies the first list element into CurrentRecord, runs Validate
 * (which reads that shared field), then calls the schema-qualified procedure with parameters from
 * ParametrosActualizacion or ParametrosClave. Each database call uses a freshly created
 * LibDatabase. Import parses GpResult elements into records and inserts them one at a time,
 * reporting progress and recording primary-key collisions as information instead of stopping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.Security.Permissions;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Ccl.TablasGen;
using System.Data.SqlClient;

namespace Cyretra.Comun.Dal.TablasGen{
public class clsUbigeoDat : LibData, ILibDataComponentWithSearch<IList<Ubigeo>, IList<Ubigeo>>,  ILibDataFKSearch,ILibDataImport  {

    #region Variables
    /// <summary>
    /// Shared state between the public entry points and Validate: Delete, Insert, Update and
    /// ValidateAll set it before validating, because Validate and the field checks take no record
    /// argument and read this field instead.
    /// </summary>
    Ubigeo _CurrentRecord;

    private Ubigeo  CurrentRecord { 
		get {return _CurrentRecord;}
		set { _CurrentRecord = value; } 
	}
    #endregion //Variables
    #region Constructores
	
    public clsUbigeoDat(){
        // The schema serves both to build stored procedure names through ToSpName and as the table
        // prefix "Comun.Ubigeo" in the existence checks.
        DbSchema = "Comun";
    }

    #endregion //Constructores

    #region Funciones para Comandos SQL

    /// <summary>
    /// función que genera un StringBuilder con los parámetros para la actualización de un registro
    /// </summary>
    /// <param name="valRecord">Registro con el que se generan los parámetros</param>
    /// <param name="valAction">Acción que se ejecutará en la actualización para calcular los valores adecuados de los parámetros</param>
    /// <returns>Retorna un StringBuilder con la lista de parámetros</returns>
    private StringBuilder ParametrosActualizacion(Ubigeo valRecord,eAccionSR valAction){
        StringBuilder result = new StringBuilder();
        LibGpParams prm = new LibGpParams();
        // The return-value parameter goes first, ahead of the input parameters that follow.
        prm.AddReturn();
        prm.AddInString("Codigo", valRecord.Codigo,10);
        prm.AddInString("Nombre", valRecord.Nombre,40);
        prm.AddInEnum("Status",valRecord.StatusAsDB);
        prm.AddInEnum("fldOrigen",valRecord.fldOrigenAsDB);
        // The operator login comes from the current thread principal; the cast requires that
        // identity to be a CustomIdentity, otherwise it throws InvalidCastException.
        prm.AddInString("NombreOperador",((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login,10);
        prm.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
           // Only an update passes the record's timestamp; an insert sends the same list without
           // TimeStampAsInt.
           if (valAction == eAccionSR.Modificar){
                prm.AddInTimestamp("TimeStampAsInt",valRecord.fldTimeStamp);
           }
        result = prm.Get();
        return result;
    }
    /// <summary>
    /// Delete calls this with (true, true), giving return, Codigo and timestamp; the KeyExists
    /// overloads call it with (false, false), giving Codigo alone.
    /// </summary>
    private StringBuilder ParametrosClave(Ubigeo valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
        StringBuilder result = new StringBuilder();
        LibGpParams prm = new LibGpParams();
        if (valAddReturnParameter)  {
           prm.AddReturn();
        }
         prm.AddInString("Codigo", valRecord.Codigo,10);
        if (valIncludeTimestamp) {
            prm.AddInTimestamp("TimeStampAsInt",valRecord.fldTimeStamp);    
        }
        result = prm.Get();
        return result;
    }
    #endregion

    #region ILibDataComponent<Ubigeo,Ubigeo>
    #region Funciones

    LibResponse ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.CanBeChoosen(IList<Ubigeo> refRecord, eAccionSR valAction)
    {
        LibResponse result = new LibResponse();
        // Only the first record is examined, and an empty list throws before any check.
        Ubigeo valRecord = refRecord[0];
        var sbErrorMessage = new StringBuilder();
        string tableInfo = "";
        LibDatabase enty = new LibDatabase();
        
        switch (valAction){
            case  eAccionSR.Eliminar :  
                 if (sbErrorMessage.Length == 0) {
                     result.Success = true;
                 }
                 break; 
             default :
                  result.Success = true;
                   break;
        }
        enty.Dispose();
        // When Success stays false, the collected text is wrapped into a foreign-key message and
        // thrown rather than returned.
        if (!result.Success) {
            tableInfo = LibResMsg.InfoForeignKeyCanNotBeDeleted(sbErrorMessage.ToString());
            throw new CyretraAlertException(tableInfo);
        }
        return result;
    }

    [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
    LibResponse ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.Delete(IList<Ubigeo> refRecord){
        LibResponse result = new LibResponse();
        string errorMsg="";
        CurrentRecord = refRecord[0];
        // For Eliminar both field checks return true at once, so the deletion reaches UbigeoDEL,
        // matched by key and timestamp.
        if (Validate(eAccionSR.Eliminar, out errorMsg)) {
            LibDatabase enty = new LibDatabase();
            result.Success = enty.ExecSpNonQueryNonTransaction(enty.ToSpName(DbSchema, "UbigeoDEL"), ParametrosClave(CurrentRecord, true, true));
            enty.Dispose();
        }
        else {
            throw new CyretraValidationException(errorMsg);
        }
        return result;
    }

    IList<Ubigeo> ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
        List<Ubigeo> result = new List<Ubigeo>();
        LibDatabase enty = new LibDatabase();
        switch (valType) {
            case eProcessMessageType.SpName:
                // Only the SpName branch qualifies the name with the schema; a QueryCollection
                // text is run as given.
                valProcessMessage = enty.ToSpName(DbSchema, valProcessMessage);
                result = enty.LoadFromSp<Ubigeo>(valProcessMessage, valParameters,CmdTimeOut);
                break;
            case eProcessMessageType.QueryCollection:
                result = enty.LoadData<Ubigeo>(valProcessMessage,CmdTimeOut, valParameters);
                break;
            default:
                throw new ProgrammerMissingCodeException();
            }
        enty.Dispose();
        return result;
    }

    [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
    LibResponse ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.Insert(IList<Ubigeo> refRecord){
        LibResponse result = new LibResponse();
        string errorMsg="";
        CurrentRecord = refRecord[0];
        // When the pre-insert hook returns false nothing is validated or written and the fresh
        // LibResponse is returned as created.
        if (ExecuteProcessBeforeInsert()) {
            if (Validate(eAccionSR.Insertar, out errorMsg)) {
                LibDatabase enty = new LibDatabase();
                result.Success = enty.ExecSpNonQueryNonTransaction(enty.ToSpName(DbSchema, "UbigeoINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                enty.Dispose();
            }
            else {
                throw new CyretraValidationException(errorMsg);
            }
        }
        return result;
    }

    XElement ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
        XElement refResultset = null;
        LibDatabase enty = new LibDatabase();
        switch (valType) {
            case eProcessMessageType.SpName:
                // Unlike GetData, the procedure name here is used as given, without ToSpName, so
                // the caller supplies the full name.
                refResultset = LibXml.ToXElement(enty.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                break;
            case eProcessMessageType.QueryCollection:
                refResultset = LibXml.ToXElement((XmlDocument)enty.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                break;
            default:
                throw new ProgrammerMissingCodeException();
        }
        enty.Dispose();
        return refResultset;
        }

    [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
    LibResponse ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.Update(IList<Ubigeo> refRecord){
        LibResponse result = new LibResponse();
        string errorMsg="";
        CurrentRecord = refRecord[0];
        try {
            if (ExecuteProcessBeforeUpdate()) {
                // An update only requires non-empty Codigo and Nombre; the duplicate checks in the
                // field validators run only for Insertar.
                if (Validate(eAccionSR.Modificar, out errorMsg)) {
                    LibDatabase enty = new LibDatabase();
                    result.Success = enty.ExecSpNonQueryNonTransaction(enty.ToSpName(DbSchema, "UbigeoUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Modificar));
                    enty.Dispose();
                }
                else {
                    throw new CyretraValidationException(errorMsg);
                }
            }
        } catch (CyretraAlertException ex) {
            errorMsg = ex.Message;
            // A duplicate-key message from the database is replaced by one naming the record's
            // Nombre; any other alert keeps its original text.
            if (LibString.S1IsInS2("Ya existe la clave", ex.Message)) {
            errorMsg = "Ya existe el nombre: " + CurrentRecord.Nombre;
        }
            // Every CyretraAlertException leaves as a new exception that carries only the
            // message, including the validation exception thrown above if it derives from this
            // type.
            throw new CyretraAlertException(errorMsg);
        }
        return result;
    }

    bool ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.ValidateAll(IList<Ubigeo> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
        bool result = true;
        string errorMessage = "";
        // CurrentRecord is left holding the last record of the list once the loop ends.
        foreach (Ubigeo item in refRecords) {
            CurrentRecord = item;
            // Validate is placed before && so it runs for every record even after a failure; with
            // records A valid, B invalid, C valid the result is false and only B's messages are
            // appended.
            result = Validate(valAction, out errorMessage) && result;
            if (!LibString.IsNullOrEmpty(errorMessage, true)) {
                refErrorMessage.AppendLine(errorMessage);
            }
        }
        return result;
    }

    LibResponse ILibDataComponent<IList<Ubigeo>, IList<Ubigeo>>.SpecializedUpdate(IList<Ubigeo> refRecord, string valSpecializedAction) {
        throw new ProgrammerMissingCodeException();
    }

    protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
        bool result = true;
        // Clearing first keeps messages from an earlier record or call out of this record's
        // result.
        base.ClearValidationInfo();
        result = IsValidCodigo(valAction,CurrentRecord.Codigo);
        // Both checks always run, so messages for Codigo and Nombre accumulate together, and a
        // false from either one stays false.
        result = !IsValidNombre(valAction,CurrentRecord.Nombre)?false:result;
        outErrorMessage = Information.ToString();
        return result;
    }
    
    private bool IsValidCodigo(eAccionSR valAction,string valCodigo){
        bool result = true;
        if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ConsultarForEdit){
            return true;
        }
        // Trimming means a value of only spaces counts as empty; the trimmed value is used for the
        // lookup while CurrentRecord.Codigo is left unchanged.
        valCodigo = LibString.Trim(valCodigo);
        if (LibString.IsNullOrEmpty(valCodigo, true)){
                BuildValidationInfo(MsgRequiredField("Código"));
                result = false;
            }
        else if(valAction == eAccionSR.Insertar && KeyExists(valCodigo)){
            BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                 result = false;
        }
        return result;
    }
    private bool IsValidNombre(eAccionSR valAction,string valNombre){
        bool result = true;
        if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ConsultarForEdit){
            return true;
        }
        valNombre = LibString.Trim(valNombre);
        if (LibString.IsNullOrEmpty(valNombre, true)){
                BuildValidationInfo(MsgRequiredField("Nombre"));
                result = false;
            }
        else if(valAction == eAccionSR.Insertar && KeyExistsNombre(valNombre)){
            BuildValidationInfo(MsgFieldValueAlreadyExist("Nombre", valNombre));
                 result = false;
        }
        return result;
    }
    private bool KeyExists(string valCodigo){
        bool result = false;
        // A probe record holding just the code lets ParametrosClave be reused for the lookup,
        // without return or timestamp parameters.
        Ubigeo valRecordBusqueda = new Ubigeo();
        valRecordBusqueda.Codigo = valCodigo;
        LibDatabase enty = new LibDatabase();
        result = enty.ExistsRecord(DbSchema + ".Ubigeo", "Codigo", ParametrosClave(valRecordBusqueda, false, false));
        enty.Dispose();
        return result;
    }
    private bool KeyExistsNombre(string valNombre){
        bool result = false;
        LibDatabase enty = new LibDatabase();
        // The name goes in as the value produced by InsSql.ToSqlValue instead of a parameter list.
        result = enty.ExistsValue(DbSchema + ".Ubigeo", "Nombre", enty.InsSql.ToSqlValue(valNombre));
        enty.Dispose();
        return result;
    }
    /// <summary>
    /// Same lookup as the string overload, but keyed on a record the caller has already filled.
    /// </summary>
    private bool KeyExists(Ubigeo valRecordBusqueda) {
        bool result = false;
        LibDatabase enty = new LibDatabase();
        result = enty.ExistsRecord(DbSchema + ".Ubigeo", "Codigo", ParametrosClave(valRecordBusqueda, false, false));
        enty.Dispose();
        return result;
    }

    #endregion //Funciones
    #endregion //ILibDataComponent<Ubigeo,Ubigeo>

    #region ILibDataFKSearch

    bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
        bool isOk = false;
        LibDatabase enty = new LibDatabase();
        // The reference argument is overwritten with whatever the load returns, even when the
        // result is reported as false.
        refResulset = enty.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
        enty.Dispose();
        // A missing document, a missing root or a root with no child nodes all count as no match.
        if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
            isOk = true;
        }
        return isOk;
    }
    #endregion //ILibDataFKSearch

   #region ILibDataImport
    /// <summary>
    /// Both roles are demanded, so the caller needs import and insert rights together.
    /// </summary>
    [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Importar")]
    [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
    LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage){
        LibXmlResult result = null;
        string ModelMessage;
        int progrL;
        try {
            ModelMessage = "";
            progrL = 0;
            result = new LibXmlResult();
            result.AddTitle("Importación Ubigeo");
            List<Ubigeo> ListData = ParseToListEntity(refRecord);
            LibDatabase enty = new LibDatabase();
            int totalReg = ListData.Count();
            foreach (var item in ListData) {
                try {
                    // The message is built before the counter moves, so with three records the
                    // first item reads "Insertando 0 de 3".
                    ModelMessage = string.Format("Insertando {0:n0} de {1:n0}", progrL, totalReg);
                    // Import uses UbigeoINST and calls no Validate, so parsed rows go to the
                    // database without the field checks used by Insert.
                    enty.ExecSpNonQueryNonTransaction(enty.ToSpName(DbSchema, "UbigeoINST"), ParametrosActualizacion(item, eAccionSR.Insertar));
                }
                catch (SqlException exSQl) {
                    // A duplicate code is logged as an Information detail under its Codigo and the
                    // loop continues; any other SQL error is rethrown and ends the import.
                    if (LibExceptionMng.IsPrimaryKeyViolation(exSQl)) {
                        result.AddDetailWithAttribute(item.Codigo, "Ya existe", eXmlResultType.Information);
                    }
                    else {
                        throw ;
                    }
                }
                // Cancellation is checked after the current item's insert, so that item is
                // processed but its progress is not reported.
                if (valManager.CancellationPending) {
                    break;
                }
                progrL++;
                // The final flag becomes valShowMessage only when the counter reaches the total:
                // with three records, reports 1 and 2 pass false and report 3 passes
                // valShowMessage; an empty list reports nothing.
                valManager.ReportProgress(progrL, "Ejecutando por favor espere...", ModelMessage, progrL < totalReg ? false : valShowMessage);
            }

            enty.Dispose();
        }
        catch (Exception){
            throw ;
        }
        return result;
    }

    private List<Ubigeo> ParseToListEntity(XmlReader valXmlEntity){
        var result = new List<Ubigeo>();
        var XmlEntity = XDocument.Load(valXmlEntity);
        // Descendants finds GpResult elements at any depth, and each one becomes a record.
        var lstXmlEntity = from record in XmlEntity.Descendants("GpResult")
                           select record;
        foreach (var item in lstXmlEntity){
            Ubigeo Record = new Ubigeo();
			// Clear sets the defaults that stay in place for any child element the XML leaves out.
			Record.Clear();
            if(item.Element("Codigo") != null){
                Record.Codigo = (String)item.Element("Codigo").Value;
            }
            if(item.Element("Nombre") != null){
                Record.Nombre = (String)item.Element("Nombre").Value;
            }
            if(item.Element("Status") != null){
                // Status and fldOrigen are assigned as element text; converting that text is left
                // to the Ubigeo properties.
                Record.Status = (String)item.Element("Status").Value;
            }
            if(item.Element("fldOrigen") != null){
                Record.fldOrigen = (String)item.Element("fldOrigen").Value;
            }
            result.Add(Record);
        }
        return result;
    }
	#endregion //ILibDataImport
}//End of class clsUbigeoDat

}
