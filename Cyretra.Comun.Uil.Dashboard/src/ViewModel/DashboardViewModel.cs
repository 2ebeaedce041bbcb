/*
 * Backs a dashboard picker screen: it loads dashboards from an API, marks which ones the current
 * user may open, removes some based on product and settings, and fills six fixed slots of bindable
 * name, description, image, visibility and enabled properties. When the ribbon's "Ver" command
 * runs, the checked slot's name is resolved and a BackgroundWorker runs each of that dashboard's
 * queries, merges the rows into one XML tree, converts it to JSON and posts it to obtain a URL,
 * which is audited and opened in a browser. DashboardDisponibles and _NombreDashboardSeleccionado
 * are shared between the UI thread and the worker, and _BWorker is created for each run and
 * cleared when the run completes. The ribbon button copies VerDashboardCommand when it is built,
 * so it only gets a command if InitializeCommands has already run.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using System.ComponentModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using System.Windows.Media.Imaging;
using LibCyretra.Aos.Base.Dal;
using System.Windows.Media;
using System.Xml;
using Newtonsoft.Json;
using System.Xml.Linq;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using System.Diagnostics;

namespace Cyretra.Comun.Uil.Dashboard.ViewModel {
    public class DashboardViewModel : LibGenericViewModel  {
        #region Variables
        #region Propiedades del viewModel
        /// <summary>
        /// Holds every dashboard returned by the API, whether or not the user has access, after
        /// QuitaElementosSegunCaracteristicas has removed some entries; list order decides which
        /// panel slot each dashboard takes, and both the command and the worker look dashboards up
        /// in it by name.
        /// </summary>
        public List<Dashboard> DashboardDisponibles { get; set; }
        /// <summary>
        /// ExecuteVerDashboardCommand and UrlDeDashboardSeleccionado each declare a local with this
        /// same name, so their lookups assign the local, not this property.
        /// </summary>
        public Dashboard DashboardSeleccionado { get; set; }
        #endregion //Propiedades del viewModel
        #region Propiedades del View
        /// <summary>
        /// Backing fields for the six name and description slots; they start empty so that slots
        /// left unfilled bind to an empty string rather than null.
        /// </summary>
        private string _NombreDashboard1 = string.Empty;
        private string _NombreDashboard2 = string.Empty;
        private string _NombreDashboard3 = string.Empty;
        private string _NombreDashboard4 = string.Empty;
        private string _NombreDashboard5 = string.Empty;
        private string _NombreDashboard6 = string.Empty;
        private string _Descripcion1 = string.Empty;
        private string _Descripcion2 = string.Empty;
        private string _Descripcion3 = string.Empty;
        private string _Descripcion4 = string.Empty;
        private string _Descripcion5 = string.Empty;
        private string _Descripcion6 = string.Empty;
        /// <summary>
        /// Set on the UI thread by ExecuteVerDashboardCommand before the worker starts, then read
        /// by EjecutarDashboard on the worker thread; it is only reassigned when the command runs
        /// again.
        /// </summary>
        private string _NombreDashboardSeleccionado = string.Empty;
        /// <summary>
        /// Created for each run in InitializeBackgroundWorker and set back to null in
        /// BWorker_RunWorkerCompleted; the IsBusy check in ExecuteVerDashboardCommand only blocks a
        /// second run while this reference is still set.
        /// </summary>
        private BackgroundWorker _BWorker;
        /// <summary>
        /// Started in BWorker_DoWork and stopped in BWorker_RunWorkerCompleted, but only on the
        /// path without an error.
        /// </summary>
        private Stopwatch stopWatch;

        /// <summary>
        /// Property-name strings passed to RaisePropertyChanged; each must match its property's
        /// name exactly, or bound controls will not refresh.
        /// </summary>
        public const string rdbIsChecked1PropertyName = "rdbIsChecked1";
        public const string rdbIsChecked2PropertyName = "rdbIsChecked2";
        public const string rdbIsChecked3PropertyName = "rdbIsChecked3";
        public const string rdbIsChecked4PropertyName = "rdbIsChecked4";
        public const string rdbIsChecked5PropertyName = "rdbIsChecked5";
        public const string rdbIsChecked6PropertyName = "rdbIsChecked6";
        public const string ImageSource1PropertyName = "ImageSource1";
        public const string ImageSource2PropertyName = "ImageSource2";
        public const string ImageSource3PropertyName = "ImageSource3";
        public const string ImageSource4PropertyName = "ImageSource4";
        public const string ImageSource5PropertyName = "ImageSource5";
        public const string ImageSource6PropertyName = "ImageSource6";

        /// <summary>
        /// One radio-selection flag per slot; NombreDashboardSeleccionado checks them in order from
        /// 1 to 6 and uses the first one that is true.
        /// </summary>
        private bool _rdbIsChecked1;
        public bool rdbIsChecked1
        {
            get { return _rdbIsChecked1; }
            set
            {
                // Notification fires only on an actual change, so assigning the current value
                // again raises no PropertyChanged event; every setter below follows the same
                // guard.
                if(_rdbIsChecked1!=value)
                {
                    _rdbIsChecked1=value;
                    RaisePropertyChanged(rdbIsChecked1PropertyName);
                }
            }

        }
        private bool _rdbIsChecked2;
        public bool rdbIsChecked2
        {
            get { return _rdbIsChecked2; }
            set
            {
                if(_rdbIsChecked2!=value)
                {
                    _rdbIsChecked2=value;
                    RaisePropertyChanged(rdbIsChecked2PropertyName);
                }
            }

        }
        private bool _rdbIsChecked3;
        public bool rdbIsChecked3
        {
            get { return _rdbIsChecked3; }
            set
            {
                if(_rdbIsChecked3!=value)
                {
                    _rdbIsChecked3=value;
                    RaisePropertyChanged(rdbIsChecked3PropertyName);
                }
            }

        }
        private bool _rdbIsChecked4;
        public bool rdbIsChecked4
        {
            get { return _rdbIsChecked4; }
            set
            {
                if(_rdbIsChecked4!=value)
                {
                    _rdbIsChecked4=value;
                    RaisePropertyChanged(rdbIsChecked4PropertyName);
                }
            }

        }
        private bool _rdbIsChecked5;
        public bool rdbIsChecked5
        {
            get { return _rdbIsChecked5; }
            set
            {
                if(_rdbIsChecked5!=value)
                {
                    _rdbIsChecked5=value;
                    RaisePropertyChanged(rdbIsChecked5PropertyName);
                }
            }

        }
        private bool _rdbIsChecked6;
        public bool rdbIsChecked6
        {
            get { return _rdbIsChecked6; }
            set
            {
                if(_rdbIsChecked6!=value)
                {
                    _rdbIsChecked6=value;
                    RaisePropertyChanged(rdbIsChecked6PropertyName);
                }
            }

        }
        /// <summary>
        /// Preview image for slot 1, filled by GetImagen; the guard compares references, so each
        /// newly built BitmapImage always counts as a change and notifies.
        /// </summary>
        private ImageSource _ImageSource1;
        public ImageSource ImageSource1
        {
            get { return _ImageSource1; }
            set
            {
                if(_ImageSource1!=value)
                {
                    _ImageSource1 = value;
                    RaisePropertyChanged(ImageSource1PropertyName);
                }
            }

        }
        private ImageSource _ImageSource2;
        public ImageSource ImageSource2
        {
            get { return _ImageSource2; }
            set
            {
                if(_ImageSource2!=value)
                {
                    _ImageSource2 = value;
                    RaisePropertyChanged(ImageSource2PropertyName);
                }
            }

        }
        private ImageSource _ImageSource3;
        public ImageSource ImageSource3
        {
            get { return _ImageSource3; }
            set
            {
                if(_ImageSource3!=value)
                {
                    _ImageSource3 = value;
                    RaisePropertyChanged(ImageSource3PropertyName);
                }
            }

        }
        private ImageSource _ImageSource4;
        public ImageSource ImageSource4
        {
            get { return _ImageSource4; }
            set
            {
                if(_ImageSource4!=value)
                {
                    _ImageSource4 = value;
                    RaisePropertyChanged(ImageSource4PropertyName);
                }
            }

        }
        private ImageSource _ImageSource5;
        public ImageSource ImageSource5
        {
            get { return _ImageSource5; }
            set
            {
                if(_ImageSource5!=value)
                {
                    _ImageSource5 = value;
                    RaisePropertyChanged(ImageSource5PropertyName);
                }
            }

        }
        private ImageSource _ImageSource6;
        public ImageSource ImageSource6
        {
            get { return _ImageSource6; }
            set
            {
                if(_ImageSource6!=value)
                {
                    _ImageSource6 = value;
                    RaisePropertyChanged(ImageSource6PropertyName);
                }
            }

        }


        /// <summary>
        /// Shown just before the worker starts and hidden in BWorker_RunWorkerCompleted on both the
        /// error path and the success path; the constant's text matches the property name
        /// pgbVisibility, not the field name.
        /// </summary>
        public const string ProgressVisibilityPropertyName = "pgbVisibility";
        private bool _ProgressVisibility;
        public bool pgbVisibility
        {
            get { return _ProgressVisibility; }
            set
            {
                if (_ProgressVisibility != value)
                {
                    _ProgressVisibility = value;
                    RaisePropertyChanged(ProgressVisibilityPropertyName);
                }
            }
        }

        /// <summary>
        /// Slot visibility flags default to false, so only slots that DibujarElPanelDeDashboard
        /// fills become visible; with three dashboards, slots 4 to 6 stay hidden.
        /// </summary>
        public const string rdbVisible1PropertyName = "rdbVisible1";
        private bool _rdbVisible1;
        public bool rdbVisible1
        {
            get { return _rdbVisible1; }
            set
            {
                if (_rdbVisible1 != value)
                {
                    _rdbVisible1 = value;
                    RaisePropertyChanged(rdbVisible1PropertyName);
                }
            }
        }

        public const string rdbVisible2PropertyName = "rdbVisible2";
        private bool _rdbVisible2;
        public bool rdbVisible2
        {
            get { return _rdbVisible2; }
            set
            {
                if (_rdbVisible2 != value)
                {
                    _rdbVisible2 = value;
                    RaisePropertyChanged(rdbVisible2PropertyName);
                }
            }
        }

        public const string rdbVisible3PropertyName = "rdbVisible3";
        private bool _rdbVisible3;
        public bool rdbVisible3
        {
            get { return _rdbVisible3; }
            set
            {
                if (_rdbVisible3 != value)
                {
                    _rdbVisible3 = value;
                    RaisePropertyChanged(rdbVisible3PropertyName);
                }
            }
        }

        public const string rdbVisible4PropertyName = "rdbVisible4";
        private bool _rdbVisible4;
        public bool rdbVisible4
        {
            get { return _rdbVisible4; }
            set
            {
                if (_rdbVisible4 != value)
                {
                    _rdbVisible4 = value;
                    RaisePropertyChanged(rdbVisible4PropertyName);
                }
            }
        }

        public const string rdbVisible5PropertyName = "rdbVisible5";
        private bool _rdbVisible5;
        public bool rdbVisible5
        {
            get { return _rdbVisible5; }
            set
            {
                if (_rdbVisible5 != value)
                {
                    _rdbVisible5 = value;
                    RaisePropertyChanged(rdbVisible5PropertyName);
                }
            }
        }

        public const string rdbVisible6PropertyName = "rdbVisible6";
        private bool _rdbVisible6;
        public bool rdbVisible6
        {
            get { return _rdbVisible6; }
            set
            {
                if (_rdbVisible6 != value)
                {
                    _rdbVisible6 = value;
                    RaisePropertyChanged(rdbVisible6PropertyName);
                }
            }
        }

        /// <summary>
        /// The slot's displayed name is also the key that NombreDashboardSeleccionado returns and
        /// that is used to find the dashboard in DashboardDisponibles, so it must stay equal to the
        /// dashboard's nombre.
        /// </summary>
        public const string NombreDashboard1PropertyName = "NombreDashboard1";
        public string NombreDashboard1
        {
            get { return _NombreDashboard1; }
            set
            {
                if (_NombreDashboard1 != value)
                {
                    _NombreDashboard1 = value;
                    RaisePropertyChanged(NombreDashboard1PropertyName);
                }
            }
        }

        public const string NombreDashboard2PropertyName = "NombreDashboard2";
        public string NombreDashboard2
        {
            get { return _NombreDashboard2; }
            set
            {
                if (_NombreDashboard2 != value)
                {
                    _NombreDashboard2 = value;
                    RaisePropertyChanged(NombreDashboard2PropertyName);
                }
            }
        }

        public const string NombreDashboard3PropertyName = "NombreDashboard3";
        public string NombreDashboard3
        {
            get { return _NombreDashboard3; }
            set
            {
                if (_NombreDashboard3 != value)
                {
                    _NombreDashboard3 = value;
                    RaisePropertyChanged(NombreDashboard3PropertyName);
                }
            }
        }

        public const string NombreDashboard4PropertyName = "NombreDashboard4";
        public string NombreDashboard4
        {
            get { return _NombreDashboard4; }
            set
            {
                if (_NombreDashboard4 != value)
                {
                    _NombreDashboard4 = value;
                    RaisePropertyChanged(NombreDashboard4PropertyName);
                }
            }
        }

        public const string NombreDashboard5PropertyName = "NombreDashboard5";
        public string NombreDashboard5
        {
            get { return _NombreDashboard5; }
            set
            {
                if (_NombreDashboard5 != value)
                {
                    _NombreDashboard5 = value;
                    RaisePropertyChanged(NombreDashboard5PropertyName);
                }
            }
        }

        public const string NombreDashboard6PropertyName = "NombreDashboard6";
        public string NombreDashboard6
        {
            get { return _NombreDashboard6; }
            set
            {
                if (_NombreDashboard6 != value)
                {
                    _NombreDashboard6 = value;
                    RaisePropertyChanged(NombreDashboard6PropertyName);
                }
            }
        }

        /// <summary>
        /// Holds either the dashboard's description or the placeholder text supplied by
        /// DescripcionAMostrar.
        /// </summary>
        public const string Descripcion1PropertyName = "Descripcion1";
        public string Descripcion1 {
            get { return _Descripcion1; }
            set { if (_Descripcion1 != value) {
                    _Descripcion1 = value;
                    RaisePropertyChanged(Descripcion1PropertyName);
                }
            }
        }

        public const string Descripcion2PropertyName = "Descripcion2";
        public string Descripcion2
        {
            get { return _Descripcion2; }
            set
            {
                if (_Descripcion2 != value)
                {
                    _Descripcion2 = value;
                    RaisePropertyChanged(Descripcion2PropertyName);
                }
            }
        }

        public const string Descripcion3PropertyName = "Descripcion3";
        public string Descripcion3
        {
            get { return _Descripcion3; }
            set
            {
                if (_Descripcion3 != value)
                {
                    _Descripcion3 = value;
                    RaisePropertyChanged(Descripcion3PropertyName);
                }
            }
        }

        public const string Descripcion4PropertyName = "Descripcion4";
        public string Descripcion4
        {
            get { return _Descripcion4; }
            set
            {
                if (_Descripcion4 != value)
                {
                    _Descripcion4 = value;
                    RaisePropertyChanged(Descripcion4PropertyName);
                }
            }
        }

        public const string Descripcion5PropertyName = "Descripcion5";
        public string Descripcion5
        {
            get { return _Descripcion5; }
            set
            {
                if (_Descripcion5 != value)
                {
                    _Descripcion5 = value;
                    RaisePropertyChanged(Descripcion5PropertyName);
                }
            }
        }

        public const string Descripcion6PropertyName = "Descripcion6";
        public string Descripcion6
        {
            get { return _Descripcion6; }
            set
            {
                if (_Descripcion6 != value)
                {
                    _Descripcion6 = value;
                    RaisePropertyChanged(Descripcion6PropertyName);
                }
            }
        }


        /// <summary>
        /// Copies the dashboard's TienePermiso into the slot, so a dashboard the user lacks access
        /// to still gets a visible slot, but with this flag set to false.
        /// </summary>
        public const string rdbEnabled1PropertyName = "rdbEnabled1";
        private bool _rdbEnabled1;
        public bool rdbEnabled1
        {
            get { return _rdbEnabled1; }
            set
            {
                if (_rdbEnabled1 != value)
                {
                    _rdbEnabled1 = value;
                    RaisePropertyChanged(rdbEnabled1PropertyName);
                }
            }
        }

        public const string rdbEnabled2PropertyName = "rdbEnabled2";
        private bool _rdbEnabled2;
        public bool rdbEnabled2
        {
            get { return _rdbEnabled2; }
            set
            {
                if (_rdbEnabled2 != value)
                {
                    _rdbEnabled2 = value;
                    RaisePropertyChanged(rdbEnabled2PropertyName);
                }
            }
        }

        public const string rdbEnabled3PropertyName = "rdbEnabled3";
        private bool _rdbEnabled3;
        public bool rdbEnabled3
        {
            get { return _rdbEnabled3; }
            set
            {
                if (_rdbEnabled3 != value)
                {
                    _rdbEnabled3 = value;
                    RaisePropertyChanged(rdbEnabled3PropertyName);
                }
            }
        }

        public const string rdbEnabled4PropertyName = "rdbEnabled4";
        private bool _rdbEnabled4;
        public bool rdbEnabled4
        {
            get { return _rdbEnabled4; }
            set
            {
                if (_rdbEnabled4 != value)
                {
                    _rdbEnabled4 = value;
                    RaisePropertyChanged(rdbEnabled4PropertyName);
                }
            }
        }

        public const string rdbEnabled5PropertyName = "rdbEnabled5";
        private bool _rdbEnabled5;
        public bool rdbEnabled5
        {
            get { return _rdbEnabled5; }
            set
            {
                if (_rdbEnabled5 != value)
                {
                    _rdbEnabled5 = value;
                    RaisePropertyChanged(rdbEnabled5PropertyName);
                }
            }
        }

        public const string rdbEnabled6PropertyName = "rdbEnabled6";
        private bool _rdbEnabled6;
        public bool rdbEnabled6
        {
            get { return _rdbEnabled6; }
            set
            {
                if (_rdbEnabled6 != value)
                {
                    _rdbEnabled6 = value;
                    RaisePropertyChanged(rdbEnabled6PropertyName);
                }
            }
        }
        #endregion //Propiedades del View
        /// <summary>
        /// The same "Dashboard" text is passed as the module in the security checks of
        /// CargarDashboardDisponible and CanExecuteVerDashboardCommand.
        /// </summary>
        public override string ModuleName { get { return "Dashboard"; } }
        #endregion //Variables
        public DashboardViewModel()
            : base() {
           
        }
        /// <summary>
        /// Assigned only in InitializeCommands; the private setter keeps the view from replacing
        /// it.
        /// </summary>
        public RelayCommand VerDashboardCommand {
            get;
            private set;
        }
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Inserting at index 0 places the "Ver" button before every control the base class
            // already added to the first group of the first tab; it requires at least one tab and
            // one group to exist.
            base.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateAccionRibbonGroup());
        }
        /// <summary>
        /// Builds the ribbon button from whatever VerDashboardCommand holds at this moment; if
        /// commands have not been initialized yet, the button's Command is null.
        /// </summary>
        private LibRibbonButtonData CreateAccionRibbonGroup() {
            LibRibbonButtonData returnValue = new LibRibbonButtonData();
            returnValue.Command = VerDashboardCommand;
            returnValue.LargeImage = new Uri("/Cyretra.Comun.Uil.Dashboard;component/Images/chart-line-solid.png", UriKind.Relative);
            returnValue.Label = "Ver";
            returnValue.ToolTipDescription = string.Format("Levanta navegador predeterminado y muestra el dashboard");
            returnValue.ToolTipTitle = "Muestra el Dashboard";
            return returnValue;
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The CanExecute delegate reruns the module-access and PAS checks, so the button is
            // enabled only when both of them pass.
            VerDashboardCommand = new RelayCommand(ExecuteVerDashboardCommand, CanExecuteVerDashboardCommand);
        }
        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
            // Loading must come first because the drawing step walks DashboardDisponibles;
            // CargarDashboardDisponible always assigns a new list before calling the API, so the
            // drawing loop only sees null if that call throws.
            CargarDashboardDisponible();
            DibujarElPanelDeDashboard();
        }
        /// <summary>
        /// Maps dashboards to slots by position using a counter that starts at 1. With eight
        /// dashboards, the first six fill slots 1 to 6, and the seventh and eighth match no case
        /// and are skipped. An empty list leaves every slot hidden.
        /// </summary>
        private void DibujarElPanelDeDashboard()
        {
            int cont = 1;
            foreach (Dashboard xItem in DashboardDisponibles)
            {
                switch (cont)
                {
                    case 1:
                        NombreDashboard1 = xItem.nombre;
                        Descripcion1 = DescripcionAMostrar(xItem.descripcion);
                        rdbVisible1 = true;
                        rdbEnabled1 = xItem.TienePermiso;
                        // The image field is handed to GetImagen, which treats it as Base64 image
                        // data rather than as a URL.
                        ImageSource1=GetImagen(xItem.image);
                        break;
                    case 2:
                        NombreDashboard2 = xItem.nombre;
                        Descripcion2 = DescripcionAMostrar(xItem.descripcion);
                        ImageSource2=GetImagen(xItem.image);
                        rdbEnabled2 = xItem.TienePermiso;
                        rdbVisible2 = true;
                        break;
                    case 3:
                        NombreDashboard3 = xItem.nombre;
                        Descripcion3 = DescripcionAMostrar(xItem.descripcion);
                        ImageSource3=GetImagen(xItem.image);
                        rdbEnabled3 = xItem.TienePermiso;
                        rdbVisible3 = true;
                        break;
                    case 4:
                        NombreDashboard4 = xItem.nombre;
                        Descripcion4 = DescripcionAMostrar(xItem.descripcion);
                        ImageSource4=GetImagen(xItem.image);
                        rdbEnabled4 = xItem.TienePermiso;
                        rdbVisible4 = true;
                        break;
                    case 5:
                        NombreDashboard5 = xItem.nombre;
                        Descripcion5 = DescripcionAMostrar(xItem.descripcion);
                        ImageSource5=GetImagen(xItem.image);
                        rdbEnabled5 = xItem.TienePermiso;
                        rdbVisible5 = true;
                        break;
                    case 6:
                        NombreDashboard6 = xItem.nombre;
                        Descripcion6 = DescripcionAMostrar(xItem.descripcion);
                        ImageSource6=GetImagen(xItem.image);
                        rdbEnabled6 = xItem.TienePermiso;
                        rdbVisible6 = true;
                        break;
                }
                // The counter advances for every dashboard, including those past the sixth, which
                // the switch simply ignores.
                cont++;
            }
        }
        private string DescripcionAMostrar(string valDescripcion)
        {
            // Replaces only null or "" with the placeholder; a description made of spaces is shown
            // unchanged.
            return string.IsNullOrEmpty(valDescripcion) ? "Sin Descripción": valDescripcion;
        }

        private string DefaultImage() { 
            return "pack://application:,,,/Cyretra.Comun.Uil.Dashboard;component/Images/no_preview.jpg";
        }
        /// <summary>
        /// Decodes the Base64 text into bytes and builds the image from them. Empty text, text that
        /// is not valid Base64, and bytes that fail to decode as an image all fall back to the
        /// no_preview pack image, because ToImage runs inside the try block.
        /// </summary>
        private ImageSource GetImagen(string valUrl)
        {
            ImageSource rtn = new BitmapImage();
            string defaultImage = DefaultImage();
            try
            {
                if (!string.IsNullOrEmpty(valUrl))
                {
                    byte[] imageBytes = Convert.FromBase64String(valUrl);
                    return ToImage(imageBytes);
                }
                else
                {
                    rtn = new BitmapImage(new Uri(defaultImage));
                }
            }
            catch (Exception) {
                rtn =  new BitmapImage(new Uri(defaultImage)); }
            return rtn;
        }
      public BitmapImage ToImage(byte[] array)
      {
          using (var ms = new System.IO.MemoryStream(array))
          {
              BitmapImage image = new BitmapImage();
              image.BeginInit();
              // OnLoad makes EndInit read the whole stream right away, so the image stays usable
              // after the using block disposes the MemoryStream; without it, decoding would be
              // deferred to a stream that is already closed.
              image.CacheOption = BitmapCacheOption.OnLoad; // Esto es necesario para que el Image Control tome la imagen correcta
              image.StreamSource = ms;
              image.EndInit();
              return image;
          }
      }
    /// <summary>
    /// Treats a non-empty value as an absolute URI, so relative text throws UriFormatException; an
    /// empty value loads the no_preview image from this assembly's Images folder as a relative
    /// resource.
    /// </summary>
    private ImageSource GetImagenX(string valUrl) {
         BitmapImage rtn ;
            string defaultImage =  "no_preview.jpg";
            if (!string.IsNullOrEmpty(valUrl))
            {
                rtn = new BitmapImage(new Uri(valUrl));
            }
            else
            {
                rtn = new BitmapImage();
                rtn.BeginInit();
                rtn.UriSource = new Uri("/Cyretra.Comun.Uil.Dashboard;component/Images/" + defaultImage, UriKind.Relative);
                rtn.EndInit();
            }
            return rtn;
        }

        /// <summary>
        /// Loads a named image through a relative resource path into another assembly's Images
        /// folder; the name is appended as given, without any checks.
        /// </summary>
        private BitmapImage GetIcono(string valIconoName)
        {
            BitmapImage rtn = new BitmapImage();
            rtn.BeginInit();
            rtn.UriSource = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/"+ valIconoName, UriKind.Relative);
            rtn.EndInit();
            return rtn;
        }
        /// <summary>
        /// Fills DashboardDisponibles from the API and then decides whether the screen can
        /// continue: if no dashboard is permitted it alerts the user and asks to close; otherwise
        /// it removes dashboards according to product rules.
        /// </summary>
        private void CargarDashboardDisponible()
        {
            DashboardDisponibles = new List<Dashboard>();
            List<Dashboard> ToRtn = clsDashboardProcess.GetDashboardListViaAPI();
            if ((ToRtn != null) && (ToRtn.Count > 0))
            {
                foreach (Dashboard xItem in ToRtn)
                {
                    // Access is checked per dashboard name under the "Dashboard" module; this only
                    // ever sets TienePermiso to true, so without access the value the API object
                    // arrived with stays in place.
                    if (LibSecurityManager.CurrentUserHasAccessTo("Dashboard", xItem.nombre))
                    {
                        xItem.TienePermiso = true;
                    }
                    // Dashboards without permission are still added, so they keep their slot
                    // position and are later shown with the enabled flag set to false.
                    DashboardDisponibles.Add(xItem);
                }
                if (!DashboardDisponibles.Exists(x => x.TienePermiso))
                {
                    LibMessages.MessageBox.Alert(this, "No hay Dashboard disponible para este usuario, debe comunicarse con el administrador del sistema para que le otorgue los permisos correspondientes.", "Dashboard");
                    // The close request does not stop the caller: InitializeLookAndFeel still goes
                    // on to draw the panel with the unpermitted dashboards.
                    RaiseRequestCloseEvent();
                }
                else
                {
                    // Products are filtered only when at least one dashboard is permitted, after
                    // permissions are marked and before the panel is drawn, so removed dashboards
                    // never take a slot and the later ones move up.
                    QuitaElementosSegunCaracteristicas();
                }

            }
            else
            {
                // A null or empty API result only shows an alert, with no close request; the list
                // stays empty, so every slot stays hidden.
                LibMessages.MessageBox.Alert(this, "No hay Dashboard disponible para este Producto.", "Dashboard");
            }
        }
        /// <summary>
        /// Enabled only when the user can access the "Dashboard" module and SeEncuentraElPasVigente
        /// reports an active PAS.
        /// </summary>
        bool CanExecuteVerDashboardCommand() {
            return LibSecurityManager.CurrentUserHasAccessToModule("Dashboard") && SeEncuentraElPasVigente();
        }
		void ExecuteVerDashboardCommand() {
			try
			{
                // The selected name is stored in the field, not a local, because the worker thread
                // reads it later through EjecutarDashboard.
                _NombreDashboardSeleccionado = NombreDashboardSeleccionado();
                // The lookup runs before the emptiness check, but its result is only used inside
                // the non-empty branch.
                Dashboard DashboardSeleccionado = DashboardDisponibles.Find(p => p.nombre == _NombreDashboardSeleccionado);
                if (!string.IsNullOrEmpty(_NombreDashboardSeleccionado))
                {
                    bool usaModuloContable = LibConvert.SNToBool(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Dashboard", "UsaModuloContable"));
                    // The two yearly-resume dashboards are refused when the period opened on any
                    // date other than 1 January; see EsPeriodoActualIrregular.
                    if (DashboardSeleccionado.url == "yearlyResumeYearly" || DashboardSeleccionado.url == "yearlyResumeMonthly")
                    {
                        if (EsPeriodoActualIrregular())
                        {
                            LibMessages.MessageBox.Error(this, "Este Dashboard no puede ser ejecutado en empresas que tengan períodos irregulares.", "Ver Dashboard");
                            return;
                        }
                    }
                    // The progress bar is shown before the busy check, so a click during a running
                    // job returns with the bar still visible, and the running job's completion
                    // handler hides it.
                    pgbVisibility = true;
                    if ((_BWorker != null) && _BWorker.IsBusy)
                    { return; }
                    // A new worker with freshly attached handlers is built for each run, so
                    // handlers never pile up on a reused instance.
                    InitializeBackgroundWorker();
                    // The name is passed as the worker argument, but the work itself reads
                    // _NombreDashboardSeleccionado.
                    _BWorker.RunWorkerAsync(_NombreDashboardSeleccionado);
                }
                else
                {
                    LibMessages.MessageBox.Error(this, "Aún no ha sido seleccionado el dashboard a visualizar.", "Ver Dashboard");
                }
            }
            catch (AccessViolationException)
            {
                // AccessViolationException propagates to the caller; any other exception is
                // reported through ShowError and the command returns normally.
                throw;
            }
			catch (Exception exc)
			{
				LibMessages.RaiseError.ShowError(exc);
			}
		}

        /// <summary>
        /// Runs on the worker thread. Any exception thrown here, including the
        /// CyretraValidationException from UrlDeDashboardSeleccionado, ends DoWork and arrives as
        /// e.Error in BWorker_RunWorkerCompleted.
        /// </summary>
        private void EjecutarDashboard()
        {
         
            _BWorker.ReportProgress(50);
            string dashboardUrl = UrlDeDashboardSeleccionado(_NombreDashboardSeleccionado);
            // An empty URL from the service skips both the audit and the browser, and the run
            // still completes without an error.
            if (!string.IsNullOrEmpty(dashboardUrl))
            {
                if (!LibDefGen.IsDemoProgram)
                {
                    // The audit is recorded only in non-demo programs and before the browser
                    // opens, so if it throws, the browser is not opened and the error is reported
                    // on completion.
                    new LibProcessAudit().CreateProcessAudit("Dashboard", IdFiscalCliente(), _NombreDashboardSeleccionado, LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.ProgramInfo.ProgramVersion); 
                }
                AbrirNavegador(dashboardUrl);
            }
            _BWorker.ReportProgress(100);
        }
        /// <summary>
        /// Returns the name of the first checked slot, going from 1 to 6; if nothing is checked, it
        /// returns an empty string, which makes ExecuteVerDashboardCommand show the "not yet
        /// selected" error.
        /// </summary>
        string NombreDashboardSeleccionado()
        {
            string rtn = string.Empty;
            if (rdbIsChecked1)
            {
                rtn = NombreDashboard1;
            }
            else if(rdbIsChecked2)
            {
                rtn = NombreDashboard2;
            }
            else if (rdbIsChecked3)
            {
                rtn = NombreDashboard3;
            }
            else if (rdbIsChecked4)
            {
                rtn = NombreDashboard4;
            }
            else if (rdbIsChecked5)
            {
                rtn = NombreDashboard5;
            }
            else if (rdbIsChecked6)
            {
                rtn = NombreDashboard6;
            }
            return rtn;
        }
        #region BackGroudWorker
        private void InitializeBackgroundWorker()
        {
            // Progress reporting is switched on so that EjecutarDashboard's ReportProgress calls
            // are allowed, and cancellation is switched off.
            _BWorker = new BackgroundWorker();
            _BWorker.WorkerReportsProgress = true;
            _BWorker.WorkerSupportsCancellation = false;
            _BWorker.DoWork += new DoWorkEventHandler(BWorker_DoWork);
            _BWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWorker_RunWorkerCompleted);
        }
        /// <summary>
        /// Restarts the stopwatch for each run, then does all the query, upload, audit and browser
        /// work synchronously on the worker thread.
        /// </summary>
        private void BWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            stopWatch = new Stopwatch();
            stopWatch.Start();
            EjecutarDashboard();
        }
        /// <summary>
        /// Runs after DoWork ends, whether it succeeded or failed, and every path except
        /// cancellation clears the worker and hides the progress bar.
        /// </summary>
        private void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                LibMessages.MessageBox.Information(this, "La acción ha sido cancelada por el usuario.", "Dashboard");
                return;
            }

            if (e.Error != null)
            {
                if (e.Error is System.AccessViolationException)
                {
                    // Rethrowing e.Error with "throw" resets the exception's stack trace to this
                    // handler.
                    throw e.Error;
                }
                // This exception type comes from UrlDeDashboardSeleccionado when a query returns
                // no rows, so it is shown as information rather than as an error.
                if (e.Error is CyretraValidationException)
                {
                    LibMessages.MessageBox.Information(this, "No se encontro data para generar el Dashboard.", "Dashboard");
                } else
                {
                    LibMessages.MessageBox.Error(this, "Proceso interrumpido." + Environment.NewLine + Environment.NewLine + e.Error.Message, "Dashboard");
                }
                // Clearing the worker here lets the next click build a new one, because the busy
                // check only applies while the reference is set.
                _BWorker = null;
                pgbVisibility = false;
                return;
            }
            _BWorker = null;
            stopWatch.Stop();
            // The elapsed time is read into a local that is not used after this point.
            TimeSpan ts = stopWatch.Elapsed;
            pgbVisibility = false;
        }
        #endregion
        private string UrlDeDashboardSeleccionado(string valNombreDashboard)
        {
            string strQuery = string.Empty;
            LibXmlMFC docMfc = LibGlobalValues.Instance.GetMfcInfo();
            XElement JsonData = null;
            // The name is assumed to exist in DashboardDisponibles, since the result is
            // dereferenced right away.
            Dashboard DashboardSeleccionado = DashboardDisponibles.Find(p => p.nombre == valNombreDashboard);
            string id = DashboardSeleccionado.id;
            XElement xElementoData = new XElement("data");
            string jsonString;
            foreach (Query item in DashboardSeleccionado.queries)
            {
                XNamespace jsonns = "http://james.newtonking.com/projects/json";
                // A fresh parameter list for each query, so parameters found for one query are
                // never passed to another.
                LibGpParams param = new LibGpParams();
                if (docMfc != null && docMfc.DocumentElement != null && docMfc.DocumentElement.ChildNodes != null) { 
                    foreach (XmlNode item2 in docMfc.DocumentElement.ChildNodes ) {
                        // The match is case-insensitive under the current culture and must occur
                        // after the first character. It also matches prefixes, so a node named
                        // Fecha matches a query containing @FechaInicio.
                        if (item.query.IndexOf("@"+item2.Name, StringComparison.CurrentCultureIgnoreCase) > 0)
                        {
                            if (item2.FirstChild.Attributes[0].Value == typeof(Int32).ToString())
                            {
                                param.AddInInteger(item2.Name, LibGlobalValues.Instance.GetMfcInfo().GetInt(item2.Name));
                            }
                            else
                            {
                                param.AddInString(item2.Name, LibGlobalValues.Instance.GetMfcInfo().GetStr(item2.Name), LibString.Len(LibGlobalValues.Instance.GetMfcInfo().GetStr(item2.Name)));

                            }
                        }
                    }
                }
                // Returns the result rows as child elements named after item.tablename, under a
                // single root element.
                JsonData = LibBusiness.ExecuteSelect(item.query, param.Get(), "", 0, item.tablename);
                if (JsonData == null || !JsonData.HasElements)
                {
                    // A single query with no rows aborts the whole payload, and no URL is
                    // requested.
                    throw new CyretraValidationException("No se encontro data para generar el Dashboard.");
                }
                if (JsonData.Elements(item.tablename).Count() == 1)
                {
                    // Json.NET's Array attribute makes a lone row serialize as a one-element
                    // array; without it, one row would become a JSON object while two or more
                    // would become an array.
                    JsonData.Element(item.tablename).SetAttributeValue(jsonns + "Array", true);
                }
                // Rows from every query are gathered under one shared data root, so queries that
                // use the same table name end up under the same JSON property.
                xElementoData.Add(JsonData.Elements(item.tablename));
            }
            XmlDocument xmlDoc = new XmlDocument();
            // The XElement is reparsed into an XmlDocument because SerializeXmlNode takes an
            // XmlNode, and Formatting.None produces compact JSON in the form {"data":{...}}.
            xmlDoc.LoadXml(xElementoData.ToString());
            jsonString = JsonConvert.SerializeXmlNode(xmlDoc, Newtonsoft.Json.Formatting.None);
            // Sends the dashboard's url identifier together with the JSON payload, and returns the
            // viewing URL that the service gives back.
            return clsDashboardProcess.SendDataAndObtainUrldashboard(DashboardSeleccionado.url,jsonString);
        }
        /// <summary>
        /// Accepts only an absolute http or https address; any other address is written to the
        /// console and nothing is opened. In cloud mode it launches msedge.exe in app mode and
        /// brings it to the front; otherwise it hands the link to the shell so the default handler
        /// opens it.
        /// </summary>
        private void AbrirNavegador(string url)
        {
            string edgePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                             "Microsoft", "Edge", "Application", "msedge.exe");
            Uri dashboardUri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out dashboardUri)
                || (dashboardUri.Scheme != Uri.UriSchemeHttp && dashboardUri.Scheme != Uri.UriSchemeHttps))
            {
                Console.WriteLine("Error al abrir el navegador: la dirección del dashboard no es válida.");
                return;
            }
            // AbsoluteUri is the parsed, normalized form of the address, and that is what gets
            // passed on instead of the raw string.
            string dashboardLink = dashboardUri.AbsoluteUri;
            try
            {
                if (LibDefGen.IsRunningCloudMode())
                {
                    Process edgeProcess = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                                FileName = "msedge.exe",
                            Arguments = "--app=\"" + dashboardLink + "\""
                            }
                    };

                    edgeProcess.Start();
                    // WaitForInputIdle waits for the new process to become ready for input before
                    // its main window handle is read.
                    edgeProcess.WaitForInputIdle();
                    SetForegroundWindow(edgeProcess.MainWindowHandle);
                }
                else
                {
                    Process.Start(new ProcessStartInfo(dashboardLink)
                    {
                        UseShellExecute = true,
                        Verb = "open"
                    });
                }
            }
            catch (System.Exception ex)
            {
                // A launch failure is only written to the console; the user sees no message, and
                // the worker still finishes normally.
                Console.WriteLine("Error al abrir el navegador: " + ex.Message);
            }
        }

        /// <summary>
        /// Native call from user32 that brings the Edge window started in cloud mode to the
        /// foreground.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        private string IdFiscalCliente(){
            // Gets the fiscal id that is recorded with each dashboard audit entry.
            return ((LibCyretra.Aos.Ccl.Settings.IParametersLibPdn)new LibCyretra.Aos.Brl.Settings.LibParametersLibNav()).GetIdFiscal();
        }
        /// <summary>
        /// Removes dashboards according to two independent rules. In the WinIva or Saw products,
        /// when the "UsaModuloContable" setting is false, both yearly-resume dashboards are
        /// removed. In the WinNomina product, when any of the three access codes is granted, the
        /// absences dashboard is removed.
        /// </summary>
        private void QuitaElementosSegunCaracteristicas() {
            if ((LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsWinIva()) || LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsSaw()))
                 && !LibConvert.SNToBool(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Dashboard", "UsaModuloContable")))
            {
                DashboardDisponibles.RemoveAll(x => x.url == "yearlyResumeYearly" || x.url=="yearlyResumeMonthly");  
            }
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsWinNomina()) &&
                (LibDefGen.HasAccessTo(161)|| LibDefGen.HasAccessTo(266) || LibDefGen.HasAccessTo(267)) )
            {
                DashboardDisponibles.RemoveAll(x => x.url == "absencesDashboard");
            }
        }
        /// <summary>
        /// Treats the period as irregular unless its opening date, read from
        /// "Periodo"/"FechaApertura", falls on 1 January. For example, 1 January gives false and 1
        /// April gives true; the year is ignored.
        /// </summary>
        private bool EsPeriodoActualIrregular()
        {
            bool rtn = true;
            int dia = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura").Day;
            int mes = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura").Month;
            if (dia == 1 && mes == 1)
            {
                rtn = false;
            }
            return rtn;
        }
        /// <summary>
        /// Public wrapper around LibDefGen.PasIsActive, used by CanExecuteVerDashboardCommand.
        /// </summary>
        public bool SeEncuentraElPasVigente() {
            return LibDefGen.PasIsActive();
        }
    }
}
