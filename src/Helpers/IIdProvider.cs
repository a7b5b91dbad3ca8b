using System.Linq;

namespace caltevia.Common.WPF.MVVM.Helpers
{
    /// <summary>
    /// Indicates a class that defines unique ID values
    /// </summary>
    public interface IIdProvider
    {
        /// <summary>
        /// Checks if this object has a specific Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool HasId(object id);

        /// <summary>
        /// Gets an Id from the object
        /// </summary>
        /// <returns></returns>
        object GetId();
    }
}
