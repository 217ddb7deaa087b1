/*
 * Connects an operate panel to the UI messaging layer, in both directions. Outgoing calls wrap an
 * action or info id in a request tagged with this presenter's panel id, send it, and unwrap the
 * first reply. Incoming event messages are filtered down to EventInfo entries and routed by info
 * id to update methods on the panel. The panel given to the constructor is passed to the base
 * class and also kept here for that routing.
 */
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;
using GUILibraryInterfaces.UIPresenter;
using ATV31OperateCommonUtilities;
using KernelInterfaces.ClassMetadata;
using UIMessagesLibrary;

namespace ATV31OperatePanel
{
    public class ATV31OperatePanelHMIPresenter : HMIPresenter
    {
        /// <summary>
        /// Same panel object handed to the base constructor; kept so incoming events can call its
        /// update methods directly.
        /// </summary>
        private readonly OperatePanel operatePanel;
        public ATV31OperatePanelHMIPresenter(string panelId, OperatePanel operatePanel)
            : base(panelId, operatePanel)
        {
            this.operatePanel = operatePanel;
        }
        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            for (ushort i = 0; i < eventMessages.Length; i++)
            {
                // Exact type comparison, so subclasses of EventInfo and all other message types
                // are skipped.
                if (eventMessages[i].GetType() == typeof(EventInfo))
                {
                    string infoId = ((EventInfo)eventMessages[i]).InfoId;
                    object newValue=((EventInfo)eventMessages[i]).Value;
                    SetEventInfoIdValue(infoId, newValue);
                }
            }

        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }
        /// <summary>
        /// Blocks until the reply arrives and returns Result only when exactly one response came
        /// back as a PerformActionRspExt; otherwise returns null.
        /// </summary>
        public object SendPerformActionRequest(string actionId, object arguments)
        {

            PerformActionRqst request = new PerformActionRqst(panelId);
            request.ActionId = actionId;
            request.Arguments = arguments;

            UiResponseMessage[] responseMessages = SendRequestsSync(new PerformActionRqst[] { request });

            if ((responseMessages != null) && (responseMessages.Length == 1))
            {
                PerformActionRspExt response = responseMessages[0] as PerformActionRspExt;
                if (response != null)
                {
                    return response.Result;
                }
            }
            return null;
        }
        /// <summary>
        /// Unlike the action call, any non-empty reply array is accepted and only the first element
        /// is read; null means no usable GetInfoRsp.
        /// </summary>
        public object SendGetInfoRequest(string infoId)
        {
            GetInfoRqst request = new GetInfoRqst(panelId);
            request.InfoId = infoId;

            UiResponseMessage[] responseMessages = SendRequestsSync(new GetInfoRqst[] { request });

            if ((responseMessages != null) && (responseMessages.Length > 0))
            {
                GetInfoRsp response = responseMessages[0] as GetInfoRsp;
                if (response != null)
                {
                    return response.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the Success flag boxed as an object, or null when no SetInfoRsp came back, so
        /// callers must tell null apart from false.
        /// </summary>
        public object SendSetInfoRequest(string infoId, object arguments)
        {
            SetInfoRqst request = new SetInfoRqst(panelId);
            request.InfoId = infoId;
            request.Value = arguments;

            UiResponseMessage[] responseMessages = SendRequestsSync(new UiRequestMessage[] { request });

            if ((responseMessages != null) && (responseMessages.Length > 0))
            {
                SetInfoRsp response = responseMessages[0] as SetInfoRsp;
                if (response != null)
                {
                    return response.Success;
                }
            }
            return null;
        }
        /// <summary>
        /// Builds the same request as the synchronous version but sends it without waiting and
        /// returns nothing.
        /// </summary>
        public void SendPerformActionRequestAsync(string actionId, object arguments)
        {
            PerformActionRqst request = new PerformActionRqst(panelId);
            request.ActionId = actionId;
            request.Arguments = arguments;
            SendRequestAsync(new PerformActionRqst[] { request });
        }
        private void SetEventInfoIdValue(string infoId, object newValue)
        {
            // Ids are matched as exact, case-sensitive strings; any id not listed falls through to
            // the generic control update at the end.
            if (infoId == "GETTING_OFF")
            {
                operatePanel.ApplyGettingOff(newValue);
            }
            else if (infoId == "SYNC_MODE_CHANGED")
            {
                
                // A value of "NO" reassigns IO first and then updates the label; "YES" only
                // updates the label; any other value changes nothing.
                if (newValue.ToString() == "NO")
                    {
                        operatePanel.UpdateIOAssignment();
                    }
                    if (newValue.ToString() == "YES" || newValue.ToString() == "NO")
                    {
                        operatePanel.UpdateMonitorinStatusLbl(newValue.ToString());
                    }
                
                
                
            }
            else if (infoId == "REFERESH_DRIVE")
            {

                    // The drive refresh event sets the settings label to the value's string form.
                    operatePanel.UpdateSettingPnlStatusLbl(newValue.ToString());

            }
            else
            {
                // Any other id is treated as a control id, and the value is passed to that control
                // unchanged.
                operatePanel.SetControlValue(infoId, newValue);
            }
           
        }
    }
}
