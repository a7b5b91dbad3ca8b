/*
 * Wraps one enum member as a name/value view model and converts it to and from the raw enum value.
 * The explicit conversion searches the enum's members in the same way as EnumHelper, so both
 * produce the same display name for a member.
 */
#region Using Directives

using System;
using System.Linq;
using System.Reflection;

#endregion

namespace caltevia.Common.WPF.MVVM.Helpers
{
    public class EnumValueViewModel<T> : ViewModels.Specialized.NameValueViewModel<T>
    {
        #region Conversions

        /// <summary>
        /// A null wrapper throws NullReferenceException here.
        /// </summary>
        public static implicit operator T(EnumValueViewModel<T> value)
        {
            return value.Value;
        }

        public static explicit operator EnumValueViewModel<T>(T value)
        {
            Type enumType = typeof(T);

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("T must be of type System.Enum");
            }

            FieldInfo[] fieldInfos = enumType.GetFields(BindingFlags.Static | BindingFlags.Public);

            // Each member's raw constant is unboxed as T so that Equals compares enum values of
            // the same type.
            FieldInfo found = fieldInfos.FirstOrDefault(x => ((T)x.GetRawConstantValue()).Equals(value));

            if (found != null)
            {
                EnumMemberNameAttribute nameAttribute = found.GetCustomAttributes(typeof(EnumMemberNameAttribute), true).FirstOrDefault() as EnumMemberNameAttribute;

                if (nameAttribute != null)
                {
                    return new EnumValueViewModel<T>(nameAttribute.Name, (T)found.GetRawConstantValue());
                }
                else
                {
                    return new EnumValueViewModel<T>(found.Name, (T)found.GetRawConstantValue());
                }

            }

            // A value that matches no declared member, such as a combination of flags, yields an
            // empty name and default(T).
            return new EnumValueViewModel<T>(String.Empty, default(T));
        }

        #endregion

        #region Constructors

        public EnumValueViewModel(string name, T value)
            : base(name, value)
        {

        }

        #endregion
    }
}
