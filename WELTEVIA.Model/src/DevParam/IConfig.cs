/*
 * Lets code read which ConfigCatalog group an object belongs to.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    public interface IConfig
    {
        ConfigCatalog Catalog { get; }
    }

}
