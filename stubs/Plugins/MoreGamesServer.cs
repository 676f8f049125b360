// Stand-in for the more-games web server that moreInfo reads: a small HTTP server on 127.0.0.1 serving files from a folder.
// A request path is a file under the folder, the query ignored: the list behind "/MoreGame/test2.php?platform=googleplay"
// is the file MoreGame/test2.php (a JSON array of {"Version", "mainID", ...}), the pictures are
// MoreGame/MoreImage/logo_googleplay/<mainID>.png and MoreGame/MoreImage/bg_googleplay/<mainID>.png.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public static class MoreGamesServer
{
    /// <summary>The host name moreInfo's addresses use.</summary>
    public const string HostName = "moregames.example";

    private static TcpListener listener;
    private static string root;

    /// <summary>Serves `folder` on a free port of 127.0.0.1, points WWW's HostName there, and returns the port.</summary>
    public static int Start(string folder)
    {
        Stop();
        root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        TcpListener own = listener;
        Thread thread = new Thread(() => Serve(own)) { IsBackground = true, Name = "MoreGamesServer" };
        thread.Start();
        lock (WWW.HostMap) WWW.HostMap[HostName] = "127.0.0.1:" + port;
        return port;
    }

    public static void Stop()
    {
        if (listener == null) return;
        listener.Stop();
        listener = null;
        lock (WWW.HostMap) WWW.HostMap.Remove(HostName);
    }

    private static void Serve(TcpListener own)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = own.AcceptTcpClient();
            }
            catch (Exception)
            {
                return; // stopped
            }
            ThreadPool.QueueUserWorkItem(_ => Answer(client));
        }
    }

    private static void Answer(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                string request = ReadHead(stream);
                string[] parts = request.Split(' ');
                byte[] body = null;
                if (parts.Length >= 2 && parts[0] == "GET") body = Load(parts[1]);
                string status = body != null ? "200 OK" : "404 Not Found";
                if (body == null) body = Encoding.UTF8.GetBytes("not found");
                string head = "HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nContent-Type: " +
                              (parts.Length >= 2 && parts[1].Contains(".png") ? "image/png" : "text/plain; charset=utf-8") +
                              "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
                stream.Flush();
            }
            catch (IOException)
            {
            }
        }
    }

    private static string ReadHead(NetworkStream stream)
    {
        StringBuilder sb = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0 && sb.Length < 8192)
        {
            sb.Append((char)b);
            if (sb.Length >= 4 && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n") break;
        }
        int end = sb.ToString().IndexOf("\r\n", StringComparison.Ordinal);
        return end >= 0 ? sb.ToString(0, end) : sb.ToString();
    }

    /// <summary>The file for a request path, or null when it is missing or outside the folder.</summary>
    private static byte[] Load(string target)
    {
        string path = target;
        int q = path.IndexOf('?');
        if (q >= 0) path = path.Substring(0, q);
        path = Uri.UnescapeDataString(path).TrimStart('/');
        string full = Path.GetFullPath(Path.Combine(root, path));
        if (!full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full)) return null;
        return File.ReadAllBytes(full);
    }
}
