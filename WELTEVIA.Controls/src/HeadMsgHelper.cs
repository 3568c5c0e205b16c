/*
 * Attached properties Msg and Visible that put a HeadMsgAdorner badge on a FrameworkElement. A
 * change to either calls Element_Refresh, which hooks Loaded and Unloaded and then removes the
 * badge when Visible is false, or adds or updates it with the current Msg otherwise. Loaded runs
 * the refresh again, because an element not yet in a tree with an adorner layer cannot get a
 * badge, and Unloaded removes the badge. Each element holds at most one badge added here, found by
 * its exact type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WELTEVIA.Controls
{
    /// <summary>
    /// 头标辅助类
    /// </summary>
    public sealed class HeadMsgHelper : DependencyObject
    {
        /// <summary>
        /// 角标文字 默认null不显示 
        /// </summary>
        public static string GetMsg(DependencyObject obj)
        {
            return (string)(obj.GetValue(MsgProperty));
        }
        /// <summary>
        /// 角标文字
        /// </summary>
        public static void SetMsg(DependencyObject obj, string value)
        {
            obj.SetValue(MsgProperty, value);
        }
        /// <summary>
        /// 角标文字属性DP
        /// </summary>
        public static readonly DependencyProperty MsgProperty =
            DependencyProperty.RegisterAttached("Msg", typeof(string), typeof(HeadMsgHelper),
            new PropertyMetadata(null, OnMsgChanged));
        /// <summary>
        /// 角标文字绑定属性改变时回调
        /// </summary>
        private static void OnMsgChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // For an object that isn't a FrameworkElement this is null, and the exception from
                // Element_Refresh is swallowed, so the property has no effect.
                var element = obj as FrameworkElement;
                Element_Refresh(element);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 角标可见性 默认  true显示  false 不显示
        /// </summary>
        public static bool? GetVisible(DependencyObject obj)
        {
            return (bool?)(obj.GetValue(VisibleProperty));
        }
        /// <summary>
        /// 角标可见性 
        /// </summary>
        public static void SetVisible(DependencyObject obj, bool? value)
        {
            obj.SetValue(VisibleProperty, value);
        }
        /// <summary>
        /// 角标可见性属性DP
        /// </summary>
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.RegisterAttached("Visible", typeof(bool?), typeof(HeadMsgHelper),
            new PropertyMetadata(null, OnVisibleChanged));
        /// <summary>
        /// 角标可见性绑定属性改变时回调
        /// </summary>
        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var element = obj as FrameworkElement;
                Element_Refresh(element);
            }
            catch (Exception)
            {
            }
        }
        private static void Element_Loaded(object sender, RoutedEventArgs e)
        {
            Element_Refresh(sender as FrameworkElement);
        }

        private static void Element_Refresh(FrameworkElement element)
        {
            // Removing before adding keeps a single handler of each kind, however often the
            // refresh runs.
            element.Loaded -= Element_Loaded;
            element.Loaded += Element_Loaded;
            element.Unloaded -= Element_Unloaded;
            element.Unloaded += Element_Unloaded;

            //注销头标
            if (GetVisible(element) == false)
            {
                // Only an explicit false removes the badge; the default null and true both show
                // it, so setting Msg alone is enough.
                AdornerLayer myAdornerLayer;
                //获得Adorner图层。
                myAdornerLayer = AdornerLayer.GetAdornerLayer(element);
                if (myAdornerLayer != null)
                {
                    //删除图层上的Adorner元素。
                    var item = myAdornerLayer.GetAdorners(element);
                    if (item != null)
                    {
                        // Only the first adorner of exactly this type is removed.
                        var target = item.ToList().Find(y => y.GetType() == typeof(HeadMsgAdorner));
                        if (target != null)
                        {
                            myAdornerLayer.Remove(target);
                        }
                    }
                }
            }
            else
            {
                AdornerLayer myAdornerLayer2;
                //获得Adorner图层。
                myAdornerLayer2 = AdornerLayer.GetAdornerLayer(element);
                // With no adorner layer yet, nothing is added here; the Loaded handler hooked
                // above retries once the element is in a tree.
                if (myAdornerLayer2 == null) return;
                var item = myAdornerLayer2.GetAdorners(element);
                // An existing badge is updated in place, so refreshing never stacks a second badge
                // on the element.
                var existing = item == null ? null : item.ToList().Find(y => y.GetType() == typeof(HeadMsgAdorner)) as HeadMsgAdorner;
                if (existing == null)
                {
                    HeadMsgAdorner ha = new HeadMsgAdorner(element);
                    // A null Msg still adds the badge, shown as a dot because SetText collapses
                    // the text.
                    ha.SetText(GetMsg(element));

                    myAdornerLayer2.Add(ha);
                }
                else
                {
                    existing.SetText(GetMsg(element));
                }
            }
        }

        /// <summary>
        /// The badge is removed on unload and rebuilt by Element_Loaded if the element is loaded
        /// again, since both handlers stay attached.
        /// </summary>
        private static void Element_Unloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            AdornerLayer myAdornerLayer3;
            //获得Adorner图层。
            myAdornerLayer3 = AdornerLayer.GetAdornerLayer(element);
            if (myAdornerLayer3 != null)
            {
                //删除图层上的Adorner元素。
                var item = myAdornerLayer3.GetAdorners(element);
                if (item != null)
                {
                    var target = item.ToList().Find(y => y.GetType() == typeof(HeadMsgAdorner));
                    if (target != null)
                    {
                        myAdornerLayer3.Remove(target);
                    }
                }
            }
        }
    }
}
