/*
 * Dialog that collects the settings for starting a run: the method, a result file name built from
 * a naming rule, and the result folder. A popup menu lists format tokens, each bound to a shared
 * command that appends its token to the view model's NameRule. The OK handler checks the method
 * and file name, marks multi-run names, hands the result folder to the startup service and closes
 * with a true DialogResult. RulesConvert renders each menu entry as its label followed by its
 * token.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.IO;



using CDSystem.DeviceControl.ViewModel;
using Delta.Windows.Shared;
using CDSystem.Core;
using CDSystem.Common;
using CDSystem.Database;
using System.Collections.ObjectModel;
using CDSystem.Parameter;
using CDSystem.MsgBox;
using CDSystem.Command;
using DiagramDesigner;
using System.Windows.Controls.Primitives;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// StartRunView.xaml 的互動邏輯
    /// </summary>
    public partial class StartRunView : ChromelessWindow
    {
        private StartRunViewModel _viewModel = null;
        private ObservableCollection<Rules> rules = new ObservableCollection<Rules>();
        /// <summary>
        /// One command shared by every menu entry; the clicked entry is passed as the parameter.
        /// </summary>
        private SimpleCommand command;
       
        public StartRunView()
        {
            InitializeComponent();
            command = new SimpleCommand(ExcuteCopyCommand);
            // OK is enabled only for a current user holding the StartMethod permission.
            btnOk.IsEnabled = SystemParam.CurrentUser.GetPermission(OperateItemEnum.StartMethod);
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the command exists before
        /// BindingMethods hands it to the rules.
        /// </summary>
        public StartRunView(StartRunViewModel viewModel):this()
        {
            _viewModel = viewModel;
            this.DataContext = _viewModel;
            BindingMethods();
        }
        private void ExcuteCopyCommand(object parameter)
        {
            if (parameter == null)
                return;
               Rules rule= parameter as Rules;
                // Tokens are appended, so picking %m then %n turns an empty rule into %m%n.
                _viewModel.NameRule += rule.Format;
           
        }

       

        private void BindingMethods()
        {
            rules.Add(new Rules { Label = "Method Name", Format = "%m", Command = command });
            rules.Add(new Rules { Label = "Sample serial number", Format = "%n", Command = command });
            rules.Add(new Rules { Label = "Instrument name", Format = "%e", Command = command });
            rules.Add(new Rules { Label = "Sample", Format = "%Q", Command = command });
            rules.Add(new Rules { Label = "Date in dd-mm-yyyy", Format = "%D", Command = command });

            // Bound as the popup menu's items; each entry's Command runs ExcuteCopyCommand.
            menu.ItemsSource = rules;

            // The label text is looked up through the resource service, so it follows the loaded
            // string resources.
            showFileNameLable.Content = IoC.Get<IResourceService>().GetString("Warning_ChromatogramFileName");
            
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            menu.IsOpen = true;
        }


        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
  
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // The dialog starts at the current result path; only a true result replaces it, so
            // cancelling keeps the old folder.
            ResultDirView resultDirView = new ResultDirView(_viewModel.ResultSavePath,false);
            resultDirView.Owner = Application.Current.MainWindow;
            SkinStorage.SetVisualStyle(resultDirView, XamlHeper.ThemeStyle);
           bool ? ret= resultDirView.ShowDialog();
           if (ret == true)
           {
               _viewModel.ResultSavePath = resultDirView.Path;
           }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Each failed check shows a warning and returns, leaving the dialog open for another
            // try.
            if (_viewModel.SelectedMethod == null)
            {
                MsgBoxDialog.Show(IoC.Get<IResourceService>().GetString("Warning_NoMethod"), "Run method", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (string.IsNullOrEmpty(_viewModel.FileName))
            {
                MsgBoxDialog.Show(IoC.Get<IResourceService>().GetString("Warning_FileRuleEmpty"), "Run method", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Multi-run start types get "_Run1..." appended once the name has passed the check.
            if (_viewModel.StartType != Model.StartTypeEnum.Method) _viewModel.FileName += "_Run1...";

            // The chosen folder is handed to the startup service before the dialog closes.
            IoC.Get<IStartupLoadService>().RunResultDir = _viewModel.ResultSavePath;
            
            // Setting DialogResult closes the window and makes ShowDialog return true.
            this.DialogResult = true;
        }
    }

    /// <summary>
    /// One naming token: the label shown in the menu, the token appended to the rule, and the
    /// command run on click.
    /// </summary>
    class Rules
    {
       public string  Label { set; get; }
     public string Format {set; get;}
       public SimpleCommand Command { set; get; }
    }

    public class RulesConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null item shows as an empty string.
            if (value == null)
                return "";
            Rules rule = value as Rules;
            // Label and token are joined by a run of spaces, e.g. Method Name followed by %m.
            return string.Format("{0}            {1}",rule.Label,rule.Format);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back is not supported, so the converter suits one-way bindings only.
            throw new NotImplementedException();
        }
    }
}
