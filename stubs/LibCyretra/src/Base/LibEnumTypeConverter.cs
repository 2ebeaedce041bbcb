// Sustituto del marco de trabajo: convertidor de tipo que ParametrosGenViewModel declara con
// [TypeConverter]; convierte enumeraciones a su descripción ([Description] del valor, o su nombre) y no cambia lo demás.
using System;
using System.ComponentModel;
using System.Globalization;

namespace LibCyretra.Aos.Base {
    public class LibEnumTypeConverter : TypeConverter {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string) && value is Enum) {
                System.Reflection.FieldInfo vField = value.GetType().GetField(value.ToString());
                DescriptionAttribute vDescription = vField == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(vField, typeof(DescriptionAttribute));
                return vDescription == null ? value.ToString() : vDescription.Description;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
