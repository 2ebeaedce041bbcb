// Sustituto de WPF para Mono: las imágenes (System.Windows.Media.ImageSource y BitmapImage). WPF no
// dibuja aquí: una imagen guarda de dónde viene (su dirección o los bytes de su flujo) y no se decodifica.
// Como el WPF real, registra el esquema "pack" de las direcciones de recursos (pack://application:,,,/...).
using System;
using System.IO;
using System.Reflection;

[assembly: AssemblyTitle("PresentationCore (sustituto para Mono)")]
[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media {
    public abstract class ImageSource {
    }
}

namespace System.Windows.Media.Imaging {
    public enum BitmapCacheOption {
        Default = 0, OnDemand = 0, OnLoad = 1, None = 2
    }

    public abstract class BitmapSource : ImageSource {
    }

    public class BitmapImage : BitmapSource {
        static BitmapImage() {
            if (!UriParser.IsKnownScheme("pack")) {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        public BitmapImage() {
        }

        public BitmapImage(Uri initUriSource) {
            BeginInit();
            UriSource = initUriSource;
            EndInit();
        }

        public Uri UriSource { get; set; }
        public Stream StreamSource { get; set; }
        public BitmapCacheOption CacheOption { get; set; }

        public void BeginInit() {
        }

        /// <summary>Como el real, exige una fuente.</summary>
        public void EndInit() {
            if (UriSource == null && StreamSource == null) {
                throw new InvalidOperationException("Se debe establecer la propiedad 'UriSource' o 'StreamSource'.");
            }
        }
    }
}
