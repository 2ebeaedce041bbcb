// Sustituto del marco de trabajo: el contrato de negocio sin búsqueda (LibCyretra.Aos.Base) al que una pantalla
// convierte su componente para leer su registro; sólo el miembro que se llama.
using System.Text;

namespace LibCyretra.Aos.Base {
    public interface ILibBusinessComponent<TList, TList2> {
        TList2 GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
    }
}
