/*
 * Fetches the current time from internet time servers, and the object survives scene loads.
 * getWebTime sends one 48-byte NTP request over UDP and converts the reply's transmit timestamp to
 * local time. DataStandardTime tries a table of daytime servers over TCP in turn, parses the first
 * reply and shifts it by eight hours. Start only logs the DataStandardTime result, and both
 * methods block the calling thread while they wait on the network.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

//时间不能离线计算
public class NetworkTimer : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start()
    {
        Debug.LogError("CurTime = " + DataStandardTime());
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 时间
    //得到网络时间  这个是返回网络时间调用方法//：暂时不使用（第三个）
    public System.DateTime getWebTime()
    {
        const string ntpServer = "ntp1.aliyun.com";

        // NTP消息长度为48字节（384位）
        // 数组第一个字母包含LI，VN，Mode字段。这三组是8bit被包含在第一个字节。所以这个字节（B0）等于LI（0）VN（011） Mode（011）。
        byte[] ntpData = new byte[48];
        ntpData[0] = 0x1B;
        IPAddress[] addresses = Dns.GetHostEntry(ntpServer).AddressList;
        foreach (IPAddress ip in addresses)
        {
            Debug.LogError("IP:" + ip);
        }
        //得到第一个ip地址
        IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123); // 123端口是NTP服务的UDP通讯标准端口

        // 通过UDP连接服务器
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        socket.Connect(ipEndPoint);
        socket.ReceiveTimeout = 3000;//3秒超时

        //发送收取
        try
        {
            socket.Send(ntpData);
            socket.Receive(ntpData);
        }
        finally
        {
            // 关闭连接
            socket.Close();
        }

        // 解析服务器响应的数据包40-47字节，包含这秒的小数位，并转换为秒
        ulong intPart = System.BitConverter.ToUInt32(ntpData, 40);
        ulong fractPart = System.BitConverter.ToUInt32(ntpData, 44);

        // 将网络序转换成本地序
        intPart = swapEndian(intPart);
        fractPart = swapEndian(fractPart);

        //调整精度获得细粒度 
        ulong milliseconds = (intPart * 1000ul) + ((fractPart * 1000ul) / 0x100000000ul);

        // 从1900年1月1号加上超时的毫秒值，获得UTC值
        System.DateTime networkDateTime = (new System.DateTime(1900, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).AddMilliseconds((double)milliseconds);

        //将UTC转换为本地时间
        return networkDateTime.ToLocalTime();
    }

    public System.DateTime DataStandardTime()
    {
        string[,] timeSrvMatrix = new string[7, 2];  /*匹配时间服务器地址*/
        // Sets the order in which servers are tried: row 6 first, then rows 0 to 5. Column 1 of
        // each row holds the port.
        int[] arrDay = { 6, 0, 1, 2, 3, 4, 5 };
        timeSrvMatrix[0, 0] = "time-b.nist.gov";
        timeSrvMatrix[0, 1] = "13";
        timeSrvMatrix[1, 0] = "time-a.timefreq.bldrdoc.gov";
        timeSrvMatrix[1, 1] = "13";
        timeSrvMatrix[2, 0] = "time-b.timefreq.bldrdoc.gov";
        timeSrvMatrix[2, 1] = "13";
        timeSrvMatrix[3, 0] = "time-c.timefreq.bldrdoc.gov";
        timeSrvMatrix[3, 1] = "13";
        timeSrvMatrix[4, 0] = "utcnist.colorado.edu";
        timeSrvMatrix[4, 1] = "13";
        timeSrvMatrix[5, 0] = "time.nist.gov";
        timeSrvMatrix[5, 1] = "13";
        timeSrvMatrix[6, 0] = "cn.ntp.org.cn";
        timeSrvMatrix[6, 1] = "80";

        string hostName;
        byte[] buffer = new byte[1024];
        int bytesRead = 0;
        TcpClient client = null;
        for (int i = 0; i < arrDay.Length; i++)
        {
            hostName = timeSrvMatrix[arrDay[i], 0];
            Debug.LogError("hostName:" + hostName);
            try
            {
                client = new TcpClient();
                client.ReceiveTimeout = 3000;//3秒超时
                client.Connect(hostName, Convert.ToInt32(timeSrvMatrix[arrDay[i], 1]));
                bytesRead = client.GetStream().Read(buffer, 0, buffer.Length);
            }
            catch (Exception)
            {
                Debug.LogError("错误!");
                continue;
            }
            finally
            {
                if (client != null)
                {
                    client.Close();
                }
            }
            // Reached only when both the connect and the read succeeded, so the first server that
            // answers wins. When all seven fail, bytesRead stays 0.
            break;
        }

        //Checking for a good response
        char[] spearator = { ' ' };
        DateTime dat = new DateTime();
        String response = Encoding.ASCII.GetString(buffer, 0, bytesRead);
        Debug.LogError("ntp time:" + response);

        // An empty reply means no server answered, and the default DateTime (year 1) is returned
        // as the failure value.
        if (response.Equals(string.Empty) || response.Equals(" "))
        {
            Debug.LogError("str1 = " + response);
            return dat;
        }
        String[] tmpStrArray = response.Split(spearator);

        // Checking  Date and Time string format.
        if (tmpStrArray.Length < 3 || !System.DateTime.TryParse(tmpStrArray[1] + " " + tmpStrArray[2], out dat))
        {
            return new DateTime();
        }
        dat = dat.AddHours(8);//东8区加8  //返回加8时区的时间
        return dat;
    }
    /// <summary>
    /// Reverses the byte order of the low 32 bits; for example, 0x11223344 becomes 0x44332211.
    /// BitConverter reads the field in machine order, and on a little-endian machine the swap turns
    /// the big-endian wire value into its number.
    /// </summary>
    uint swapEndian(ulong x)
    {
        return (uint)(((x & 0x000000ff) << 24) +
                       ((x & 0x0000ff00) << 8) +
                       ((x & 0x00ff0000) >> 8) +
                       ((x & 0xff000000) >> 24));
    }
    #endregion
}
