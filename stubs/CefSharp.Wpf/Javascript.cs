// Stand-in for CefSharp's script types (the embedded Chromium browser library): JavascriptResponse,
// JavascriptObjectRepository and BindingOptions, as UCCef uses them.
using System.Collections.Generic;

namespace CefSharp
{
    /// <summary>
    /// Outcome of a script evaluation.
    /// </summary>
    public class JavascriptResponse
    {
        public bool Success { get; set; }

        public object Result { get; set; }
    }

    /// <summary>
    /// How a registered object's values are bound to script values.
    /// </summary>
    public class BindingOptions
    {
        public static BindingOptions DefaultBinder
        {
            get { return new BindingOptions(); }
        }
    }

    /// <summary>
    /// Holds the .NET objects a page may call, by the name the page uses.
    /// </summary>
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        /// <summary>
        /// Registers the object under the name; registering a name again replaces its object.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
            _objects[name] = objectToBind;
        }
    }
}
