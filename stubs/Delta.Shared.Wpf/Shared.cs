// Stand-in for the third-party WPF control suite (Delta.Windows.Shared): only the members this module calls.
using System.ComponentModel;
using System.Windows;

namespace Delta.Windows.Shared
{
    /// <summary>Base of bindable models: raises PropertyChanged by name.</summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>The suite's borderless window; a plain Window here.</summary>
    public class ChromelessWindow : Window
    {
    }

    /// <summary>Records the visual style asked for an element; no theme is applied.</summary>
    public static class SkinStorage
    {
        public static readonly DependencyProperty VisualStyleProperty =
            DependencyProperty.RegisterAttached("VisualStyle", typeof(string), typeof(SkinStorage));

        public static void SetVisualStyle(DependencyObject element, string style)
        {
            element.SetValue(VisualStyleProperty, style);
        }
    }
}
