/*
 * Model for an IO point: a BaseModel whose ModelType is always ModelTypes.IO, plus an integer
 * Index.
 */
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Media
{
    public class IO : BaseModel
    {
        /// <summary>
        /// 模型类型
        /// </summary>
        public override ModelTypes ModelType
        {
            get
            {
                return ModelTypes.IO;
            }
        }
        private int _index;
        public int Index { get => _index; set => _index = value; }
    }
}
