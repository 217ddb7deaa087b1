// Stand-in for the commercial tree control: a flat list of nodes, each drawn in its own text
// colour, selected on mouse-down (several with Ctrl or Shift under MultiSelectAll), scrolled to on
// EnsureVisible, raising AfterSelect and DoubleClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Drawing
{
    public class BrushInfo
    {
        public BrushInfo(Color backColor)
        {
            BackColor = backColor;
        }

        public Color BackColor { get; private set; }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    public enum TreeSelectionMode
    {
        Single,
        MultiSelectAll
    }

    public class TreeNodeAdvStyleInfo
    {
        public bool EnsureDefaultOptionedChild { get; set; }
    }

    public class StyleNamePair
    {
        /// <summary>
        /// This stub drops both the name and the style it is given, while Syncfusion's
        /// StyleNamePair keeps them as its Name and Style.
        /// </summary>
        public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
        {
        }
    }

    public class TreeNodeAdv
    {
        /// <summary>
        /// Empty: the node is drawn in its tree's ForeColor.
        /// </summary>
        public Color TextColor { get; set; }

        public string Text { get; set; }

        public TreeViewAdv TreeView { get; internal set; }

        /// <summary>
        /// Always null: the list is flat, every node stands at the top.
        /// </summary>
        public TreeNodeAdv Parent
        {
            get { return null; }
        }

        /// <summary>
        /// A node of a flat list is shown whenever it is in a tree.
        /// </summary>
        public bool IsVisible
        {
            get { return TreeView != null; }
        }

        /// <summary>
        /// A node of a flat list has no children to expand: it is brought into view.
        /// </summary>
        public void ExpandAll()
        {
            if (TreeView != null)
            {
                TreeView.EnsureVisible(this);
            }
        }
    }

    public class TreeNodeAdvCollection : Collection<TreeNodeAdv>
    {
        private readonly TreeViewAdv owner;

        internal TreeNodeAdvCollection(TreeViewAdv owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, TreeNodeAdv item)
        {
            item.TreeView = owner;
            base.InsertItem(index, item);
            owner.NodesChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.NodesChanged();
        }
    }

    public class TreeViewAdv : ScrollableControl, ISupportInitialize
    {
        private readonly List<TreeNodeAdv> selectedNodes = new List<TreeNodeAdv>();
        private TreeNodeAdv anchorNode;

        public TreeViewAdv()
        {
            Nodes = new TreeNodeAdvCollection(this);
            BaseStylePairs = new List<StyleNamePair>();
            HelpTextControl = new Label();
            ToolTipControl = new Label();
            HideSelection = true;
            BackColor = SystemColors.Window;
            AutoScroll = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        public event EventHandler AfterSelect;

        public TreeNodeAdvCollection Nodes { get; private set; }

        public List<StyleNamePair> BaseStylePairs { get; private set; }

        public Label HelpTextControl { get; private set; }

        public Label ToolTipControl { get; private set; }

        public TreeSelectionMode SelectionMode { get; set; }

        public bool HideSelection { get; set; }

        public BrushInfo InactiveSelectedNodeBackground { get; set; }

        public TreeNodeAdv ActiveNode { get; set; }

        public ReadOnlyCollection<TreeNodeAdv> SelectedNodes
        {
            get { return selectedNodes.AsReadOnly(); }
        }

        /// <summary>
        /// The node selected last; setting it selects that node alone.
        /// </summary>
        public TreeNodeAdv SelectedNode
        {
            get { return selectedNodes.Count > 0 ? selectedNodes[selectedNodes.Count - 1] : null; }
            set
            {
                selectedNodes.Clear();
                if (value != null)
                {
                    selectedNodes.Add(value);
                }
                anchorNode = value;
                OnAfterSelect();
            }
        }

        private int RowHeight
        {
            get { return Font.Height + 4; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Scrolls the list so that the node's row is in view.
        /// </summary>
        public void EnsureVisible(TreeNodeAdv node)
        {
            int top = Nodes.IndexOf(node) * RowHeight;
            int scrolled = -AutoScrollPosition.Y;
            if (top < scrolled)
            {
                AutoScrollPosition = new Point(0, top);
            }
            else if (top + RowHeight > scrolled + ClientSize.Height)
            {
                AutoScrollPosition = new Point(0, top + RowHeight - ClientSize.Height);
            }
            Invalidate();
        }

        internal void NodesChanged()
        {
            selectedNodes.RemoveAll(node => !Nodes.Contains(node));
            AutoScrollMinSize = new Size(0, Nodes.Count * RowHeight);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < Nodes.Count; i++)
            {
                TreeNodeAdv node = Nodes[i];
                Rectangle row = new Rectangle(0, i * RowHeight + AutoScrollPosition.Y, ClientSize.Width, RowHeight);
                Color textColor = node.TextColor.IsEmpty ? ForeColor : node.TextColor;
                if (selectedNodes.Contains(node) && (Focused || !HideSelection))
                {
                    Color selection = Focused || InactiveSelectedNodeBackground == null ? SystemColors.Highlight : InactiveSelectedNodeBackground.BackColor;
                    using (Brush brush = new SolidBrush(selection))
                    {
                        e.Graphics.FillRectangle(brush, row);
                    }
                }
                TextRenderer.DrawText(e.Graphics, node.Text, Font, row, textColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }

        /// <summary>
        /// Selects the node under the mouse: alone, or added or removed with Ctrl, or the range from
        /// the last node clicked with Shift, when SelectionMode is MultiSelectAll.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int index = (e.Y - AutoScrollPosition.Y) / RowHeight;
            if (index < 0 || index >= Nodes.Count)
            {
                return;
            }
            TreeNodeAdv node = Nodes[index];
            bool multi = SelectionMode == TreeSelectionMode.MultiSelectAll;
            if (multi && (ModifierKeys & Keys.Shift) == Keys.Shift && anchorNode != null)
            {
                int from = Math.Min(Nodes.IndexOf(anchorNode), index);
                int to = Math.Max(Nodes.IndexOf(anchorNode), index);
                selectedNodes.Clear();
                for (int i = from; i <= to; i++)
                {
                    selectedNodes.Add(Nodes[i]);
                }
                selectedNodes.Remove(node);
                selectedNodes.Add(node);
            }
            else if (multi && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (!selectedNodes.Remove(node))
                {
                    selectedNodes.Add(node);
                }
                anchorNode = node;
            }
            else
            {
                selectedNodes.Clear();
                selectedNodes.Add(node);
                anchorNode = node;
            }
            ActiveNode = node;
            OnAfterSelect();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        private void OnAfterSelect()
        {
            Invalidate();
            if (AfterSelect != null)
            {
                AfterSelect(this, EventArgs.Empty);
            }
        }
    }
}
