/*
 * Exports a class as IDataServer with Provider and Version metadata. DataEntry.Login matches on
 * Provider, ServerPluginsContainer on both, and a class can carry only one.
 */
using System;
using System.ComponentModel.Composition;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.DataCore.Services
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DataServerProviderAttribute : ExportAttribute, IServerProviderMetadata
    {
        public DataServerProviderAttribute()
            : base(typeof(IDataServer))
        {
        }
        public DeviceBrands Provider { get; set; }
        public DeviceVersions Version { get; set; }
    }
}
