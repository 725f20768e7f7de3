/*
 * Collects static helpers: Base64 string conversion, a reachability check that can warn the user
 * through MessageBox, dotted-version parsing, Windows API imports, and a typed reader for decoded
 * JSON tables. The helpers are independent of each other; only CheckNetWork depends on another
 * class.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using UnityEngine;

public class MyUtility : MonoBehaviour
{
    /// <summary>
    /// 参数32位，8字节表示一种连接，1字节表示一个标志
    /// </summary>
    private enum ConnectionState
    {
        /// <summary>
        /// 本机采用调制解调器上网
        /// </summary>
        INTERNET_CONNECTION_MODEM = 0x1,
        /// <summary>
        /// 本机采用局域网上网
        /// </summary>
        INTERNET_CONNECTION_LAN = 0x2,
        /// <summary>
        /// 本机连接代理服务器上网
        /// </summary>
        INTERNET_CONNECTION_PROXY = 0x4,
        /// <summary>
        /// 本机已经安装了RAS（远程访问服务）的设备，可被用于上网
        /// </summary>
        INTERNET_RAS_INSTALLED = 0x10,
        /// <summary>
        /// 本机采用离线方式上网
        /// </summary>
        INTERNET_CONNECTION_OFFLINE = 0x20,
        /// <summary>
        /// 本机设置了系统代理
        /// </summary>
        INTERNET_CONNECTION_CONFIGURED = 0x40

    }

    /// <summary>
    /// These imports resolve only where the named Windows DLLs exist, so calling them on other
    /// platforms throws at run time.
    /// </summary>
    [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", CharSet = CharSet.Auto)]
    extern static bool InternetGetConnectedState(ref ConnectionState lpdwFlags, int dwReserved);

    [DllImport("user32.dll", EntryPoint = "keybd_event")]
    public static extern void Keybd_event(byte bvk, byte bScan, int dwFlags, int dwExtraInfo);

    /// <summary>
    /// Reads typed values from a possibly null Hashtable, returning the given default for a null
    /// table, a missing key, a null value or a type mismatch.
    /// </summary>
    public class HashTableWrapper
    {
        private Hashtable tb;
        public HashTableWrapper(Hashtable tb)
        {
            SetData(tb);
        }

        public void SetData(Hashtable tb)
        {
            this.tb = tb;
        }

        public uint GetValue<T>(string k, uint defVal)
        {
            // Numbers are looked up as float and then truncated, so a stored 7.9 returns 7.
            float d = GetValue<float>(k, (float)defVal);
            return (uint)(int)d;
        }

        public int GetValue<T>(string k, int defVal)
        {
            float d = GetValue<float>(k, (float)defVal);
            return (int)d;
        }

        public T GetValue<T>(string k, T defVal)
        {
            if (tb == null)
            {
                return defVal;
            }

            if (tb.ContainsKey(k))
            {
                var value = tb[k];
                if (value == null)
                {
                    return defVal;
                }

                var type = value.GetType();
                // Only an exact runtime type match is returned; a boxed double requested as float,
                // for example, logs a warning and yields the default.
                if (type == typeof(T))
                {
                    return (T)value;
                }
                else
                {
                    Debug.LogWarning("GetValue: type error. T is" + typeof(T).Name + "    value is " + (value == null ? "null " : value.GetType().Name));
                }
            }

            return defVal;
        }
    }

    public static string EncryptString(string str)
    {
        // Base64 of the platform's default encoding; DecryptString reverses it only under the same
        // default encoding, and throws on text that is not valid Base64.
        byte[] bData = System.Text.Encoding.Default.GetBytes(str);
        return System.Convert.ToBase64String(bData);
    }

    public static string DecryptString(string str)
    {
        byte[] bData = System.Convert.FromBase64String(str);
        return System.Text.Encoding.Default.GetString(bData);
    }

    public static bool IsConnectedToInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static float stringToVersion(string v)
    {
        // Weights each dotted part by a power of ten counted from the right: "1.2.3" gives 1*100 +
        // 2*10 + 3 = 123. A null or empty string gives 0, and a non-numeric part makes int.Parse
        // throw.
        int result = 0;
        if (v != null && v.Length > 0)
        {
            string[] ns = v.Split('.');
            for (int i = 0, ii = ns.Length; i < ii; ++i)
            {
                int n = int.Parse(ns[i]);
                result += (n * (int)Mathf.Pow(10, (ii - 1 - i)));
            }
        }
        return result;
    }

    public static bool CheckNetWork(Action onOk = null)
    {
        if (!MyUtility.IsConnectedToInternet())
        {
            Debug.Log("网络连接失败");
            // Returns false at once; onOk runs later, when the user dismisses the notice.
            MessageBox.instance.ShowOK ("网络连接不稳定\n请重新连接网络", "我知道了", () => {
                if (onOk != null)
                {
                    onOk ();
                }
            });
            return false;
        }
        return true;
    }
}
