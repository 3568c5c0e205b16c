using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Infrastructure.Services
{
    /// <summary>
    /// GPS服务
    /// </summary>
    public interface IGPSService
    {
        /// <summary>
        /// 启动GPS模块
        /// </summary>
        void Start();

        /// <summary>
        /// 终止GPS模块
        /// </summary>
        void Stop();
    }
}
