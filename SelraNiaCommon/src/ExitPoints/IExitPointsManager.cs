/*
 * Loads the exit point modules that implement interface T.
 */
using System.Collections.Generic;

namespace SelraNia.Common.ExitPoints
{
    public interface IExitPointsManager
    {
        IList<IExitPointModule<T>> LoadModules<T>();
    }
}
