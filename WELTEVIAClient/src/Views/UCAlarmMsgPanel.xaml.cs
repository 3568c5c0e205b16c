/*
 * Shows one badge button for each event type that currently has alarms, next to the fixed
 * all-alarms and handled buttons, and passes the chosen filter to the view model. The container
 * injects the view model through the imported ViewModel property, whose setter subscribes to
 * AlarmsChanged. Each notification runs on the UI thread, where it creates, relabels or removes
 * that type's button. _btnChecked tracks the selection, so picking any button unchecks the
 * previous one. The search box runs the search again when Backspace is pressed while the box is
 * already empty.
 */
using HandyControl.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;
using Localization = WELTEVIA.Infrastructure.Localization;
using WELTEVIAClient.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace WELTEVIAClient.Views
{
    [Export("AlarmMessagePanel")]
    public partial class UCAlarmMsgPanel : UserControl
    {
        [Import]
        IAlarmService _alarmService;
        /// <summary>
        /// The button whose filter is active. Each click handler unchecks it before replacing it,
        /// so only one filter button stays checked. The constructor starts it as btnAllAlarms.
        /// </summary>
        private ButtonEx _btnChecked;

        /// <summary>
        /// Holds the dynamic buttons keyed by event type, with at most one per type. The same
        /// instance is reused for later count updates and is removed when that type's count falls
        /// to zero.
        /// </summary>
        Dictionary<EventType, ButtonEx> _eventButtons = new Dictionary<EventType, ButtonEx>();

        public UCAlarmMsgPanel()
        {
            InitializeComponent();
            _btnChecked=btnAllAlarms;
        }
        /// <summary>
        /// The container fills this property. The value is kept only in DataContext, so the getter
        /// returns null if DataContext holds another type. Setting a non-null value also subscribes
        /// to its AlarmsChanged event.
        /// </summary>
        [Import]
        private ViewModels.UCAlarmMsgPanelViewModel ViewModel
        {
            get
            {
                return this.DataContext as ViewModels.UCAlarmMsgPanelViewModel;
            }
            set
            {
                this.DataContext = value;
                if (value != null)
                {
                    value.AlarmsChanged += new Action<EventType, ObservableCollection<EventInfo>>(Value_AlarmsChanged);
                }
            }
        }

        /// <summary>
        /// arg1 is the event type whose alarm list changed, and arg2 is that list.
        /// </summary>
        private void Value_AlarmsChanged(EventType arg1, ObservableCollection<EventInfo> arg2)
        {
            try
            {
                if (null == arg2)
                {
                    return;
                }

                // The work is queued with BeginInvoke, so this try block covers only the queuing,
                // not the queued action. arg2.Count is read when the queued action runs, so the
                // badge shows the count at that moment rather than when the event fired.
                AppDispatcher.BeginInvoke(new Action(() =>
                      {
                          if (arg2.Count > 0)
                          {
                              // The first non-empty notification for a type creates its button.
                              // For example, a first notification with 2 alarms of a new type adds
                              // a button with badge "2". A later one with 5 alarms only updates
                              // the badge to "5".
                              if (!_eventButtons.ContainsKey(arg1))
                              {
                                  ButtonEx buttonEx = new ButtonEx()
                                  {
                                      MessageNoticeVisible = Visibility.Visible,
                                      MessageNoticeSize = 14,
                                      MessageNoticeMargin = new Thickness(0, 2, 0, 0),
                                      Style = this.Resources["btnMenu"] as Style,
                                      CheckedBrush = System.Windows.Media.Brushes.Cyan,
                                      Tag= arg1
                                  };

                                  // The handler reads the event type from the clicked button's
                                  // Tag, which was set to arg1 when the button was built.
                                  buttonEx.Click += (object sender, RoutedEventArgs e) =>
                                    {
                                        if (null != _btnChecked)
                                        {
                                            _btnChecked.IsChecked = false;
                                        }
                                        ((sender as ButtonEx)).IsChecked = true; _btnChecked = sender as ButtonEx;
                                        EventType eventType = (EventType)(sender as ButtonEx).Tag;
                                        ViewModel?.ShowAlarmsByType(eventType);
                                    };

                                  _eventButtons.Add(arg1, buttonEx);
                                  eventTypeButtonsPanel.Children.Add(buttonEx);
                              }
                              // Text and badge are set on every non-empty notification, including
                              // the one that created the button.
                              _eventButtons[arg1].Text = Localization.GetEventTypeString(arg1);
                              _eventButtons[arg1].MessageNoticeText = $"{arg2.Count}";
                          }
                          else
                          {
                              // An empty list removes the button from both the panel and the
                              // dictionary. A type that has no button is left alone.
                              if (_eventButtons.ContainsKey(arg1))
                              {
                                  eventTypeButtonsPanel.Children.Remove(_eventButtons[arg1]);
                                  _eventButtons.Remove(arg1);
                              }
                          }
                      })
                );


            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        private void Node_MouseDblClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeNode node = (sender as TreeViewItem).DataContext as TreeNode;
                object obj = (e.OriginalSource as FrameworkElement).DataContext;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void Node_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeNode node = (sender as TreeViewItem).DataContext as TreeNode;
                object obj = (e.OriginalSource as FrameworkElement).DataContext;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// PreviewKeyDown runs before the text box handles the key, so Text still holds the value
        /// from before the deletion. With "a" in the box, the first Backspace empties it without
        /// searching. A second Backspace on the empty box runs SearchCommand with a null parameter.
        /// </summary>
        private void txbKeyword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Back)
                {
                    if (string.IsNullOrEmpty(txbKeyword.Text))
                    {
                        this.ViewModel.SearchCommand.Execute(null);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Unchecks the previous filter button, records btnAllAlarms as current and asks the view
        /// model for alarms of EventType.None.
        /// </summary>
        private void btnAllAlarms_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (null != _btnChecked)
                {
                    _btnChecked.IsChecked = false;
                }
                _btnChecked = btnAllAlarms;

                ViewModel?.ShowAlarmsByType(EventType.None);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Uses the same selection handling as btnAllAlarms_Click, but switches the view model to
        /// handled alarms through ShowAlarmHandled.
        /// </summary>
        private void btnHandled_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (null != _btnChecked)
                {
                    _btnChecked.IsChecked = false;
                }
                _btnChecked = btnHandled;

                ViewModel?.ShowAlarmHandled();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
