// Example host: does the host program's part so that the module starts on its own. It loads the data
// file named by the first argument, registers the host services, sets the current user, merges the
// module's strings, and shows the module's menu parts above its control screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using CDSystem.Command;
using CDSystem.Common;
using CDSystem.Core;
using CDSystem.Core.Services;
using CDSystem.Database.DbOperation;
using CDSystem.DeviceControl.Menu;
using CDSystem.DeviceControl.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Example
{
    public static class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment on the thread that builds the Application and its
        /// windows; without this attribute their construction throws.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // With no argument, args[0] throws before anything is shown. DataStore.Current must be
            // loaded before the configuration is read just below.
            DataStore.Load(args[0]);
            // IoC.Get throws for a type never registered, so these registrations must come before
            // the control view loads and asks for IProjectService.
            IoC.Register<IStartupLoadService>(new StartupLoadService());
            IoC.Register<IProjectService>(new ProjectService());
            IoC.Register<IResourceService>(new ResourceService());
            var config = DataStore.Current.DeviceConfig;
            SystemParam.CurrentUser = DataStore.Current.CurrentUser;
            SystemParam.FlowRate = config.FlowRate;
            SystemParam.BaseOnItem.ColumnVolume = config.ColumnVolume;

            // ResourceService looks keys up through Application.Current and returns the key itself
            // when nothing is found, so strings resolve only once this exists and the dictionary
            // is merged.
            var app = new Application();
            app.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/CDSystem.DeviceControl;component/Resources/Strings.xaml")
            });
            var window = new Window { Title = "Instrument control", Width = 1280, Height = 800 };
            // The control view owns its sequence and scouting windows through
            // Application.Current.MainWindow, so this is set before the view can open one.
            app.MainWindow = window;

            // Each MenuPart subclass in the module's assembly that carries MenuPartAttribute is
            // built through a parameterless constructor; an abstract one, or one without such a
            // constructor, makes CreateInstance throw. ObjectManager.InstrumentControlView is
            // still null while parts are constructed.
            var parts = typeof(ObjectManager).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(MenuPart)) && t.GetCustomAttribute<MenuPartAttribute>() != null)
                .Select(t => (MenuPart)Activator.CreateInstance(t))
                .ToList();
            var menu = new WrapPanel();
            // One group box per BaseMenu value, headed by it, in the order each value is first met
            // among the types.
            foreach (var group in parts.GroupBy(p => p.GetType().GetCustomAttribute<MenuPartAttribute>().BaseMenu))
            {
                var buttons = new StackPanel { Orientation = Orientation.Horizontal };
                foreach (var part in InPreviousMenuOrder(group.ToList())) buttons.Children.Add(MakeButton(part));
                menu.Children.Add(new GroupBox { Header = group.Key, Content = buttons });
            }

            // Stop and Next phase disable themselves until the instrument has carried their command out;
            // Stop then follows the MethodStop permission, as its constructor does.
            SystemManager.GetInstance().CommandSent += (key, parameters, time) => window.Dispatcher.BeginInvoke(new Action(() =>
            {
                // First throws when no StopBtn or NextPhaseBtn part was created.
                if (key == CommandKeyEnum.StopRun) parts.OfType<StopBtn>().First().IsEanbled = SystemParam.CurrentUser.GetPermission(OperateItemEnum.MethodStop);
                if (key == CommandKeyEnum.SetNextPhase) parts.OfType<NextPhaseBtn>().First().IsEanbled = true;
            }));

            // The view's constructor stores itself in ObjectManager, so parts reach it only from
            // clicks made after this point.
            var view = new InstrumentControlView();
            var picked = new TextBlock { Margin = new Thickness(5) };
            var resultFiles = new Button { Content = "Result files...", Margin = new Thickness(5) };
            resultFiles.Click += (s, e) =>
            {
                var dialog = new ResultFilesView(view.ResultDir) { Owner = window };
                // ShowDialog returns a nullable bool; only true updates the label.
                if (dialog.ShowDialog() == true) picked.Text = dialog.SelectName + " (" + dialog.ResultId + ")";
            };
            var rename = new Button { Content = "Rename result...", Margin = new Thickness(5) };
            rename.Click += (s, e) =>
            {
                var dialog = new ResultRenameView { Owner = window };
                if (dialog.ShowDialog() == true) picked.Text = dialog.ResultName;
            };
            var results = new StackPanel { Orientation = Orientation.Horizontal, Children = { resultFiles, rename, picked } };

            // The view is added last so it fills the space left below the two top-docked rows.
            var root = new DockPanel();
            DockPanel.SetDock(menu, Dock.Top);
            DockPanel.SetDock(results, Dock.Top);
            root.Children.Add(menu);
            root.Children.Add(results);
            root.Children.Add(view);
            window.Content = root;
            app.Run(window);
        }

        /// <summary>A part follows the one its PreviousMenu names; parts that follow none come first.</summary>
        private static List<MenuPart> InPreviousMenuOrder(List<MenuPart> group)
        {
            Func<MenuPart, string> previous = p => p.GetType().GetCustomAttribute<MenuPartAttribute>().PreviousMenu;
            // Roots are parts whose PreviousMenu names no part in the group, null included; parts
            // in a PreviousMenu cycle are never roots nor reached, so they get no button.
            var ordered = group.Where(p => !group.Any(q => q.Name == previous(p))).ToList();
            // The list grows while it is walked and followers are inserted right after their
            // leader, giving depth-first order: with A a root, B and C after A and D after B, the
            // list goes A, then A B C, then A B D C.
            for (int i = 0; i < ordered.Count; i++)
                ordered.InsertRange(i + 1, group.Where(p => previous(p) == ordered[i].Name));
            return ordered;
        }

        /// <summary>A toggle for a check part, else a button; both follow IsVisible and IsEanbled, and a click runs Execute.</summary>
        private static ButtonBase MakeButton(MenuPart part)
        {
            ButtonBase button = part.ConType == (int)ConnectionTypeEnum.Check ? new ToggleButton() : new Button();
            button.Content = part.Name;
            button.Margin = new Thickness(2);
            button.DataContext = part;
            button.SetBinding(UIElement.IsEnabledProperty, "IsEanbled");
            button.SetBinding(UIElement.VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() });
            // TwoWay writes the new IsChecked to the part; the toggle changes before Click is
            // raised, so Execute already sees the new state.
            if (button is ToggleButton) button.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked") { Mode = BindingMode.TwoWay });
            button.Click += (s, e) => part.Execute();
            return button;
        }
    }
}
