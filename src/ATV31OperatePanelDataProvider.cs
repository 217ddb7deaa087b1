/*
 * Serves the operate panel's requests from the "DeviceParameters" model: ProcessRequests sends
 * each request by its type to GetInfo or PerformAction, which build rows for the monitoring,
 * setting and IO areas, add or remove rows, check an edited setting, step a spin value or give a
 * safety message. Each row it builds is recorded in registeredRows under its prefixed id, and this
 * set decides which rows later get pushed updates. After an edited setting is checked, SendValue
 * rebuilds that parameter's row and hands it to Presenter, so Presenter must be set before edits
 * for the panel to see them. Numbers are read and written with the invariant culture, and the
 * number of decimals comes from each parameter's Step attribute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ATV31OperateCommonUtilities;
using ATV31OperatePanel.Properties;
using GUILibraryInterfaces;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.ClassMetadata;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary;
using UIMessagesLibrary.UISpecificMessages;

namespace ATV31OperatePanel
{
    /// <summary>
    /// Answers the operate panel's requests from the drive's parameter model, and sends the panel,
    /// through its presenter, the new value of each parameter it writes.
    /// </summary>
    public class ATV31OperatePanelDataProvider : IPanelDataProvider
    {
        private const string deviceModelName = "DeviceParameters";
        private const string MonitoringGroup = "CanOpen_Monitoring";
        private const string OperateMonitoringGroup = "OperateMonitoringParameters";
        /// <summary>
        /// A second place to look for monitoring ids: the add action uses it only for ids that
        /// MonitoringGroup does not hold.
        /// </summary>
        private const string SPDGroup = "MonitoringDataSources.TVMonitoring.SPD";
        private const string SettingGroup = "ParametersListDataSources.TVPS3.Settings";
        private const string IOGroup = "ParametersListDataSources.TVMenu.OperateIOParameters";
        private const string OperateVisibleAttributeName = "OperateVisible";
        /// <summary>
        /// A row id is one of these three prefixes plus the parameter code, such as "Setting_P1"
        /// for a parameter P1. The same parameter can have one row in each area.
        /// </summary>
        private const string monitoringParameterControlID = "Monitoring_";
        private const string settingParameterControlID = "Setting_";
        private const string IOParameterControlID = "IOTerminal_";
        private const string ACTIVE_STATE = "Active";

        private readonly ParameterModel model;
        /// <summary>
        /// Returned as is for the "Initialize" info request.
        /// </summary>
        private readonly bool userIsObserver;

        /// <summary>
        /// Ids of the rows on the panel: each gets the new value of its parameter.
        /// </summary>
        private readonly HashSet<string> registeredRows = new HashSet<string>();

        public ATV31OperatePanelDataProvider(ParametersManagerBrick parametersManager, bool userIsObserver)
        {
            // The model is looked up once here. Groups are looked up again on each use, so changes
            // made to a group between requests are seen.
            model = parametersManager.GetModel(deviceModelName);
            this.userIsObserver = userIsObserver;
        }

        /// <summary>
        /// Gets or sets the presenter that the drive's updates are sent to.
        /// </summary>
        public HMIPresenter Presenter { get; set; }

        public UiResponseMessage[] ProcessRequests(UiRequestMessage[] requests)
        {
            // The responses line up with the requests by index. A request that is none of the
            // three handled types leaves null in its slot.
            UiResponseMessage[] responses = new UiResponseMessage[requests.Length];
            for (int i = 0; i < requests.Length; i++)
            {
                GetInfoRqst getInfo = requests[i] as GetInfoRqst;
                SetInfoRqst setInfo = requests[i] as SetInfoRqst;
                PerformActionRqst action = requests[i] as PerformActionRqst;
                if (getInfo != null)
                {
                    responses[i] = new GetInfoRsp { Value = GetInfo(getInfo.InfoId) };
                }
                else if (setInfo != null)
                {
                    responses[i] = new SetInfoRsp { Success = true };
                }
                else if (action != null)
                {
                    responses[i] = new PerformActionRspExt { Result = PerformAction(action.ActionId, action.Arguments) };
                }
            }
            return responses;
        }

        /// <summary>
        /// Each panel-initialising id also registers the rows it returns, so those rows get pushed
        /// updates from then on. An unknown id gives null.
        /// </summary>
        private object GetInfo(string infoId)
        {
            switch (infoId)
            {
                case "Initialize":
                    return userIsObserver;
                case "InitializeMonitoringPanel":
                    // This group holds only what the add and unregister actions below have put in
                    // or taken out, so the monitoring area is rebuilt from that list.
                    return CreateRows(monitoringParameterControlID, model.GetGroup(OperateMonitoringGroup).GetParameters());
                case "InitializeSettingPanel":
                    // Only settings whose OperateVisible attribute is true are listed; a setting
                    // without the attribute is left out.
                    return CreateRows(settingParameterControlID, model.GetGroup(SettingGroup).GetParameters().FindAll(IsOperateVisible));
                case "InitializeIOPanel":
                    return CreateRows(IOParameterControlID, model.GetGroup(IOGroup).GetParameters());
                default:
                    return null;
            }
        }

        private object PerformAction(string actionId, object arguments)
        {
            switch (actionId)
            {
                case "MonitoringAddButtonClick":
                    // Ids found in neither group are dropped without error, so the rows returned
                    // can be fewer than the ids that were sent.
                    List<IParameter> monitored = Find((List<string>)arguments, MonitoringGroup, SPDGroup);
                    monitored.ForEach(model.GetGroup(OperateMonitoringGroup).Add);
                    return CreateRows(monitoringParameterControlID, monitored);
                case "SettingAddButtonClick":
                    List<IParameter> settings = Find((List<string>)arguments, SettingGroup);
                    // Setting OperateVisible to true makes the setting appear again the next time
                    // the setting panel is initialised.
                    settings.ForEach(parameter => parameter.GetAttribute(OperateVisibleAttributeName).ChangeFrom(this, true));
                    return CreateRows(settingParameterControlID, settings);
                case "settingParamControl_Validated":
                    // The arguments are { parameter code, entered text }.
                    object[] entry = (object[])arguments;
                    IParameter edited = model.GetGroup(SettingGroup).GetParameter((string)entry[0]);
                    // When the entry is rejected the stored value stays unchanged, but the row is
                    // still refreshed and returned with the old value, so the panel drops the
                    // rejected entry.
                    string accepted = Accept(edited, (string)entry[1]);
                    if (accepted != null)
                    {
                        // The text is stored without its unit, because Accept has already removed
                        // it.
                        edited.GetAttribute("Value").ChangeFrom(this, accepted);
                    }
                    SendValue(edited);
                    // The reply is the stored value with its unit, such as "50.0 Hz" for the value
                    // "50.0" and the unit "Hz".
                    return WithUnit(edited, Text(edited, "Value"));
                case "numUpDown_OnIncrement":
                    // Stepping only returns text; it never writes the model.
                    return Step((object[])arguments, 1);
                case "numUpDown_OnDecrement":
                    return Step((object[])arguments, -1);
                case "GetSafetyMessage":
                    IParameter entered = model.GetGroup(SettingGroup).GetParameter((string)arguments);
                    string message = Text(entered, "SafetyMessage");
                    // An empty or missing SafetyMessage means no dialog is shown.
                    if (message.Length == 0)
                    {
                        return null;
                    }
                    // The reply holds the code, two button texts, and then the message, title and
                    // type.
                    return new object[] { entered.Id, "Close", "OK", new object[] { message, Text(entered, "SafetyTitle"), Text(entered, "SafetyType") } };
                case "UnRegisterMonitoringParametersEvents":
                    Find(new List<string> { (string)arguments }, OperateMonitoringGroup).ForEach(model.GetGroup(OperateMonitoringGroup).Remove);
                    // Removing the id stops SendValue from pushing to this row. The parameter also
                    // leaves the monitoring group, so the next initialisation does not list it.
                    registeredRows.Remove(monitoringParameterControlID + arguments);
                    return null;
                case "UnRegisterSettingParametersEvents":
                    // OperateVisible set to false keeps the setting out of the next setting panel.
                    Find(new List<string> { (string)arguments }, SettingGroup).ForEach(parameter => parameter.GetAttribute(OperateVisibleAttributeName).ChangeFrom(this, false));
                    registeredRows.Remove(settingParameterControlID + arguments);
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The value text the parameter takes for an entry: one of its items, or a number within its
        /// range, its unit left out; null for any other entry.
        /// </summary>
        private static string Accept(IParameter parameter, string text)
        {
            List<string> items = Items(parameter);
            if (items.Count > 0)
            {
                // An enumerated parameter takes only an exact, case-sensitive match with one of
                // its items.
                return items.Contains(text) ? text : null;
            }
            double value;
            // Both bounds are inclusive. Text that does not parse, after its unit is removed, is
            // rejected.
            if (!double.TryParse(SpinEditControl.GetValueWithoutUnit(text), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || value < Number(parameter, "Min") || value > Number(parameter, "Max"))
            {
                return null;
            }
            // The accepted number is rounded to the Step's decimals: with Step "0.1", the entry
            // "12.34" is stored as "12.3". The range check is made before this rounding.
            return Format(parameter, value);
        }

        /// <summary>
        /// The entry { code, text } moved one step up or down, kept within the parameter's range; an
        /// entry that is not a number moves from the parameter's value.
        /// </summary>
        private string Step(object[] entry, int direction)
        {
            IParameter parameter = model.GetGroup(SettingGroup).GetParameter((string)entry[0]);
            double value;
            if (!double.TryParse(SpinEditControl.GetValueWithoutUnit((string)entry[1]), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                // When the entry is not a number, the step starts from the stored value.
                value = Number(parameter, "Value");
            }
            // The value is clamped into [Min, Max] after the step. With Min 0, Max 100 and Step
            // 0.5, the entry "99.8" stepped up gives 100.3, which is clamped to 100 and formatted
            // as "100.0".
            value = Math.Max(Number(parameter, "Min"), Math.Min(Number(parameter, "Max"), value + direction * Number(parameter, "Step")));
            return WithUnit(parameter, Format(parameter, value));
        }

        private static double Number(IParameter parameter, string attributeName)
        {
            // A missing attribute gives an empty string, which double.Parse rejects with a
            // FormatException.
            return double.Parse(Text(parameter, attributeName), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value with as many decimals as the parameter's step has.
        /// </summary>
        private static string Format(IParameter parameter, double value)
        {
            string step = Text(parameter, "Step");
            // The decimals are the characters after the first '.' of the Step text: "0.01" gives 4
            // - 1 - 1 = 2, so the format is "F2", and "1" gives 0.
            int decimals = step.Contains(".") ? step.Length - step.IndexOf('.') - 1 : 0;
            return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sends the parameter's value to each row on the panel that shows it.
        /// </summary>
        private void SendValue(IParameter parameter)
        {
            List<UiEventMessage> events = new List<UiEventMessage>();
            // IO rows are never pushed updates; only monitoring and setting rows are checked.
            foreach (string prefix in new[] { monitoringParameterControlID, settingParameterControlID })
            {
                if (registeredRows.Contains(prefix + parameter.Id))
                {
                    // The event carries the whole row rebuilt from the current attributes, not
                    // just the value.
                    events.Add(new EventInfo { InfoId = prefix + parameter.Id, Value = CreateInfo(prefix, parameter) });
                }
            }
            // Without a presenter, or with no registered row for this parameter, nothing is sent
            // and no error is raised.
            if (Presenter != null && events.Count > 0)
            {
                Presenter.SetMessagesFromExternal(events.ToArray());
            }
        }

        /// <summary>
        /// The parameters of those Ids found in the first of the groups that holds each.
        /// </summary>
        private List<IParameter> Find(List<string> ids, params string[] groups)
        {
            List<IParameter> found = new List<IParameter>();
            // The result follows the order of the ids, and a repeated id gives a repeated
            // parameter. The break stops at the first group that holds the id.
            foreach (string id in ids)
            {
                foreach (string group in groups)
                {
                    IParameter parameter = model.GetGroup(group).GetParameter(id);
                    if (parameter != null)
                    {
                        found.Add(parameter);
                        break;
                    }
                }
            }
            return found;
        }

        private static bool IsOperateVisible(IParameter parameter)
        {
            return Flag(parameter, OperateVisibleAttributeName);
        }

        /// <summary>
        /// The attribute's truth, false when the parameter has no such attribute.
        /// </summary>
        private static bool Flag(IParameter parameter, string attributeName)
        {
            IAttribute attribute = parameter.GetAttribute(attributeName);
            return attribute != null && attribute.AsBoolean();
        }

        private Dictionary<string, ParameterControlInfo> CreateRows(string prefix, IEnumerable<IParameter> parameters)
        {
            Dictionary<string, ParameterControlInfo> rows = new Dictionary<string, ParameterControlInfo>();
            foreach (IParameter parameter in parameters)
            {
                ParameterControlInfo info = CreateInfo(prefix, parameter);
                // Rows are keyed by row id, so a parameter listed twice keeps one row. Adding an
                // id that is already registered changes nothing.
                rows[info.Id] = info;
                registeredRows.Add(info.Id);
            }
            return rows;
        }

        private static ParameterControlInfo CreateInfo(string prefix, IParameter parameter)
        {
            ParameterControlInfo info = new ParameterControlInfo();
            info.Id = prefix + parameter.Id;
            info.paramCodeText = parameter.Id;
            info.paramLongLabelText = Text(parameter, "LongLabel");
            info.paramValue = WithUnit(parameter, Text(parameter, "Value"));
            info.paramReadOnly = Flag(parameter, "ReadOnly");
            info.gettingOffParam = Flag(parameter, "GettingOff");
            info.EnumItems = Items(parameter);
            // Any item in the Items attribute gives a combo box; otherwise the row uses an up-down
            // editor.
            info.ValueControlType = info.EnumItems.Count > 0 ? ValueControlType.ComboBox : ValueControlType.UpDown;
            info.paramAssignment = Text(parameter, "Assignment");
            // Only IO rows can be marked as removed, and only when their Assignment text is empty.
            info.paramAssignmentRemoved = prefix == IOParameterControlID && info.paramAssignment.Length == 0;
            // The input counts as active only when the value text is exactly "1"; "1.0" or "true"
            // give 0.
            info.LIActivateState = Text(parameter, "Value") == "1" ? 1 : 0;
            info.paramAssignmentState = info.LIActivateState == 1 ? ACTIVE_STATE : Resources.INACTIVE_STATE;
            return info;
        }

        /// <summary>
        /// The attribute's text, or an empty string when the parameter has no such attribute.
        /// </summary>
        private static string Text(IParameter parameter, string attributeName)
        {
            IAttribute attribute = parameter.GetAttribute(attributeName);
            return attribute == null ? string.Empty : attribute.AsString();
        }

        private static List<string> Items(IParameter parameter)
        {
            // Items are separated by '|', and empty pieces are dropped: "A||B|" gives ["A", "B"].
            // A parameter without Items gives an empty list.
            return new List<string>(Text(parameter, "Items").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private static string WithUnit(IParameter parameter, string value)
        {
            string unit = Text(parameter, "Unit");
            // A single space separates the value from its unit. With no unit, the value is
            // returned unchanged.
            return unit.Length == 0 ? value : value + " " + unit;
        }
    }
}
