// Sustituto del marco de trabajo: respuesta de una operación, resultado XML de una importación,
// avance de un proceso largo e identidad del usuario que opera.
using System;
using System.Security.Principal;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace LibCyretra.Aos.Base {
    public class LibResponse {
        #region Variables
        private readonly StringBuilder _Errores = new StringBuilder();
        #endregion

        public bool Success { get; set; }

        public void AddError(string valError) {
            if (_Errores.Length > 0) {
                _Errores.AppendLine();
            }
            _Errores.Append(valError);
        }

        /// <summary>Los errores agregados, uno por línea.</summary>
        public string GetInformation() {
            return _Errores.ToString();
        }
    }

    public class LibXmlResult {
        #region Variables
        private readonly XElement _Resultado = new XElement("GpResult");
        #endregion

        public void AddTitle(string valTitle) {
            _Resultado.SetAttributeValue("Titulo", valTitle);
        }

        public void AddDetailWithAttribute(string valDetail, string valAttribute) {
            AddDetailWithAttribute(valDetail, valAttribute, eXmlResultType.Information);
        }

        public void AddDetailWithAttribute(string valDetail, string valAttribute, eXmlResultType valType) {
            _Resultado.Add(new XElement("Detalle", new XAttribute("Tipo", valType.ToString()), new XAttribute("Atributo", valAttribute ?? ""), valDetail ?? ""));
        }

        public XmlDocument XmlDoc {
            get {
                XmlDocument vResult = new XmlDocument();
                vResult.LoadXml(_Resultado.ToString());
                return vResult;
            }
        }
    }

    public delegate void DlgtReportProgressEventHandler(object sender, LibReportProgressEventArgs e);

    public class LibReportProgressEventArgs : EventArgs {
        public decimal PercentProgress { get; set; }
        public string PrimaryMessage { get; set; }
        public string SecondaryMessage { get; set; }
    }

    /// <summary>El trabajo de un proceso largo; verdadero si terminó bien.</summary>
    public delegate bool DlgtAsyncMethodInvokerHandler(object sender, LibProgressManager manager);

    /// <summary>Sin ventana de avance en este sustituto: el avance se entrega a quien se suscribe a ReportProgressEvent.</summary>
    public class LibProgressManager {
        public LibProgressManager() {
        }

        public LibProgressManager(object initOwner) {
        }

        public event DlgtReportProgressEventHandler ReportProgressEvent;

        public bool CancellationPending { get; set; }
        public bool IsIndeterminate { get; set; }

        /// <summary>Lo que recibe el proceso y lo que deja al terminar.</summary>
        public object Argument { get; set; }
        public object Result { get; set; }

        /// <summary>Pide al proceso que se detenga.</summary>
        public void CancelProcess() {
            CancellationPending = true;
        }

        public void ReportProgress(int valPercent, string valMessage, bool valShowMessage) {
            ReportProgress(valPercent, valMessage, string.Empty, valShowMessage);
        }

        public void ReportProgress(double valPercent, string valMessage, bool valShowMessage) {
            ReportProgress((int)valPercent, valMessage, string.Empty, valShowMessage);
        }

        public void ReportProgress(int valPercent, string valTitle, string valMessage, bool valShowMessage) {
            DlgtReportProgressEventHandler vHandler = ReportProgressEvent;
            if (vHandler != null) {
                vHandler(this, new LibReportProgressEventArgs { PercentProgress = valPercent, PrimaryMessage = valTitle, SecondaryMessage = valMessage });
            }
        }
    }

    [Serializable]
    public class CustomIdentity : IIdentity {
        public CustomIdentity(string valLogin) {
            Login = valLogin;
        }
        public string Login { get; private set; }
        public string Name { get { return Login; } }
        public string AuthenticationType { get { return "Cyretra"; } }
        public bool IsAuthenticated { get { return true; } }
    }
}

namespace LibCyretra.Aos.Base {
    /// <summary>Cómo terminó un proceso largo; las versiones del código nombran sus motivos de varias formas.</summary>
    public class LibProgressCompletedEventArgs : EventArgs {
        public enum eReason {
            Normal = 0, OK = 0, Successfull = 0,
            Cancel = 1, Canceled = 1, Cancelled = 1,
            Error = 2, ErrorMessage = 2,
            Timeout = 3
        }

        public LibProgressCompletedEventArgs(eReason initReason, object initResult, string initErrorMessage) {
            Reason = initReason;
            Result = initResult;
            ErrorMessage = initErrorMessage;
        }

        public eReason Reason { get; private set; }
        public object Result { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
