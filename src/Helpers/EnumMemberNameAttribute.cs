/*
 * Marks an enum member with the display name used by EnumHelper and EnumValueViewModel.
 */
using System;

namespace caltevia.Common.WPF.MVVM.Helpers
{
    public class EnumMemberNameAttribute : Attribute
    {
        public string Name { get; private set; }

        public EnumMemberNameAttribute(string name)
        {
            this.Name = name;
        }
    }

}
