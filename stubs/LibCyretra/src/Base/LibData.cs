// Sustituto del marco de trabajo: base de las clases Dat (validación y ganchos de cada operación).
using System.Text;

namespace LibCyretra.Aos.Base {
    public abstract class LibData {
        #region Variables
        private readonly StringBuilder _Information = new StringBuilder();
        #endregion

        #region Propiedades
        public string DbSchema { get; set; }

        public int CmdTimeOut { get; set; } = 30;

        public StringBuilder Information {
            get { return _Information; }
        }
        #endregion

        #region Validacion
        protected abstract bool Validate(eAccionSR valAction, out string outErrorMessage);

        protected void ClearValidationInfo() {
            _Information.Clear();
        }

        protected void BuildValidationInfo(string valMessage) {
            _Information.AppendLine(valMessage);
        }

        protected string MsgRequiredField(string valFieldName) {
            return "El campo " + valFieldName + " es requerido.";
        }

        protected string MsgFieldValueAlreadyExist(string valFieldName, object valValue) {
            return "Ya existe un registro con " + valFieldName + " = " + valValue + ".";
        }
        #endregion

        #region Ganchos
        protected virtual bool ExecuteProcessBeforeInsert() {
            return true;
        }

        protected virtual bool ExecuteProcessBeforeUpdate() {
            return true;
        }

        protected virtual bool ExecuteProcessBeforeDelete() {
            return true;
        }

        protected virtual void ExecuteProcessAfterInsert() {
        }

        protected virtual void ExecuteProcessAfterUpdate() {
        }

        protected virtual void ExecuteProcessAfterDelete() {
        }
        #endregion
    }
}
