/*
 * Gives all instances of one concrete view-model type a single shared WindowSettings object, kept
 * in a static dictionary keyed by runtime type. Window state stored by one instance is therefore
 * seen by every later instance of that type.
 */
using System;
using System.Collections.Generic;
using System.Runtime;

namespace caltevia.Common.WPF.MVVM.ViewModels.Base
{
   
    public class PersistantWindowStateViewModelBase : ViewModelBase
    {
        private static readonly Dictionary<Type, WindowSettings> _windowSettingsByType = new Dictionary<Type, WindowSettings>();

        public PersistantWindowStateViewModelBase()
        {
            WindowSettings windowState;

            // GetType yields the most derived type, so each subclass gets its own entry even
            // though the dictionary lives in this base class.
            if (!_windowSettingsByType.TryGetValue(GetType(), out windowState))
            {
                windowState = new WindowSettings();
                _windowSettingsByType.Add(GetType(), windowState);
            }

            WindowSettings = windowState;
        }

        public WindowSettings WindowSettings
        {
            get { return windowSettings; }
            set { windowSettings = value; OnPropertyChanged("WindowSettings"); }
        }
        private WindowSettings windowSettings;

    }
}
