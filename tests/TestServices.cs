using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// What the tests share of the program's start: the service locator that DataEntry asks for
    /// the event aggregator when first touched, a way to collect what the code publishes, plug-in
    /// proxies put into DataEntry as a login does, and the repository's root for the tests that
    /// read its files.
    /// </summary>
    internal static class TestServices
    {
        class Locator : ServiceLocatorImplBase
        {
            readonly EventAggregator _ea = new EventAggregator();
            protected override object DoGetInstance(Type serviceType, string key) => _ea;
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new object[] { _ea };
        }

        /// <summary>A plug-in of interface T whose every call (name, arguments; out arguments set in place) is answered by the function.</summary>
        public class Fake<T> : RealProxy
        {
            readonly Func<string, object[], object> _on;
            public Fake(Func<string, object[], object> on) : base(typeof(T)) { _on = on; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(_on(call.MethodName, call.Args), call.Args, call.ArgCount, call.LogicalCallContext, call);
            }
        }

        /// <summary>Puts a plug-in (or none) into DataEntry's "DataService" or "MediaService", as a login does.</summary>
        public static void SetService(string name, object service) => typeof(DataEntry).GetProperty(name).SetValue(DataEntry.Instance, service);

        /// <summary>The repository's root, the folder of WELTEVIA.sln above the tests' output.</summary>
        public static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "WELTEVIA.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>The parts' own code and views (Part/src, beside the part's project file) with that extension; the language file is not among them.</summary>
        public static IEnumerable<string> Sources(string extension) =>
            Directory.GetDirectories(RepoRoot())
                .Where(d => Directory.GetFiles(d, "*.csproj").Length > 0 && Directory.Exists(Path.Combine(d, "src")))
                .SelectMany(d => Directory.GetFiles(Path.Combine(d, "src"), "*" + extension, SearchOption.AllDirectories))
                .Where(f => Path.GetFileName(Path.GetDirectoryName(f)) != "Languages");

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
