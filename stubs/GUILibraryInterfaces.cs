// Stand-in for the frame's GUI library interfaces: the functional panel base, its presenter base,
// the dialog box base, the property bindings of the designer and the safety parameters.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using UIMessagesLibrary;

namespace GUILibraryInterfaces
{
    /// <summary>
    /// What answers a panel's requests: the frame joins one to each presenter.
    /// </summary>
    public interface IPanelDataProvider
    {
        UiResponseMessage[] ProcessRequests(UiRequestMessage[] requests);
    }
}

namespace GUILibraryInterfaces.Common.PropertyModel
{
    public enum OperationValue
    {
        SetValue = 0
    }

    /// <summary>
    /// Binds a control property to an attribute of the frame's object model.
    /// </summary>
    public class PropertyBinding
    {
        public string AttributeName { get; set; }

        public string AttributeType { get; set; }

        public OperationValue Operation { get; set; }
    }
}

namespace GUILibraryInterfaces.UIPresenter
{
    /// <summary>
    /// Base of a panel's presenter: sends the panel's requests to the data provider the frame
    /// joined to it, and receives the frame's messages.
    /// </summary>
    public abstract class HMIPresenter
    {
        protected readonly string panelId;

        protected HMIPresenter(string panelId, GUILibraryInterfaces.FunctionalPanel.FunctionalPanel panel)
        {
            this.panelId = panelId;
        }

        public IPanelDataProvider DataProvider { get; set; }

        public abstract void SetMessagesFromExternal(UiEventMessage[] eventMessages);

        protected abstract void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages);

        protected UiResponseMessage[] SendRequestsSync(UiRequestMessage[] requests)
        {
            return DataProvider == null ? null : DataProvider.ProcessRequests(requests);
        }

        /// <summary>
        /// Returns at once; the answers reach NotifyAsyncRequestFinish later, from another thread.
        /// </summary>
        protected void SendRequestAsync(UiRequestMessage[] requests)
        {
            Task.Run(() => NotifyAsyncRequestFinish(SendRequestsSync(requests)));
        }
    }
}

namespace GUILibraryInterfaces.FunctionalPanel
{
    using GUILibraryInterfaces.Common.PropertyModel;
    using GUILibraryInterfaces.UIPresenter;

    /// <summary>
    /// Base of a panel that the frame loads: it gets the kernel, makes its presenter, and is
    /// unloaded when the frame closes it.
    /// </summary>
    public abstract class FunctionalPanel : UserControl
    {
        protected IKernel kernel;

        public FunctionalPanel()
        {
            PSBackColor = new PropertyBinding();
            PSVisible = new PropertyBinding();
            PSWidgetIdentifer = new PropertyBinding();
        }

        public PropertyBinding PSBackColor { get; private set; }

        public PropertyBinding PSVisible { get; private set; }

        public PropertyBinding PSWidgetIdentifer { get; private set; }

        public virtual void SetKernel(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public abstract HMIPresenter CreateHMIPresenter(string id);

        public virtual void Unload()
        {
        }

        public virtual void DestroyLayout()
        {
        }
    }
}

namespace GUILibraryInterfaces.DialogBox
{
    using GUILibraryInterfaces.Common.PropertyModel;

    /// <summary>
    /// Base of the frame's dialogs: it gets the kernel and its caller's data, and leaves its answer
    /// in Result, whose first element holds 0 until the dialog sets it.
    /// </summary>
    public class PSDialogBoxGeneric : Form
    {
        public IKernel kernel;

        public PSDialogBoxGeneric()
        {
            Result = new object[] { 0 };
            PSBackColor = new PropertyBinding();
            PSVisible = new PropertyBinding();
            PSWidgetIdentifer = new PropertyBinding();
        }

        public object[] Result { get; private set; }

        public PropertyBinding PSBackColor { get; private set; }

        public PropertyBinding PSVisible { get; private set; }

        public PropertyBinding PSWidgetIdentifer { get; private set; }

        public virtual void SetUserData(params object[] userData)
        {
        }

        public void CloseDialogBox()
        {
            Close();
        }
    }
}

namespace GUILibraryInterfaces.UI
{
    using GUILibraryInterfaces.DialogBox;

    public class SafetyParams
    {
        public enum eSafetyType
        {
            Warning,
            Danger
        }

        public enum ePopupButtonType
        {
            NONE
        }

        public SafetyParams(eSafetyType safetyType, string title, ePopupButtonType popupButtonType, string okButtonText, string cancelButtonText, string message, string helpText)
        {
            SafetyType = safetyType;
            Title = title;
            OkButtonText = okButtonText;
            CancelButtonText = cancelButtonText;
            Message = message;
        }

        public eSafetyType SafetyType { get; private set; }

        public string Title { get; private set; }

        public string OkButtonText { get; private set; }

        public string CancelButtonText { get; private set; }

        public string Message { get; private set; }
    }
}
