/*
 * Turns an enum type into an observable collection of name/value view models for binding in the
 * UI. It reflects over the enum's public static fields, which are its declared members, and uses
 * an EnumMemberNameAttribute as the display name where one is present.
 */
#region Using Directives

using System;
using System.Linq;
using System.Reflection;
using System.Collections.ObjectModel;

#endregion

namespace caltevia.Common.WPF.MVVM.Helpers
{
    public static class EnumHelper
    {
        public static ObservableCollection<EnumValueViewModel<T>> GetEnumViewModelCollection<T>()
        {
            Type enumType = typeof(T);

            if (!enumType.IsEnum)
            {
                // Checked at run time because T carries no enum constraint.
                throw new ArgumentException("T must be of type System.Enum");
            }

            ObservableCollection<EnumValueViewModel<T>> collection = new ObservableCollection<EnumValueViewModel<T>>();
            FieldInfo[] fieldInfos = enumType.GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                EnumMemberNameAttribute nameAttribute = fieldInfo.GetCustomAttributes(typeof(EnumMemberNameAttribute), true).FirstOrDefault() as EnumMemberNameAttribute;

                if (nameAttribute != null)
                {
                    // GetRawConstantValue returns the underlying integer, and unboxing it as T
                    // works because an enum unboxes from its underlying type.
                    collection.Add(new EnumValueViewModel<T>(nameAttribute.Name, (T)fieldInfo.GetRawConstantValue()));
                }
                else
                {
                    // Without the attribute, the member's identifier is used as the display text.
                    collection.Add(new EnumValueViewModel<T>(fieldInfo.Name, (T)fieldInfo.GetRawConstantValue()));
                }

            }

            return collection;
        }
    }
}
