using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// HTTP网络通讯状态管理类
/// </summary>
internal class RequestState
{
    /// <summary>
    /// 读取数据的缓冲大小为8K
    /// </summary>
    public const int m_buffetSize = 8192;

    /// <summary>
    /// 保存请求返回的数据
    /// </summary>
    public StringBuilder m_requestData;

    /// <summary>
    /// 保存读取的数据
    /// </summary>
    public byte[] m_bufferRead;

    /// <summary>
    /// HttpWebRequest对象，用于请求
    /// </summary>
    public WebRequest m_request;

    /// <summary>
    /// Http请求响应对象
    /// </summary>
    public WebResponse m_response;

    /// <summary>
    /// 请求响应流对象
    /// </summary>
    public Stream m_streamResponse;

    /// <summary>
    /// 构造函数
    /// </summary>
    public RequestState()
    {
        // The read buffer is allocated once at 8192 bytes, matching m_buffetSize.
        m_bufferRead = new byte[m_buffetSize];
        m_requestData = new StringBuilder(string.Empty);
        m_request = null;
        m_streamResponse = null;
    }
}
