/*
 * Defines the bindable node used by a WPF device tree, plus a static holder for checked nodes and
 * their ids. Each property setter stores its value and raises change notification by name, so
 * bound views refresh. Device nodes count their camera descendants and the online ones among them,
 * and TextAttached formats these counts as "[online/total]". Checking a device node notifies the
 * owning tree control and then passes the same non-null state down to every child. Setting
 * Expanded to true runs child creation through the node's own PropertyChanged handler while
 * ChildrenCreated is false.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace WELTEVIA.Controls.DeviceTree
{
    public class TreeNode : BindableBase
    {
        /// <summary>
        /// Total camera count under a device node. It is only rewritten as a side effect of reading
        /// OnLineCount, so Count holds the result of the last such read.
        /// </summary>
        int _count = 0;
        ModelTypes _modelTypes;
        /// <summary>
        /// Unknown marks a camera as offline in the online count, so new camera nodes start out
        /// counted as offline.
        /// </summary>
        NetTypes _netTypes = NetTypes.Unknown;
        string _text;
        string _id = null;
        string icon;
        object _objValue = null;
        Visibility _listeningIconVis = Visibility.Collapsed;
        string _textAttached;
        /// <summary>
        /// Fallback brush returned by both brush helpers when no model type or device state
        /// matches.
        /// </summary>
        SolidColorBrush normal = new SolidColorBrush(Color.FromRgb(35, 175, 255));
        string _iconColor = "#0094ff";
        Brush _nodeBrush;
        VisualBrush _nodeIcon;
        /// <summary>
        /// Owning tree control. When set, every IsChecked change is also reported to it.
        /// </summary>
        public UCDeviceTree DeviceTree = null;
        ObservableCollection<TreeNode> _children = new ObservableCollection<TreeNode>();
        //所有车辆
        ObservableCollection<TreeNode> _allVehicleNodes = new ObservableCollection<TreeNode>();
        /// <summary>
        /// The node listens to its own notifications so that a change to Expanded can trigger
        /// CreateChildrenTree.
        /// </summary>
        public TreeNode()
        {
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(TreeNode_PropertyChanged);
        }
        public NetTypes NetTypes
        {
            get
            {
                return _netTypes;
            }
            set
            {
                _netTypes = value;
                this.OnPropertyChanged("NetTypes");
            }
        }
        /// <summary>
        /// Non-device nodes return 0 and leave _count as it was. For example, a device with 3
        /// direct cameras (2 with known NetTypes) and one child device holding 2 cameras (1 known)
        /// gives Sum 3 and _count 5. No change notification is raised for this value.
        /// </summary>
        public int OnLineCount
        {

            get
            {
                // A struct passed by ref, so every recursive call adds to the same Sum instead of
                // to a copy.
                OnlineCounter counter;
                counter.Node = this;
                counter.Sum = 0;
                if (this.ModelTypes != ModelTypes.Device) return counter.Sum;
                // Assigning here rather than adding resets the total on each read, because
                // CountDescendants adds to it with +=.
                this._count = Children.Count(d => d.ModelTypes == ModelTypes.Camera);
                counter.Sum = Children.Count(d => d.ModelTypes == ModelTypes.Camera && (d.NetTypes) != NetTypes.Unknown);
                var nex = Children.Where(d => d.ModelTypes == ModelTypes.Device);
                CountDescendants(nex, ref counter);
                return counter.Sum;
            }
        }
        /// <summary>
        /// Returns 0 until OnLineCount has been read at least once.
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
        }
        public int ChannelIndex { get; set; }
        public ModelTypes ModelTypes
        {
            get { return _modelTypes; }
            set
            {
                _modelTypes = value;
                OnPropertyChanged("ModelTypes");
            }
        }
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }
        public string ID
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }
        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }
        public object ObjValue
        {
            get { return _objValue; }
            set
            {
                _objValue = value;
                OnPropertyChanged("ObjValue");
            }
        }
        /// <summary>
        /// The getter never returns a stored value: it gives "" for non-device nodes and recomputes
        /// the text for devices. Setting this property therefore only acts as a signal for bindings
        /// to read fresh counts.
        /// </summary>
        public string TextAttached
        {
            get
            {
                if (this.ModelTypes != ModelTypes.Device) return "";
                // C# evaluates format arguments from left to right, so OnLineCount refreshes
                // _count before Count reads it.
                _textAttached = string.Format("[{0}/{1}]", this.OnLineCount, this.Count);
                return _textAttached;
            }
            set
            {
                _textAttached = value;
                OnPropertyChanged("TextAttached");
            }
        }
        public Brush NodeBrush
        {
            get { return _nodeBrush; }
            set
            {
                _nodeBrush = value;
                OnPropertyChanged("NodeBrush");
            }
        }
        public VisualBrush NodeIcon
        {
            get { return _nodeIcon; }
            set
            {
                _nodeIcon = value;
                OnPropertyChanged("NodeIcon");
            }
        }
        public Visibility ListeningIconVis
        {
            get { return _listeningIconVis; }
            set
            {
                _listeningIconVis = value;
                OnPropertyChanged("ListeningIconVis");
            }
        }
        public string IconColor
        {
            get { return _iconColor; }
            set
            {
                _iconColor = value;
                OnPropertyChanged("IconColor");
            }
        }

        public bool ChildrenCreated { get; set; }
        /// <summary>
        /// Replacing the collection raises "Children". Edits made inside the collection are
        /// reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<TreeNode> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
                OnPropertyChanged("Children");
            }
        }
        public ObservableCollection<TreeNode> AllVehicleNodes
        {
            get
            {
                return _allVehicleNodes;
            }
            set
            {
                _allVehicleNodes = value;
                OnPropertyChanged("AllVehicleNodes");
            }
        }
        bool _expanded = false;
        public bool Expanded
        {
            get
            {
                return _expanded;
            }
            set
            {
                _expanded = value;
                OnPropertyChanged("Expanded");
            }
        }

        bool _showCheckBox = false;//是否显示复选框
        public bool ShowCheckBox
        {
            get { return _showCheckBox; }
            set
            {
                _showCheckBox = value;
                OnPropertyChanged("ShowCheckBox");
            }
        }
        /// <summary>
        /// Derived from ShowCheckBox each time it is read. It raises no notification of its own.
        /// </summary>
        public Visibility CheckBoxVisibility
        {
            get { return ShowCheckBox ? Visibility.Visible : Visibility.Collapsed; }
        }
        public event EventHandler<TreeNode> CheckedChanged;
        bool? _isChecked = false;
        /// <summary>
        /// The equality check returns before any notification when the value is unchanged, which
        /// also ends the cascade at children that already hold the value.
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                try
                {
                    if (_isChecked == value) return;
                    _isChecked = value;
                    this.OnPropertyChanged("IsChecked");

                    // The order of steps is: store the value, notify bindings, raise
                    // CheckedChanged, report to DeviceTree, then cascade to children.
                    CheckedChanged?.Invoke(this, this);
                    if (this.DeviceTree != null)
                    {
                        this.DeviceTree.RaiseNodeCheckedEvent(this);
                    }
                    // A null (indeterminate) state is not pushed down. Child devices repeat the
                    // cascade through their own setter, so it reaches the whole subtree, and each
                    // child raises its own events.
                    if (value != null && this.ModelTypes == ModelTypes.Device)
                    {
                        foreach (var c in Children)
                            c.IsChecked = value;
                    }


                }
                catch (Exception ex)
                {
                }
            }
        }

        bool _isSelected = false;//是否选中
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        Visibility _visibility = Visibility.Collapsed;
        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        ContextMenu _contextMenu;
        public ContextMenu ContextMenu
        {
            get { return _contextMenu; }
            set
            {
                _contextMenu = value;
                OnPropertyChanged("ContextMenu");
            }
        }

        /// <summary>
        /// Acts only on the "Expanded" property, and only when it becomes true while
        /// ChildrenCreated is false. Errors are logged rather than rethrown.
        /// </summary>
        void TreeNode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Expanded")
                {
                    if (Expanded && !ChildrenCreated)
                    {
                        CreateChildrenTree();
                    }
                }
            }
            catch (Exception ex) { VSBase.Log.Logger.Exp(ex); }
        }
        void ModelPropertyChangedEventProc(object sender, PropertyChangedEventArgs e)
        {

        }

        void CreateChildrenTree()
        {
        }

        /// <summary>
        /// Picks a brush for a model. A null model gives Silver. A vehicle with a device uses that
        /// device's state, and a vehicle without one gives OrangeRed. A camera with lost video
        /// gives Silver, and otherwise one without a DVR falls through to the fallback brush. A
        /// handled event gives Silver and an unhandled one gives Red.
        /// </summary>
        Brush GetBrushOfModel(BaseModel model)
        {
            if (model == null) return Brushes.Silver;
            if (model.ModelType == ModelTypes.Vehicle)
            {
                Vehicle vc = model as Vehicle;
                if (vc != null)
                {
                    if (vc.Device != null)
                    {
                        return GetBrushByDevice(vc.Device);
                    }
                    return Brushes.OrangeRed;
                }
            }
            else if (model.ModelType == ModelTypes.Device)
            {
                return GetBrushByDevice(model as Device);
            }
            else if (model.ModelType == ModelTypes.Camera)
            {
                VideoChannel chn = model as VideoChannel;
                if (chn.VideoLost) return Brushes.Silver;
                if (chn.DVR != null)
                {
                    if (chn.DVR.State == DeviceStates.Offline)
                    {
                        // The as cast yields null when the application resource is not a Brush.
                        return Application.Current.Resources["OfflineBrush"] as Brush;
                    }
                    return Application.Current.Resources["OnlineBrush"] as Brush;
                }
            }
            else if (model.ModelType == ModelTypes.EventInfo)
            {
                EventInfo eventInfo = model as EventInfo;
                if (eventInfo.Handled)
                {
                    return Brushes.Silver;
                }
                return Brushes.Red;
            }
            return normal;
        }
        /// <summary>
        /// A null device is treated as offline. States other than Alarm, Online and Offline get the
        /// fallback brush.
        /// </summary>
        Brush GetBrushByDevice(Device dev)
        {
            if (dev == null) return Application.Current.Resources["OfflineBrush"] as Brush;
            if (dev.State == DeviceStates.Alarm)
            {
                return Application.Current.Resources["AlarmBrush"] as Brush;
            }
            else if (dev.State == DeviceStates.Online)
            {
                return Application.Current.Resources["OnlineBrush"] as Brush;
            }
            else if (dev.State == DeviceStates.Offline)
            {
                return Application.Current.Resources["OfflineBrush"] as Brush;
            }
            return normal;
        }
        internal void RefreshState()
        {
        }
        /// <summary>
        /// Accumulator for the recursive online count. Sum is the running total of online cameras.
        /// </summary>
        private struct OnlineCounter
        {
            public TreeNode Node;
            public int Sum;
        }
        /// <summary>
        /// For each node that has children, adds its camera children to the root's _count and its
        /// online cameras to counter.Sum, then recurses into its device children only. Nodes
        /// without children add nothing. The recursion depth equals the nesting depth of devices.
        /// </summary>
        void CountDescendants(IEnumerable<TreeNode> nodes, ref OnlineCounter counter)
        {
            foreach (var node in nodes)
            {
                if (node.Children.Count > 0)
                {
                    this._count += node.Children.Count(d => d.ModelTypes == ModelTypes.Camera);
                    counter.Sum += node.Children.Count(d => d.ModelTypes == ModelTypes.Camera && (d.NetTypes) != NetTypes.Unknown);
                    CountDescendants(node.Children.Where(c => c.ModelTypes == ModelTypes.Device), ref counter);
                }
            }
        }
    }

    /// <summary>
    /// Static lists shared across the process. Nothing in this class fills them or keeps the two
    /// lists matched.
    /// </summary>
    public static class RuntimeLive
    {
        //通道树选中的记录集合
        public static List<TreeNode> TreeNodesChecked = new List<TreeNode>();
        //通道树选中的ID集合
        public static List<string> TreeNodesCheckedIds = new List<string>();
    }
}
