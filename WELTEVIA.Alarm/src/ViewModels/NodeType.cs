/*
 * Enumerates node kinds: None, the zero default, plus vehicle nodes and message nodes.
 */
using Prism.Commands;
using Prism.Events;
using System.ComponentModel.Composition;
using System.Windows;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;

namespace WELTEVIA.Alarm.ViewModels
{
    public enum NodeType
    {
        None,
        Vehicle,//车辆节点
        Message //消息节点
    }
}
