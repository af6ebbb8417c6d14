/*
 * Shows a dialog tree of the current project's Result folder and its subfolders, and returns the
 * tree path the user picks. The constructor creates a FolderViewModel, fills it through
 * RefreshResults, then binds it to foldview. RefreshResults builds the project and Result nodes,
 * and LoadResultFolders walks the stored child folders recursively. The OK handler copies the
 * selected node's Path and sets DialogResult, while cancel just closes.
 */
using CDSystem.Core;
using CDSystem.Core.Services;
using CDSystem.Database.DbOperation;
using CDSystem.Main.ViewManager.CommandModel;
using CDSystem.Main.ViewManager.ViewModels;
using Delta.Windows.Shared;
using System;
using System.Linq;
using System.Windows;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// ResultDirView.xaml 的交互逻辑
    /// result dir view
    /// </summary>
    public partial class ResultDirView : ChromelessWindow
    {
        //folder view model
        private FolderViewModel _viewmodel;
        private string selectedPath;
        private CDSystem.Main.ViewManager.CommandModel.TreeNode resultNode;

        /// <summary>
        /// ResultDirView.xaml 的交互逻辑
        /// result dir view
        /// </summary>
        /// <param name="path">select path</param>
        /// <param name="hasManualFolder">has manual folder</param>
        public ResultDirView(string path,bool hasManualFolder =false)
        {
            InitializeComponent();
            selectedPath = path;
            _viewmodel = new FolderViewModel() { IsShowContext = false };
            RefreshResults(hasManualFolder);
            foldview.DataContext = _viewmodel;
        }

        /// <summary>
        /// load project result folders
        /// </summary>
        public void RefreshResults(bool hasManualFolder)
        {
            // Clearing first lets RefreshResults run again without stacking a second project node
            // at the root.
            _viewmodel.FolderFileNames.Clear();
            var projectId = IoC.Get<IProjectService>().CurrentProjectPath;

            // Creates the Result folder under the project when it is missing; its Id is the root
            // that LoadResultFolders reads children from.
            var resultfolder = FolderBLL.CreateFolderIfNoExists(projectId, "Result");
            var projectName = FolderBLL.GetDescription(projectId);
            TreeNode projectNode = new TreeNode()
            {
                FileType = "Project",
                ShowText = projectName,
                Path = "/" + projectName,
                IsExpanded = true,
                IsRefresh = true,
            };
            // Result allows creating subfolders and pasting but not deleting or renaming, and it
            // is kept in a field.
            resultNode = new TreeNode()
            {
                Id = resultfolder.Id,
                Parent = projectNode,
                Path = "/" + projectName + "/Result",
                ShowText = "Result",
                FileType = "Directory",
                IsRefresh = true,
                IsCreateDir = true,
                IsDelete = false,
                IsRename = false,
                IsPaste = true
            };
            // When hasManualFolder is false no Manual node is added, and LoadResultFolders still
            // skips any folder named Manual, so none appears.
            if(hasManualFolder)
            {
                bool isnew = false;
                // Gets the Id of the Manual child of Result, creating it when absent; isnew is set
                // by the call.
                int nodevalue = FolderBLL.CreateChildFolder(resultfolder.Id, "Manual",out isnew);
                var manual = new TreeNode()
                {
                    Id = nodevalue,
                    IsFixedIndex = true,
                    Parent = resultNode,
                    Path = resultNode.Path + "/" + "Manual",
                    ShowText = "Manual",
                    FileType = "Directory",
                    IsRefresh = true,
                    IsPaste = true,
                };
                resultNode.Children.Add(manual);
            }
            // Children are loaded after Manual is added, so Manual stays first and is not
            // repeated, because LoadResultFolders skips folders named "Manual".
            LoadResultFolders(resultNode);
            projectNode.Children.Add(resultNode);
            _viewmodel.FolderFileNames.Add(projectNode);
        }
        /// <summary>
        /// Adds a node for each directory under parentNode and recurses into it, so the subtree is
        /// built depth-first; non-directory entries get no node.
        /// </summary>
        private void LoadResultFolders(TreeNode parentNode)
        {
            var folders = FolderBLL.GetChildFolders(parentNode.Id);
            if (folders == null || folders.Count == 0) return;
            // Convert.ToInt32 turns true into 1, so descending puts directories first, then the
            // newest Created first: for folders A (created later), B (earlier) and a file F, the
            // order is A, B, F.
            var childFolders = from w in folders
                               orderby Convert.ToInt32(w.IsDirectory) descending,
                                       w.Created descending
                               select w;

            foreach (var item in childFolders)
            {
                if (item.IsDirectory)
                {
                    TreeNode nodeItem = null;
                    // A folder named Manual at any depth is skipped together with its subtree,
                    // because nodeItem stays null and no recursion happens.
                    if (item.Description != "Manual")
                    {
                        nodeItem = new TreeNode()
                        {
                            Id = item.Id,
                            Parent = parentNode,
                            Path = parentNode.Path + "/" + item.Description,
                            LastedDateTime = item.LastModified.ToString(),
                            UserName = item.UserName,
                            ShowText = item.Description,
                            FileType = "Directory",
                            IsPaste = true,
                        };
                        parentNode.Children.Add(nodeItem);
                    }
                    if(nodeItem!=null)
                        LoadResultFolders(nodeItem);
                }
            }
        }
        public string Path { get; set; }

        /// <summary>
        /// With no node selected nothing happens; otherwise Path gets a tree path such as
        /// /ProjectName/Result/Run1, and setting DialogResult to true closes the dialog so that
        /// ShowDialog returns true.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (foldview.FoldNode == null) return;
            Path = foldview.FoldNode.Path;
            DialogResult = true;
        }

        /// <summary>
        /// Closes without setting DialogResult, so ShowDialog returns false and Path is left
        /// unchanged.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
