/*
 * Modal, always-on-top message window whose visible buttons are chosen by its MsgBoxType. A click
 * stores the matching DialogResult and starts the Storyboard3 closing animation, and the window
 * closes only when that animation completes. MessageText and MessageTitle are dependency
 * properties, bound through a DataContext set to the window itself.
 */
using System.Windows;
using System.Windows.Media.Animation;
using VSBase;

namespace WELTEVIA.Controls.TipBox
{
    /// <summary>
    /// MsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class MsgBox : Window
    {
        public static readonly DependencyProperty MessageTextProperty = DependencyProperty.Register("MessageText", typeof(string), typeof(MsgBox), new PropertyMetadata(null));
        public static readonly DependencyProperty MessageTitleProperty = DependencyProperty.Register("MessageTitle", typeof(string), typeof(MsgBox), new PropertyMetadata(null));



        /// <summary>
        /// Closing animation taken from the Storyboard3 resource. When the resource is absent, the
        /// buttons only record a result and do not close the window.
        /// </summary>
        private Storyboard sbClosing = null;

        public MsgBox()
        {
            InitializeComponent();
            this.Topmost = true;
            this.BoxType = MsgBoxType.OK;

            this.Init();
        }

        public MsgBox(MsgBoxType mt)
        {
            InitializeComponent();
            this.Topmost = true;
            this.BoxType = mt;

            this.Init();
        }

        /// <summary>
        /// Fixed at construction. SetButtonVisible reads it once during Init, so it must be set
        /// before Init runs.
        /// </summary>
        public MsgBoxType BoxType { get; private set; }

        /// <summary>
        /// Declared with the DialogResult type and hiding Window.DialogResult, so setting it in a
        /// click handler does not close the window. Callers read it after ShowDialog returns.
        /// </summary>
        public DialogResult DialogResult { get; private set; }

        public string MessageText
        {
            get { return (string)GetValue(MessageTextProperty); }
            set { SetValue(MessageTextProperty, value); }
        }

        public string MessageTitle
        {
            get { return (string)GetValue(MessageTitleProperty); }
            set { SetValue(MessageTitleProperty, value); }
        }

        private void Init()
        {
            SetButtonVisible();

            sbClosing = this.Resources["Storyboard3"] as Storyboard;
            if (sbClosing != null)
            {
                // Close runs when the animation finishes, which lets the animation play before the
                // window is removed.
                sbClosing.Completed += (a, c) =>
                {
                    this.Close();
                };
            }


            // Lets the XAML bind directly to MessageText and MessageTitle on this window.
            this.DataContext = this;
        }

        #region
        private void SetButtonVisible()
        {
            // Hides every button first so that only those for BoxType show; a type outside the
            // three cases leaves no button visible.
            foreach (var item in pnlButtons.Children)
            {
                (item as UIElement).Visibility = Visibility.Collapsed;
            }

            switch (BoxType)
            {
                case MsgBoxType.OK:
                    btnOK.Visibility = Visibility.Visible;
                    break;
                case MsgBoxType.YesNo:
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    break;
                case MsgBoxType.YesNoCancel:
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            if (sbClosing != null)
                sbClosing.Begin();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResult.No;
            if (sbClosing != null)
                sbClosing.Begin();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            if (sbClosing != null)
                sbClosing.Begin();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            if (sbClosing != null)
                sbClosing.Begin();
        }
        #endregion

    }
}
