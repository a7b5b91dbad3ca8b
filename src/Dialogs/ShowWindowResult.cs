/*
 * Pairs a window instance with a flag telling whether it was newly created; the internal
 * constructor and private setters keep other assemblies from creating or changing it.
 */
namespace caltevia.Common.WPF.MVVM.Dialogs
{
    public class ShowWindowResult
    {
        public WindowInstance Instance { get; private set; }
        public bool IsNewInstance { get; private set; }

        /// <summary>
        /// NOTE CAN ONLY BE USED INTERNALLY!
        /// </summary>
        internal ShowWindowResult(WindowInstance instance, bool isNewInstance)
        {
            this.Instance = instance;
            this.IsNewInstance = isNewInstance;
        }
    }
}
