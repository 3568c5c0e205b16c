/*
 * Subclasses TreeViewItem and adds no members, so it behaves like its base.
 */
namespace WELTEVIA.Controls.Base

{
    using System.Windows;

    using System.Windows.Controls;




    public class TreeViewItemEx : TreeViewItem

    {



    }

}
