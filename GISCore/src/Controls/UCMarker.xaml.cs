using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GISCore.Controls
{
    /// <summary>
    /// A vehicle on the Bing map: its icon turned to the driving direction, its label, and a frame
    /// while it is selected. MouseDown is marked handled so the map does not take the click.
    /// </summary>
    public partial class UCMarker : UserControl
    {
        private bool _isSelected;

        public UCMarker()
        {
            InitializeComponent();
            this.MouseDown += (s, e) =>
            {
                e.Handled = true;
            };
            this.MouseUp += (s, e) =>
            {
                MouseUpEx?.Invoke(this, e);
            };
        }

        public event Action<UCMarker, MouseButtonEventArgs> MouseUpEx;

        public string Id { get; set; }

        public ImageSource Img
        {
            get { return img.Source; }
            set { img.Source = value; }
        }

        /// <summary>
        /// Direction in degrees, 0 to 360, clockwise.
        /// </summary>
        public double ImgAngle
        {
            get { return rotate.Angle; }
            set { rotate.Angle = value; }
        }

        public string Text
        {
            get { return txt.Text; }
            set { txt.Text = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                bdSelected.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
