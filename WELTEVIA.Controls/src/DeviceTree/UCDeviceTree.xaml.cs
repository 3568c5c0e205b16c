/*
 * A WPF user control that shows the device tree built by a UCDeviceTreeViewModel, which it holds
 * as its DataContext. It turns mouse input on tree items into NodeClick and NodeDoubleClick events
 * and into drag-and-drop of the item's TreeNode. A press records a start point, and moving 20
 * units past it starts a blocking DoDragDrop, during which an adorner image replaces the cursor.
 * Typing in the search box fills a popup list of matching vehicles. Picking one, or calling
 * FocusVehicle, finds the node's index path among group nodes by name, and findTreeItem then
 * expands each level, realizing virtualized containers so the item can be selected. The tree is
 * built once, on the first Loaded event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using WELTEVIA.Model;


using System.Xml.Serialization;
using System.ComponentModel;

using System.Windows.Threading;
using System.Windows.Automation.Peers;
using WELTEVIA.Fenrolia;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using WELTEVIA.DataCore;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using VSBase.Log;
using VSBase;


namespace WELTEVIA.Controls.DeviceTree
{
    /// <summary>
    /// UCDeviceTree.xaml 的交互逻辑
    /// </summary>
    public partial class UCDeviceTree : UserControl
    {

        /// <summary>
        /// Set only while StartDrag is inside DoDragDrop, so tree_QueryContinueDrag redraws the
        /// drag image only during a drag; null at all other times.
        /// </summary>
        private AdornerLayer _adornerLayer;
        private DispatcherOperation operation;

        internal List<TreeNode> AllNodes = new List<TreeNode>();

        /// <summary>
        /// Assigning ViewModel sets the DataContext, and the view model gets a back reference to
        /// this control. ShowChannel is copied to both the view model and this control. The tree is
        /// not built here but on the first Loaded event.
        /// </summary>
        public UCDeviceTree(bool ShowChannel = true)
        {

            InitializeComponent();

            ViewModel = new UCDeviceTreeViewModel();

            ViewModel.DeviceTree = this;
            // Dragging is on by default, but the per-type flags below default to false, so nodes
            // of those types still refuse to drag until their flag is set.
            IsNodeDragEnable = true;

            ViewModel.ShowChannel = ShowChannel;

            this.ShowChannel = ShowChannel;

            this.Loaded += UCDeviceTree_Loaded;

            
        }

        /// <summary>
        /// Builds once and then unsubscribes, so later Loaded events (WPF raises one each time the
        /// element joins a loaded tree) do not rebuild; call BuildTree to refresh.
        /// </summary>
        void UCDeviceTree_Loaded(object sender, RoutedEventArgs e)
        {
            BuildTree();
             
            this.Loaded -= UCDeviceTree_Loaded;
        }

        /// <summary>
        /// 是否第一次加载
        /// </summary>
        public bool IsFristLoad{get;set;} = true;
        private bool TreeNodeFocus = false;

        /// <summary>
        /// Raised with the clicked TreeViewItem from Node_MouseUp, and with a null element and
        /// MouseButton.Left when RecursionContainPathNode selects a searched node, so handlers must
        /// accept a null first argument.
        /// </summary>
        public event Action<UIElement, TreeNode, MouseButton> NodeClick;
        public event Action<UCDeviceTree, BaseModel, BaseModel> NodeSelectionChanged;
        /// <summary>
        /// Raised by both Node_MouseDblClick and tree_MouseDoubleClick with this control as sender,
        /// after a node that has children has had its expansion toggled.
        /// </summary>
        public event EventHandler<TreeNode> NodeDoubleClick;
        
        /// <summary>
        /// Raised through RaiseNodeCheckedEvent.
        /// </summary>
        public event EventHandler<TreeNode> NodeCheckedChanged;
        

        /// <summary>
        /// 设备树节点能否被拖动
        /// </summary>
        public bool IsNodeDragEnable { get; set; }
        /// <summary>
        /// Checked in StartDrag against the node's ModelTypes; nodes of types none of these flags
        /// cover drag whenever IsNodeDragEnable is true.
        /// </summary>
        public bool FleetNodeDragable { get; set; }
        public bool VehicleNodeDragable { get; set; }
        public bool ChannelNodeDragable { get; set; }

        public bool ShowCheckBoxDevice { get; set; }
        public bool ShowCheckBoxChannel { get; set; }
        public bool ShowCheckBoxDeviceGroup { get; set; }

        public bool ShowChannel{get;set;}

        /// <summary>
        /// The vehicle and channel menus are attached to a TreeViewItem lazily in
        /// tree_PreviewMouseDown, on its first press, and only when it has no menu yet.
        /// </summary>
        public ContextMenu FleetContextMenu { get; set; }
        public ContextMenu VehicleContextMenu { get; set; }
        public ContextMenu ChannelContextMenu { get; set; }

        
        /// <summary>
        /// Backed by DataContext: if the DataContext is replaced by anything else, this returns
        /// null, which BuildTree checks for.
        /// </summary>
        public UCDeviceTreeViewModel ViewModel
        {
            get { return this.DataContext as UCDeviceTreeViewModel; }
            private set { this.DataContext = value; }
        }

        #region searchUI关闭打开事件回调方法

        /// <summary>
        /// 关闭searchUI事件回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchUI_CloseSearch(object sender, EventArgs e)
        {
            try
            {
                // Shows again the tree that searchUI_OpenSearch collapsed.
                tree.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 打开searchUI事件回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchUI_OpenSearch(object sender, EventArgs e)
        {
            try
            {
                // Collapsed, unlike Hidden, gives up the tree's layout space while the search UI
                // is open.
                tree.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion


        #region 设备树拖拽事件
        /// <summary>
        /// Turns off the system drag cursors and hides the mouse cursor, so during a drag the only
        /// pointer shown is the DragDropAdorner image added in StartDrag.
        /// </summary>
        private void tree_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            try
            {
                //设置成自定义的光标  
                e.UseDefaultCursors = false;
                Mouse.SetCursor(Cursors.None);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Fires repeatedly while DoDragDrop runs; _adornerLayer is non-null only inside
        /// StartDrag's DoDragDrop call, so outside a drag this does nothing.
        /// </summary>
        private void tree_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                if (_adornerLayer != null)//这样写主要解决拖动非常快时iamge跟不上的情况  
                {
                    _adornerLayer.Update();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Window-relative position of the last press (GetPosition(null)). The default (0,0)
        /// doubles as 'no press recorded', so tree_MouseMove ignores moves until a press sets it.
        /// </summary>
        Point _startPoint = new Point();
        /// <summary>
        /// True while StartDrag is inside DoDragDrop, which keeps the mouse-move path from starting
        /// a second drag.
        /// </summary>
        bool _isDragging = false;
        /// <summary>
        /// Set by either mouse-down handler; cleared on mouse up or once a drag has been started.
        /// </summary>
        bool _isMouseDowned = false;

        /// <summary>
        /// Starts a drag once the left button is held and the pointer has moved at least 20 units
        /// on either axis from the press point. Example: a press at (100,100) and the pointer now
        /// at (110,125) gives dx 10 and dy 25, so the drag starts; at (110,115) both are under 20
        /// and it keeps waiting.
        /// </summary>
        private void tree_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                    return;
                if (!IsNodeDragEnable)
                    return;
                if (_isMouseDowned && !_isDragging)
                {
                    Point position = e.GetPosition(null);
                    double minHorizonMoveDistance = 20;
                    double minVerticalMoveDistance = 20;
                    double dxCenter = Math.Abs(position.X - _startPoint.X);
                    double dyCenter = Math.Abs(position.Y - _startPoint.Y);

                    // A press exactly at the window origin cannot be told apart from no press, so
                    // it never starts a drag.
                    if (_startPoint.X == 0 && _startPoint.Y == 0)
                    {
                        return;
                    }

                    if (dxCenter < minHorizonMoveDistance && dyCenter < minVerticalMoveDistance)
                    {
                        return;
                    }
                    // The item is found at the current pointer position, not at the press point,
                    // so the dragged node is whatever lies under the cursor once the threshold is
                    // crossed.
                    Point mousePoint = e.GetPosition(tree);
                    HitTestResult result = VisualTreeHelper.HitTest(tree, mousePoint);
                    if (result == null)
                        return;
                    var i = VSBase.Helper.GetParentObject<TreeViewItem>(result.VisualHit, "");
                    if (i == null)
                    {
                        return;
                    }
                    TreeNode xx = i.DataContext as TreeNode;
                    // StartDrag returns only after the drop ends; resetting here means a new press
                    // is needed before another drag.
                    StartDrag(i);
                    _startPoint = new Point();
                    _isMouseDowned = false;
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Runs for every mouse button before the item's own handlers, so a right press also
        /// selects the item under the pointer and arms a drag start. A press that is not over a
        /// TreeViewItem, or is over one whose data is not a TreeNode, leaves the drag state
        /// untouched.
        /// </summary>
        private void tree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePoint = e.GetPosition(tree);
            HitTestResult result = VisualTreeHelper.HitTest(tree, mousePoint);
            if (result == null)
                return;
            var i = VSBase.Helper.GetParentObject<TreeViewItem>(result.VisualHit, "");
            if (i == null)
            {
                return;
            }
            TreeNode xx = i.DataContext as TreeNode;
            if (xx == null)
                return;
            // Menus are assigned only to nodes whose NetTypes is not Inside, and an item keeps the
            // first menu it gets.
            if (i.ContextMenu == null && xx.NetTypes != NetTypes.Inside && (( xx.ModelTypes) == ModelTypes.Camera))
                i.ContextMenu = ChannelContextMenu;
            else if (i.ContextMenu == null && xx.NetTypes != NetTypes.Inside && xx.ModelTypes == ModelTypes.Vehicle)
                i.ContextMenu = VehicleContextMenu;
            i.IsSelected = true;
            _startPoint = e.GetPosition(null);
            _isMouseDowned = true;
        }

        /// <summary>
        /// Disarms the drag until the next press.
        /// </summary>
        private void tree_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDowned = false;
            _startPoint = new Point();
            Console.WriteLine("END");
        }
        /// <summary>
        /// 设备树节点显示区域被鼠标双击时回调事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Node_MouseDblClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Every nested TreeViewItem receives the same double-click. Comparing this item's
                // node with the DataContext inherited by the element actually clicked lets only
                // the innermost item act.
                TreeViewItem tvi = sender as TreeViewItem;
                TreeNode tn = tvi.DataContext as TreeNode;
                if (tn == (e.OriginalSource as FrameworkElement).DataContext)
                {
                    //当树节点有子节点时，展开或闭合树节点，并引发双击事件
                    if (tn.Children.Count > 0)
                    {
                        tn.Expanded = !tn.Expanded;
                    }
                    if (NodeDoubleClick != null)
                    {
                        NodeDoubleClick(this, tn);
                    }

                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 鼠标放开时事件处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Node_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Uses the same innermost-item test as Node_MouseDblClick. The null-conditional
                // makes a source that is not a FrameworkElement compare as null, so such releases
                // are ignored by any item that has a node.
                TreeViewItem tvi = sender as TreeViewItem;
                TreeNode tn = tvi.DataContext as TreeNode;
                if (tn == (e.OriginalSource as FrameworkElement)?.DataContext)
                {
                    //放开右键时选中节点，分组节点不引发点击事件
                    if (e.ChangedButton == MouseButton.Right)
                    {
                        // The item is selected on release only for the right button, and a Fleet
                        // node stops here only for that button; a left release on a Fleet node
                        // still reaches NodeClick.
                        tvi.IsSelected = true;

                        if (tn.ModelTypes == ModelTypes.Fleet)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    NodeClick?.Invoke(tvi, tn, e.ChangedButton);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>  
        /// 启用拖动操作  
        /// </summary>  
        /// <param name="item"></param>  
        private void StartDrag(TreeViewItem item)
        {
            try
            {
                TreeNode tn = item.DataContext as TreeNode;

                // The drag flags are checked per node type. The tree shows each vehicle as its
                // device's node (ModelTypes.Device), so VehicleNodeDragable tests that type.
                if (tn == null)
                    return;
                else if (!FleetNodeDragable && tn.ModelTypes == ModelTypes.Fleet)
                {
                    return;
                }
                else if (!VehicleNodeDragable && tn.ModelTypes == ModelTypes.Device)
                {
                    return;
                }
                else if (!ChannelNodeDragable && tn.ModelTypes == ModelTypes.Camera)
                {
                    return;
                }
                // Stays true for the whole DoDragDrop call, so tree_MouseMove cannot start a
                // nested drag.
                _isDragging = true;
                item.IsSelected = true;
                if (tn != null)
                {
                    // The TreeNode itself is the payload; a drop target reads it back from the
                    // DataObject using the node's type as the format.
                    DataObject data = new DataObject(tn); //后台数据  

                    // The drag image is built from the element named Bd inside the item's
                    // template.
                    Border bd = VSBase.Helper.GetChildObject<Border>(item, "Bd");

                    DragDropAdorner da = new DragDropAdorner(bd);
                    _adornerLayer = AdornerLayer.GetAdornerLayer(tree);
                    _adornerLayer.Add(da);

                    DragDropEffects de = DragDropEffects.All;

                    // DoDragDrop blocks until the drop completes or is cancelled, and its result
                    // is not used. Afterwards the adorner is removed and the layer reference
                    // cleared, so QueryContinueDrag stops updating it.
                    var result = DragDrop.DoDragDrop(tree, data, de);
                    _adornerLayer.Remove(da);
                    _adornerLayer = null;
                }

                _isDragging = false;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        /// <summary>
        /// Double-click at tree level: hit-tests the pointer to find the item, toggles expansion of
        /// a node that has children, and raises NodeDoubleClick. If the item's data is not a
        /// TreeNode, it logs an error instead. The event is marked handled even when no item was
        /// hit.
        /// </summary>
        private void tree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Point mousePoint = e.GetPosition(tree);
                HitTestResult result = VisualTreeHelper.HitTest(tree, mousePoint);
                if (result == null)
                    return;
                var i = VSBase.Helper.GetParentObject<TreeViewItem>(result.VisualHit, "");
                if (i != null)
                {

                    TreeNode selecteditem = i.DataContext as TreeNode;
                    if (selecteditem != null)
                    {
                        if (selecteditem.Children.Count > 0)
                        {
                            selecteditem.Expanded = !selecteditem.Expanded;
                        }
                        if (NodeDoubleClick != null)
                        {
                            NodeDoubleClick(this, selecteditem);
                        }
                    }
                    else
                    {
                        Logger.Error("双击treeview节点出错：节点绑定的数据不是有效的treeNode。");
                    }
                }
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion
        /// <summary>
        /// 引发节点选中状态更改事件
        /// </summary>
        /// <param name="node"></param>
        internal void RaiseNodeCheckedEvent(TreeNode node)
        {
            // Raised with this control as sender; does nothing when there are no subscribers.
            if (NodeCheckedChanged!=null)
             NodeCheckedChanged(this, node);
                
        }

        public void BuildTree()
        {
            // Delegates building to the view model; does nothing if the DataContext is no longer a
            // UCDeviceTreeViewModel.
            if (ViewModel != null)
            {
                ViewModel.BuildTree();
            }
        }

        /// <summary>
        /// 根据传入的车辆定位
        /// </summary>
        /// <param name="vehicle"></param>
        public void FocusVehicle(Vehicle vehicle)
        {
            try
            {
                // The vehicle is matched by ID in the view model's FindResult, but the tree is
                // then searched by that node's Text, so the first node with the same text in
                // depth-first order is the one focused.
                TreeNodeFocus = false;
                var temp = vehicle;
                var node = ViewModel.FindResult.FirstOrDefault(d => d.ID == temp.ID);
                if (node == null)
                    return;

                TreeNode treeNode = null;
                List<int> indexs = new List<int>();

                // A name found only beneath a non-group node gives no path, and nothing to bring
                // into view.
                if (RecursionContainPathNode(ViewModel.Nodes, node, ref indexs, ref treeNode))
                    findTreeItem(indexs);

                // The search popup is closed, and its list and text are cleared with the handlers
                // detached, so the reset cannot re-enter device_list_SelectionChanged or the
                // search. Both handlers are reattached at the end.
                Pop.IsOpen = false;
                device_list.SelectionChanged -= device_list_SelectionChanged;
                txt.KeyUp -= TextBox_KeyUp;
                device_list.ItemsSource = null;
                txt.Text = "";
                device_list.SelectionChanged += device_list_SelectionChanged;
                txt.KeyUp += TextBox_KeyUp;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 在分组节点下查找与指定节点同名的节点，记录其路径并选中
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="target"></param>
        /// <param name="indexs"></param>
        /// <param name="treeNode"></param>
        /// <returns></returns>
        private bool RecursionContainPathNode(ObservableCollection<TreeNode> nodes, TreeNode target, ref List<int> indexs, ref TreeNode treeNode)
        {
            // Searches depth-first; indexs records the child index at each depth. For example, a
            // match at index 2 under the root node at index 1 gives [1, 2]. A node's own text is
            // tested before its children, so a node of any type can itself match.
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeNode child = nodes[i];
                if (child.Text == target.Text)
                {
                    // On a match the node is selected, and NodeClick is raised with a null element
                    // as if the node were left-clicked.
                    indexs.Add(i);
                    treeNode = child;
                    child.IsSelected = true;
                    NodeClick?.Invoke(null, child, MouseButton.Left);
                    return true;
                }
                if (child.Children != null && child.Children.Count > 0)
                {
                    // The index is pushed before descending and popped if the subtree fails. So
                    // when the method returns false, indexs is as it was on entry, which is empty
                    // at the top-level call.
                    indexs.Add(i);
                    if (child.ModelTypes == ModelTypes.Fleet)
                    {
                        if (RecursionContainPathNode(child.Children, target, ref indexs, ref treeNode))
                        {
                            // Ancestors are expanded on the way back up, innermost group first.
                            child.Expanded = true;
                            return true;
                        }
                        indexs.RemoveAt(indexs.Count - 1);
                    }
                    else
                    {
                        // Children of non-group nodes are not searched; here the push and pop
                        // cancel out.
                        indexs.RemoveAt(indexs.Count - 1);
                    }
                }
            }
            return false;
        }

        public void FocusCamera(VideoChannel channel)
        {
            try
            {
                if (channel == null)
                    return;

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Searches realized containers for the item whose data is the same object as data.
        /// Dispatcher.Invoke runs this synchronously, so the recursive calls nest normally. Each
        /// collapsed TreeViewItem is expanded and laid out so its child containers exist, and if
        /// nothing is found beneath it, its earlier expansion is restored, so only the path to a
        /// found item stays open. Children with no generated container, as under virtualization,
        /// are skipped.
        /// </summary>
        private TreeViewItem FindTreeViewItem(ItemsControl item, object data)
        {
            return System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                TreeViewItem tempItem = null;
                var beforeExpand = false;
                if (item is TreeViewItem)
                {
                    var tItem = item as TreeViewItem;
                    beforeExpand = tItem.IsExpanded;
                    if (!tItem.IsExpanded)
                    {
                        tItem.SetValue(TreeViewItem.IsExpandedProperty, true);
                        tItem.UpdateLayout();
                    }
                }
                for (int i = 0; i < item.Items.Count; i++)
                {
                    TreeViewItem tdata = (TreeViewItem)item.ItemContainerGenerator.ContainerFromIndex(i);
                    if (tdata == null)
                    {
                        continue;
                    }
                    var g = item.Items[i];

                    if (g == data)
                    {
                        tempItem = tdata;
                        break;
                    }

                    if (tdata.Items.Count > 0)
                    {
                        tempItem = FindTreeViewItem(tdata, data);
                        if (tempItem != null)
                            break;
                    }
                }
                if (tempItem == null)
                {
                    if (item is TreeViewItem)
                    {
                        var tItem = item as TreeViewItem;
                        tItem.SetValue(TreeViewItem.IsExpandedProperty, beforeExpand);
                        tItem.UpdateLayout();
                    }

                }
                return tempItem;
            });
        }

        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {

                //获得当前选中的item  
                TreeNode oldObj = e.OldValue == null ? null : e.OldValue as TreeNode;
                TreeNode selectObj = e.NewValue == null ? null : e.NewValue as TreeNode;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void txbKeyword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void comboBox1_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Looks up the chosen text among the top-level nodes only, because GetnodesByTreeViwModel
        /// does not descend. The offset starts at -24 and gains 24 per node visited, so the node at
        /// index k yields 24k; for example, the third root node gives 48. The tree's scroll viewer,
        /// reached through its automation peer's scroll pattern, is then scrolled to that offset.
        /// </summary>
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
                return;

            string txt = e.AddedItems[0].ToString();

            TreeNode treeNode = null;
            int offset = -24;
            GetnodesByTreeViwModel(ViewModel.Nodes, ref offset, ref treeNode, ref txt);
            if (treeNode != null)
            {

                treeNode.IsChecked = true;
                treeNode.IsSelected = true;


                System.Windows.Automation.Peers.TreeViewAutomationPeer pp = new TreeViewAutomationPeer(tree);
                var Scroll = pp.GetPattern(PatternInterface.Scroll) as System.Windows.Automation.Peers.ScrollViewerAutomationPeer;
                var viewer = Scroll.Owner as ScrollViewer;
                viewer.ScrollToVerticalOffset(offset);
            }
        }
        /// <summary>
        /// Returns true with treeNode set on the first exact Text match, and false for an empty or
        /// unmatched list. Offset grows by 24 for every node visited, the match included.
        /// </summary>
        private static bool GetnodesByTreeViwModel(ObservableCollection<TreeNode> nodes, ref int offset, ref TreeNode treeNode, ref string txt)
        {
            if (nodes.Count == 0)
            {
                return false;

            }
            else
            {
                foreach (var node in nodes)
                {
                    offset += 24;
                    if (node.Text == txt)
                    {
                        treeNode = node;
                        return true;
                    }

                    if (treeNode != null)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Records the press like tree_PreviewMouseDown, but with no hit test or selection.
        /// </summary>
        private void tree_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
            _isMouseDowned = true;
        }
        /// <summary>
        /// Opens the popup on every key release and lists the vehicles from DataEntry whose device
        /// name or DeviceNo contains the trimmed text. Both sides are upper-cased, so case is
        /// ignored: ' ab ' matches 'CAB-1'. Empty text matches every vehicle. Unless the status is
        /// All, only Online or Alarm devices are listed. The query is deferred, so it reads
        /// txt.Text each time the list enumerates it.
        /// </summary>
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Pop.IsOpen = true;

            if (ViewModel.SearchUIDeviceStatus == SearchUIDeviceStatus.All)
                device_list.ItemsSource = DataEntry.Instance.GetAll<Vehicle>().Where(d => d.Device.Name.ToUpper().Contains(txt.Text.ToUpper().Trim()) || d.Device.DeviceNo.ToUpper().Contains(txt.Text.ToUpper().Trim()));
            else
                device_list.ItemsSource = DataEntry.Instance.GetAll<Vehicle>().Where(d =>
                    (d.Device.State == DeviceStates.Online || d.Device.State == DeviceStates.Alarm) &&
                    (d.Device.Name.ToUpper().Contains(txt.Text.ToUpper().Trim()) || d.Device.DeviceNo.ToUpper().Contains(txt.Text.ToUpper().Trim())));
        }
        /// <summary>
        /// 根据indexs定位选中节点
        /// </summary>
        /// <param name="indexs"></param>
        public TreeViewItem findTreeItem(List<int> indexs)
        {

            //取第一层级面板
            tree.ApplyTemplate();
            // The root items host is the tree template's part named ItemsHost. If that is absent,
            // the first ItemsPresenter among the tree's visual descendants is used, with one
            // layout pass if none exists yet.
            ItemsPresenter presenter = (ItemsPresenter)tree.Template.FindName("ItemsHost", tree);
            if (presenter != null)
            {
                presenter.ApplyTemplate();
            }
            else
            {
                presenter = FindVisualChild<ItemsPresenter>(tree);
                if (presenter == null)
                {
                    tree.UpdateLayout();
                    presenter = FindVisualChild<ItemsPresenter>(tree);
                }
            }

            // The presenter's first visual child is the items panel, expected to be a
            // MyVirtualizingStackPanel. It is scrolled to the top and then asked to realize the
            // root index, so that container exists.
            Panel panel = (Panel)VisualTreeHelper.GetChild(presenter, 0);
            UIElementCollection UE = panel.Children;

            MyVirtualizingStackPanel myPanel = panel as MyVirtualizingStackPanel;
            myPanel.SetVerticalOffset(0);
            tree.UpdateLayout();
            myPanel?.BringIntoView(indexs[0]);

            // indexs must be non-empty, as it is whenever RecursionContainPathNode returns true.
            // Its first index is removed below, which changes the caller's list.
            TreeViewItem treeviewitem = (TreeViewItem)tree.ItemContainerGenerator.ContainerFromIndex(indexs[0]);


            MyVirtualizingStackPanel panelc = null;
            indexs.RemoveAt(0);
            //依次遍历节点，展开节点并生成该节点下的子节点面板
            foreach (var i in indexs)
            {
                // Each remaining index is one level down. The current item is expanded, its items
                // panel is found the same way, the child index is realized with BringIntoView so
                // its container exists, and that container becomes the current item.
                if (treeviewitem != null && !treeviewitem.IsExpanded)
                {
                    treeviewitem.SetValue(TreeViewItem.IsExpandedProperty, true);
                }
                treeviewitem.ApplyTemplate();
                presenter = (ItemsPresenter)treeviewitem.Template.FindName("ItemsHost", treeviewitem);
                if (presenter != null)
                {
                    presenter.ApplyTemplate();
                }
                else
                {
                    presenter = FindVisualChild<ItemsPresenter>(treeviewitem);
                    if (presenter == null)
                    {
                        treeviewitem.UpdateLayout();
                        presenter = FindVisualChild<ItemsPresenter>(treeviewitem);
                    }
                }
                panel = (Panel)VisualTreeHelper.GetChild(presenter, 0);
                UE = panel.Children;

                panelc = panel as MyVirtualizingStackPanel;

                if (panelc != null)
                    panelc.BringIntoView(i);

                treeviewitem = (TreeViewItem)treeviewitem.ItemContainerGenerator.ContainerFromIndex(i);
            }

            (treeviewitem.DataContext as TreeNode).IsChecked = true;
            tree.UpdateLayout();
            // If the root panel's offset is under a third of the tree's height, the item is only
            // selected; otherwise the offset is pushed down by another third first. Example: a
            // height of 600 gives a threshold of 200, and an offset of 350 becomes 550.
            if (myPanel.VerticalOffset < tree.ActualHeight / 3)
            {
                tree.UpdateLayout();
                treeviewitem.IsSelected = true;
                return treeviewitem;
            }
            myPanel.SetVerticalOffset(myPanel.VerticalOffset + tree.ActualHeight / 3);
            tree.UpdateLayout();
            treeviewitem.IsSelected = true;


            return treeviewitem;
        }
        private void txt_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// 选择搜索到的设备，跳转设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void device_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does the same lookup, focus and reset as FocusVehicle, for a vehicle picked in the
            // search popup, but without an exception handler. A change that adds no item is
            // ignored.
            if (e.AddedItems.Count < 1)
                return;
            TreeNodeFocus = false;
            var temp = e.AddedItems[0] as Vehicle;
            var node = ViewModel.FindResult.FirstOrDefault(d => d.ID == temp.ID);

            if (node == null)
                return;

            TreeNode treeNode = null;
            List<int> indexs = new List<int>();

            if (RecursionContainPathNode(ViewModel.Nodes, node, ref indexs, ref treeNode))
                findTreeItem(indexs);

            Pop.IsOpen = false;
            device_list.SelectionChanged -= device_list_SelectionChanged;
            txt.KeyUp -= TextBox_KeyUp;
            device_list.ItemsSource = null;
            txt.Text = "";
            device_list.SelectionChanged += device_list_SelectionChanged;
            txt.KeyUp += TextBox_KeyUp;
        }

        private void tree_Selected(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 获取treeview中绑定了指定数据的TreeViewItem
        /// </summary>
        /// <param name="container"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private TreeViewItem GetTreeViewItem(ItemsControl container, object item)
        {
            // Depth-first search for the container whose DataContext is item, expanding containers
            // along the way. It does not descend below a Vehicle node.
            if (container != null)
            {
                if (container.DataContext == item)
                {
                    return container as TreeViewItem;
                }
                else if ((container.DataContext as TreeNode)?.ModelTypes == ModelTypes.Vehicle)
                {
                    //如果绑定的是摄像头绑定的数据不会是通道的集合类型，
                    //所以遇到车辆绑定的数据后将不再继续向下遍历节点
                    return null;
                }
                else
                {
                    // Expanding before the template is applied makes the child panel and its
                    // containers available.
                    if (container is TreeViewItem && !((TreeViewItem)container).IsExpanded)
                    {
                        container.SetValue(TreeViewItem.IsExpandedProperty, true);
                    }

                    //Get the ItemsPresenter of the TreeViewItem which contains the real elements
                    container.ApplyTemplate();
                    ItemsPresenter itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);
                    if (itemsPresenter != null)
                    {
                        itemsPresenter.ApplyTemplate();
                    }
                    else
                    {
                        itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                        if (itemsPresenter == null)
                        {
                            container.UpdateLayout();
                            itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                        }
                    }


                    // With a virtualizing panel, each child index is realized with BringIntoView
                    // before its container is read. The scan of a level stops at the first Camera
                    // child, so that camera and any later siblings are never searched.
                    Panel panel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
                    UIElementCollection UE = panel.Children;
                    MyVirtualizingStackPanel vsp = panel as MyVirtualizingStackPanel;

                    for (int i = 0, count = container.Items.Count; i < count; i++)
                    {
                        TreeViewItem subContainer;
                        if (vsp != null)
                        {
                            vsp.BringIntoView(i);
                            subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
                            if ((subContainer.DataContext as TreeNode).ModelTypes == ModelTypes.Camera)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Without virtualization, each container is read and scrolled into
                            // view.
                            subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
                            subContainer.BringIntoView();
                        }
                        if (subContainer != null)
                        {
                            TreeViewItem resultContainer = GetTreeViewItem(subContainer, item);
                            if (resultContainer != null)
                            {

                                return resultContainer;
                            }
                            else
                            {
                                // Subtrees that do not hold the item are collapsed again,
                                // including ones that were open before the search.
                                subContainer.IsExpanded = false;
                            }
                        }
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first descendant of type T in depth-first preorder, testing each child
        /// before its own descendants. The visual itself is not tested, and null means none was
        /// found.
        /// </summary>
        private T FindVisualChild<T>(Visual visual) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }

            return null;
        }





    }
}
