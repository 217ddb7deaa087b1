// Stand-in for the configuration frame: builds the kernel's elements at the paths the panel names,
// loads the Operate panel with its presenter and its data provider, shows it in a window and
// unloads it when the window closes.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using ATV31OperatePanel;
using DD.FM.Architecture;
using DD.SysDev;
using GUILibraryInterfaces.UI;
using ParametersManager.Architecture;

namespace Host
{
    public class FrameWindow : Form
    {
        public const string PanelId = "ATV31OperatePanel";
        public const string DriveSubDevice = "ATV31";
        public const string FunctionManagerPath = "ATV31#FunctionModule#FunctionModule.DD.UserFunctions";
        public const string SystemDevicePath = "ATV31#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        public const string ParameterModelPath = "ATV31#DEV#DriveAtv31#DeviceModule.CD.ParameterModel";

        public FrameWindow(bool userIsObserver)
        {
            Parameters = ParametersManagerBrick.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Drive.xml"));
            Kernel = new Kernel(DriveSubDevice);
            FunctionsManagerBrick functionManager = new FunctionsManagerBrick(Kernel);
            functionManager.RegisterDialog(OperatePanel._ParamSelectDialogId, () => new ParamSelectParameterDialog());
            functionManager.RegisterDialog("SafetyWarningDialogId", () => new SafetyWarningDialog());
            DeviceBrick systemDevice = new DeviceBrick();
            systemDevice.SubDevices.Add(DriveSubDevice, Parameters);
            Kernel.ElementsProvider.Register(FunctionManagerPath, functionManager);
            Kernel.ElementsProvider.Register(SystemDevicePath, systemDevice);
            Kernel.ElementsProvider.Register(ParameterModelPath, Parameters);

            Panel = new OperatePanel();
            Panel.SetKernel(Kernel);
            Presenter = (ATV31OperatePanelHMIPresenter)Panel.CreateHMIPresenter(PanelId);
            DataProvider = new ATV31OperatePanelDataProvider(Parameters, userIsObserver);
            Presenter.DataProvider = DataProvider;
            DataProvider.Presenter = Presenter;

            Text = "ATV31 - Operate";
            ClientSize = Panel.Size;
            Panel.Dock = DockStyle.Fill;
            Controls.Add(Panel);
        }

        public Kernel Kernel { get; private set; }

        public ParametersManagerBrick Parameters { get; private set; }

        public OperatePanel Panel { get; private set; }

        public ATV31OperatePanelHMIPresenter Presenter { get; private set; }

        public ATV31OperatePanelDataProvider DataProvider { get; private set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Panel.Unload();
            base.OnFormClosed(e);
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new FrameWindow(args.Contains("--observer")));
        }
    }
}
