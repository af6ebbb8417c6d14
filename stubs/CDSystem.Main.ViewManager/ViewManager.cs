// Stand-in for the host program's view manager (CDSystem.Main.ViewManager): the folder tree, its view
// model and commands, saved results and the busy window.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using CDSystem.Chart.ViewModel;

namespace CDSystem.Main.ViewManager.CommandModel
{
    /// <summary>One node of a folder tree: a project, a directory or a file.</summary>
    public class TreeNode
    {
        public int Id { get; set; }
        public Guid GuidID { get; set; }
        public TreeNode Parent { get; set; }
        public ObservableCollection<TreeNode> Children { get; } = new ObservableCollection<TreeNode>();
        public string Path { get; set; }
        public string ShowText { get; set; }
        public string FileType { get; set; }
        public string DeviceName { get; set; }
        public string UserName { get; set; }
        public string LastedDateTime { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsRefresh { get; set; }
        public bool IsCreateDir { get; set; }
        public bool IsDelete { get; set; }
        public bool IsRename { get; set; }
        public bool IsPaste { get; set; }
        public bool IsFixedIndex { get; set; }
    }
}

namespace CDSystem.Main.ViewManager.ViewModels
{
    using CDSystem.Main.ViewManager.CommandModel;

    public class FolderViewModel
    {
        /// <summary>Whether the tree offers its context menu (create, rename, delete...).</summary>
        public bool IsShowContext { get; set; } = true;
        public ObservableCollection<TreeNode> FolderFileNames { get; set; } = new ObservableCollection<TreeNode>();
        /// <summary>Run with the node double-clicked.</summary>
        public ICommand DoubleClickCommand { get; set; }
    }
}

namespace CDSystem.Main.ViewManager.CommandViewModel
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }

    public static class SerializeUnits
    {
        /// <summary>Reads an object saved as an XML file.</summary>
        public static T DeSerialize<T>(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}

namespace CDSystem.Main.ViewManager.ViewModel
{
    /// <summary>A saved result: its curves.</summary>
    public class ResultViewModel
    {
        public ChartViewModel DataViewModels { get; set; } = new ChartViewModel();
    }
}

namespace CDSystem.Main.ViewManager.View
{
    /// <summary>Shown while a long operation runs.</summary>
    public class BusyWindow : Window
    {
        public BusyWindow()
        {
            Title = "Busy";
            Content = "Please wait...";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
