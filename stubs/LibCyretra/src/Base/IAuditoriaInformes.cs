// Sustituto del marco de trabajo: el contrato del informe de auditoría (trazabilidad) que una
// biblioteca de informes aparte, cargada en tiempo de ejecución, implementa. Esa biblioteca no está
// aquí: sin ella, la pantalla que la busca no abre nada.
namespace LibCyretra.Aos.Base.Report {
    public interface IAuditoriaInformes {
        void VerInformeDeAuditoria();
    }
}
