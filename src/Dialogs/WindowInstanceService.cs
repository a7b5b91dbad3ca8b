/*
 * Keeps one process-wide registry of open WPF windows, grouped by their WindowTypeDefinition, and
 * decides whether a show request reuses a registered window or creates a new one. ShowWindow reads
 * the definition's instance mode and options, then either activates an existing instance or has
 * the definition build a fresh window. Each new instance is added to its type's list before it is
 * shown, and its close handler takes it out again. The lists handed out by GetWindowInstances are
 * the live stored lists, so ShowWindow's Add and Remove calls act on the registry.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

#endregion

namespace caltevia.Common.WPF.MVVM.Dialogs
{
    public class WindowInstanceService
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every caller through Current.
        /// </summary>
        private static readonly WindowInstanceService currentWindowInstanceService = new WindowInstanceService();
        /// <summary>
        /// Keyed by the definition object itself; neither definition class shown here overrides
        /// Equals, so two separately constructed definitions for the same window class get separate
        /// lists.
        /// </summary>
        private readonly Dictionary<WindowTypeDefinition, List<WindowInstance>> windowInstances = new Dictionary<WindowTypeDefinition, List<WindowInstance>>();

        #region Propeties

        public static WindowInstanceService Current
        {
            get { return currentWindowInstanceService; }
        }

        /// <summary>
        /// Returns a new list on every read, so adding to or removing from it leaves the registry
        /// unchanged.
        /// </summary>
        public IList<WindowInstance> WindowInstances
        {
            get { return GetOpenWindowInstances(); }
        }

        #endregion
         
        #region ShowWindow

        public ShowWindowResult ShowWindow<TWindow>(WindowTypeDefinition<TWindow> windowTypeDefinition, Func<Object> viewModelProvider = null, ParentWindowDefinition parentWindow = null, object singleInstanceId = null, ShowWindowOptions options = ShowWindowOptions.UseDefaults)
            where TWindow : Window, new()
        {
            // A definition whose own default is also UseDefaults leaves options as UseDefaults.
            if (options == ShowWindowOptions.UseDefaults)
            {
                options = windowTypeDefinition.DefaultShowWindowOptions;
            }

            if (windowTypeDefinition.InstanceMode != WindowInstanceMode.Independent)
            {
                WindowInstance value = null;

                if (windowTypeDefinition.InstanceMode == WindowInstanceMode.SingleInstance)
                {
                    // On the first request for a definition this finds an empty list, which
                    // GetWindowInstances has just created, so value stays null.
                    value = GetWindowInstances(windowTypeDefinition).FirstOrDefault();
                }
                else if (windowTypeDefinition.InstanceMode == WindowInstanceMode.SingleInstancePerId)
                {
                    // MatchesId returns a nullable bool, and a null result counts as no match.
                    value = GetWindowInstances(windowTypeDefinition).FirstOrDefault(x => x.MatchesId(singleInstanceId).GetValueOrDefault());
                }

                if (value != null)
                {
                    // With CloseAndReopen the found window is closed, and control falls through to
                    // create a new one instead of returning it.
                    if (options.HasFlag(ShowWindowOptions.CloseAndReopen))
                    {
                        value.Close();
                    }
                    else
                    {
                        // The new view model is applied only when both the flag is set and a
                        // provider was passed.
                        if (options.HasFlag(ShowWindowOptions.ReplaceViewModelOnReuse) && viewModelProvider != null)
                        {
                            value.SetDataContext(viewModelProvider());
                        }

                        value.Activate();
                        // False marks the result as a reused window; the new-window path below
                        // passes true.
                        return new ShowWindowResult(value, false);
                    }
                }
            }

            TWindow window = windowTypeDefinition.CreateWindow(viewModelProvider);
            // The second argument is false only when DoNotDisposeViewModel is set.
            WindowInstance windowInstance = new WindowInstance(window, !options.HasFlag(ShowWindowOptions.DoNotDisposeViewModel));

            // Runs when the instance closes: it drops the instance from its type's list, then
            // calls RemoveAction with the closed window's DataContext on every instance still
            // registered.
            windowInstance.OnClose(r =>
            {
                 GetWindowInstances(windowTypeDefinition).Remove(windowInstance);

                var context = windowInstance.Window.DataContext;

                if (context != null)
                {
                    foreach (var instance in GetOpenWindowInstances())
                    {
                        instance.RemoveAction(context);
                    }
                }
            });

            // The instance is registered before Show, so it can be found while the window is
            // opening.
            GetWindowInstances(windowTypeDefinition).Add(windowInstance);

            // An explicit parent takes precedence over the definition's default; if both are null,
            // no parent is attached.
            var actualParentWindow = parentWindow ?? windowTypeDefinition.DefaultParentWindow;

            if (actualParentWindow != null)
            {
                actualParentWindow.AttachTo(window);
            }

            windowInstance.Show();
            return new ShowWindowResult(windowInstance, true);
        }

        #endregion

        #region CloseAllWindows

        /// <summary>
        /// Returns false if any Close call threw, but it still tries to close every other window.
        /// </summary>
        public bool CloseAllWindows()
        {
            bool result = true;
            // Instances are first copied into a separate list so the per-type lists can change
            // during closing, for example through the OnClose handler set up in ShowWindow.
            List<WindowInstance> windows = new List<WindowInstance>();
            
            foreach (var windowTypeInstances in windowInstances)
            {
                windows.AddRange(windowTypeInstances.Value);
            }

            foreach (var windowInstance in windows)
            {
                try
                {
                    windowInstance.Close();
                }
                catch
                {
                    result = false;
                }
            }

            return result;
        }

        #endregion

        #region Private Helper Methods

        #region GetOpenWindowInstances

        private List<WindowInstance> GetOpenWindowInstances()
        {
            List<WindowInstance> openInstances = new List<WindowInstance>();

            foreach (var windowTypeInstances in windowInstances)
            {
                openInstances.AddRange(windowTypeInstances.Value);
            }

            return openInstances;
        }

        #endregion

        #endregion

        #region Public Helper Methods

        #region GetWindowInstances

        /// <summary>
        /// Creates and stores an empty list for a definition seen for the first time, so repeated
        /// calls return the same list object.
        /// </summary>
        public IList<WindowInstance> GetWindowInstances(WindowTypeDefinition typeDefinition)
        {
            List<WindowInstance> instances;

            if (!windowInstances.TryGetValue(typeDefinition, out instances))
            {
                instances = new List<WindowInstance>();
                windowInstances.Add(typeDefinition, instances);
            }

            return instances;
        }

        #endregion

        #region GetWindowInstanceById

        /// <summary>
        /// Returns null when no instance of the type matches the id.
        /// </summary>
        public WindowInstance GetWindowInstanceById(WindowTypeDefinition typeDefinition, object id)
        {
            return GetWindowInstances(typeDefinition).FirstOrDefault(x => x.MatchesId(id).GetValueOrDefault());
        }

        #endregion

        #endregion

    }
}
