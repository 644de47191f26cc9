/*
 * A background thread takes one connection at a time. It reads the request head byte by byte,
 * reads the body by its Content-Length, and replays the request with HttpWebRequest to the
 * absolute URL in the request line. It then buffers the whole answer and writes it back with
 * Connection: close. Only the method, the Authorization header and the body are carried over.
 * ProxyErrors counts the creation requests whose answer was replaced, and Dispose stops the
 * listener, which ends the thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// An HTTP proxy in front of the repository stand-in: it forwards every request, but answers
    /// a document creation with "502 Proxy Error" after the server has taken it.
    /// </summary>
    public sealed class ForwardingProxy : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port; Port reads it back once the listener
        /// has started.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public ForwardingProxy()
        {
            listener.Start();
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public int ProxyErrors { get; private set; }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // Accept fails once Dispose has stopped the listener; any failure here ends
                    // the thread.
                    return;
                }
                // Each connection carries one request and is handled on this thread, so a second
                // client waits until the first has been answered.
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    Forward(stream);
                }
            }
        }

        private void Forward(NetworkStream stream)
        {
            string[] head = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // A request sent to a proxy names an absolute URL in its request line, so the second
            // field is the full target.
            string[] requestLine = head[0].Split(' ');
            // Names are lower-cased so lookups ignore case; splitting at the first ": " keeps
            // whole any value that contains one.
            ILookup<string, string> headers = head.Skip(1).Select(line => line.Split(new[] { ": " }, 2, StringSplitOptions.None))
                .ToLookup(header => header[0].ToLowerInvariant(), header => header[1]);
            // HttpWebRequest may wait for 100 Continue before sending a body; answering at once
            // lets it send without that delay.
            if (headers["expect"].Any())
            {
                Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
            }
            // A request with no Content-Length header gets a zero-length body.
            byte[] body = new byte[headers["content-length"].Select(long.Parse).FirstOrDefault()];
            // Read can return fewer bytes than asked for, so it repeats until the body is
            // complete.
            for (int read = 0; read < body.Length;)
            {
                read += stream.Read(body, read, body.Length - read);
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestLine[1]);
            // With no proxy set, the replayed request goes straight to the server instead of
            // through any default proxy, this one included.
            request.Proxy = null;
            request.Method = requestLine[0];
            request.Headers[HttpRequestHeader.Authorization] = headers["authorization"].FirstOrDefault();
            if (body.Length > 0)
            {
                request.GetRequestStream().Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // An HTTP error answer is passed back with its own status.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (MemoryStream answer = new MemoryStream())
            {
                // The answer is read in full first, so the server has finished the creation before
                // the 502 goes out.
                response.GetResponseStream().CopyTo(answer);
                if (requestLine[1].Contains("/create?"))
                {
                    ProxyErrors++;
                    Write(stream, "HTTP/1.1 502 Proxy Error\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    return;
                }
                Write(stream, "HTTP/1.1 " + (int)response.StatusCode + " " + response.StatusDescription + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(answer.ToArray(), 0, (int)answer.Length);
            }
        }

        private static string ReadHead(NetworkStream stream)
        {
            StringBuilder head = new StringBuilder();
            // The head ends at the first blank line; each byte becomes one char, so only
            // single-byte text reads correctly.
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                head.Append((char)stream.ReadByte());
            }
            return head.ToString();
        }

        private static void Write(NetworkStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
