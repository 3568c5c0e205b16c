/*
 * Exports a class as IMediaService with Provider and Version metadata. DataEntry.Login takes the
 * first whose Provider matches the login brand, and a class can carry only one.
 */
using System;
using System.ComponentModel.Composition;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.DataCore.Services
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class MediaServiceProviderAttribute : ExportAttribute, IServerProviderMetadata
    {
        public MediaServiceProviderAttribute()
            : base(typeof(IMediaService))
        {
        }
        public DeviceBrands Provider { get; set; }
        public DeviceVersions Version { get; set; }
    }
}
