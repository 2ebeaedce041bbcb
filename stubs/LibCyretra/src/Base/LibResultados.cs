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

    /// <summary>Sin ventana de avance en este sustituto: el avance se entrega a quien se suscribe a ReportProgressEvent.</summary>
    public class LibProgressManager {
        public LibProgressManager() {
        }

        public LibProgressManager(object initOwner) {
        }

        public event DlgtReportProgressEventHandler ReportProgressEvent;

        public bool CancellationPending { get; set; }
        public bool IsIndeterminate { get; set; }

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
