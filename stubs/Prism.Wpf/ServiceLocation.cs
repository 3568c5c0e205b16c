// Stand-in for the Common Service Locator (Microsoft.Practices.ServiceLocation), written from the program's callers.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>
    /// Unlike the library's interface, this one does not extend IServiceProvider and lacks the
    /// generic GetAllInstances.
    /// </summary>
    public interface IServiceLocator
    {
        object GetInstance(Type serviceType);
        object GetInstance(Type serviceType, string key);
        IEnumerable<object> GetAllInstances(Type serviceType);
        TService GetInstance<TService>();
        TService GetInstance<TService>(string key);
    }

    public delegate IServiceLocator ServiceLocatorProvider();

    public static class ServiceLocator
    {
        private static ServiceLocatorProvider _provider;

        /// <summary>
        /// With no provider set this returns null; the library throws instead.
        /// </summary>
        public static IServiceLocator Current => _provider?.Invoke();

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider) { _provider = newProvider; }
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
        public ActivationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Base of locators: the typed calls go through DoGetInstance/DoGetAllInstances.</summary>
    public abstract class ServiceLocatorImplBase : IServiceLocator
    {
        public virtual object GetInstance(Type serviceType) => GetInstance(serviceType, null);

        public virtual object GetInstance(Type serviceType, string key)
        {
            try { return DoGetInstance(serviceType, key); }
            catch (Exception ex) when (!(ex is ActivationException)) { throw new ActivationException("Activation error: " + serviceType.Name + (key == null ? "" : " key " + key), ex); }
        }

        public virtual IEnumerable<object> GetAllInstances(Type serviceType)
        {
            try { return DoGetAllInstances(serviceType); }
            catch (Exception ex) when (!(ex is ActivationException)) { throw new ActivationException("Activation error: all of " + serviceType.Name, ex); }
        }

        public virtual TService GetInstance<TService>() => (TService)GetInstance(typeof(TService), null);
        public virtual TService GetInstance<TService>(string key) => (TService)GetInstance(typeof(TService), key);

        protected abstract object DoGetInstance(Type serviceType, string key);
        protected abstract IEnumerable<object> DoGetAllInstances(Type serviceType);
    }
}
