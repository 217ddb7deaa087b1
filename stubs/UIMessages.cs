// Stand-in for the frame's UI message library: the request, response and event messages that pass
// between a panel's presenter and its data provider.
using UIMessagesLibrary;

namespace UIMessagesLibrary
{
    /// <summary>
    /// A request sent by a panel's presenter, tagged with the panel's id.
    /// </summary>
    public class UiRequestMessage
    {
        public UiRequestMessage(string panelId)
        {
        }
    }

    /// <summary>
    /// An answer to a request.
    /// </summary>
    public class UiResponseMessage
    {
    }

    /// <summary>
    /// A message sent to a panel without a request.
    /// </summary>
    public class UiEventMessage
    {
    }
}

namespace UIMessagesLibrary.UISpecificMessages
{
    public class GetInfoRqst : UiRequestMessage
    {
        public GetInfoRqst(string panelId) : base(panelId)
        {
        }

        public string InfoId { get; set; }
    }

    public class SetInfoRqst : UiRequestMessage
    {
        public SetInfoRqst(string panelId) : base(panelId)
        {
        }

        public string InfoId { get; set; }

        public object Value { get; set; }
    }

    public class PerformActionRqst : UiRequestMessage
    {
        public PerformActionRqst(string panelId) : base(panelId)
        {
        }

        public string ActionId { get; set; }

        public object Arguments { get; set; }
    }

    public class GetInfoRsp : UiResponseMessage
    {
        public object Value { get; set; }
    }

    public class SetInfoRsp : UiResponseMessage
    {
        public bool Success { get; set; }
    }
}

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// The answer to a PerformActionRqst.
    /// </summary>
    public class PerformActionRspExt : UiResponseMessage
    {
        public object Result { get; set; }
    }
}

namespace KernelInterfaces.ClassMetadata
{
    /// <summary>
    /// A value sent to a panel: InfoId names what changed.
    /// </summary>
    public class EventInfo : UiEventMessage
    {
        public string InfoId { get; set; }

        public object Value { get; set; }
    }
}
