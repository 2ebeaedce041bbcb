/*
 * Declares the fields that a lookup row exposes for each general table. Most expose a code plus a
 * readable name, and some also carry parent codes and names so that one chosen row can fill
 * several fields at once. The members match properties of record classes such as Moneda, Municipio
 * or Parroquia, but leave out their operator, origin and timestamp columns.
 */
using System;

namespace Cyretra.Comun.Ccl.TablasGen {
    // Lo que las pantallas muestran de un registro cuando lo escogen desde otra tabla (su conexión).
    // Cada interfaz la implementa el FkXxxViewModel de su tabla.
    public interface IFkAlicuotaIVAViewModel {
    }

    public interface IFkBancoViewModel {
        int Consecutivo { get; set; }
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    /// <summary>
    /// Besides the code and the description, exposes the bool EsTitulo and the eTablaCiiu
    /// TipoTabla, so a consumer gets the row's kind along with its text.
    /// </summary>
    public interface IFkCIIUViewModel {
        string Codigo { get; set; }
        string Descripcion { get; set; }
        bool EsTitulo { get; set; }
        eTablaCiiu TipoTabla { get; set; }
    }

    public interface IFkCalendarioPerpetuoViewModel {
        string Codigo { get; set; }
        DateTime Fecha { get; set; }
        string Descripcion { get; set; }
        eTipoDeFeriado TipoDeFeriado { get; set; }
    }

    /// <summary>
    /// A rate row carries two decimal amounts, CambioAMonedaLocal and CambioAMonedaLocalVenta, and
    /// both belong to one CodigoMoneda and FechaDeVigencia pair.
    /// </summary>
    public interface IFkCambioViewModel {
        string CodigoMoneda { get; set; }
        DateTime FechaDeVigencia { get; set; }
        decimal CambioAMonedaLocal { get; set; }
        decimal CambioAMonedaLocalVenta { get; set; }
    }

    public interface IFkCiudadViewModel {
        string NombreCiudad { get; set; }
    }

    public interface IFkConveniosSunatViewModel {
        string Codigo { get; set; }
        string Pais { get; set; }
    }

    public interface IFkDepartamentoViewModel {
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    public interface IFkEstadoProvinciaViewModel {
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    /// <summary>
    /// Exposes only two codes of a MonedaLocal record, the country and the currency, and not its
    /// dates or conversion factor.
    /// </summary>
    public interface IFkMonedaLocalViewModel {
        string CodigoPais { get; set; }
        string CodigoMoneda { get; set; }
    }

    public interface IFkMonedaViewModel {
        string Codigo { get; set; }
        string Nombre { get; set; }
        string Simbolo { get; set; }
    }

    public interface IFkMunicipioCantonViewModel {
        string CodigoEstadoProvincia { get; set; }
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    /// <summary>
    /// Matches MunicipioCiudad without its operator, origin and timestamp fields: the integer
    /// Consecutivo, the city name, and the municipality code and name.
    /// </summary>
    public interface IFkMunicipioCiudadViewModel {
        int Consecutivo { get; set; }
        string NombreCiudad { get; set; }
        string CodigoMunicipio { get; set; }
        string NombreMunicipio { get; set; }
    }

    public interface IFkMunicipioViewModel {
        string Codigo { get; set; }
        string NombreMunicipio { get; set; }
        string NombreRpx { get; set; }
        string NombreTxt { get; set; }
    }

    public interface IFkPaisSunatViewModel {
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    public interface IFkPaisViewModel {
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    /// <summary>
    /// Returns both parent codes and their names along with the parish's own Codigo and Nombre, the
    /// same six data fields the Parroquia class has.
    /// </summary>
    public interface IFkParroquiaViewModel {
        string CodigoEstadoProvincia { get; set; }
        string CodigoMunicipioCanton { get; set; }
        string Codigo { get; set; }
        string NombreEstadoProvincia { get; set; }
        string NombreMunicipioCanton { get; set; }
        string Nombre { get; set; }
    }

    public interface IFkProvinciaViewModel {
        string Codigo { get; set; }
        string Nombre { get; set; }
    }

    public interface IFkSectorDeNegocioViewModel {
        string Descripcion { get; set; }
    }

    public interface IFkUbigeoViewModel {
        string Codigo { get; set; }
        string Nombre { get; set; }
    }
}
