// Server stand-in, the notice web server (LoginConfig's NoticeIP): answers an HTTP GET of
// /DBConfig/Notice.xml, the server notice that ButtonServerNotice downloads, with
// src/Resources/Data/ServerNotice.xml; any other path is not found.
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

namespace Server
{
    public class NoticePart
    {
        readonly LoopbackListener m_Listener;

        public NoticePart(int port)
        {
            m_Listener = new LoopbackListener(port, "Notice", Serve);
        }

        public int Port { get { return m_Listener.Port; } }

        public void Stop() { m_Listener.Stop(); }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                    for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine()) { }
                    byte[] body = request.Length > 1 && request[0] == "GET" && request[1] == "/DBConfig/Notice.xml"
                        ? File.ReadAllBytes(Path.Combine(EnginePaths.ResourcesPath, "Data", "ServerNotice.xml")) : null;
                    string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/xml\r\nContent-Length: "
                        + (body == null ? 0 : body.Length) + "\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    if (body != null) stream.Write(body, 0, body.Length);
                }
                catch (IOException) { }
            }
        }
    }
}
