// Stand-in for the frame's kernel: the elements it provides by path, the function manager that
// opens the frame's dialogs, and the system device that lists the connected drives.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;
using KernelInterfaces.DomainsArchitecture;

namespace KernelInterfaces.DomainsArchitecture
{
    /// <summary>
    /// Gives the kernel's elements by their path.
    /// </summary>
    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public void Register(string path, object element)
        {
            elements[path] = element;
        }

        /// <summary>
        /// The element at the path, or null when there is none of that type.
        /// </summary>
        public T GetElement<T>(string path) where T : class
        {
            object element;
            elements.TryGetValue(path, out element);
            return element as T;
        }
    }
}

namespace ArchitectureLayer.Architecture
{
    public interface IKernel
    {
        ElementsProvider ElementsProvider { get; }

        string DomainId { get; }
    }

    public class Kernel : IKernel
    {
        public Kernel(string domainId)
        {
            DomainId = domainId;
            ElementsProvider = new ElementsProvider();
        }

        public ElementsProvider ElementsProvider { get; private set; }

        public string DomainId { get; private set; }
    }
}

namespace DD.FM.Architecture
{
    using ArchitectureLayer.Architecture;

    /// <summary>
    /// Opens the dialogs registered with it by id, modally, and returns their Result.
    /// </summary>
    public class FunctionsManagerBrick
    {
        private readonly IKernel kernel;
        private readonly Dictionary<string, Func<PSDialogBoxGeneric>> dialogs = new Dictionary<string, Func<PSDialogBoxGeneric>>();

        public FunctionsManagerBrick(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public void RegisterDialog(string id, Func<PSDialogBoxGeneric> create)
        {
            dialogs[id] = create;
        }

        public object[] DisplayComplexDialogBox(string id, object[] data)
        {
            return Display(id, data, FormBorderStyle.FixedDialog);
        }

        public object[] DisplayComplexDialogBoxNoBorder(string id, object[] data)
        {
            return Display(id, data, FormBorderStyle.None);
        }

        private object[] Display(string id, object[] data, FormBorderStyle border)
        {
            Func<PSDialogBoxGeneric> create;
            if (!dialogs.TryGetValue(id, out create))
            {
                return null;
            }
            using (PSDialogBoxGeneric dialog = create())
            {
                dialog.kernel = kernel;
                dialog.FormBorderStyle = border;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.SetUserData(data);
                dialog.ShowDialog();
                return dialog.Result;
            }
        }
    }
}

namespace DD.SysDev.Architecture
{
    using System.Collections.Generic;

    public interface IDeviceBrick
    {
        IDictionary<string, object> SubDevices { get; }
    }
}

namespace DD.SysDev
{
    using DD.SysDev.Architecture;

    /// <summary>
    /// The system device: its sub-devices are the connected drives, by name.
    /// </summary>
    public class DeviceBrick : IDeviceBrick
    {
        public DeviceBrick()
        {
            SubDevices = new Dictionary<string, object>();
        }

        public IDictionary<string, object> SubDevices { get; private set; }
    }
}
