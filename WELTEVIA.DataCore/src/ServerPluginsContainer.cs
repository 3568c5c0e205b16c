/*
 * Finds plugin exports in the plugins folder beside this assembly by brand and version together.
 * The constructor builds a MEF container over that folder. Both lookups query it on demand with
 * GetExports and return the first export whose Provider and Version metadata both match, or null.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.DataCore
{
    internal class ServerPluginsContainer
    {
        CompositionContainer _container = null;
        /// <summary>
        /// Unlike DataEntry's constructor, this one does not catch exceptions, so a missing plugins
        /// folder, for example, reaches the caller.
        /// </summary>
        public ServerPluginsContainer()
        {
            var pluginDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\plugins";
            var catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new DirectoryCatalog(pluginDir));
            _container = new CompositionContainer(catalog);
            CompositionBatch compositionBatch = new CompositionBatch();
            compositionBatch.AddPart(this);
            this._container.Compose(compositionBatch);

        }

        public IDataServer CreateIDevice(DeviceBrands st, DeviceVersions version)
        {
            try
            {
                var ts = _container.GetExports<IDataServer, IServerProviderMetadata>();
                foreach (var t in ts)
                {
                    if (t.Metadata.Provider == st
                        && t.Metadata.Version == version)
                    {
                        // Reading Value makes the container create or hand back the part. A null
                        // result means either no match or a logged exception.
                        return t.Value as IDataServer;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                VSBase.Log.Logger.Exp(e);
                return null;
            }
        }
        /// <summary>
        /// Returns the Lazy without reading Value, so the part is not created until the caller
        /// reads it.
        /// </summary>
        public Lazy<T, IServerProviderMetadata> Export<T>(DeviceBrands st, DeviceVersions version) 
        {
            try
            {
                var ts = _container.GetExports<T, IServerProviderMetadata>();
                foreach (var t in ts)
                {
                    if (t.Metadata.Provider == st
                        && t.Metadata.Version == version)
                    {
                        return t;
                    }
                }
                return null;
            }
            catch (Exception e )
            {
                VSBase.Log.Logger.Exp(e);
                return null;
            }
        }
    }
}
