/*
 * Lets input bindings be supplied through an attached property, which, unlike
 * UIElement.InputBindings, can be set from a style. When the attached value changes, its bindings
 * replace the element's own InputBindings.
 */
using System.Windows;
using System.Windows.Input;

namespace caltevia.Common.WPF.MVVM.Behaviors
{
    public class StyleSettableInputBindings
    {
        public static readonly DependencyProperty InputBindingsProperty =
            DependencyProperty.RegisterAttached("InputBindings",
            typeof(InputBindingCollection), typeof(StyleSettableInputBindings),
            new FrameworkPropertyMetadata(new InputBindingCollection(), InputBindingsChanged));

        public static InputBindingCollection GetInputBindings(UIElement element)
        {
            return (InputBindingCollection)element.GetValue(InputBindingsProperty);
        }

        private static void InputBindingsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var uiElement = sender as UIElement;
            if (uiElement == null) { return; }
            // Clearing first means bindings added directly to the element, or by an earlier value,
            // are dropped rather than merged.
            uiElement.InputBindings.Clear();
            uiElement.InputBindings.AddRange((InputBindingCollection)e.NewValue);
        }

        public static void SetInputBindings(UIElement element, InputBindingCollection inputBindings)
        {
            element.SetValue(InputBindingsProperty, inputBindings);
        }
    }
}
