using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// What the tests share of the program's start: the service locator that DataEntry asks for
    /// the event aggregator when first touched, and a way to collect what the code publishes.
    /// </summary>
    internal static class TestServices
    {
        class Locator : ServiceLocatorImplBase
        {
            readonly EventAggregator _ea = new EventAggregator();
            protected override object DoGetInstance(Type serviceType, string key) => _ea;
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new object[] { _ea };
        }

        /// <summary>Sets the service locator where no test has set one yet.</summary>
        public static void UseLocator()
        {
            if (ServiceLocator.Current == null) ServiceLocator.SetLocatorProvider(() => new Locator());
        }

        /// <summary>Collects what is published on TEvent through Runtime.EventAggregator while the action runs.</summary>
        public static List<TArgs> Published<TEvent, TArgs>(Action action, List<TArgs> got = null) where TEvent : PubSubEvent<TArgs>, new()
        {
            got = got ?? new List<TArgs>();
            var token = Runtime.EventAggregator.GetEvent<TEvent>().Subscribe(a => { lock (got) got.Add(a); }, ThreadOption.PublisherThread, true);
            try { action(); }
            finally { Runtime.EventAggregator.GetEvent<TEvent>().Unsubscribe(token); }
            lock (got) return got.ToList();
        }
    }
}
