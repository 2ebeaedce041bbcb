// Sustituto de WPF para Mono: la aplicación (System.Windows.Application) con su ventana principal y la
// lista de sus ventanas. El programa anfitrión la crea al iniciar; no corre ningún ciclo de mensajes.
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
    }
}
