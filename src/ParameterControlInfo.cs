using System.Collections.Generic;

namespace ATV31OperateCommonUtilities
{
    /// <summary>
    /// The editor a setting row shows for its value.
    /// </summary>
    public enum ValueControlType
    {
        ComboBox,
        UpDown
    }

    /// <summary>
    /// What one row of the operate panel shows of a parameter: a monitored value, a setting or a
    /// logic input terminal.
    /// </summary>
    public class ParameterControlInfo
    {
        /// <summary>
        /// The row's name on the panel: its area's prefix plus the parameter code.
        /// </summary>
        public string Id { get; set; }

        public string paramCodeText { get; set; }

        public string paramLongLabelText { get; set; }

        /// <summary>
        /// The value with its unit, such as "50.0 Hz", or the selected item of an enumeration.
        /// </summary>
        public string paramValue { get; set; }

        public bool paramReadOnly { get; set; }

        public bool gettingOffParam { get; set; }

        public List<string> EnumItems { get; set; }

        public ValueControlType ValueControlType { get; set; }

        public string paramAssignment { get; set; }

        public string paramAssignmentState { get; set; }

        /// <summary>
        /// True for a logic input that has lost its assignment: its row leaves the panel.
        /// </summary>
        public bool paramAssignmentRemoved { get; set; }

        /// <summary>
        /// 1 while the logic input is active, 0 otherwise.
        /// </summary>
        public int LIActivateState { get; set; }
    }
}
