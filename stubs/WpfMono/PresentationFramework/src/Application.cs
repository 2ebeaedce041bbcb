// Sustituto de WPF para Mono: la aplicación (System.Windows.Application) con su ventana principal y la
// lista de sus ventanas, y la carga del XAML de las vistas (LoadComponent, que no lo lee). El programa
// anfitrión la crea al iniciar; no corre ningún ciclo de mensajes.
using System;

namespace System.Windows {
    public class Application {
        #region Variables
        private static Application _Current;
        private readonly WindowCollection _Windows = new WindowCollection();
        #endregion

        public Application() {
            if (_Current != null) {
                throw new InvalidOperationException("No se puede crear más de una instancia de System.Windows.Application en el mismo AppDomain.");
            }
            _Current = this;
        }

        #region Propiedades
        public static Application Current {
            get { return _Current; }
        }

        public Window MainWindow { get; set; }

        /// <summary>Las ventanas creadas y aún no cerradas.</summary>
        public WindowCollection Windows {
            get { return _Windows; }
        }
        #endregion

        /// <summary>
        /// Lo llama el InitializeComponent de cada vista o panel compilado de XAML. WPF no corre aquí: el
        /// XAML no se lee, así que no se crea ningún control ni se conecta ningún campo con nombre (quedan
        /// en null); la vista queda con lo que haga su propio código.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator) {
        }
    }
}
