/*
 * Company entity that adds only its ModelType, Company, to what BaseModel holds.
 */
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    /// <summary>
    /// 企业
    /// </summary>
    public class Company: BaseModel
    {
        public override ModelTypes ModelType { get { return ModelTypes.Company; }}
    }
}
