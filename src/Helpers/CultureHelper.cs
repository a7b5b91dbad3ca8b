/*
 * Sets the default Language of every FrameworkElement, which WPF uses when formatting bound
 * values, by overriding that property's metadata. Exceptions are caught and reported as false. WPF
 * lets this metadata be overridden only once per type, so after one successful call any later call
 * returns false.
 */
#region Using Directives

using System.Windows;
using System.Windows.Markup;
using System.Globalization;

#endregion

namespace caltevia.Common.WPF.MVVM.Helpers
{
    public static class CultureHelper
    {
        public static bool TrySetUiLanguageFromCurrentCulture()
        {
            try
            {
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool TrySetUiLanguageFromLanguageId(int languageId)
        {
            try
            {
                // Also returns false when the CultureInfo constructor rejects the number as an
                // unknown culture id.
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(new CultureInfo(languageId).IetfLanguageTag)));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
