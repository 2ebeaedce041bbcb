// Sustituto de WPF para Mono: identidad del ensamblado PresentationFramework. La versión es la que
// piden las referencias compiladas contra el real; Mono carga esta copia sin firma desde la carpeta
// del programa.
using System.Reflection;

[assembly: AssemblyTitle("PresentationFramework (sustituto para Mono)")]
[assembly: AssemblyVersion("4.0.0.0")]
