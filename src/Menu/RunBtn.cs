/*
 * Control-group menu entry that starts a method run. It walks the Method folder of the current
 * project for approved methods and shows a message when none are found. Otherwise it hands the
 * list to a StartRunViewModel of start type Method, which the instrument control view's view model
 * starts.
 */
using CDSystem.Core;
using CDSystem.Core.Services;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.DeviceControl.ViewModel;
using CDSystem.Parameter;
using System.Collections.Generic;
using System.Windows;
using CDSystem.Database.DbOperation;
using CDSystem.MsgBox;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ControlGroup")]
    public class RunBtn : CDSystem.Core.MenuPart
    {
        public RunBtn() : base("RunLabel")
        {
            this.Icon = "Run_32x32.png";
            this.SizeForm = "Large";
            this.IsEanbled = SystemParam.CurrentUser.GetPermission(OperateItemEnum.MethodRun);
        }
        /// <summary>
        /// Collects approved methods during one traversal; Execute replaces it before each walk, so
        /// results never build up across clicks.
        /// </summary>
        List<Method> lmdlist = new List<Method>();//可运行的方法
        #region 获取所有可运行方法，联级查询
        /// <summary>
        /// 获取所有已审核的方法文件
        /// </summary>
        /// <param name="parentFolder"></param>
        private void LoadFolderMethods(Folder parentFolder)
        {
            //是否有子文件夹
            var tlist = FolderBLL.GetChildFolders(parentFolder.Id);
            // A folder with no child folders ends that branch.
            if (tlist == null || tlist.Count == 0)
                return;
            foreach (var ts in tlist)
            {
                // A child folder with an approved method counts as that method and is not searched
                // further; one without is searched recursively. Example: Method/A (approved) and
                // Method/B/C (approved) yield A and C.
                Method md = MethodBll.GetApprovedMethod(ts.Id);
                if (md != null)
                {
                    lmdlist.Add(md);
                }
                else
                    LoadFolderMethods(ts);
            }
        }
        #endregion
        public override void Execute()
        {
            int projectId = IoC.Get<IProjectService>().CurrentProjectPath;
            // The Method folder is created if the project has none, so the walk always has a root.
            Folder parentFolder = FolderBLL.CreateFolderIfNoExists(projectId, "Method");
            lmdlist = new List<Method>();//可运行的方法
            LoadFolderMethods(parentFolder);
            if (lmdlist.Count == 0)
            {
                MsgBoxDialog.Show("Method is empty,please create method!", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            StartRunViewModel srvm = new StartRunViewModel(lmdlist);
            srvm.StartType = StartTypeEnum.Method;
            ObjectManager.InstrumentControlView.ViewModel.StartRun(srvm);
        }
    }
}
