// Sustituto del marco de trabajo: la descripción de las columnas de las listas (LibGridColum), los
// criterios de búsqueda de las conexiones (LibSearchCriteria) y los atributos de validación de los
// ViewModels de entrada (LibRequired, LibCustomValidation, LibDateValidation), que LibInputViewModel revisa al grabar.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace LibCyretra.Aos.UI.Mvvm.Helpers {
    public enum eGridColumType {
        Generic, TwoMonthsLeadingDash, Money, Enum, CheckBox, ConnectionDinamic, CodeField, DateFieldType, NameField,
        IdentificationField, Date, Decimal, Connection, ConectionKey, Monetario = Money,
        Text, Combo, ItemDescription, YesNo, RelationalOperator
    }

    public enum eTextAlignment {
        Left, Center, Right
    }

    /// <summary>La propiedad es una columna de la lista: su encabezado y cómo se muestra, busca e imprime.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LibGridColumAttribute : Attribute {
        public LibGridColumAttribute(string initHeader) : this(initHeader, eGridColumType.Generic) {
        }

        public LibGridColumAttribute(string initHeader, eGridColumType initType) {
            Header = initHeader;
            Type = initType;
            IsForSearch = true;
        }

        public string Header { get; private set; }
        public eGridColumType Type { get; private set; }
        public int Width { get; set; }
        public int WidthForPrinting { get; set; }
        public int MaxWidth { get; set; }
        public int MaxLength { get; set; }
        public eTextAlignment Alignment { get; set; }
        public int ColumnOrder { get; set; }
        public bool IsForSearch { get; set; }
        public string PrintingMemberPath { get; set; }
        public string DbMemberPath { get; set; }
        public string DisplayMemberPath { get; set; }
        public string BindingStringFormat { get; set; }
        public string ConditionalPropertyDecimalDigits { get; set; }
        public string ConnectionDisplayMemberPath { get; set; }
        public string ConnectionModelPropertyName { get; set; }
        public string ConnectionSearchCommandName { get; set; }
        public bool IsLocalizable { get; set; }
        public string HeaderEc { get; set; }
    }
}

namespace LibCyretra.Aos.Base {
    /// <summary>
    /// Un criterio de búsqueda de una conexión: el campo y su valor. El creado desde un texto escrito
    /// por el usuario busca los registros cuyo campo empieza con ese texto; el otro, los de ese valor.
    /// </summary>
    public class LibSearchCriteria {
        private LibSearchCriteria(string initField, object initValue, bool initFromText) {
            Field = initField;
            Value = initValue;
            IsFromText = initFromText;
        }

        public string Field { get; private set; }
        public object Value { get; private set; }
        public bool IsFromText { get; private set; }

        public static LibSearchCriteria CreateCriteria(string valField, object valValue) {
            return new LibSearchCriteria(valField, valValue, false);
        }

        public static LibSearchCriteria CreateCriteriaFromText(string valField, string valText) {
            return new LibSearchCriteria(valField, valText ?? string.Empty, true);
        }

        /// <summary>Los criterios añadidos con Add, que se cumplen todos junto a este.</summary>
        public List<LibSearchCriteria> Others { get; } = new List<LibSearchCriteria>();

        public void Add(LibSearchCriteria valCriteria, UI.Mvvm.eLogicOperatorType valLogicOperator) {
            Others.Add(valCriteria);
        }

        public void Add(string valField, UI.Mvvm.eBooleanOperatorType valOperator, object valValue, UI.Mvvm.eLogicOperatorType valLogicOperator) {
            Others.Add(CreateCriteria(valField, valValue));
        }
    }
}

namespace LibCyretra.Aos.UI.Mvvm {

    public enum eLogicOperatorType {
        And, Or
    }

    public enum eBooleanOperatorType {
        Equal, IsEqual = Equal
    }
}

namespace LibCyretra.Aos.UI.Mvvm.Validation {
    /// <summary>El campo no puede quedar vacío (ni en blanco) al grabar.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LibRequiredAttribute : RequiredAttribute {
    }

    /// <summary>Al grabar se llama al método del ViewModel con ese nombre (sin parámetros, devuelve un ValidationResult).</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class LibCustomValidationAttribute : Attribute {
        public LibCustomValidationAttribute(string initMethodName) {
            MethodName = initMethodName;
        }

        public string MethodName { get; private set; }
    }

    /// <summary>Una fecha comparada con otra propiedad de fecha del ViewModel: la segunda respecto de la primera.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LibDateValidation : Attribute {
        public enum eOperator {
            IsGreaterOrEqualThan
        }

        public LibDateValidation(string initFirstPropertyName, string initSecondPropertyName, eOperator initOperator) {
            FirstPropertyName = initFirstPropertyName;
            SecondPropertyName = initSecondPropertyName;
            Operator = initOperator;
        }

        public string FirstPropertyName { get; private set; }
        public string SecondPropertyName { get; private set; }
        public eOperator Operator { get; private set; }
    }

    /// <summary>La validación de un ViewModel por sus atributos, común a las pantallas de entrada y de proceso.</summary>
    public static class LibValidador {
        /// <summary>Los mensajes de las propiedades LibRequired vacías y de los métodos LibCustomValidation que no dan Success.</summary>
        public static List<string> Validar(object valViewModel) {
            List<string> vResult = new List<string>();
            foreach (PropertyInfo vProperty in valViewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(vP => vP.GetIndexParameters().Length == 0)) {
                foreach (LibRequiredAttribute vRequired in vProperty.GetCustomAttributes(typeof(LibRequiredAttribute), true)) {
                    if (!vRequired.IsValid(vProperty.GetValue(valViewModel, null))) {
                        vResult.Add(vRequired.FormatErrorMessage(vProperty.Name));
                    }
                }
                foreach (LibDateValidation vDate in vProperty.GetCustomAttributes(typeof(LibDateValidation), true)) {
                    if ((DateTime)valViewModel.GetType().GetProperty(vDate.SecondPropertyName).GetValue(valViewModel, null) < (DateTime)valViewModel.GetType().GetProperty(vDate.FirstPropertyName).GetValue(valViewModel, null)) {
                        vResult.Add(vDate.SecondPropertyName + " debe ser mayor o igual que " + vDate.FirstPropertyName + ".");
                    }
                }
                foreach (LibCustomValidationAttribute vCustom in vProperty.GetCustomAttributes(typeof(LibCustomValidationAttribute), true)) {
                    MethodInfo vMethod = valViewModel.GetType().GetMethod(vCustom.MethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                    if (vMethod == null) {
                        throw new InvalidOperationException("La validación " + vCustom.MethodName + " de " + vProperty.Name + " no existe en " + valViewModel.GetType().Name + ".");
                    }
                    ValidationResult vValidation = (ValidationResult)vMethod.Invoke(valViewModel, null);
                    if (vValidation != ValidationResult.Success && vValidation != null) {
                        vResult.Add(vValidation.ErrorMessage);
                    }
                }
            }
            return vResult;
        }
    }
}
