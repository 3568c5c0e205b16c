/*
 * Draws a WPF time ruler in which channel rows hold coloured time sections, and adds a playback
 * pointer, a mouse time line, a draggable pair of range lines, rectangle selection, play tracks
 * and a plain progress mode. Pixels and times are converted through three values: the shared
 * DateTimeOrigin, the pixel _posOrigin where that origin sits, and _secondsPerPixel, which
 * TimeUnit sets. Mouse handlers change _posOrigin and _spaceLeft when panning, build the selection
 * box, and raise Click, DoubleClick, DragEnd and DragSelectionFinished. Every change ends in
 * Refresh, which either invalidates the control or re-renders into a bitmap. Rendering writes
 * Channel.Rect and TimeSection.Rect, and later hit tests read them, so those tests match the last
 * frame drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace TimeBarVs
{
    /// <summary>
    /// 显示录像段的时间条控件
    /// </summary>
    public class TimeBar:FrameworkElement
    {
        /// <summary>
        /// Sets the origin to midnight of the current day by formatting Now with a 00:00:00 time
        /// and parsing it back. It runs once, so every instance shares that origin for its whole
        /// lifetime, and the default Height becomes 20.
        /// </summary>
        static TimeBar()
        {
            DateTimeOrigin = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
            HeightProperty.OverrideMetadata(typeof(TimeBar), new FrameworkPropertyMetadata(20d));
        }

        /// <summary>
        /// Sets all pens and brushes before Init, so the render that Init's Reset queues already
        /// has them to draw with.
        /// </summary>
        public TimeBar()
        {
            // Starts with one default channel, so the AddSection overloads that take no channel
            // have a target.
            Channels=new List<Channel>(){new Channel()};

            // Clipping is needed because DrawScale and DrawMonthScale draw one main tick at or
            // past the right edge, and sub ticks to the left of x = 0.
            this.ClipToBounds = true;

            this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            
            // MouseDown/Move/Up together form a small state machine through _mouseDowned,
            // IsDraging and IsRectSelectionDraging.
            this.MouseMove += TimeBar_MouseMove;
            this.MouseDown += TimeBar_MouseDown;
            this.MouseUp += TimeBar_MouseUp;
            this.MouseWheel += TimeBar_MouseWheel;
            this.MouseLeave += TimeBar_MouseLeave;


            // WPF raises Drop only when AllowDrop is true; the handler just forwards the drop with
            // the channel under the cursor.
            this.Drop += TimeBar_Drop;
            this.AllowDrop = true;


            // MinValue marks the range lines as unset; DrawSectionSelectionRange moves an
            // off-screen line to 20% or 80% of the width once the range is shown.
            SectionBeginSelected = DateTime.MinValue;
            SectionEndSelected = DateTime.MinValue;
            TimePointerVisible = false;
            IsDragEnable = true;
            ScaleFootVisible = true;

            AutoClearRectSelection = true;

            // The Background setter also rebuilds _penBackground, which outlines the background
            // rectangle.
            Background = new SolidColorBrush(Color.FromArgb(255, 37, 37, 37));
            BrushSectionAreaBackground = new SolidColorBrush(Color.FromArgb(255, 37, 37, 37));

            PenMouseTimeLine = new Pen(Brushes.LimeGreen, 1);
            PenMainUnit = new Pen(new SolidColorBrush( Color.FromArgb(180, 160, 177, 197)), 2);
            PenSubUnit = new Pen(new SolidColorBrush(Color.FromArgb(180, 160, 177, 197)), 1);
            PenTimePointer = new Pen(new SolidColorBrush(Color.FromArgb(255, 2, 204, 254)), 1);
            
            BrushSomeScale = Brushes.OrangeRed;
            BrushRectionSelectionFill = new SolidColorBrush(Color.FromArgb(100, 255, 0, 0));
            BrushRectionSelectionText = new SolidColorBrush(Colors.Gold);
            BrushSectionRangeText = Brushes.Yellow;
            PenSectionRangeLine = new Pen(Brushes.Yellow, 1);
            PenRectSelectionBorder = new Pen(new SolidColorBrush(Color.FromArgb(200, 2, 204, 254)), 1);
            PenChannelBackgoundLine = new Pen(new SolidColorBrush(Color.FromArgb(30, 200, 200, 200)), 1);

            BrushProgress = new SolidColorBrush(Color.FromArgb(255, 2, 204, 254));

            BrushChannelTitle = Brushes.Orange;

            // _timeUnit already defaults to Minute, so the TimeUnit setter inside Init skips
            // Reset; Init calls Reset itself for that reason.
            Init(ScaleUnit.Minute);

        }

        /// <summary>
        /// Detaches the move, down, up and wheel handlers that the constructor attached.
        /// </summary>
        ~TimeBar()
        {
            this.MouseMove -= TimeBar_MouseMove;
            this.MouseDown -= TimeBar_MouseDown;
            this.MouseUp -= TimeBar_MouseUp;
            this.MouseWheel -= TimeBar_MouseWheel;
        }

        #region public props
        /// <summary>
        /// scale foot visible
        /// </summary>
        public bool ScaleFootVisible{get;set;}
        /// <summary>
        /// When true, Refresh rasterises through RenderVisual and OnRender draws _drawingGroup;
        /// when false, Refresh invalidates and OnRender calls RenderCore directly.
        /// </summary>
        public bool DrawInImageMode { get; set; }

        /// <summary>
        /// Besides drawing the pointer, this flag gates DrawPlayTracks, SetPointerPos(DateTime) and
        /// SetPointerValue, which all do nothing while it is false.
        /// </summary>
        public bool TimePointerVisible
        {
            get { return _timePointerVisible; }
            set
            {
                _timePointerVisible = value;
                Refresh();
            }
        }

        /// <summary>
        /// Setting this does not redraw; the line appears on the next mouse move or Refresh.
        /// </summary>
        public bool MouseTimePointerVisible { get; set; }
        /// <summary>
        /// When true, a left-button drag draws a selection box instead of panning, because
        /// MouseMove returns before it reaches the pan code.
        /// </summary>
        public bool DragSelectionEnable { get; set; }

        public bool ShowSectionSelectionRange
        {
            get { return _showSectionSelectionRange; }
            set
            {
                _showSectionSelectionRange = value;
                Refresh();
            }
        }

        /// <summary>
        /// Changed by dragging a range line in MouseMove, or reset by DrawSectionSelectionRange
        /// when the line is off-screen.
        /// </summary>
        public DateTime SectionBeginSelected { get; private set; }
        public DateTime SectionEndSelected { get; private set; }

        /// <summary>
        /// Drawn beside both range lines at 80% of the height, and only when it is not blank.
        /// </summary>
        public string SectionSelectionLineTip { get; set; }


        public Pen PenMouseTimeLine { get; set; }
        public Pen PenMainUnit { get; set; }
        public Pen PenSubUnit { get; set; }
        public Pen PenTimePointer { get; set; }
        public Pen PenRectSelectionBorder { get; set; }
        public Pen PenSectionRangeLine { get; set; }
        public Pen PenChannelBackgoundLine { get; set; }

        public Brush BrushRectionSelectionFill { get; set; }
        public Brush BrushSomeScale { get; set; }
        public Brush BrushRectionSelectionText { get; set; }
        public Brush BrushSectionRangeText { get; set; }

        //最小时间单位
        public ScaleUnit TimeUnit
        {
            get { return _timeUnit; }
            // Reset runs only on a real change; it puts _posOrigin and _spaceLeft back to 0, so
            // midnight jumps back to pixel 0. The wheel handler then calls MoveBar to restore the
            // time under the cursor.
            set
            {
                if (_timeUnit != value)
                {
                    _timeUnit = value;
                    Reset();
                }
            }
        }

        public bool IsDragEnable { get; set; }
        /// <summary>
        /// Gap above each channel and below the last one, as a fraction of the area under the
        /// scale. With one channel it returns 0.1 whatever was set; e.g. two channels, 0.04, 78 px
        /// area: gaps 3*0.04*78 = 9.36, each row (78-9.36)/2 = 34.32 px.
        /// </summary>
        public double ChannelSpace
        {
            get
            {
                if (Channels.Count > 1)
                    return _channelSpace;
                return 0.1;
            }
            set { _channelSpace = value; }
        }

        /// <summary>
        /// Set only by MouseMove once a pan moves the scale, and cleared in MouseUp; while it is
        /// true SetPointerPos, SetPointerValue and PanTo do nothing.
        /// </summary>
        public bool IsDraging { get; private set; }

        public bool IsRectSelectionDraging { get; set; }

        /// <summary>
        /// Each Channel's Index is kept equal to its list position by the add, insert and remove
        /// methods; DrawPlayTracks relies on that.
        /// </summary>
        public List<Channel> Channels { get; private set; }
        public Brush Background { get { return _background; } set { _background = value; _penBackground = new Pen(value, 1); } }
        public Brush BrushSectionAreaBackground { get; set; }
        public Brush BrushProgress { get; set; }
        /// <summary>
        /// In Progress mode only the background and the _progress fill are drawn, and panning,
        /// zoom, range lines and MoveBar are disabled.
        /// </summary>
        public TimeBarModes Mode { get; set; }
        public Brush BrushChannelTitle { get; set; }
        public bool AutoClearRectSelection { get; set; }
        #endregion
        #region public event
        public event EventHandler<DateTime> DragEnd;
        /// <summary>
        /// Arguments: sender, the channel whose last drawn Rect contains the click Y (null in the
        /// scale area or in gaps), the sections hit, and the time at the click X.
        /// </summary>
        public event Action<object, Channel, List<TimeSection>, DateTime> DoubleClick;
        public event Action<object, Channel, List<TimeSection>, DateTime> Click;
        /// <summary>
        /// Raised after a background task has gathered the sections, and sent back through
        /// DispatcherHelper.Invoke.
        /// </summary>
        public event EventHandler<RectSelectionEventArgs> DragSelectionFinished;
        public event Action<object, Channel, DragEventArgs> DropEx;
        /// <summary>
        /// Receives exceptions caught in MouseUp, MouseMove and MouseWheel; the other handlers
        /// swallow theirs.
        /// </summary>
        public event Action<object, Exception> ExceptionFire;
        #endregion

        private void Init(ScaleUnit tu)
        {
            _cursorPressed = Cursors.Hand;
            this.Cursor = Cursors.Hand;
            TimeUnit = tu;
            // The pointer keeps a fixed pixel X; its DateTime is recomputed from X before each
            // use, so the Now given here is replaced on the first render.
            _timePointer = new TimeLine() { X = 100, DateTime = DateTime.Now, };
            Reset();
        }

        private void Reset()
        {
            // Zeroing both together keeps _spaceLeft equal to _posOrigin modulo _mainScaleSpace,
            // which puts main ticks on whole units counted from midnight.
            _posOrigin = 0;
            _spaceLeft = 0;
            CalcSecondsPerPix();
            Refresh();
        }

        /// <summary>
        /// scale unit table
        /// </summary>
        private void CalcSecondsPerPix()
        {
            // With main ticks 60 px apart, each unit gives one tick per label step: Minute 1 s/px
            // → 60 s, TenMinute 10 → 600 s, Hour 60 → 1 h, Day 1440 → 24 h, Month 43200 → 30 days,
            // which is also 2 px per day as DrawMonthScale assumes.
            switch (TimeUnit)
            {
                case ScaleUnit.Minute:
                    _secondsPerPixel = 1;
                    break;
                case ScaleUnit.TenMinute:
                    _secondsPerPixel = 10;
                    break;
                case ScaleUnit.Hour:
                    _secondsPerPixel = 60;
                    break;
                case ScaleUnit.Day:
                    _secondsPerPixel = 1440;
                    break;
                case ScaleUnit.Month:
                    _secondsPerPixel = 43200;  //1440*30
                    break;
            }
        }
        /// <summary>
        /// Inverse of DateTimeToPos, with no rounding. Example at Minute: _posOrigin = -120 and
        /// pixel 30 give 1*(30+120) = 150 s, i.e. 00:02:30 on the origin day.
        /// </summary>
        private DateTime PosToDateTime(double pixPos)
        {
            double secondsX = _secondsPerPixel * (pixPos - _posOrigin);
            return DateTimeOrigin.AddSeconds(secondsX);
        }
        /// <summary>
        /// Truncates both the pixel offset and _posOrigin toward zero, so a round trip can lose up
        /// to one pixel. Example at Hour: 00:01:30 gives 90/60 = 1.5 → 1, plus the origin.
        /// </summary>
        private int DateTimeToPos(DateTime dt)
        {
            double cs = (dt - DateTimeOrigin).TotalSeconds;
            int dd = (int)(cs / _secondsPerPixel);
            return dd + (int)_posOrigin;
        }
        /// <summary>
        /// Shifts the scale so the time under any fixed pixel grows by the given seconds.
        /// _posOrigin moves by the pixel count, and _spaceLeft moves by that count modulo 60,
        /// wrapped once. Example at Minute with _spaceLeft 10 and +90 s: 10-30 = -20 → 40, origin
        /// -= 90, so ticks move from 10 mod 60 to 40 mod 60.
        /// </summary>
        private void MoveBar(double seconds)
        {
            if (Mode != TimeBarModes.Time) return;
            //设MB为移动长度，若MB<0
            double moveLen = seconds / _secondsPerPixel;
            // A negative move subtracts a negative remainder, so _spaceLeft can only grow here and
            // needs the upper wrap.
            if (moveLen < 0)
            {
                _spaceLeft -= (int)(moveLen % _mainScaleSpace);
                if (_spaceLeft >= _mainScaleSpace)
                {
                    _spaceLeft -= _mainScaleSpace; //保证spaceLeft是正数
                }

                _posOrigin -= (int)moveLen;
            }
            else//MB>=0
            {
                // A positive move can only shrink _spaceLeft, so it needs the lower wrap; the
                // remainder is always below one spacing, so one wrap is enough.
                _spaceLeft -= (int)(moveLen % _mainScaleSpace);

                if (_spaceLeft <= 0)
                {
                    _spaceLeft = _mainScaleSpace + _spaceLeft; //保证_spaceLeft为正数
                }
                _posOrigin -= (int)moveLen;
            }


        }


        /// <summary>
        /// Gives the clipped pixel span of a section. It returns false for empty or inverted
        /// sections and for ones wholly off-screen, clamps to [0, ActualWidth], and widens a
        /// zero-width result to 1 px. Example: a 30 s section at Hour truncates to one pixel and is
        /// still drawn.
        /// </summary>
        private bool CalcPosXForDraw(TimeSection section, out double posBegin, out double posEnd)
        {
            posBegin = posEnd = 0;
            //当录像片段的开始时间==结束时间时，不绘制
            if (section.BeginTime >= section.EndTime)
                return false;
            posBegin = DateTimeToPos(section.BeginTime);
            posEnd = DateTimeToPos(section.EndTime);
            if (posEnd <= 0 || posBegin > ActualWidth)
            {
                return false;
            }

            if (posBegin < 0)
            {
                posBegin = 0;
            }

            if (posEnd > ActualWidth)
            {
                posEnd = ActualWidth;
            }

            if (posBegin == posEnd)
            {
                posEnd = posBegin + 1;
            }
            return true;
        }
        /// <summary>
        /// isUp zooms in to a finer unit, otherwise out to a coarser one; Minute and Month are the
        /// ends and stay as they are. Each step goes through the TimeUnit setter and so through
        /// Reset.
        /// </summary>
        private void TimeUnitUpDown(bool isUp)
        {
            if ((Mode != TimeBarModes.Time))
                return;
            if (isUp)
            {
                switch (TimeUnit)
                {
                    case ScaleUnit.Minute:
                        break;
                    case ScaleUnit.TenMinute:
                        TimeUnit = ScaleUnit.Minute;
                        break;
                    case ScaleUnit.Hour:
                        TimeUnit = ScaleUnit.TenMinute;
                        break;
                    case ScaleUnit.Day:
                        TimeUnit = ScaleUnit.Hour;
                        break;
                    case ScaleUnit.Month:
                        TimeUnit = ScaleUnit.Day;
                        break;
                }
            }
            else
            {
                switch (TimeUnit)
                {
                    case ScaleUnit.Minute:
                        TimeUnit = ScaleUnit.TenMinute;
                        break;
                    case ScaleUnit.TenMinute:
                        TimeUnit = ScaleUnit.Hour;
                        break;
                    case ScaleUnit.Hour:
                        TimeUnit = ScaleUnit.Day;
                        break;
                    case ScaleUnit.Day:
                        TimeUnit = ScaleUnit.Month;
                        break;
                    case ScaleUnit.Month:
                        break;
                }
            }
        }
        #region controls event

        //拖拽文件进控件
        private void TimeBar_Drop(object sender, DragEventArgs e)
        {
            // The channel is found from Rect values written by the last DrawChannels, so the scale
            // area and gaps give null; any exception from the lookup or from DropEx is swallowed.
            try
            {
                if (DropEx != null)
                {
                    Point clickPos = e.GetPosition(this);
                    Channel chTo = Channels.Find(c => (c.Rect.Y <= clickPos.Y && clickPos.Y <= c.Rect.Y + c.Rect.Height));
                    DropEx(sender, chTo, e);
                }  
            }
            catch (Exception)
            {

              
            }
        }

        //当鼠标按下开始标记，后面鼠标移动根据这个标记的数据来判断用户是否在进行拖拽
        void TimeBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Capturing keeps MouseMove and MouseUp arriving when a drag leaves the control,
                // so the press is always closed by MouseUp.
                Mouse.Capture(this);
                // This point is both the fixed corner of a selection box and the moving reference
                // for panning; MouseMove advances its X while panning.
                _lastMouseDownLocation = e.GetPosition(this);
                _mouseDowned = true;
            }
            catch (Exception)
            {

            }

            // Marked handled so parent elements do not also react to presses on the bar.
            e.Handled = true;
        }

        //Mouse released event 
        void TimeBar_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Handles the end of a pan first; only a release that did not pan counts as a left
            // click. The selection box is finished separately after that.
            try
            {
                _mouseDowned = false;
                this.ReleaseMouseCapture();
                #region 

                //当鼠标在按下时并拖拽就认为是拖动操作
                if (IsDraging)
                {
                    // The pointer's pixel stayed put while the scale moved beneath it, so its time
                    // is recomputed from X before DragEnd reports it.
                    IsDraging = false;

                    //更新时间标尺指针在当前显示区域的时间值
                    _timePointer.DateTime = PosToDateTime(_timePointer.X);
                    //触发拖拽结束事件
                    if (DragEnd != null)
                        DragEnd(this, _timePointer.DateTime);
                }

                //双击检查
                else if (e.ChangedButton == MouseButton.Left)
                {
                    // A left click within 300 ms of the previous non-pan left click raises
                    // DoubleClick instead of Click. Since the time is updated on every click, a
                    // third quick click also counts as double; e.g. clicks at 0, 250 and 500 ms
                    // give Click, DoubleClick, DoubleClick.
                    double elapsedTime = (DateTime.Now - _lastClickTime).TotalMilliseconds;
                    Point clickPos = e.GetPosition(this);
                    DateTime dt = PosToDateTime(clickPos.X);
                    //计算出点击了哪些时间片段
                    List<TimeSection> timeSectionsCliked = new List<TimeSection>();
                    //先遍历通道
                    foreach (Channel ch in Channels)
                    {
                        // Hit-tests time range and vertical position together, reading each
                        // section's Rect as set by the last DrawChannels; sections from every
                        // channel may be returned.
                        var tempList = ch.Sections.FindAll(s => s.BeginTime <= dt && s.EndTime >= dt &&
                                                        clickPos.Y >= s.Rect.Y && clickPos.Y <= s.Rect.Y + s.Rect.Height);
                        if (tempList.Count > 0)
                        {
                            timeSectionsCliked.AddRange(tempList);
                        }
                    }

                    Channel chInPos = Channels.Find(c => (c.Rect.Y <= clickPos.Y && clickPos.Y <= c.Rect.Y + c.Rect.Height));

                    if (elapsedTime < 300)
                    {
                        if (DoubleClick != null)
                            DoubleClick(this, chInPos, timeSectionsCliked, dt);
                    }
                    else
                    {
                        if (Click != null)
                            Click(this, chInPos, timeSectionsCliked, dt);
                    }
                    _lastClickTime = DateTime.Now;
                }

                #endregion


                #region rect dragging

                // A box is kept only if its end time is after its begin and it has some height; a
                // plain click sets the flag but produces an empty box.
                if (IsRectSelectionDraging)
                {
                    IsRectSelectionDraging = false;
                    if (_rectSelection.End > _rectSelection.Begin &&
                        _rectSelection.HeightScale > 0)
                    {

                        //计算这个矩形区域选中了哪些录像片段
                        Task.Factory.StartNew(rect =>
                        {
                            RectSelection rectTemp = (RectSelection)rect;
                            // Y and HeightScale are fractions of the height and are turned back
                            // into pixels to test against channel rectangles.
                            double rectY = rectTemp.Y * ActualHeight;
                            double rectH = rectTemp.HeightScale * ActualHeight;


                            List<TimeSection> selections = new List<TimeSection>();

                            foreach (Channel ch in Channels)
                            {
                                // Skips channels with no vertical overlap with the box.
                                if (ch.Rect.Y >= rectY + rectH || ch.Rect.Y + ch.Rect.Height <= rectY)
                                    continue;
                                // Keeps sections that cross the box's begin, cross its end, or lie
                                // strictly inside it; a section covering the whole box matches the
                                // first test.
                                var tempList = ch.Sections.FindAll(s =>
                                ((s.BeginTime < rectTemp.Begin && s.EndTime > rectTemp.Begin) ||
                                (s.EndTime > rectTemp.End && s.BeginTime < rectTemp.End) ||
                                (s.BeginTime > rectTemp.Begin && s.EndTime < rectTemp.End)));

                                if (tempList.Count > 0)
                                    selections.AddRange(tempList);
                            }

                            List<RectSelectionSection> sectionParts = new List<RectSelectionSection>();
                            foreach (TimeSection sec in selections)
                            {
                                // Clips each selected section to the box: the later of the two
                                // begins and the earlier of the two ends.
                                RectSelectionSection temoSection = new RectSelectionSection()
                                {
                                    Section = sec,
                                    Begin = sec.BeginTime <= rectTemp.Begin ? rectTemp.Begin : sec.BeginTime,
                                    End = sec.EndTime <= rectTemp.End ? sec.EndTime : rectTemp.End
                                };
                                sectionParts.Add(temoSection);
                            }
                            if (DragSelectionFinished != null)
                            {   
                                //此处在后台任务中，需通过Dispatcher回到界面线程触发事件，否则事件中会抛出跨线程访问的异常
                                DispatcherHelper.Invoke(() => { DragSelectionFinished(this, new RectSelectionEventArgs() { Begin = rectTemp.Begin, End = rectTemp.End, Selections = sectionParts }); });
                            }


                        }, _rectSelection);
                    }

                    //需不需要自动清除当前的选择框
                    if (AutoClearRectSelection)
                        ClearRectSelections();

                }

                #endregion

                //如果松开时鼠标靠录像片段很近，则清除录像的显示
                if (_sectionNearPointer != null)
                {
                    // RenderCore draws the pointer range marker only while the button is held;
                    // with _mouseDowned now false, this redraw takes the dashed lines off.
                    Refresh();
                }
            }
            catch (Exception ee)
            {

                if (ExceptionFire != null)
                    ExceptionFire(this, ee);
            }
            finally
            {
                e.Handled = true;
            }
        }

        //鼠标移动事件，实现拖拽效果
        void TimeBar_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The location is recorded in every mode; everything after the next check applies
                // only to Time mode.
                _mouseLocation = e.GetPosition(this);


                if (Mode != TimeBarModes.Time) return;

                // Cleared on each move and set again only while a range line is being dragged,
                // which hides the mouse time line during that drag.
                _mouseLineHideTemp = false;
                #region 

                if (ShowSectionSelectionRange)
                {
                    // The begin line is tested first, so when both lines are within 50 px the
                    // begin line moves; e.g. begin at 200, end at 230, mouse at 215 moves the
                    // begin line.
                    if (e.LeftButton == MouseButtonState.Pressed && _mouseDowned)
                    {
                        //判断鼠标是不是点到了某条线上,如果点到了那根线为选中的标志线
                        int xpos = DateTimeToPos(SectionBeginSelected);
                        int ypos = DateTimeToPos(SectionEndSelected);
                        if (Math.Abs(_mouseLocation.X - xpos) <= 50)
                        {
                            SectionBeginSelected = PosToDateTime(_mouseLocation.X);
                            _mouseLineHideTemp = true;
                            Refresh();
                            return;
                        }

                        else if (Math.Abs(_mouseLocation.X - ypos) <= 50)
                        {
                            SectionEndSelected = PosToDateTime(_mouseLocation.X);
                            _mouseLineHideTemp = true;
                            Refresh();
                            return;
                        }


                    }
                }

                // Builds the box from the press point and the current point in any direction.
                // Example: press (100,30), mouse (40,70) gives x 40, width 60, y 30, height 40, so
                // Begin = time at 40 and End = time at 100.
                if (e.LeftButton == MouseButtonState.Pressed &&
                    DragSelectionEnable)
                {
                    if (_mouseDowned)
                    {

                        double width = Math.Abs(_mouseLocation.X - _lastMouseDownLocation.X);
                        double height = Math.Abs(_mouseLocation.Y - _lastMouseDownLocation.Y);
                        double xpos = Math.Min(_mouseLocation.X, _lastMouseDownLocation.X);
                        double ypos = Math.Min(_mouseLocation.Y, _lastMouseDownLocation.Y);
                        if (height > 0 && width > 0)
                        {
                            _rectSelection.Begin = PosToDateTime(xpos);
                            _rectSelection.End = PosToDateTime(xpos + width);
                            _rectSelection.Y = ypos / ActualHeight;
                            _rectSelection.HeightScale = height / ActualHeight;
                            Refresh();
                        }

                        // Set even while width or height is zero; MouseUp checks the size before
                        // selecting anything.
                        IsRectSelectionDraging = true;
                        return;
                    }
                }

                // Collects reasons to redraw, so the mouse line and the pan share one Refresh.
                bool needReRenderTimeLine = false;

                if (IsDragEnable && e.LeftButton == MouseButtonState.Pressed)
                {
                    if (_mouseDowned)
                    {

                        //timeline drage
                        //开始拖动时间轴，但不是第一次
                        double dx = (_mouseLocation.X - _lastMouseDownLocation.X);
                        if (dx == 0)
                            return;
                        IsDraging = true;
                        // _spaceLeft moves by the same dx as _posOrigin and is wrapped back into
                        // one tick spacing, so the drawn ticks follow the drag.
                        if (dx > 0)
                        {
                            _spaceLeft += dx;
                            //spaceLeft is only +int value 
                            //when spaceLeft>=Main_Unit_Space
                            if (_spaceLeft >= _mainScaleSpace)
                            {
                                _spaceLeft -= _mainScaleSpace;
                            }
                        }
                        else if (dx < 0)
                        {
                            _spaceLeft += dx;
                            //spaceLeft is only +int value
                            //when spaceLeft<=0 
                            if (_spaceLeft <= 0)
                            {
                                _spaceLeft = _mainScaleSpace + _spaceLeft;
                            }
                        }

                        //计算修改横坐标起点  
                        _posOrigin += dx;


                        needReRenderTimeLine = true;
                        _lastMouseDownLocation.X = _mouseLocation.X;
                    }
                }

                // Set after any pan so the time shown under the cursor reflects the scale as just
                // moved.
                _mouseTimePointer.X = _mouseLocation.X;
                _mouseTimePointer.DateTime = PosToDateTime(_mouseLocation.X);
                if (MouseTimePointerVisible)
                    needReRenderTimeLine = true;

                if (needReRenderTimeLine)
                {
                    Refresh();
                }
                #endregion
            }
            catch (Exception ex)
            {

                if (ExceptionFire != null)
                    ExceptionFire(this, ex);
            }

            e.Handled = true;
        }

        //控件MouseWheel事件， 改变时间单位
        void TimeBar_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // After the unit changes, Reset has put midnight back at pixel 0, so the cursor
                // now sits over a different time. MoveBar by (old - new) seconds brings back the
                // time that MouseMove last stored for the cursor.
                if (Mode == TimeBarModes.Time)
                {
                    ScaleUnit oldUm = TimeUnit;
                    TimeUnitUpDown(e.Delta > 0 ? true : false);
                    ScaleUnit newUm = TimeUnit;
                    // Returns at the Minute or Month limit, where the unit did not change and the
                    // view must not shift.
                    if (newUm == oldUm) return;

                    DateTime dt = PosToDateTime(e.GetPosition(this).X);
                    MoveBar(-(dt - _mouseTimePointer.DateTime).TotalSeconds);
                    Refresh();
                }
            }
            catch (Exception ex)
            {

                if (ExceptionFire != null)
                    ExceptionFire(this, ex);
            }
            e.Handled = true;
        }

        private void TimeBar_MouseLeave(object sender, MouseEventArgs e)
        {
            // -100 fails the X > 0 test in DrawMouseTimePointer, which hides the line.
            _mouseTimePointer.X = -100;
            Refresh();
        }


        #endregion
        /// <summary>
        /// Used by Refresh in image mode: draws RenderCore into a DrawingVisual, rasterises it to a
        /// bitmap the size of the control, then replaces what _drawingGroup holds, the group that
        /// OnRender draws. Exceptions are swallowed, so a failed frame leaves the old image.
        /// </summary>
        private void RenderVisual()
        {
            try
            {
                var drawingContext = this._drawingVisual.RenderOpen(); //Visual class
                RenderCore(drawingContext);
                drawingContext.Close();
                RenderTargetBitmap image = new RenderTargetBitmap((int)ActualWidth,
                                                                  (int)ActualHeight, 0, 0, PixelFormats.Pbgra32);

                image.Render(_drawingVisual);

                //然后绘制到图像绘制组中
                var drawingContext2 = _drawingGroup.Open();
                drawingContext2.DrawImage(image, new Rect(new Point(), new Point(ActualWidth, ActualHeight)));
                drawingContext2.Close();

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Draw order sets stacking: background, then scale, sections, tracks, box, titles, pointer
        /// marker, pointer, mouse line and range lines, each over the last.
        /// </summary>
        private void RenderCore(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, _penBackground, new Rect(new Point(0, 0), new Point(ActualWidth, ActualHeight)));

            if (Mode == TimeBarModes.Progress)
            {
                // The fill grows left to right; e.g. 0.25 on a 400 px bar covers 0 to 100 px.
                if (_progress > 0)
                {
                    drawingContext.DrawRectangle(BrushProgress, null, new Rect(new Point(0, 0), new Point(ActualWidth * _progress, ActualHeight)));
                }
            }
            else
            {
                //scale area
                drawingContext.DrawRectangle(BrushSectionAreaBackground, null, new Rect(new Point(0, _scaleAreaHeight), new Point(ActualWidth, ActualHeight)));
                //绘制刻度
                if (ScaleFootVisible)
                {
                    // The scale foot is the line between the tick area (top _scaleAreaHeight px)
                    // and the channel area.
                    drawingContext.DrawLine(PenSubUnit, new Point(0, _scaleAreaHeight), new Point(ActualWidth, _scaleAreaHeight));

                }

                //draw scale
                if (TimeUnit == ScaleUnit.Month)
                {
                    // Months differ in length, so Month ticks are placed by calendar instead of
                    // the fixed 60 px spacing.
                    DrawMonthScale(drawingContext);
                }
                else
                {
                    DrawScale(drawingContext);
                }

                //draw channel backgroures
                DrawChannels(drawingContext);


                //draw play track
                DrawPlayTracks(drawingContext);

                //矩形框选中的区域
                DrawRectionSelectionDrag(drawingContext);

                //draw channel title
                if (Channels != null && Channels.Count > 0)
                {
                    // Each title is left-aligned at x = 5 with its text bottom at the row's
                    // vertical middle plus 6 px.
                    double chTotalHeight = ActualHeight - _scaleAreaHeight - (Channels.Count + 1) * ChannelSpace * ActualHeight;
                    double chH = chTotalHeight / Channels.Count;
                    for (int i = 0; i < Channels.Count; i++)
                    {
                        if (Channels.Count - 1 < i)
                        {
                            break;
                        }
                        double chTopY = _scaleAreaHeight + (i + 1) * ChannelSpace * ActualHeight + i * chH;
                        chTopY += chH / 2 + 6;
                        DrawText(BrushChannelTitle, Channels[i].Title, new Point(5, chTopY), drawingContext, TextAlignment.Left, true);
                    }
                }
                //靠近时间标尺指针的录像片段，绘制时显示红色片段
                if (_mouseDowned && _sectionNearPointer != null)
                {
                    // The marker is rebuilt around the pointer on every render from the seconds
                    // given to SetPointerRangMarker. Only its two dashed edge lines are drawn,
                    // spanning the middle 80% of the channel area, and its Rect covers the middle
                    // 60%.
                    _sectionNearPointer.BeginTime = PosToDateTime(_timePointer.X).AddSeconds(-_secondsLeftOfPointerRange);
                    _sectionNearPointer.EndTime = PosToDateTime(_timePointer.X).AddSeconds(_secondsRightOfPointerRange);
                    double xBegin = DateTimeToPos(_sectionNearPointer.BeginTime);
                    double xEnd = DateTimeToPos(_sectionNearPointer.EndTime);
                    //计算显示区域
                    _sectionNearPointer.Rect = new Rect(xBegin, _scaleAreaHeight + (ActualHeight - _scaleAreaHeight) * 0.2,
                                                        xEnd - xBegin, (ActualHeight - _scaleAreaHeight) * 0.6);
                    drawingContext.DrawLine(_penSectionOfPointer, new Point(xBegin, _scaleAreaHeight + (ActualHeight - _scaleAreaHeight) * 0.1),
                                            new Point(xBegin, ActualHeight - (ActualHeight - _scaleAreaHeight) * 0.1));
                    drawingContext.DrawLine(_penSectionOfPointer, new Point(xEnd, _scaleAreaHeight + (ActualHeight - _scaleAreaHeight) * 0.1),
                                            new Point(xEnd, ActualHeight - (ActualHeight - _scaleAreaHeight) * 0.1));


                }

                //draw timePoint
                DrawTimePointer(drawingContext);
                DrawMouseTimePointer(drawingContext);
                DrawSectionSelectionRange(drawingContext);
            }

        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            try
            {
                base.OnRender(drawingContext);
                // In image mode the bitmap is refreshed here too, so a layout pass gets a frame
                // matching the current size.
                if (DrawInImageMode)
                {   
                    RenderVisual();

                    drawingContext.DrawDrawing(_drawingGroup);
                }
                else
                {
                    RenderCore(drawingContext);
                }
            }
            catch (Exception)
            {


            }


        }
        //绘制刻度
        private void DrawScale(DrawingContext dc)
        {
            // Main ticks fall at _spaceLeft + i*60. The loop tests the previous position, so it
            // draws one tick at or beyond the right edge; e.g. width 130 and _spaceLeft 10 give
            // ticks at 10, 70 and 130.
            int i = 0;
            double xpos = _spaceLeft;
            double ypos = (0);
            while (xpos < ActualWidth)
            {

                xpos = _spaceLeft + i * _mainScaleSpace;
                ypos = (_scaleAreaHeight - _mainScaleHeight);

                //draw main scale unit
                dc.DrawLine(PenMainUnit, new Point(xpos, _scaleAreaHeight),
                           new Point(xpos, _scaleAreaHeight - _mainScaleHeight));



                //draw sub scale unit.
                if (TimeUnit == ScaleUnit.Minute || TimeUnit == ScaleUnit.Hour || TimeUnit == ScaleUnit.TenMinute)
                {
                    //draw 5 right sub scale unit
                    for (int k = 1; k < 6; k++)
                    {
                        // Five sub ticks every 10 px each side of a main tick, so neighbouring
                        // ticks draw the same sub ticks twice and the left set fills the gap
                        // before the first main tick. Day has no sub ticks.
                        dc.DrawLine(PenSubUnit, new Point(xpos + k * 10, _scaleAreaHeight),
                               new Point(xpos + k * 10, _scaleAreaHeight - _subScaleHeight + 1));

                    }

                    //draw 5 left sub scale unit
                    for (int k = 1; k < 6; k++)
                    {
                        dc.DrawLine(PenSubUnit, new Point(xpos - k * 10, _scaleAreaHeight),
                    new Point(xpos - k * 10, _scaleAreaHeight - _subScaleHeight + 1));

                    }
                }






                i++;

                DrawMainScaleValue(dc, xpos, ypos);



            } /*/while()*/

        }

        private void DrawMonthScale(DrawingContext dc)
        {
            int i = 0;
            double xpos = _spaceLeft;
            double ypos = (0);
            double dadd = 0;
            // preDt is the time at pixel 0; with 2 px per day, the first tick lands where the next
            // month starts.
            DateTime preDt = PosToDateTime(0);
            while (xpos < ActualWidth)
            {
                if (i == 0)
                {
                    // When _spaceLeft is 0 the first tick is at x = 0 and preDt is not advanced,
                    // so the next step adds the length of the month shown at x = 0.
                    if (_spaceLeft == 0)
                    {
                        xpos = (0);
                    }
                    else
                    {
                        int days = DateTime.DaysInMonth(preDt.Year, preDt.Month);
                        if (preDt.Hour == 0)
                        {
                            // Example: preDt is Mar 20 00:00 in a 31-day month, so (31-20+1)*2 =
                            // 24 px, where Apr 1 begins; a time after midnight moves the tick back
                            // one pixel.
                            xpos = (days - preDt.Day + 1) * 2;
                        }
                        else
                        {
                            xpos = (days - preDt.Day + 1) * 2 - 1;
                        }
                        preDt = preDt.AddMonths(1);
                    }



                }
                else
                {
                    int days = DateTime.DaysInMonth(preDt.Year, preDt.Month);
                    // Each later tick is one whole month further on; AddMonths keeps the day
                    // number, but only year and month feed DaysInMonth.
                    dadd = (days) * 2;
                    xpos += dadd;
                    preDt = preDt.AddMonths(1);
                }


                ypos = ((_scaleAreaHeight) - _mainScaleHeight);

                //draw main scale unit
                dc.DrawLine(PenMainUnit, new Point(xpos, _scaleAreaHeight),
                           new Point(xpos, _scaleAreaHeight - _mainScaleHeight));



                //draw day dot in month 
                dc.DrawLine(PenSubUnit, new Point(xpos + 28, _scaleAreaHeight),
                           new Point(xpos + 28, _scaleAreaHeight - _subScaleHeight + 1));

                i++;

                DrawMainScaleValue(dc, xpos, ypos);



            } /*while()*/

        }

        //显示刻度值
        private void DrawMainScaleValue(DrawingContext dc, double scalePosX, double scalePosY)
        {
            // Labels sit 2 px above the main tick top; DrawText subtracts the text height and
            // centres it on the tick.
            double scaleValuePosY = scalePosY - 2;
            switch (TimeUnit)
            {
                case ScaleUnit.Minute:
                    {
                        DateTime dt = PosToDateTime(scalePosX);
                        // Labels only ticks that fall on a whole minute, and picks the coarsest
                        // boundary there: year on Jan 1 at midnight, month name on the 1st, MM-dd
                        // at midnight, otherwise HH:mm, highlighted on the hour.
                        if (dt.Second == 0)
                        {

                            if (dt.Month == 1 && dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0)
                            {
                                // yyyy & month
                                DrawText(BrushSomeScale, dt.Year.ToString(), new Point(scalePosX, scaleValuePosY), dc);
                            }
                            else if (dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0)
                            {
                                // month & day
                                DrawText(BrushSomeScale, MonthNames[dt.Month - 1], new Point(scalePosX, scaleValuePosY), dc);
                            }
                            else if (dt.Hour == 0 && dt.Minute == 0)
                            {
                                //day
                                DrawText(BrushSomeScale, dt.ToString("MM-dd"), new Point(scalePosX, scaleValuePosY), dc);
                            }
                            else
                            {
                                //hh:mm
                                DrawText(dt.Minute == 0 && dt.Second == 0 ? BrushSomeScale : PenMainUnit.Brush, dt.ToString("HH:mm"), new Point(scalePosX, scaleValuePosY), dc);
                            }


                        }
                        break;
                    }
                case ScaleUnit.TenMinute:
                    {
                        DateTime dt = PosToDateTime(scalePosX);
                        // Same boundary order as Minute; below the hour, only minutes that are
                        // multiples of 10 get an ordinary HH:mm label.
                        if (dt.Second == 0)
                        {
                            if (dt.Month == 1 && dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0)
                            {
                                // yyyy & month
                                DrawText(BrushSomeScale, dt.Year.ToString(), new Point(scalePosX, scaleValuePosY), dc);
                            }
                            else if (dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0)
                            {
                                // month & day
                                DrawText(BrushSomeScale, MonthNames[dt.Month - 1], new Point(scalePosX, scaleValuePosY), dc);
                            }
                            else if (dt.Hour == 0 && dt.Minute == 0)
                            {
                                //day
                                DrawText(BrushSomeScale, dt.ToString("MM-dd"), new Point(scalePosX, scaleValuePosY), dc);
                            }
                            else if (dt.Minute == 0)
                            {
                                //hour
                                DrawText(BrushSomeScale, dt.ToString("HH:mm"), new Point(scalePosX, scaleValuePosY), dc);
                            }
                            else if (dt.Minute % 10 == 0)
                            {
                                //hh:mm
                                DrawText(PenMainUnit.Brush, dt.ToString("HH:mm"), new Point(scalePosX, scaleValuePosY), dc);
                            }


                        }
                        break;
                    }
                case ScaleUnit.Hour:
                    {
                        DateTime dt = PosToDateTime(scalePosX);

                        // Month name at midnight on the 1st, MM-dd at other midnights, otherwise
                        // the hour as a number followed by "h".
                        if (dt.Day == 1 && dt.Hour == 0)
                        {
                            //month
                            DrawText(BrushSomeScale, MonthNames[dt.Month - 1], new Point(scalePosX, scaleValuePosY), dc);
                        }
                        else if (dt.Hour == 0)
                        {
                            //day
                            DrawText(BrushSomeScale, dt.ToString("MM-dd"), new Point(scalePosX, scaleValuePosY), dc);
                        }
                        else
                        {
                            //hour
                            DrawText(PenMainUnit.Brush, dt.Hour + "h", new Point(scalePosX, scaleValuePosY), dc);
                        }
                        break;
                    }
                case ScaleUnit.Day:
                    {
                        DateTime dt = PosToDateTime(scalePosX);

                        // Year on Jan 1, month name on other 1sts, otherwise MM-dd in the ordinary
                        // colour.
                        if (dt.Month == 1 && dt.Day == 1)
                        {
                            // yyyy & month
                            DrawText(BrushSomeScale, dt.Year.ToString(), new Point(scalePosX, scaleValuePosY), dc);
                        }
                        else if (dt.Day == 1)
                        {
                            // month & day
                            DrawText(BrushSomeScale, MonthNames[dt.Month - 1], new Point(scalePosX, scaleValuePosY), dc);
                        }
                        else
                        {
                            DrawText(PenMainUnit.Brush, dt.ToString("MM-dd"), new Point(scalePosX, scaleValuePosY), dc);
                        }

                        break;
                    }
                case ScaleUnit.Month:
                    {
                        DateTime dt = PosToDateTime(scalePosX);

                        // Ticks mark month starts, so January shows the year and other months
                        // their name.
                        if (dt.Month == 1)
                        {
                            // yyyy
                            DrawText(BrushSomeScale, dt.Year.ToString(), new Point(scalePosX, scaleValuePosY), dc);
                        }
                        else
                        {
                            //month 
                            DrawText(PenMainUnit.Brush, MonthNames[dt.Month - 1], new Point(scalePosX, scaleValuePosY), dc);
                        }


                        break;
                    }
            }
        }


        /// <summary>
        /// Lays out channels evenly under the scale and writes each Channel.Rect, which Drop and
        /// click hit tests read. It then draws each visible section and stores its Rect for the
        /// click test. Exceptions are swallowed, so a failure leaves the frame partly drawn.
        /// </summary>
        private void DrawChannels(DrawingContext drawingContext)
        {
            try
            {
                if (Channels == null || Channels.Count == 0)
                    return;
                double chTotalHeight = ActualHeight - _scaleAreaHeight - (Channels.Count + 1) * ChannelSpace * (ActualHeight - _scaleAreaHeight);
                double chH = chTotalHeight / Channels.Count;
                for (int i = 0; i < Channels.Count; i++)
                {
                    double channelTop = _scaleAreaHeight + (i + 1) * ChannelSpace * (ActualHeight - _scaleAreaHeight) + i * chH;
                    double channelBottom = channelTop + chH;
                    Channels[i].Rect = new Rect(0, channelTop, ActualWidth, channelBottom - channelTop);


                    // Row separators are drawn only when there is more than one channel.
                    if (Channels.Count > 1)
                    {
                        //draw background dorder
                        drawingContext.DrawLine(PenChannelBackgoundLine, new Point(0, channelBottom),
                                            new Point(ActualWidth, channelBottom));

                    }

                }


                //绘制录像片段
                double xBegin = 0, xEnd = 0;
                int index = 0;
                foreach (var ch in Channels)
                {
                    foreach (var sec in ch.Sections)
                    {
                        if (!CalcPosXForDraw(sec, out xBegin, out xEnd))
                            continue;


                        // Uses the same row formula as the layout loop, indexed by the channel's
                        // position in Channels.
                        double channelTop = _scaleAreaHeight + (index + 1) * ChannelSpace * (ActualHeight - _scaleAreaHeight) + index * chH;
                        double channelBottom = channelTop + chH;
                        if (channelBottom > channelTop && xEnd > xBegin)
                        {
                            sec.Rect = new Rect(new Point(xBegin, channelTop), new Point(xEnd, channelBottom));
                        }




                        drawingContext.DrawRectangle(sec.Background, null, sec.Rect);
                    }
                    index++;
                }








            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// The pointer keeps its pixel while the scale moves, so its time is refreshed here on
        /// every render. It is drawn only when strictly inside (0, width), with the timestamp's top
        /// 12 px below the scale.
        /// </summary>
        private void DrawTimePointer(DrawingContext dc)
        {
            //计算时间标尺的指针位置
            _timePointer.DateTime = PosToDateTime(_timePointer.X);

            if (TimePointerVisible && _timePointer.X > 0 && _timePointer.X < ActualWidth)
            {
                dc.DrawLine(PenTimePointer, new Point(_timePointer.X, 0), new Point(_timePointer.X, ActualHeight));
                DrawText(PenTimePointer.Brush, PosToDateTime(_timePointer.X).ToString("yyyy-MM-dd HH:mm:ss"),
                        new Point(_timePointer.X - 7, _scaleAreaHeight + 12), dc, false);
            }

        }

        private void DrawMouseTimePointer(DrawingContext dc)
        {
            // Hidden while a range line is being dragged, and drawn only below the scale area.
            if (MouseTimePointerVisible && !_mouseLineHideTemp && _mouseTimePointer.X > 0 && _mouseTimePointer.X < ActualWidth)
            {

                dc.DrawLine(PenMouseTimeLine, new Point(_mouseTimePointer.X, _scaleAreaHeight), new Point(_mouseTimePointer.X, ActualHeight));
                DrawText(PenMouseTimeLine.Brush, _mouseTimePointer.DateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        new Point(_mouseTimePointer.X - 7, _scaleAreaHeight + 2), dc, false);
            }
        }

        /// <summary>
        /// draw rectangle selection area.
        /// </summary>
        /// <param name="dc"></param>
        private void DrawRectionSelectionDrag(DrawingContext dc)
        {
            // A cleared box has Begin equal to End, so it fails the first check and nothing is
            // drawn; Y must be a fraction in [0, 1).
            if (dc == null || _rectSelection.Y >= 1 || _rectSelection.Y < 0 ||
                _rectSelection.Begin >= _rectSelection.End)
                return;
            Point rectPos = new Point(DateTimeToPos(_rectSelection.Begin), _rectSelection.Y * ActualHeight);
            double width = DateTimeToPos(_rectSelection.End) - rectPos.X;
            double height = _rectSelection.HeightScale * ActualHeight;

            if (rectPos.X + width <= 0 ||
                rectPos.X >= ActualWidth)
                return;
            // A box narrower than a pixel after truncation is widened to 1 px, so it stays
            // visible.
            if (width <= 0)
                width = 1;
            if (height <= 0)
            {
                height = 1;
            }
            if (rectPos.X <= ActualWidth && rectPos.X + width >= 0 && height >= 1 && width > 0)
            {
                dc.DrawLine(PenRectSelectionBorder,
                    new Point(rectPos.X, rectPos.Y), new Point(rectPos.X, rectPos.Y + height));
                dc.DrawLine(PenRectSelectionBorder,
                    new Point(rectPos.X + width, rectPos.Y), new Point(rectPos.X + width, rectPos.Y + height));
                dc.DrawRectangle(BrushRectionSelectionFill, null,
                    new Rect(rectPos.X, rectPos.Y, width, height));

                DrawText(BrushRectionSelectionText, _rectSelection.Begin.ToString("MM-dd HH:mm:ss"), new Point(rectPos.X, rectPos.Y + height / 2 + 5), dc);
                // When the box is 50 px wide or less, the end label moves to the bottom edge so it
                // does not sit on the begin label.
                DrawText(BrushRectionSelectionText, _rectSelection.End.ToString("MM-dd HH:mm:ss"), new Point(rectPos.X + width, width > 50 ? rectPos.Y + height / 2 + 5 : rectPos.Y + height), dc);
            }
        }



        /// <summary>
        /// Draws both range lines over the full height, with their times at mid-height. A line
        /// whose pixel lies off-screen has its time reset to 20% or 80% of the width; e.g. a 500 px
        /// bar gives 100 and 400 px.
        /// </summary>
        private void DrawSectionSelectionRange(DrawingContext dc)
        {
            if (!ShowSectionSelectionRange)
                return;
            //横坐标的像素
            int xPosBeginSeleted = DateTimeToPos(SectionBeginSelected);
            int xPosEndSelected = DateTimeToPos(SectionEndSelected);
            if (xPosBeginSeleted > ActualWidth || xPosBeginSeleted < 0)
            {
                SectionBeginSelected = PosToDateTime(ActualWidth * 0.2);
            }

            if (xPosEndSelected < 0 || xPosEndSelected > ActualWidth)
            {
                SectionEndSelected = PosToDateTime(ActualWidth * 0.8);
            }

            double bottomY = ActualHeight;
            double middleY = bottomY * 0.5;

            dc.DrawLine(PenSectionRangeLine, new Point(xPosBeginSeleted, 0), new Point(xPosBeginSeleted, bottomY));
            dc.DrawLine(PenSectionRangeLine, new Point(xPosEndSelected, 0), new Point(xPosEndSelected, bottomY));
            DrawText(BrushSectionRangeText, SectionBeginSelected.ToString("MM-dd HH:mm:ss"),
                    new Point(xPosBeginSeleted, middleY), dc);
            DrawText(BrushSectionRangeText, SectionEndSelected.ToString("MM-dd HH:mm:ss"),
                    new Point(xPosEndSelected, middleY), dc);

            if (!string.IsNullOrWhiteSpace(SectionSelectionLineTip))
            {
                DrawText(BrushSectionRangeText, SectionSelectionLineTip, new Point(xPosBeginSeleted, bottomY * 0.8), dc);
                DrawText(BrushSectionRangeText, SectionSelectionLineTip, new Point(xPosEndSelected, bottomY * 0.8), dc);
            }

        }

        /// <summary>
        /// Each track is a horizontal line at the middle of its channel row, from its Begin time's
        /// pixel to the pointer's X. It is skipped when the pointer is hidden or at negative X, or
        /// when the track's channel index is out of range.
        /// </summary>
        private void DrawPlayTracks(DrawingContext dc)
        {
            try
            {
                if (!TimePointerVisible)
                    return;
                if (_timePointer.X < 0)
                    return;
                //假设轨迹只可能画到矩形区域的宽度
                if (_playTracks == null || _playTracks.Count == 0) return;
                double chTotalHeight = ActualHeight - _scaleAreaHeight - (Channels.Count + 1) * ChannelSpace * ActualHeight;
                double chH = chTotalHeight / Channels.Count;
                for (int i = 0; i < _playTracks.Count; i++)
                {
                    //some track has not channel id
                    if (_playTracks[i].Channel.Index < 0 || _playTracks[i].Channel.Index >= Channels.Count)
                        continue;
                    double channelTop = _scaleAreaHeight + (_playTracks[i].Channel.Index + 1) * ChannelSpace * ActualHeight + _playTracks[i].Channel.Index * chH;
                    double channelBottom = channelTop + chH;
                    dc.DrawLine(_playTracks[i].TrackPen, new Point(DateTimeToPos(_playTracks[i].Begin), (channelTop + channelBottom) / 2), new Point(_timePointer.X, (channelTop + channelBottom) / 2));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shortcut that centres the text on pos.X.
        /// </summary>
        private void DrawText(Brush brush, string text, Point pos, DrawingContext drawingContext, bool isNeedMinusSelfHeiht = true)
        {
            DrawText(brush, text, pos, drawingContext, TextAlignment.Center, isNeedMinusSelfHeiht);
        }
        /// <summary>
        /// Blank text draws nothing. Text is Arial 11, and when isNeedMinusSelfHeiht is true pos is
        /// taken as the bottom of the text, not its top.
        /// </summary>
        private void DrawText(Brush brush, string text, Point pos, DrawingContext drawingContext, TextAlignment textAlignment, bool isNeedMinusSelfHeiht = true)
        {
            if (string.IsNullOrWhiteSpace(text))
                return;
            //格式化显示字符串信息
            var formattedText = new FormattedText(
                                 text.ToString(System.Globalization.CultureInfo.CurrentCulture),
                                 System.Globalization.CultureInfo.CurrentCulture,
                                 System.Windows.FlowDirection.LeftToRight,
                                 new System.Windows.Media.Typeface("Arial"),
                                 11,
                                 brush
                             );
            formattedText.SetFontWeight(System.Windows.FontWeights.Regular);
            formattedText.TextAlignment = textAlignment;
            if (isNeedMinusSelfHeiht)
            {
                pos.Y -= formattedText.Height;
            }
            //显示字符
            drawingContext.DrawText(formattedText, new Point(pos.X, pos.Y));
        }




        #region private field
        /// <summary>
        /// The time shown at pixel _posOrigin; it is the same for every instance and set once.
        /// </summary>
        private static readonly DateTime DateTimeOrigin;//时间刻度的起始值,为当天零点

        private Brush _background;//背景画刷

        //时间刻度的起始位置
        private double _posOrigin = 0;

        //算出主刻度距离屏幕左边的距离
        private double _spaceLeft = 0;

        /// <summary>
        /// Also the modulus used to wrap _spaceLeft in MoveBar and in panning.
        /// </summary>
        private double _mainScaleSpace = 60;//主刻度之间的距离，即几个像素点,通过上面的计算，这个值就使之_MainUnitSpace为60,即60个像素，代表一分钟

        private Cursor _cursorPressed = null;//鼠标按下时，显示的鼠标图标
        /// <summary>
        /// A struct; ClearRectSelections assigns a fresh default, whose equal begin and end draw
        /// nothing.
        /// </summary>
        private RectSelection _rectSelection = new RectSelection();//矩形框选择区域的信息 Rect

        //当鼠标按键按下时，一系列信息记录在下面的字段中，

        private bool _mouseDowned = false;//当鼠标按下时，true
        /// <summary>
        /// MinValue makes the first click always a single click.
        /// </summary>
        private DateTime _lastClickTime = DateTime.MinValue;//记录鼠标双击的时间，用于计算是不是双击事件
        private double _mainScaleHeight = 5;
        private double _subScaleHeight = 3;
        /// <summary>
        /// Sections, channel rows and most lines start below this band.
        /// </summary>
        private double _scaleAreaHeight = 22;//用于绘制刻度的地方的高度，这个地方用不同颜色的背景来和曲线绘制区分出来   Rect
        private Point _mouseLocation = new Point(-100, 0);
        private double _secondsPerPixel = 1;//一个像素所代表的秒数, 由时间单位决定，Minute_Unit：1,Minus_Unit_Space：10, Hour_Unit：60,Day_Unit：1440, Month_Unit：43200
        private Point _lastMouseDownLocation = new Point();//用于记录鼠标上一次按下时 鼠标的位置
        /// <summary>
        /// Kept in [0, 1] by SetProgressValue.
        /// </summary>
        private double _progress = 0;//用于中间页演示时，进度条的进度

        /// <summary>
        /// timepointer , hls date time pointer, current play pointer.
        /// </summary>
        private TimeLine _timePointer = new TimeLine() { X = 100, DateTime = DateTime.Now };

        //鼠标时间指针
        private TimeLine _mouseTimePointer = new TimeLine() { X = -1000 };
        /// <summary>
        /// Lines drawn by DrawPlayTracks, each tied to a channel by AddPlayTrack.
        /// </summary>
        private List<PlayTrack> _playTracks = new List<PlayTrack>();
        //靠近 时间指针的录像
        private TimeSection _sectionNearPointer = null;
        /// <summary>
        /// Set by SetPointerRangMarker; RenderCore rebuilds the marker from these on each render.
        /// </summary>
        private double _secondsLeftOfPointerRange = 0;//小片段距时间标尺指针的左侧范围
        private double _secondsRightOfPointerRange = 0;//小片段距时间标尺指针的右侧范围



        //绘制时间刻度的画笔
        private Pen _penBackground = new Pen();

        /// <summary>
        /// Dashed with a pattern of 2 on and 4 off, in units of the pen's thickness.
        /// </summary>
        private Pen _penSectionOfPointer =
            new Pen(Brushes.Red, 1) { DashStyle = new System.Windows.Media.DashStyle(new List<double> { 2, 4 }, 0) };//靠近指针的录像片段的画笔


        //拖动选择线时临时隐藏鼠标时间线
        private bool _mouseLineHideTemp = false;

        //image drawing group
        private DrawingGroup _drawingGroup = new DrawingGroup();
        private DrawingVisual _drawingVisual = new DrawingVisual();//非即时绘制图像

        private bool _timePointerVisible = false;
        private bool _showSectionSelectionRange = false;
        private ScaleUnit _timeUnit = ScaleUnit.Minute;
        /// <summary>
        /// Used only when there is more than one channel; see ChannelSpace.
        /// </summary>
        private double _channelSpace = 0.04;

        /// <summary>
        /// The horizontal extent is held as times, so the box follows panning and zoom; the
        /// vertical extent is held as fractions of ActualHeight, so it scales with resizing.
        /// </summary>
        private struct RectSelection
        {
            public DateTime Begin;
            public DateTime End;
            public double HeightScale { get; set; }
            public double Y { get; set; }
        }
        #endregion


        /// <summary>
        /// Indexed by Month - 1 for scale labels; being a public field, it can be swapped for other
        /// names.
        /// </summary>
        public string[] MonthNames = new string[]{
    "Jan", "Feb","Mar","Apr","May","Jun","Jul","Aug","Sep",
    "Oct","Nov","Dec"
};

        #region public method

        /// <summary>
        /// Null is ignored; the new channel's Index is its position in the list.
        /// </summary>
        public void AddChannel(Channel ch)
        {
            if (ch == null)
                return;
            Channels.Add(ch);
            ch.Index = Channels.IndexOf(ch);
            Refresh();
        }
        /// <summary>
        /// index may equal Count, which appends. All indices are renumbered, but no Refresh is
        /// made, so the new row appears on the next redraw.
        /// </summary>
        public void InsertChannel(Channel ch, int index)
        {
            if (ch == null || index < 0 || index > Channels.Count)
                return;
            Channels.Insert(index, ch);
            foreach (var c in Channels)
            {
                c.Index = Channels.IndexOf(c);
            }
        }

        /// <summary>
        /// Renumbers the remaining channels so Index matches position again before redrawing.
        /// </summary>
        public void RemoveChannel(Channel ch)
        {
            if (!Channels.Contains(ch))
                return;
            Channels.Remove(ch);
            foreach (var c in Channels)
            {
                c.Index = Channels.IndexOf(c);
            }
            Refresh();
        }

        public void RemoveChannel(int index)
        {
            if (index >= 0 && index < Channels.Count)
            {
                Channels.RemoveAt(index);
                foreach (var c in Channels)
                {
                    c.Index = Channels.IndexOf(c);
                }
                Refresh();
            }
        }

        /// <summary>
        /// Removes only the first channel whose Id matches.
        /// </summary>
        public void RemoveChannel(string channelId)
        {
            var ch = Channels.Find(c => c.Id == channelId);
            if (ch != null)
            {
                Channels.Remove(ch);
                foreach (var c in Channels)
                {
                    c.Index = Channels.IndexOf(c);
                }
                Refresh();
            }
        }

        /// <summary>
        /// Leaves no channels: DrawChannels then draws nothing, and the first-channel AddSection
        /// overloads create a new channel.
        /// </summary>
        public void ClearChannels()
        {
            Channels.Clear();
            Refresh();
        }

        /// <summary>
        /// add a video section, one video section repsent an recordSection or event etc.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="refresh"></param>
        public void AddSection(TimeSection section, bool refresh = true)
        {
            // Only this overload rejects null or non-positive sections; the others add what they
            // get, and CalcPosXForDraw later skips empty ones.
            if (section == null || section.BeginTime >= section.EndTime)
                return;
            //just put in first channel
            if (Channels.Count == 0)
            {
                Channels.Add(new Channel());
            }
            Channels[0].Sections.Add(section);
            // CH is the section's back-reference to its channel, set by each add overload.
            section.CH = Channels[0];

            if (refresh)
            {
                Refresh();
            }
        }

        public void AddSection(TimeSection sec, Channel ch, bool refresh = true)
        {
            if (ch != null)
            {
                ch.Sections.Add(sec);
                sec.CH = ch;
                if (refresh)
                    Refresh();
            }
        }

        public void AddSection(TimeSection sec, string chId, bool refresh = true)
        {
            var channel = Channels.Find(c => c.Id == chId);
            if (channel != null)
            {
                channel.Sections.Add(sec);
                sec.CH = channel;
                if (refresh)
                    Refresh();
            }
        }

        public void AddSection(TimeSection sec, int channelIndex, bool refresh = true)
        {
            // An out-of-range index is ignored.
            if (channelIndex < 0 || channelIndex > Channels.Count - 1)
                return;
            Channels[channelIndex].Sections.Add(sec);
            sec.CH = Channels[channelIndex];
            if (refresh)
                Refresh();
        }


        /// <summary>
        /// Adds every section to the first channel, creating one if the list is empty, with a
        /// single Refresh for the batch.
        /// </summary>
        public void AddSections(List<TimeSection> secs)
        {
            if (secs == null || secs.Count == 0)
                return;
            //just put in first channel
            if (Channels.Count == 0)
            {
                Channels.Add(new Channel());
            }
            Channels[0].Sections.AddRange(secs);
            foreach (var sec in secs)
            {
                sec.CH = Channels[0];
            }
            Refresh();
        }

        public void AddSections(List<TimeSection> secs, Channel ch)
        {
            if (secs == null || secs.Count == 0 || ch == null)
                return;
            ch.Sections.AddRange(secs);
            foreach (var sec in secs)
            {
                sec.CH = ch;
            }
            Refresh();
        }

        public void AddSections(List<TimeSection> secs, string chId)
        {
            // A blank or unknown channel id adds nothing.
            if (secs == null || secs.Count == 0 || string.IsNullOrWhiteSpace(chId))
                return;
            var ch = Channels.Find(c => c.Id == chId);
            if (ch == null)
                return;
            ch.Sections.AddRange(secs);
            foreach (var sec in secs)
            {
                sec.CH = ch;
            }
            Refresh();
        }

        public void AddSections(List<TimeSection> secs, int channelIndex)
        {
            if (secs == null || secs.Count == 0)
                return;
            if (channelIndex < 0 || channelIndex > Channels.Count - 1)
                return;
            Channels[channelIndex].Sections.AddRange(secs);
            foreach (var sec in secs)
            {
                sec.CH = Channels[channelIndex];
            }
            Refresh();
        }


        public void ClearSections()
        {
            foreach (var ch in Channels)
            {
                ch.Sections.Clear();
            }
            Refresh();
        }

        public void ClearSections(Channel ch)
        {
            if (ch != null)
            {
                ch.Sections.Clear();
                Refresh();
            }
        }

        public void ClearSections(string chId)
        {
            var ch = Channels.Find(c => c.Id == chId);
            if (ch != null)
            {
                ch.Sections.Clear();
                Refresh();
            }
        }

        public void ClearSections(int channelIndex)
        {
            if (channelIndex >= 0 && channelIndex <= Channels.Count - 1)
            {
                Channels[channelIndex].Sections.Clear();
                Refresh();
            }
        }

        /// <summary>
        /// Gathers sections from all channels into a new list and sorts it by BeginTime; it returns
        /// the earliest, or null when none exist. The sort is not stable, so ties give any one of
        /// them.
        /// </summary>
        public TimeSection GetFirstSection()
        {
            List<TimeSection> allSec = new List<TimeSection>();
            foreach (var ch in Channels)
            {
                allSec.AddRange(ch.Sections);
            }

            if (allSec.Count > 0)
            {
                allSec.Sort(delegate (TimeSection x, TimeSection y)
                {
                    return x.BeginTime.CompareTo(y.BeginTime);
                });
                return allSec[0];
            }

            return null;
        }

        public void SetProgressValue(double value)
        {
            // Ignored outside Progress mode; values are clamped, e.g. 1.5 becomes 1 and -0.2
            // becomes 0.
            if (Mode != TimeBarModes.Progress)
                return;
            if (value > 1)
                value = 1;
            if (value < 0)
                value = 0;
            _progress = value;
            Refresh();
        }
        public void SetPointerPos(double pos)
        {
            if (Mode != TimeBarModes.Time)
                return;
            if (IsDraging)
                return;
            // Sent through DispatcherHelper.Invoke before touching X; X is stored even off-screen,
            // but a redraw happens only inside the bar.
            DispatcherHelper.Invoke(() =>
            {
                _timePointer.X = pos;
                if (pos > 0 && pos < ActualWidth)
                {
                    Refresh();
                }
            });
        }

        public void SetPointerPos(DateTime dt)
        {
            if (Mode != TimeBarModes.Time)
                return;
            if (IsDraging)
                return;
            if (!TimePointerVisible)
                return;
            // Truncated by DateTimeToPos, so the pointer lands on the pixel whose start is at or
            // before dt.
            double pos = DateTimeToPos(dt);

            _timePointer.X = pos;
            if (pos > 0 && pos < ActualWidth)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Keeps the pointer's pixel fixed and scrolls the scale under it to show dt. Example at
        /// Minute: pointer at 10:00:00, dt 10:00:30 → MoveBar(30) moves the origin 30 px left.
        /// </summary>
        public void SetPointerValue(DateTime dt)
        {
            if (Mode != TimeBarModes.Time)
                return;
            if (!TimePointerVisible)
                return;
            if (IsDraging)
                return;
            _timePointer.DateTime = PosToDateTime(_timePointer.X);

            //指针在左右移动
            //计算修改后的时间与当前显示区域水平轴的相差的秒数
            var ts = dt - _timePointer.DateTime;
            MoveBar(ts.TotalSeconds);
            Refresh();
        }

        public void PanTo(DateTime dt)
        {
            if (Mode != TimeBarModes.Time)
                return;
            if (IsDraging)
                return;
            //使时间标尺指针指向dt所代表的在时间轴中的位置
            //1 获取当前屏幕中间代表的时间
            DateTime dtCenter = PosToDateTime(ActualWidth / 2);

            //计算左右多少秒
            double seconds = (dt - dtCenter).TotalSeconds;
            MoveBar(seconds);
            Refresh();
        }

        public void PanTo(double pos, DateTime dt)
        {
            if (Mode != TimeBarModes.Time)
                return;
            if (IsDraging)
                return;
            //使时间标尺指针指向dt所代表的在时间轴中的位置
            //1 获取pos位置代表的时间
            DateTime dtCenter = PosToDateTime(pos);

            //计算左右多少秒
            double seconds = (dt - dtCenter).TotalSeconds;
            MoveBar(seconds);
            if (pos > 0 && pos < ActualWidth)
            {
                Refresh();
            }
        }
        /// <summary>
        /// get time pointer value,time at time time pointer now.
        /// </summary>
        /// <returns></returns>
        public DateTime GetPointerValue()
        {
            // Recomputed from X because panning moves the scale under the fixed pointer.
            _timePointer.DateTime = PosToDateTime(_timePointer.X);
            return _timePointer.DateTime;
        }
        public void ClearRectSelections()
        {
            // Clears both the stored box and, after the redraw, the drawn one; a selection task
            // already running keeps its own copy.
            _rectSelection = new RectSelection();
            Refresh();
        }

        public void Refresh()
        {
            // Each Refresh goes through DispatcherHelper.Invoke; in image mode it rasterises right
            // away, otherwise it only queues OnRender.
            DispatcherHelper.Invoke(() =>
            {
                if (!DrawInImageMode)
                {
                    InvalidateVisual();

                }
                else
                {
                    RenderVisual();
                }
            });

        }

        /// <summary>
        /// get time sections which begintime **** time  **** endtime
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<TimeSection> GetSectionContainsDateTime(DateTime dt)
        {
            List<TimeSection> list = new List<TimeSection>();
            foreach (var chn in Channels)
            {
                // Both ends are inclusive, so a section ending exactly at dt is returned.
                var li = chn.Sections.FindAll(s => s.BeginTime <= dt && (s.EndTime >= dt));
                list.AddRange(li);
            }
            return list;
        }

        public void AddPlayTrack(PlayTrack track, Channel ch)
        {
            // The channel must already be in Channels; DrawPlayTracks then finds the row through
            // the channel's Index.
            if (track == null || !Channels.Contains(ch))
                return;
            this._playTracks.Add(track);
            track.Channel = ch;
            this.Refresh();
        }

        public void AddPlayTrack(PlayTrack track, int channelIndex)
        {
            if (track == null)
                return;
            if (channelIndex < 0 || channelIndex >= this.Channels.Count)
                return;
            Channel ch = Channels[channelIndex];
            track.Channel = ch;
            AddPlayTrack(track, ch);
        }
        public void ClearPlayTrack()
        {
            // Redraws only when there were tracks to remove.
            if (this._playTracks.Count > 0)
            {
                this._playTracks.Clear();
                Refresh();
            }

        }

        /// <summary>
        /// Turning it off drops the marker; turning it on builds it around the pointer's current
        /// time. No Refresh is made, and the marker is drawn only while the mouse button is held.
        /// </summary>
        public void SetPointerRangMarker(bool enable, double secondsLeft = 0, double secondsRight = 0)
        {
            if (!enable)
            {
                this._sectionNearPointer = null;
                return;
            }
            this._secondsLeftOfPointerRange = secondsLeft;
            this._secondsRightOfPointerRange = secondsRight;
            this._sectionNearPointer = new TimeSection
            {
                Background = new SolidColorBrush(Color.FromArgb(32, 255, 0, 0)),
                BeginTime = GetPointerValue().AddSeconds(-secondsLeft),
                EndTime = GetPointerValue().AddSeconds(secondsRight)
            };
        }

        public List<TimeSection> GetAllSections()
        {
            // Returns a new list in channel order; changing it does not change the channels.
            List<TimeSection> sectionSum = new List<TimeSection>();
            foreach (var ch in Channels)
            {
                sectionSum.AddRange(ch.Sections);
            }
            return sectionSum;
        }

        #endregion
    }
}
