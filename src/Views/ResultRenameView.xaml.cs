/*
 * Asks for a new result name in a dialog: OK copies the txtProjectName text into ResultName and
 * returns true, while cancel closes and leaves ResultName as it was, empty by default.
 */
using Delta.Windows.Shared;
using System.Windows;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// ResultRenameView.xaml 的交互逻辑
    /// rename view
    /// </summary>
    public partial class ResultRenameView : ChromelessWindow
    {
        public string ResultName { get; set; } = string.Empty;

        public ResultRenameView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.ResultName = this.txtProjectName.Text;
            DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
