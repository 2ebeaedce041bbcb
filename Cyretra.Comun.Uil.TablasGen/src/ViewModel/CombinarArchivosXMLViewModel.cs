/*
 * Merges two XML files that the user picks into one, behind a single ribbon button. The user picks
 * a SAW file and an IVA file through two file dialogs, which fill the two bound path properties.
 * Running the merge first checks that both paths exist on disk. It then checks that both files
 * carry the same Periodo attribute, and asks the user to confirm if their RifAgente attributes
 * differ. Finally it appends the SAW root's children into the IVA document and saves the result
 * over the IVA file. Both paths are cleared after every attempt that gets past the existence
 * check, so each merge starts from a fresh pick.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Uil.TablasGen;
using LibCyretra.Aos.Brl.Reports;
using LibCyretra.Aos.Report;
using LibCyretra.Aos.Uil.DgDataExport;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Uil.Report;
using LibCyretra.Aos.Uil.DgReport.Picker;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Services;
using LibCyretra.Aos.ARRpt.SemanticZoom;
using LibCyretra.Aos.Base.Security;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.ErrorHandling;
using LibCyretra.Aos.UI.Mvvm.MessageBoxService;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using System.Windows;
using LibCyretra.Aos.ARRpt;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;



namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class CombinarArchivosXMLViewModel :LibGenericViewModel {
        public const string NombreDelArchivoIVAPropertyName = "NombreDelArchivoIVA";
        public const string NombreDelArchivoSAWPropertyName = "NombreDelArchivoSAW";

        

        /// <summary>
        /// Public backing properties; code that assigns these directly skips RaisePropertyChanged,
        /// so a bound view is not refreshed.
        /// </summary>
        public string _NombreDelArchivoSAW { get; set; }
        public string _NombreDelArchivoIVA { get; set; }
        public RelayCommand BuscarDirectorioArchivoSAWCommand { get; private set; }
        public RelayCommand BuscarDirectorioArchivoIVACommand { get; private set; }

        
        

        
        
        /// <summary>
        /// Bound path of the file whose root children are copied out during the merge; setting the
        /// same value again raises no change notification.
        /// </summary>
        public string NombreDelArchivoSAW {
            get {
                return _NombreDelArchivoSAW;
            }
            set {
                if (_NombreDelArchivoSAW != value) {
                    _NombreDelArchivoSAW = value; 
                    RaisePropertyChanged(NombreDelArchivoSAWPropertyName);
                }
            }
        }

        
        /// <summary>
        /// Bound path of the file that receives the merged nodes and is overwritten on disk.
        /// </summary>
        public string NombreDelArchivoIVA {
            get {
                return _NombreDelArchivoIVA;
            }
            set {
                if (_NombreDelArchivoIVA != value) {
                    _NombreDelArchivoIVA = value; 
                    RaisePropertyChanged(NombreDelArchivoIVAPropertyName);
                }
            }
        }

        public RelayCommand CombinarXMLCommand { get; private set; }
        LibResponse ArchivoValido = new LibResponse();
        public CombinarArchivosXMLViewModel() {
        }

        public override string ModuleName { get { return "Combinar Archivos XML I.S.L.R"; } }

        internal void InitializeViewModel(eAccionSR eAccionSR) {
            InitializeLookAndFeel();
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Puts the Combinar button first in the first group of the first tab. The button
            // stores the CombinarXMLCommand value it reads at creation time, so that command must
            // already be assigned here or the button is bound to null.
            RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0,CreateAdicionalRibbonGroup());
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // All three CanExecute delegates return true, so the buttons stay enabled; the real
            // checks happen inside ExecuteAction and RunCombinarArchivosXML.
            CombinarXMLCommand = new RelayCommand( ExecuteAction ,CanExecuteCombinarXMLCommand);
            BuscarDirectorioArchivoSAWCommand = new RelayCommand(BuscarDirectorioArchivoSAW, CanExecutBuscarDirectorioArchivoSAW);
            BuscarDirectorioArchivoIVACommand = new RelayCommand(BuscarDirectorioArchivoIVA, CanExecutBuscarDirectorioArchivoIVA);
        }

        private LibRibbonButtonData CreateAdicionalRibbonGroup() {
            LibRibbonButtonData adicionalRibbonButton = new LibRibbonButtonData();
            adicionalRibbonButton.Label ="Combinar";
            adicionalRibbonButton.Command =CombinarXMLCommand;
            adicionalRibbonButton.LargeImage =new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/report.png", UriKind.Relative);
            adicionalRibbonButton.ToolTipDescription =   "Combinar" ;
            adicionalRibbonButton.ToolTipTitle = "Combinar";
            return adicionalRibbonButton;
        }

        /// <summary>
        /// Both existence checks run before the try block and never throw on a missing file; they
        /// only fill a LibResponse. Other exceptions from the merge are shown as an error dialog
        /// instead of escaping the command.
        /// </summary>
        protected void ExecuteAction() {
            LibResponse existedirA = ExisteDirectorio(NombreDelArchivoSAW);
            LibResponse existedirB = ExisteDirectorio(NombreDelArchivoIVA);
            try {
                if (existedirA.Success && existedirB.Success) {
                    RunCombinarArchivosXML();
                    // Lets bound controls re-query CanExecute after a merge; with the current
                    // delegates they stay enabled.
                    this.CombinarXMLCommand.RaiseCanExecuteChanged();
                    this.BuscarDirectorioArchivoSAWCommand.RaiseCanExecuteChanged();
                    this.BuscarDirectorioArchivoIVACommand.RaiseCanExecuteChanged();
                } else {
                    // Only one alert is shown; when both files are missing, the SAW path is
                    // reported and the IVA problem is not.
                    if (!(existedirA.Success)) {
                        LibMessages.MessageBox.Alert(this,existedirA.GetInformation(), "Alerta");
                    } else {
                        LibMessages.MessageBox.Alert(this,existedirB.GetInformation(), "Alerta");
                    }
                } //fin else

            } catch (AccessViolationException) {
                // AccessViolationException is rethrown rather than shown, so the generic handler
                // below only handles the remaining exception types.
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, "Combinar XML");
            }
        }

        protected void BuscarDirectorioArchivoSAW() {
            var openFileDialogTmp = new Microsoft.Win32.OpenFileDialog();
            openFileDialogTmp.Filter = "Text Files (.xml)|*.xml";
            openFileDialogTmp.FilterIndex = 1;
            openFileDialogTmp.Multiselect = false;
            // ShowDialog returns a nullable bool; only true (the user confirmed a file) updates
            // the path, and cancel or close leaves the previous value.
            Nullable<bool> res = openFileDialogTmp.ShowDialog();
            if (res == true) {
                NombreDelArchivoSAW = openFileDialogTmp.FileName;
            }
        } //fin BuscarDirectorio

        protected void BuscarDirectorioArchivoIVA() {
            var openFileDialogTmp = new Microsoft.Win32.OpenFileDialog();
            openFileDialogTmp.Filter = "Text Files (.xml)|*.xml";
            openFileDialogTmp.FilterIndex = 1;
            openFileDialogTmp.Multiselect = false;
            Nullable<bool> res = openFileDialogTmp.ShowDialog();
            if (res == true) {
                NombreDelArchivoIVA = openFileDialogTmp.FileName;
            }
        } //fin BuscarDirectorio

        private bool CanExecuteCombinarXMLCommand() {
            return true;
        }

        private bool CanExecutBuscarDirectorioArchivoSAW() {
            return true;
        }

        private bool CanExecutBuscarDirectorioArchivoIVA() {
            return true;
        }

        /// <summary>
        /// Checks for an existing file, not a folder. A missing path yields Success false plus an
        /// error text that ExecuteAction shows through GetInformation.
        /// </summary>
        private LibResponse ExisteDirectorio(string valPath) {
            LibResponse resValidacion = new LibResponse();
            if (!LibIO.FileExists(valPath)) {
                resValidacion.Success = false;
                resValidacion.AddError("No se encontró la ruta indicada o el archivo de datos. Revise sus datos y coloque la información nuevamente.");
            } else {
                resValidacion.Success = true;
            }
            return resValidacion;
        }

        /// <summary>
        /// Merges only when the attribute check passes, with SAW as origin and IVA as destination,
        /// so the IVA file is the one rewritten.
        /// </summary>
        private void RunCombinarArchivosXML() {
            try {
                if (ArchivosValidosParaCombinarXML(NombreDelArchivoIVA, NombreDelArchivoSAW)){
                    if (CombineDocuments(NombreDelArchivoSAW, NombreDelArchivoIVA, "")){
                        LibMessages.MessageBox.Information(this, "Proceso finalizado","");
                    }else {
                        LibMessages.MessageBox.Alert(this, "No se pudo ejecutar el proceso de combinar archivos. Por favor verifique su información.", "Combinar XML");
                    }
                }
                // Reached whether validation passed, failed or the user cancelled, so both paths
                // are always empty after an attempt that throws nothing.
                NombreDelArchivoIVA = string.Empty;
                NombreDelArchivoSAW = string.Empty;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, "Combinar XML");
            }
        }

        /// <summary>
        /// Cases: both periods present and equal with equal RIF gives true; equal periods with
        /// different RIF gives true only if the user answers "Aceptar"; different periods, or an
        /// empty period in either file, alerts and gives false.
        /// </summary>
        private bool ArchivosValidosParaCombinarXML(string valArchivoA,string valArchivoB) {
            string periodoArchivoA;
            string periodoArchivoB;
            string rifArchivoA;
            string rifArchivoB;
            bool archivosValidosParaCombinarXML = false;

            clsLibXmlDom documentoXML = new clsLibXmlDom();
            documentoXML.LoadXml(valArchivoA);
            documentoXML.TryGetFromXMLAttributeValue("","","Periodo", out periodoArchivoA);
            documentoXML.TryGetFromXMLAttributeValue("", "", "RifAgente", out rifArchivoA);

            // The same reader is reused, so loading the second file replaces the first; both
            // values from the first file were already copied into locals.
            documentoXML.LoadXml(valArchivoB);
            documentoXML.TryGetFromXMLAttributeValue("", "", "Periodo", out periodoArchivoB);
            documentoXML.TryGetFromXMLAttributeValue("", "", "RifAgente", out rifArchivoB);

            if ((LibString.Len(periodoArchivoA) > 0) && (LibString.Len(periodoArchivoB) > 0)){
                if (LibString.S1IsEqualToS2(periodoArchivoA, periodoArchivoB)){
                    if (!(LibString.S1IsEqualToS2(rifArchivoA, rifArchivoB))) {
                        string msg= string.Format("La información de número de Rif de ambos archivos no es la misma. ¿Desea continuar con el proceso de combinar los archivos?");
                        bool cancel = false;
                        // Any answer other than "Aceptar", including closing the dialog, leaves
                        // the result false.
                        if (LibString.S1IsEqualToS2(LibMessages.MessageBox.RequestOption(this, msg, Title, new string[] { "Aceptar", "Cancelar" },out cancel), "Aceptar")) {
                            archivosValidosParaCombinarXML = true;
                        } 
                    }else {
                        archivosValidosParaCombinarXML = true;
                    }
                }else {
                    LibMessages.MessageBox.Alert(this, "La información del período a reportar no es la misma en los archivos a combinar. Por favor revise sus datos. El proceso será cancelado.", "Combinar XML");
                }
            } else if ((LibString.Len(periodoArchivoA) == 0) || (LibString.Len(periodoArchivoB) == 0)) {
                    LibMessages.MessageBox.Alert(this, "Al examinar los archivos no se pudo leer la información del período a reportar en alguno de ellos. Por favor revise sus datos. El proceso será cancelado", "Combinar XML");
            }
            return archivosValidosParaCombinarXML;
        } //fin ArchivosValidosParaCombinarXML

        /// <summary>
        /// Returns true only after the destination was rewritten. If the origin file is missing, it
        /// returns false without any message. The element-name argument is not read.
        /// </summary>
        public bool CombineDocuments(string valPathDocumentOrigin, string valPathDocumentDestiny,string valElemntName) {
            bool tuvoExito = false;
            XmlDocument docOrigen = new XmlDocument();
            XmlDocument docDestin = new XmlDocument();
            // A null XmlResolver stops XmlDocument from fetching external DTDs or entities while
            // loading.
            docOrigen.XmlResolver = null;
            docDestin.XmlResolver = null;
            XmlNode nodoTmp;            
            clsLibXmlDom d=new clsLibXmlDom();

            if (LibIO.FileExists(valPathDocumentOrigin)) {
                docOrigen.Load(valPathDocumentOrigin);
                if (LibIO.FileExists(valPathDocumentDestiny)) {
                    docDestin.Load(valPathDocumentDestiny);
                    if ((docOrigen != null) && (docDestin != null)) {
                        // ImportNode deep-copies each node into the destination's ownership,
                        // because a node from one XmlDocument cannot be appended to another. The
                        // origin is not modified, so its ChildNodes list stays stable during the
                        // loop.
                        foreach (XmlNode subnode in docOrigen.DocumentElement.ChildNodes) {
                            nodoTmp = docDestin.ImportNode(subnode, true);
                            docDestin.DocumentElement.AppendChild(nodoTmp);
                        } //fin foreach
                        // Replaces the destination's first child node, where an XML declaration
                        // normally sits, with a processing instruction built for UTF-8.
                        docDestin.ReplaceChild(docDestin.CreateProcessingInstruction("xml", d.ProcessingInstruction("UTF-8")), docDestin.ChildNodes.Item(0));
                        // Overwrites the destination file in place; the original destination
                        // content is not kept.
                        docDestin.Save(valPathDocumentDestiny);
                        tuvoExito = true;
                    } else {
                        LibMessages.MessageBox.Warning(this,"El Archivo " + valPathDocumentDestiny + " no existe", ModuleName);
                    } //fin else
                } else {
                    LibMessages.MessageBox.Warning(this,"El Archivo " + valPathDocumentDestiny + " no existe" , ModuleName);
                }
            } //fin if
            return tuvoExito;
        }
        

    } //fin clase CombinarArchivosXMLViewModel
} //fin namespace Cyretra.Comun.Uil.TablasGen.ViewModel
