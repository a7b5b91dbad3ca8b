using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Data;
using System.Windows.Markup;

namespace caltevia.Common.WPF.MVVM.Converters
{
    /// <summary>
    /// Converts a byte count (long) to a human readable file size representation.
    /// </summary>
    /// <remarks><para>The converter uses the same size definitions 
    /// as the <see cref="!:http://msdn.microsoft.com/en-us/library/bb773569%28VS.85%29.aspx">newer</see> StrFormatByteSize function of the Windows Shell API,
    /// see <see cref="UseWinApi"/>.</para>
    /// <para>For example 1,000 bytes are typically converted into "1.0 KiB" instead of "1.0 KB" 
    /// because 1 KiB is exactly 1,024 bytes.</para>
    /// </remarks>
    public class ByteSizeFormatterConverter : MarkupExtension, IValueConverter
    {
        bool useWinApi;

        /// <summary>
        /// Gets or sets the flag determining if the converter should delegate to the old as of 2018 
        /// undocumented Windows Shell API function <c>StrFormatByteSize</c>.
        /// This option affects only byte counts equal to or below 1023 (or -1023).
        /// </summary>
        /// <remarks>
        /// <para>If you set the flag to <see langword="true"/> then the following conversions will happen (case exactly 1,000 bytes):</para>
        /// <para>For example 1,000 bytes are typically converted into "1000 bytes" 
        /// instead of "1.0 KiB" because those values are less than 1,024 bytes.</para>
        /// <para>The Windows API will use US American number formatting (with a comma "," as thousands separator).
        /// If you need more localization support then unfortunately you can not use this option
        /// but have to implement the number conversion yourself.</para>
        /// <para>The comma ("," for thousands separator) issue is the reason why the 
        /// <see cref="FormatByteSize(long)"/> method was implemented instead of delegating 
        /// to the Windows API.</para>
        /// </remarks>
        public bool UseWinApi
        {
            get
            {
                return useWinApi;
            }
            set
            {
                useWinApi = value;
            }
        }

        #region IValueConverter Members

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToInt64 throws for values it cannot convert, and a null value becomes 0.
            var byteCount = System.Convert.ToInt64(value);
            // The native path ignores the culture argument and formats as the Windows shell does.
            if (UseWinApi) return StrFormatByteSize(byteCount);
            return FormatByteSize(byteCount);
        }

        /// <summary>
        /// Not implemented as converting back makes no sense.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Nothing ever.
        /// </returns>
        /// <exception cref="T:System.NotImplementedException"/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Native API

        /// <summary>
        /// Uses <c>Shlwapi.dll</c> to format a file size (despite the name does not just handle byte but any file size) for display.
        /// </summary>
        /// <param name="fileSize">The size of a file in bytes.</param>
        /// <param name="buffer">The preallocated buffer to use for the operation.</param>
        /// <param name="bufferSize">The capacity of the buffer.</param>
        /// <returns>Returns a pointer to the formatted buffer if successful
        /// </returns>
        /// <remarks>
        /// <para>This function was said to be available as of Windows XP, but nevertheless the binary
        /// seems to be present since Windows Vista. However it can also be installed separately.</para>
        /// <para>Note that this function not only supports 64-bit file sizes but also defines the constant <c>INVALID_SIZE_VALUE</c> (<c>-1</c>).</para>
        /// <para>Even though it is defined/exported in <c>Shlwapi.dll</c> rather than <c>shell32.dll</c>
        /// you can only find the declaration in the <c>shell32.h</c> header file.</para>
        /// <para>See function <see href="http://msdn.microsoft.com/en-us/library/bb773569%28VS.85%29.aspx">definition</see> on MSDN.</para>
        /// </remarks>
        [DllImport("Shlwapi.dll", EntryPoint = "StrFormatByteSize", CharSet = CharSet.Auto)]
        internal static extern long NativeStrFormatByteSize(
            long fileSize,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer,
            int bufferSize);

        #endregion

        /// <summary>
        /// Converts a byte count to a formatted string.
        /// </summary>
        /// <param name="byteCount">The amount of bytes to convert.</param>
        /// <returns>The human readable file size.</returns>
        public static string FormatByteSize(long byteCount)
        {
            // Exponent indexes this array, so values up to long.MaxValue (about 8 EiB, exponent 6)
            // stay in range.
            var sizes = new[] { "Bytes", "KiB", "MiB", "GiB", "TiB", "PiB", "EiB" };
            // Zero is handled up front because Math.Log(0) is negative infinity and would yield an
            // invalid exponent.
            if (byteCount == 0) return "0 " + sizes[0];

            // Math.Abs throws OverflowException for long.MinValue, since its magnitude has no
            // positive long.
            var absBytes = Math.Abs(byteCount);
            // Base-1024 logarithm picks the unit; for 1,536 bytes Log is about 1.06, floored to 1,
            // so KiB.
            var exponent = System.Convert.ToInt32(Math.Floor(Math.Log(absBytes, 1024)));
            // Rounds to one decimal after scaling; 1,536 / 1024 gives 1.5.
            var adjustedSize = Math.Round(absBytes / Math.Pow(1024, exponent), 1);
            // Sign is reapplied after working on the magnitude, so -1,536 gives -1.5, followed by
            // one space and the unit, as in the zero case.
            return (Math.Sign(byteCount) * adjustedSize) + " " + sizes[exponent];
        }

        #region MarkupExtension overrides

        /// <summary>
        /// When implemented in a derived class, returns an object that is set as the value of the target property for this markup extension.
        /// </summary>
        /// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
        /// <returns>
        /// The object value to set on the property where the extension is applied.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance lets XAML use the converter inline as a markup extension
            // without a resource entry.
            return this;
        }

        #endregion

        /// <summary>
        /// Converts a byte count to a formatted string by delegating to the Windows Shell API.
        /// </summary>
        /// <param name="byteCount">The amount of bytes to convert.</param>
        /// <returns>The file size as formatted by the Windows API.</returns>
        public static string StrFormatByteSize(long byteCount)
        {
            // The buffer holds 32 characters, room for the longest size text with sign, thousands
            // separator and terminator; its capacity is passed as the size limit for the native call.
            var buffer = new StringBuilder(32);
            // The native return value is not checked; the buffer content is returned as is.
            NativeStrFormatByteSize(byteCount, buffer, buffer.Capacity);
            return buffer.ToString();
        }
    }
}
