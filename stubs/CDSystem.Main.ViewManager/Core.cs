// Stand-in for the host program's core (CDSystem.Core, CDSystem.Common, DiagramDesigner): the service locator,
// menu parts, services and helpers that this module calls, with the plainest implementation of each.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using System.Xml.Serialization;
using CDSystem.Database.DbOperation;

namespace CDSystem.Core
{
    /// <summary>Service locator: the start registers each host service, the module asks for it by type.</summary>
    public static class IoC
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        public static T Get<T>()
        {
            return (T)_services[typeof(T)];
        }
    }

    public enum ConnectionTypeEnum
    {
        Button,
        Check
    }

    /// <summary>Places a menu part in the shell: its group, and the part it follows.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MenuPartAttribute : Attribute
    {
        public string BaseMenu { get; set; }
        public string PreviousMenu { get; set; }
    }

    /// <summary>One button of the shell's ribbon; the shell follows its properties and calls Execute on a click.</summary>
    public abstract class MenuPart : DiagramDesigner.INPCBase
    {
        private string _icon;
        private string _sizeForm;
        private bool _isVisible = true;
        private int _conType = (int)ConnectionTypeEnum.Button;
        private bool _isChecked;
        private bool _isEnabled = true;

        protected MenuPart(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Icon { get { return _icon; } set { _icon = value; NotifyChanged("Icon"); } }
        public string SizeForm { get { return _sizeForm; } set { _sizeForm = value; NotifyChanged("SizeForm"); } }
        public bool IsVisible { get { return _isVisible; } set { _isVisible = value; NotifyChanged("IsVisible"); } }
        public int ConType { get { return _conType; } set { _conType = value; NotifyChanged("ConType"); } }
        public bool IsChecked { get { return _isChecked; } set { _isChecked = value; NotifyChanged("IsChecked"); } }
        public bool IsEanbled { get { return _isEnabled; } set { _isEnabled = value; NotifyChanged("IsEanbled"); } }

        public abstract void Execute();
    }

    public interface IResourceService
    {
        string GetString(string key);
    }

    /// <summary>Looks a string up in the application's resources; the key itself when none is found.</summary>
    public class ResourceService : IResourceService
    {
        public string GetString(string key)
        {
            return System.Windows.Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}

namespace CDSystem.Core.Services
{
    public interface IProjectService
    {
        /// <summary>Folder id of the current project.</summary>
        int CurrentProjectPath { get; }
    }

    public class ProjectService : IProjectService
    {
        public int CurrentProjectPath { get { return DataStore.Current.ProjectId; } }
    }
}

namespace CDSystem.Common
{
    public interface IStartupLoadService
    {
        bool IsHasDeviceConfig();
        bool isOpenManualControl { get; set; }
        string RunResultDir { get; set; }
        string ResultRules { get; set; }
        DeviceConfig DeviceConfig { get; }
    }

    /// <summary>What the host loaded at start: the device configuration named by the data file, and the
    /// choices kept from one start dialog to the next.</summary>
    public class StartupLoadService : IStartupLoadService
    {
        public bool isOpenManualControl { get; set; }
        public string RunResultDir { get; set; }
        public string ResultRules { get; set; }
        public DeviceConfig DeviceConfig { get { return DataStore.Current.DeviceConfig; } }

        public bool IsHasDeviceConfig()
        {
            return DeviceConfig != null;
        }
    }

    public static class XamlHeper
    {
        public static string ThemeStyle { get; set; } = "Default";
    }

    public static class XmlExtensions
    {
        /// <summary>Reads an object from its XML text; null when the text cannot be read as T.</summary>
        public static T DeSerializeXml<T>(this string xml) where T : class
        {
            if (string.IsNullOrEmpty(xml)) return null;
            try
            {
                using (var reader = new StringReader(xml))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}

namespace CDSystem.Common.Interface
{
    /// <summary>The contract under which the shell finds the instrument control view model.</summary>
    public interface IInstrmentControlViewModel
    {
    }
}

namespace DiagramDesigner
{
    public class INPCBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class SimpleCommand : ICommand
    {
        private readonly Action<object> _execute;

        public SimpleCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
