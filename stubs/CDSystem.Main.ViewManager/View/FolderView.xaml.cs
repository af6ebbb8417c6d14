// Stand-in for the host's folder tree view: the selected node, and a double-click handed to the view model.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CDSystem.Main.ViewManager.CommandModel;
using CDSystem.Main.ViewManager.ViewModels;

namespace CDSystem.Main.ViewManager.View
{
    public partial class FolderView : UserControl
    {
        public FolderView()
        {
            InitializeComponent();
        }

        /// <summary>The selected node, null while none is.</summary>
        public TreeNode FoldNode { get; private set; }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            FoldNode = e.NewValue as TreeNode;
        }

        private void Tree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var command = (DataContext as FolderViewModel)?.DoubleClickCommand;
            if (FoldNode != null && command != null && command.CanExecute(FoldNode)) command.Execute(FoldNode);
        }
    }
}
