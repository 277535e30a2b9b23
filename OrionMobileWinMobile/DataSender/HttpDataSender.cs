/*
 * Sends HTTP GET requests two ways and turns the answers into text lines, a single string or a
 * bitmap. The static methods go through HttpWebRequest. The instance methods write a raw request
 * over a SocketDataSender connection, read the reply with HttpParser and return the status code
 * through an out parameter. Both text paths end in a method that yields a MemoryStream, which the
 * list and string wrappers read line by line, so failures come back as text rather than
 * exceptions. When a request is refused, the answer becomes the value of the response header named
 * by exceptionHeaderField, which lets a caller pick up an authentication challenge from a first
 * request without credentials.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using OrionMobileWinMobile.Tools;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace OrionMobileWinMobile.DataSender
{
    //Этот класс посылает HTTP запросы и принимает ответы
    public class HttpDataSender
    {
        /// <summary>
        /// Connection used by all instance methods: created in the constructor, opened by Connect
        /// and closed by Close.
        /// </summary>
        SocketDataSender _socketDataSender;

        //Посылает запрос и получает ответ в виде строки
        public static string HTTPSendRequestStringResponse(string url, string authorization, string exceptionHeaderField)
        {
            string result = "";
            // Only the first line of the answer is kept; an empty answer yields "", and on failure
            // this is the first line of the error text.
            ArrayList list = HTTPSendRequestArrayListResponse(url, authorization, exceptionHeaderField);
            if (list.Count > 0)
            {
                result = list[0].ToString();
            }
            return result;
        }
        
        //Посылает запрос и получает ответ в виде списка строк
        public static ArrayList HTTPSendRequestArrayListResponse(string url, string authorization, string exceptionHeaderField)
        {
            ArrayList resultList = new ArrayList();
            try
            {
                // Nothing is thrown to the caller: HTTPSendRequest already turns errors into
                // stream content, and anything raised here is added as a line, so error text and
                // data look alike to the caller.
                MemoryStream stream = HTTPSendRequest(url, authorization, exceptionHeaderField);
                // Read back with Encoding.Default, the same encoding used to write error text into
                // the stream.
                StreamReader sr = new StreamReader(stream, Encoding.Default);
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    resultList.Add(line);
                }
                sr.Close();
            }
            catch (Exception e)
            {
                resultList.Add(e.ToString());
            }
            return resultList;
        }
        
        //Посылает запрос и получает ответ в виде изображения
        public static Image HTTPSendRequestImageResponse(string url, string authorization, string exceptionHeaderField)
        {
            Image im = null;
            try
            {
                // Unlike the text path, the bitmap is decoded straight from the network stream
                // without buffering it first.
                HttpWebRequest hr = (HttpWebRequest)HttpWebRequest.Create(url);
                if (authorization != "")
                {
                    hr.Headers.Add("Authorization", authorization);
                }
                HttpWebResponse resp = (HttpWebResponse)hr.GetResponse();

                Stream imageStream = resp.GetResponseStream();
                
                // The finally closes stream and response even when Bitmap cannot decode the data;
                // that error is not a WebException, so it leaves this method.
                try
                {
                    im = new Bitmap(imageStream);
                }
                finally
                {
                    imageStream.Close();
                    resp.Close();
                }
            }
            catch (WebException we)
            {
                // No response at all when the server can't be reached
                HttpWebResponse resp = (HttpWebResponse)we.Response;
                // Any HTTP error or an unreachable server yields a null image.
                im = null;
                if (resp != null)
                {
                    string text = resp.GetResponseHeader(exceptionHeaderField);
                    resp.Close();
                }
            }
            return im;
        }

        //Посылает запрос и получает ответ в виде потока байтов
        static MemoryStream HTTPSendRequest(string url, string authorization, string exceptionHeaderField)
        {
            MemoryStream stream;
            try
            {
                HttpWebRequest hr = (HttpWebRequest)HttpWebRequest.Create(url);
                if (authorization != "")
                {
                    hr.Headers.Add("Authorization", authorization);
                }
                HttpWebResponse resp = (HttpWebResponse)hr.GetResponse();

                Stream strm = resp.GetResponseStream();
                // The whole body is copied into memory in 4096-byte chunks so the response can be
                // closed before the caller reads it.
                stream = new MemoryStream();
                byte[] buffer = new byte[4096];
                int read;
                while ((read = strm.Read(buffer, 0, buffer.Length)) > 0)
                {
                    stream.Write(buffer, 0, read);
                }
                // Rewind so the caller's StreamReader starts from the first byte.
                stream.Position = 0;

                strm.Close();
                resp.Close();
            }
            catch (WebException we)
            {
                // No response at all when the server can't be reached: its message is the answer
                HttpWebResponse resp = (HttpWebResponse)we.Response;
                // With a response, such as a 401, the answer becomes the value of the header named
                // by exceptionHeaderField, for example the WWW-Authenticate challenge.
                string text = resp == null ? we.Message : resp.GetResponseHeader(exceptionHeaderField);
                byte[] data = Encoding.Default.GetBytes(text);
                stream = new MemoryStream(data);
                if (resp != null)
                {
                    resp.Close();
                }
            }
            catch (Exception e)
            {
                // Any other failure, such as a malformed URL that HttpWebRequest.Create rejects,
                // returns its message as the answer.
                string text = e.Message;
                byte[] data = Encoding.Default.GetBytes(text);
                stream = new MemoryStream(data);
            }
            return stream;
        }

        /// <summary>
        /// Only builds the socket sender; no connection is opened until Connect.
        /// </summary>
        public HttpDataSender(string ip, int port, int packetSize)
        {
            _socketDataSender = new SocketDataSender(ip, port, packetSize);
        }

        //Подключает сокет
        public bool Connect()
        {
            // PartitionControl.Run calls this once before any request and ends its worker when it
            // returns false.
            return _socketDataSender.Connect();
        }

        //Закрывает сокет
        public void Close()
        {
            _socketDataSender.Close();
        }

        //Посылает запрос и получает ответ в виде строки
        public string SendRequestStringResponse(string url, string authorization, string exceptionHeaderField, out int resCode)
        {
            string result = "";
            // resCode is 0 when SendRequest throws before reporting a status.
            ArrayList list = SendRequestArrayListResponse(url, authorization, exceptionHeaderField, out resCode);
            if (list.Count > 0)
            {
                result = list[0].ToString();
            }
            return result;
        }
        
        //Посылает запрос и получает ответ в виде списка строк
        public ArrayList SendRequestArrayListResponse(string url, string authorization, string exceptionHeaderField, out int resCode)
        {
            ArrayList resultList = new ArrayList();
            int res = 0;
            try
            {
                // res keeps its initial 0 if SendRequest throws, because SendRequest assigns its
                // out parameter only at its end.
                MemoryStream stream = SendRequest(url, authorization, exceptionHeaderField, out res);
                StreamReader sr = new StreamReader(stream, Encoding.Default);
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    resultList.Add(line);
                }
                sr.Close();
            }
            catch (Exception e)
            {
                resultList.Add(e.ToString());
            }
            resCode = res;
            return resultList;
        }

        //Посылает запрос и получает ответ в виде изображения
        public Image SendRequestImageResponse(string url, string authorization, string exceptionHeaderField, out int state)
        {
            Image resultImage = null;
            // state stays 0 unless a 200 body decodes into a bitmap and its trailing bytes are
            // read.
            state = 0;
            MemoryStream stream = null;
            try
            {
                WebHeaderCollection headers = new WebHeaderCollection();
                if (authorization != "")
                {
                    headers.Add("Authorization", authorization);
                }
                headers.Add("Host", _socketDataSender.IP);

                // The raw request is the GET line followed by the serialized header collection;
                // url is a path with query string, as PartitionControl passes it.
                String data = "GET ";
                data += url + " HTTP/1.1\r\n";
                data += headers.ToString();
                int res;
                // One exchange at a time on the connection, whichever thread asks
                lock (_socketDataSender)
                {
                    _socketDataSender.Send(data, out stream, out res);
                }
                // A non-200 status leaves the raw reply in stream but skips decoding, so the
                // result is null.
                if (stream != null)
                {
                    HttpParser parser = new HttpParser(stream);
                    int respCode = parser.GetResponseCode();
                    if (respCode == 200)
                    {
                        stream = parser.GetBodyMemoryStream();
                    }
                    if (stream != null && stream.Length > 0 && respCode == 200)
                    {
                        resultImage = new Bitmap(stream);

                        byte[] buf = new byte[25];

                        // The state is the last of the 25 bytes that follow the image; the
                        // Bitmap may have read the stream past them.
                        stream.Seek(-25, SeekOrigin.End);
                        stream.Read(buf, 0, 25);
                        // For example, a 1000-byte body is read from position 975, and state is
                        // the byte at position 999.
                        state = buf[24];

                        stream.Flush();
                        stream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                resultImage = null;
                // Errors, including a body shorter than 25 bytes where the seek fails, show a
                // message box on the calling thread and yield null even if the bitmap was already
                // built.
                MessageBox.Show(e.ToString(), Properties.Resources.ErrorString);
            }
            return resultImage;
        }

        //Посылает запрос и получает ответ в виде потока байтов
        MemoryStream SendRequest(string url, string authorization, string exceptionHeaderField, out int resCode)
        {
            MemoryStream stream;
            WebHeaderCollection headers = new WebHeaderCollection();
            if (authorization != "")
            {
                headers.Add("Authorization", authorization);
            }
            // Host is the socket's IP, without the port.
            headers.Add("Host", _socketDataSender.IP);

            String data = "GET ";
            data += url + " HTTP/1.1\r\n";
            data += headers.ToString();
            int res;
            // One exchange at a time on the connection, whichever thread asks
            lock (_socketDataSender)
            {
                _socketDataSender.Send(data, out stream, out res);
            }
            
            HttpParser parser = new HttpParser(stream);
            int respCode = parser.GetResponseCode();
            // A 401 is answered with the value of the header named by exceptionHeaderField, as in
            // HTTPSendRequest, so a first request without authorization yields the challenge that
            // PartitionControl hands to Authorizer.
            if (respCode == 401)
            {
                string respBody = parser.GetHeaderFieldValue(exceptionHeaderField);
                byte[] data2 = Encoding.Default.GetBytes(respBody);
                stream = new MemoryStream(data2);
            }
            if (respCode == 200)
            {
                string body = parser.GetBody();
                // The body is cut to Content-Length clamped to 0..body.Length: 10 with a
                // 12-character body keeps 10 characters, 20 keeps all 12, and -5 keeps none; a
                // missing or non-numeric header makes int.Parse throw to the caller.
                int contentLength = int.Parse(parser.GetHeaderFieldValue("Content-Length"));
                contentLength = Math.Max(0, Math.Min(contentLength, body.Length));
                byte[] data2 = Encoding.Default.GetBytes(body.Substring(0, contentLength));
                stream = new MemoryStream(data2);
            }

            // Any other status returns the socket's stream as it came, and the status still goes
            // out through resCode.
            resCode = respCode;
            return stream;
        }
    }
}
