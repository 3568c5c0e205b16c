/*
 * Drives a search box that opens and closes by storyboard animation and runs a command as the user
 * types. One button steps through three states: when closed it opens the box, when open with text
 * it clears the text, and when open and empty it closes the box. A separate exit button always
 * closes it. Opening and closing set IsInSearch, play the matching storyboard from the control's
 * resources, raise OpenSearch or CloseSearch with null event data and resize the search icon, and
 * each non-blank keyword change executes SearchCommand with the keyword as its parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace WELTEVIA.Controls.Base
{
    /// <summary>
    /// SearchUI.xaml 的交互逻辑
    /// </summary>
    /// <remarks>
    /// 搜索框，重新封装，通过动画方式伸出文本框，输入搜索内容
    /// </remarks>
    public partial class SearchUI : UserControl
    {
        /// <summary>
        /// Both storyboards are looked up once in the constructor; if a key is missing or holds
        /// another type they stay null, and opening and closing then skip the animation.
        /// </summary>
        Storyboard _sbInSearch = null;
        Storyboard _sbExitSearch = null;
        public SearchUI()
        {
            InitializeComponent();
            SizeChanged += SearchUI_SizeChanged;
            // With the control as its own data context, markup bindings that have no explicit
            // source resolve against IsInSearch, KeyWord and SearchCommand here.
            DataContext = this;

            // Resources are filled from the markup by InitializeComponent, so this lookup must
            // follow that call.
            _sbExitSearch = Resources["StoryboardExitSearch"] as Storyboard;
            _sbInSearch = Resources["StoryboardInSearch"] as Storyboard;

            this.Loaded += SearchUI_Loaded;

        }

        private void SearchUI_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (null != _sbInSearch)
                {
                    // Layout has run by the time Loaded fires, so ActualWidth holds real values
                    // here; the same code in the constructor would read 0.
                    DoubleAnimationUsingKeyFrames da = _sbInSearch.Children[0] as DoubleAnimationUsingKeyFrames;
                    if (null != da)
                    {
                        SplineDoubleKeyFrame sk = da.KeyFrames[1] as SplineDoubleKeyFrame;
                        if (null != sk)
                        {
                            // Sets the second key frame of the opening animation to the width left
                            // beside the exit button: a 300-wide grid and a 24-wide button give
                            // 276. It is set only once, so a later resize keeps this value, and a
                            // first child with fewer than two key frames throws, which the catch
                            // logs.
                            sk.Value = grid.ActualWidth - btnExitSearch.ActualWidth;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 打开动作触发
        /// </summary>
        public event EventHandler OpenSearch = null;

        /// <summary>
        /// 关闭动作触发
        /// </summary>
        public event EventHandler CloseSearch = null;

        private void SearchUI_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        public static readonly DependencyProperty IsInSearchProperty =
            DependencyProperty.Register("IsInSearch", typeof(bool), typeof(SearchUI), new PropertyMetadata(false));

        public static readonly DependencyProperty KeyWordProperty =
            DependencyProperty.Register("KeyWord", typeof(string), typeof(SearchUI), new PropertyMetadata(""));

        public static readonly DependencyProperty SearchCommandProperty =
            DependencyProperty.Register("SearchCommand", typeof(ICommand), typeof(SearchUI), new PropertyMetadata(null));

        public bool IsInSearch
        {
            get { return (bool)GetValue(IsInSearchProperty); }
            set { SetValue(IsInSearchProperty, value); }
        }

        public string KeyWord
        {
            get { return (string)GetValue(KeyWordProperty); }
            set { SetValue(KeyWordProperty, value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A click while the box is open with text only clears the text and keeps the box
                // open; a second click on the now-empty box closes it.
                if (IsInSearch)
                {
                    if (!string.IsNullOrWhiteSpace(KeyWord))
                    {
                        KeyWord = "";
                        return;
                    }
                    else
                    {
                        CloseSearchFun();
                        return;
                    }
                }
                else
                {
                    OpenSearchFun();
                }
            }
            catch (System.Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void OpenSearchFun()
        {
            // IsInSearch is set before KeyWord is cleared, so any TextChanged this triggers sees
            // the open state, finds a blank keyword and only shows the watermark.
            IsInSearch = true;
            KeyWord = "";
            textWaterMark.Visibility = Visibility.Visible;
            if (null != _sbInSearch)
            {
                _sbInSearch.Begin();
            }
            if (null != OpenSearch)
            {
                // Handlers receive null as event args, not EventArgs.Empty.
                OpenSearch(this, null);
            }
            // The icon is drawn at size 10 while the box is open and goes back to 12 after
            // closing.
            btnSearch.IconSize = 10;
        }

        private void CloseSearchFun()
        {
            // KeyWord is left as it is when closing; OpenSearchFun clears it on the next open.
            IsInSearch = false;
            if (null != _sbExitSearch)
            {
                _sbExitSearch.Begin();
            }

            if (null != CloseSearch)
            {
                CloseSearch(this, null);
            }
            btnSearch.IconSize = 12;
        }

        private void txbKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Changes that arrive while the box is closed run no command.
                if (!IsInSearch)
                    return;

                //输入了按空格是可以的
                if (string.IsNullOrWhiteSpace(KeyWord))
                {
                    textWaterMark.Visibility = Visibility.Visible;
                    return;
                }
                // Hidden rather than Collapsed keeps the watermark's layout space, so the
                // surrounding layout does not shift while typing.
                textWaterMark.Visibility = Visibility.Hidden;

                if (null != SearchCommand)
                {
                    // Runs on every change with non-blank text, so a search fires on each
                    // keystroke.
                    SearchCommand.Execute(KeyWord);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void btnExitSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseSearchFun();

            }
            catch (System.Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }
        }



    }
}
