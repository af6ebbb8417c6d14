/*
 * Shows a dialog tree of the current project's Result folder in which folders that hold a
 * chromatogram result appear as file nodes, and returns the chosen result's path and Guid.
 * RefreshResults builds the project, Result and fixed Manual nodes. LoadResultFolders then walks
 * the stored folders recursively and calls InsertTreeNodeByFolder for each one. A folder that has
 * a result becomes a leaf, and one without a result becomes a directory node and is walked
 * further. Results with a manual method are collected under the shared manualNode field, not where
 * their folder sits.
 */
using CDSystem.Core;
using CDSystem.Core.Services;
using CDSystem.Database.DbOperation;
using CDSystem.Main.ViewManager.CommandModel;
using CDSystem.Main.ViewManager.ViewModels;
using CDSystem.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace CDSystem.DeviceControl.Views
{
    using Delta.Windows.Shared;
    /// <summary>
    /// ResultFilesView.xaml 的交互逻辑
    /// result file views
    /// </summary>
    public partial class ResultFilesView : ChromelessWindow
    {
        //folder view model
        private FolderViewModel _folderViewModel;
        private string selectedPath;
        private TreeNode resultNode;
        private TreeNode manualNode;

        /// <summary>
        /// ResultFilesView.xaml 的交互逻辑
        /// result files view
        /// </summary>
        /// <param name="path">select path</param>
        public ResultFilesView(string path)
        {
            InitializeComponent();
            selectedPath = path;
            _folderViewModel = new FolderViewModel() { IsShowContext = false };
            RefreshResults();
            foldview.DataContext = _folderViewModel;
        }
        /// <summary>
        /// Collects resultNode, manualNode and every directory node built during a refresh;
        /// RefreshResults clears it first.
        /// </summary>
        private List<TreeNode> treenodes = new List<TreeNode>();
        /// <summary>
        /// load project results
        /// </summary>
        public void RefreshResults()
        {
            _folderViewModel.FolderFileNames.Clear();
            treenodes.Clear();
            var projectId = IoC.Get<IProjectService>().CurrentProjectPath;

            var resultfolder = FolderBLL.CreateFolderIfNoExists(projectId, "Result");
            var projectName = FolderBLL.GetDescription(projectId);
            TreeNode projectNode = new TreeNode()
            {
                FileType = "Project",
                ShowText = projectName,
                Path = "/" + projectName,
                IsExpanded = true,
                IsRefresh=true,
            };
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
                IsRename = false
            };

            //manual folder
            bool isnew = false;
            // Unlike ResultDirView, the Manual folder is always created or found here. manualNode
            // must be set before LoadResultFolders runs, because that method compares folder Ids
            // with it and hangs manual results on it.
            int manualvalue = FolderBLL.CreateChildFolder(resultfolder.Id, "Manual", out isnew);
            manualNode = new TreeNode()
            {
                Id = manualvalue,
                IsFixedIndex=true,
                Parent = resultNode,
                Path = resultNode.Path + "/" + "Manual",
                ShowText = "Manual",
                FileType = "Directory",
                IsRefresh = true,
            };
            treenodes.Add(resultNode);
            treenodes.Add(manualNode);
            resultNode.Children.Add(manualNode);
            // Manual is added before the stored children, so it stays first under Result.
            LoadResultFolders(resultNode);
            projectNode.Children.Add(resultNode);
            _folderViewModel.FolderFileNames.Add(projectNode);
        }

        #region load ressult and manual
        /// <summary>
        /// Returns true and adds a file node when a ChromatogramResult is stored for folder id. It
        /// returns false when none is stored, so the caller treats the folder as a plain directory.
        /// </summary>
        private bool InsertTreeNodeByFolder(int id,string userName,TreeNode tn)
        {
            ChromatogramResult cresult = ChromatogramResultBLL.GetResultByFolderId(id);
            if (cresult != null)
            {
                // The device name starts as the configured device and is replaced by the
                // description of the instrument config of the result's method, when both are
                // found.
                string deviceName = IoC.Get<CDSystem.Common.IStartupLoadService>().DeviceConfig.DeviceName;
                Method method = null;
                // ManualMethodId is checked first, so a result with both ids shows the device of
                // its manual method.
                if (cresult.ManualMethodId.HasValue)
                {
                    method = MethodBll.GetMethod(cresult.ManualMethodId.Value);
                }else if(cresult.MethodId.HasValue)
                {
                    method = MethodBll.GetMethod(cresult.MethodId.Value);
                }
                if (method != null)
                {
                    var deviceConfig = DeviceConfigBll.GetConfig(method.InstrumentConfigId);
                    if (deviceConfig != null)
                    {
                        deviceName = deviceConfig.Description;
                    }
                }
                // The node keeps the folder id as Id and the result's own Id as GuidID, which the
                // OK button returns.
                var itemResult = new TreeNode()
                {
                    Id = id,
                    Path=tn.Path+"/"+cresult.Description,
                    GuidID= cresult.Id,
                    ShowText = cresult.Description,
                    DeviceName = deviceName,
                    LastedDateTime = cresult.LastModified.ToString(),
                    UserName = userName,
                    FileType = "File",
                    IsRename = true,
                    IsDelete = true
                };
                // A result with a manual method goes under manualNode wherever its folder lies,
                // while Path is still built from tn, the folder being walked.
                if (cresult.ManualMethodId.HasValue)
                {
                    itemResult.Parent = manualNode;
                    manualNode.Children.Add(itemResult);
                }
                else
                {
                    itemResult.Parent = tn;
                    tn.Children.Add(itemResult);
                }
                return true;
            }
            return false;
        }
        private void LoadResultFolders(TreeNode parentNode)
        {
            var folders = FolderBLL.GetChildFolders(parentNode.Id);
            if (folders == null || folders.Count == 0) return;
            var childFolders = from w in folders
                               orderby Convert.ToInt32(w.IsDirectory) descending, // directory first
                                       w.Created descending // newest first
                               select w;

            foreach (var item in childFolders)
            {
                // Each child is first tried as a result: a folder that holds one becomes a leaf
                // and is not walked further, even when it is a directory.
                if(InsertTreeNodeByFolder(item.Id,item.UserName,parentNode))
                {
                    continue;
                }else if(item.IsDirectory)
                {
                    TreeNode nodeItem = null;
                    // The stored top "Manual" folder is not added again. Its children load into the
                    // existing manualNode, so the fixed Manual node appears only once; a "Manual"
                    // folder deeper down is an ordinary folder.
                    if (item.Id != manualNode.Id)
                    {
                        // Directories here allow creating subfolders, deleting, renaming and
                        // refreshing, unlike the Result node.
                        nodeItem = new TreeNode()
                        {
                            Id = item.Id,
                            Parent = parentNode,
                            Path = parentNode.Path + "/" + item.Description,
                            LastedDateTime = item.LastModified.ToString(),
                            UserName = item.UserName,
                            ShowText = item.Description,
                            FileType = "Directory",
                            IsCreateDir = true,
                            IsDelete = true,
                            IsRename = true,
                            IsRefresh = true,
                        };
                        parentNode.Children.Add(nodeItem);
                        treenodes.Add(nodeItem);
                    }
                    else
                    {
                        nodeItem = manualNode;
                    }
                    LoadResultFolders(nodeItem);
                }
            }
        }

        #endregion

        /// <summary>
        /// selected resultId
        /// </summary>
        public Guid ResultId { get; set; }
        public string SelectName { get; set; }

        /// <summary>
        /// Does nothing when no node is selected. Otherwise it copies the node's tree path and
        /// GuidID and closes the dialog with a true result; directory nodes get no GuidID in this
        /// code, so ResultId then holds the TreeNode default.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (foldview.FoldNode == null) return;
            SelectName = foldview.FoldNode.Path;
            ResultId = foldview.FoldNode.GuidID;
            DialogResult = true;
        }

        /// <summary>
        /// Closes without a dialog result, leaving SelectName and ResultId unchanged.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
