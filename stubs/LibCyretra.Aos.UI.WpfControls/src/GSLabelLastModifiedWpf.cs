// Sustituto del marco de trabajo: etiqueta con el usuario y la fecha de la última modificación del
// registro (GSLabelLastModifiedWpf), que llenan los formularios de entrada con SetContent.
using System;
using System.Windows.Controls;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSLabelLastModifiedWpf : Label {
        #region Metodos
        public void SetContent(string valNombreOperador, DateTime valFechaUltimaModificacion) {
            Content = (valNombreOperador ?? "") + "  " + valFechaUltimaModificacion.ToString("dd/MM/yyyy");
        }
        #endregion Metodos
    }
}
