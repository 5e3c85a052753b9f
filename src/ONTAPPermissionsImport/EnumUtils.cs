/*
 * Maps enum members to and from the text of their Description attribute, so display strings can be
 * shown and parsed back; ToString falls back to the member name, and NameOf searches every public
 * field of the enum type.
 */
using System;
using System.Linq;
using System.Reflection;

namespace ONTAPUserCreator
{
    class EnumUtils
    {
        public static string ToString(Enum value)
        {
            var attribute = value.GetType().GetField(value.ToString())
                            .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).SingleOrDefault()
                            as System.ComponentModel.DescriptionAttribute;
            // Members without a Description attribute yield their plain name.
            return attribute == null ? value.ToString() : attribute.Description;

        }

        public static T NameOf<T>(string description)
        {
            var type = typeof(T);
            if (!type.IsEnum)
                throw new ArgumentException();

            var result = (from field in type.GetFields()
                          from attribute in field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                          select new { Field = field, Att = attribute })
                          .Where(a => ((System.ComponentModel.DescriptionAttribute)a.Att).Description == description).SingleOrDefault();
            // No match gives default(T), the zero value; two members sharing one description make
            // SingleOrDefault throw.
            return result == null ? default(T) : (T)result.Field.GetRawConstantValue();
        }

    }

}
