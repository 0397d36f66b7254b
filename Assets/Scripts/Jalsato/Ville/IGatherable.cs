using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    /// <summary>
    /// CommunicationEngine のキューで、後から来たリクエストをまとめて送れるリクエストです。
    /// </summary>
    public interface IGatherable
    {
        /// <summary>request をこのリクエストにまとめられるか</summary>
        bool IsGatherable(Request request);

        /// <summary>request をこのリクエストにまとめる</summary>
        void Gather(Request request);
    }
}
