// Sustituto del marco de trabajo: contratos por los que el menú del programa anfitrión llama a una
// opción de una parte (ILibMenu, ILibMenuMultiFile) y tipos que el anfitrión le entrega.
using System.Collections.Generic;
using System.Xml;

namespace LibCyretra.Aos.Base {
    /// <summary>Una opción del menú: instala los datos de su tabla o abre su pantalla.</summary>
    public interface ILibMenu {
        void Ejecuta(eAccionSR valAction, int valUseInterop);
    }

    /// <summary>Una opción del menú que recibe los valores globales del programa anfitrión.</summary>
    public interface ILibMenuMultiFile {
        void Ejecuta(eAccionSR valAction, int handler, IDictionary<string, XmlDocument> refGlobalValues);
    }

    /// <summary>Valores de memoria del programa anfitrión; las partes sólo lo pasan de mano en mano.</summary>
    public class LibXmlMemInfo {
    }

    /// <summary>Datos de la compañía en uso que entrega el programa anfitrión; las partes sólo lo pasan de mano en mano.</summary>
    public class LibXmlMFC {
    }

    /// <summary>Un informe listo para mostrar o imprimir: su título y sus datos.</summary>
    public interface ILibRpt {
        string Title { get; }
        XmlDocument GetData();
    }
}
