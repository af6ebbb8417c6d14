// Stand-in for the host program's method editor and dialogs (CDSystem.MethodEdit, CDSystem.MsgBox): the
// phase tree of a method and its flattening into commands, the lock and manual control windows, the
// message box.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CDSystem.Common;
using CDSystem.Core;
using CDSystem.Parameter;

namespace CDSystem.MethodEdit.ViewModel
{
    public class CommandParameter
    {
        public object Value { get; set; }
    }

    public class PhaseCommand
    {
        /// <summary>On a phase: the base its breakpoints are given in (Time, Volume...).</summary>
        public string CommandTag { get; set; }
        /// <summary>On a command: the name of its CommandKeyEnum member.</summary>
        public string CommandName { get; set; }
        public List<CommandParameter> Parameters { get; set; } = new List<CommandParameter>();
    }

    /// <summary>A node of a method: the root, a phase or block (with children), or a command.</summary>
    public class PhaseModeObject
    {
        public string Name { get; set; }
        /// <summary>Minutes on the run clock at which the node starts.</summary>
        public double BreakPoint { get; set; }
        public PhaseCommand Command { get; set; } = new PhaseCommand();
        public List<PhaseModeObject> Children { get; set; } = new List<PhaseModeObject>();
    }

    public static class CommandItemsNodesHelper
    {
        /// <summary>Flattens the nodes in order: a line per phase or block at its nesting level, then its
        /// commands one level deeper. The base command names the unit of the breakpoints; this stand-in
        /// counts them in minutes on the run clock.</summary>
        public static void AddCommandItems(IList<PhaseModeObject> nodes, ref List<CommandItem> items, PhaseCommand baseCommand, int level = 0)
        {
            foreach (var node in nodes)
            {
                CommandKeyEnum key = default;
                bool isCommand = node.Children.Count == 0 && Enum.TryParse(node.Command.CommandName, out key);
                var parameters = node.Command.Parameters.Select(p => p.Value).ToList();
                items.Add(new CommandItem
                {
                    Level = level,
                    BreakPoint = node.BreakPoint,
                    CommandString = isCommand ? node.Command.CommandName + " " + string.Join(", ", parameters) : node.Name,
                    CommandKey = isCommand ? key : (CommandKeyEnum?)null,
                    Parameters = parameters
                });
                AddCommandItems(node.Children, ref items, baseCommand, level + 1);
            }
        }
    }
}

namespace CDSystem.MethodEdit.Views
{
    /// <summary>Locks the screen for the current user; Unlock closes it.</summary>
    public class LockView : Window
    {
        public TextBlock currentUser = new TextBlock { Margin = new Thickness(10) };

        public LockView()
        {
            Title = "Locked";
            SizeToContent = SizeToContent.WidthAndHeight;
            var unlock = new Button { Content = "Unlock", Margin = new Thickness(10) };
            unlock.Click += (s, e) => Close();
            Content = new StackPanel { Children = { currentUser, unlock } };
        }
    }

    /// <summary>The manual control window; closing it lets it open again.</summary>
    public class InstrumentManualControl : Window
    {
        public InstrumentManualControl(CommandKeyEnum key)
        {
            Title = key.ToString();
            Width = 400;
            Height = 300;
            Closed += (s, e) => IoC.Get<IStartupLoadService>().isOpenManualControl = false;
        }
    }
}

namespace CDSystem.MsgBox
{
    public static class MsgBoxDialog
    {
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return owner == null ? MessageBox.Show(text, caption, button, image) : MessageBox.Show(owner, text, caption, button, image);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(text, caption, button, image);
        }
    }
}
