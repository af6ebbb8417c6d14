// Stand-in for the host program's database layer (CDSystem.Database.DbOperation): the project's folders,
// methods, results and device configurations, held in memory and loaded from the data file (stubs/data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CDSystem.Parameter;
using CDSystem.Sensor;

namespace CDSystem.Database.DbOperation
{
    public enum MethodType { Method, Sequence, AutoSampler }

    public class Folder
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Description { get; set; }
        public bool IsDirectory { get; set; } = true;
        public DateTime Created { get; set; }
        public DateTime LastModified { get; set; }
        public string UserName { get; set; }
    }

    public class Method
    {
        public int MethodId { get; set; }
        public int FolderId { get; set; }
        public string MethodName { get; set; }
        public MethodType MethodType { get; set; }
        public bool Approved { get; set; }
        public int? ParentMethodId { get; set; }
        public int InstrumentConfigId { get; set; }
        /// <summary>Scouting data; set only on a scouting method.</summary>
        public string MethodScout { get; set; }
        /// <summary>The method as XML: a phase tree, or the queue of a sequence or autosampler method.</summary>
        public string MethodObj { get; set; }
    }

    public class ChromatogramResult
    {
        public Guid Id { get; set; }
        public int FolderId { get; set; }
        public string Description { get; set; }
        public int? MethodId { get; set; }
        public int? ManualMethodId { get; set; }
        public DateTime LastModified { get; set; }
    }

    public class DeviceConfig
    {
        public int Id { get; set; }
        public string DeviceName { get; set; }
        public string Description { get; set; }
        public double FlowRate { get; set; }
        public double ColumnVolume { get; set; } = 1;
        public List<BusinessRoleEnum> Roles { get; set; } = new List<BusinessRoleEnum>();
        /// <summary>Wavelengths of the UV detector, one per channel.</summary>
        public List<int> WaveLengths { get; set; } = new List<int>();
        public List<AirSensorItem> AirSensors { get; set; } = new List<AirSensorItem>();
    }

    /// <summary>The whole data file: the project (a folder), its user and device, and the tables.</summary>
    [XmlRoot("Data")]
    public class DataStore
    {
        internal static readonly object Sync = new object();

        public static DataStore Current { get; private set; } = new DataStore();

        public int ProjectId { get; set; }
        public int DeviceConfigId { get; set; }
        public string UserName { get; set; }
        public List<User> Users { get; set; } = new List<User>();
        public List<DeviceConfig> DeviceConfigs { get; set; } = new List<DeviceConfig>();
        public List<Folder> Folders { get; set; } = new List<Folder>();
        public List<Method> Methods { get; set; } = new List<Method>();
        public List<ChromatogramResult> Results { get; set; } = new List<ChromatogramResult>();

        public static void Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                Current = (DataStore)new XmlSerializer(typeof(DataStore)).Deserialize(stream);
            }
        }

        public User CurrentUser
        {
            get { return Users.FirstOrDefault(u => u.UserName == UserName); }
        }

        /// <summary>The configuration of the device the data file names; null when it has none.</summary>
        public DeviceConfig DeviceConfig
        {
            get { return DeviceConfigBll.GetConfig(DeviceConfigId); }
        }
    }

    public static class FolderBLL
    {
        public static List<Folder> GetChildFolders(int parentId)
        {
            lock (DataStore.Sync) return DataStore.Current.Folders.Where(f => f.ParentId == parentId).ToList();
        }

        public static string GetDescription(int id)
        {
            lock (DataStore.Sync) return DataStore.Current.Folders.FirstOrDefault(f => f.Id == id)?.Description;
        }

        public static Folder CreateFolderIfNoExists(int projectId, string name)
        {
            bool isNew;
            int id = CreateChildFolder(projectId, name, out isNew);
            lock (DataStore.Sync) return DataStore.Current.Folders.First(f => f.Id == id);
        }

        /// <summary>The id of the parent's child folder of that name, created when missing.</summary>
        public static int CreateChildFolder(int parentId, string name, out bool isNew)
        {
            lock (DataStore.Sync)
            {
                var folders = DataStore.Current.Folders;
                var folder = folders.FirstOrDefault(f => f.ParentId == parentId && f.Description == name);
                isNew = folder == null;
                if (isNew)
                {
                    folder = new Folder
                    {
                        Id = folders.Count == 0 ? 1 : folders.Max(f => f.Id) + 1,
                        ParentId = parentId,
                        Description = name,
                        Created = DateTime.Now,
                        LastModified = DateTime.Now,
                        UserName = DataStore.Current.UserName
                    };
                    folders.Add(folder);
                }
                return folder.Id;
            }
        }

        /// <summary>The folder at a display path such as "/Project/Result/Sub", created where missing.</summary>
        public static int CreateFolderByPath(string path)
        {
            int id = DataStore.Current.ProjectId;
            bool isNew;
            foreach (var name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Skip(1))
                id = CreateChildFolder(id, name, out isNew);
            return id;
        }
    }

    public static class MethodBll
    {
        public static Method GetApprovedMethod(int folderId)
        {
            lock (DataStore.Sync) return DataStore.Current.Methods.FirstOrDefault(m => m.FolderId == folderId && m.Approved);
        }

        public static Method GetMethod(int methodId)
        {
            lock (DataStore.Sync) return DataStore.Current.Methods.FirstOrDefault(m => m.MethodId == methodId);
        }

        public static List<Method> GetMethodsByParentMethodId(int parentId)
        {
            lock (DataStore.Sync) return DataStore.Current.Methods.Where(m => m.ParentMethodId == parentId).ToList();
        }
    }

    public static class ChromatogramResultBLL
    {
        public static ChromatogramResult GetResultByFolderId(int folderId)
        {
            lock (DataStore.Sync) return DataStore.Current.Results.FirstOrDefault(r => r.FolderId == folderId);
        }

        /// <summary>Stores a result in a folder of its own, named by it, under the folder at the path.</summary>
        public static ChromatogramResult Save(string path, string name, int methodId)
        {
            bool isNew;
            int folderId = FolderBLL.CreateChildFolder(FolderBLL.CreateFolderByPath(path), name, out isNew);
            var result = new ChromatogramResult { Id = Guid.NewGuid(), FolderId = folderId, Description = name, MethodId = methodId, LastModified = DateTime.Now };
            lock (DataStore.Sync)
            {
                DataStore.Current.Folders.First(f => f.Id == folderId).IsDirectory = false;
                DataStore.Current.Results.Add(result);
            }
            return result;
        }
    }

    public static class DeviceConfigBll
    {
        public static DeviceConfig GetConfig(int id)
        {
            lock (DataStore.Sync) return DataStore.Current.DeviceConfigs.FirstOrDefault(c => c.Id == id);
        }
    }
}
