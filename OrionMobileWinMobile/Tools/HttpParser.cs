/*
 * Splits a raw HTTP response held in a memory stream into text lines and answers questions about
 * it: status code, a header value, the body as text, or the body bytes. Lines are decoded with
 * code page 1251; the raw bytes are kept separately so the body can be cut out by Content-Length.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows.Forms;

namespace OrionMobileWinMobile.Tools
{
    public class HttpParser
    {
		#region Global class fields
        
        private ArrayList _httpPack;
        private MemoryStream _mems;
        
		#endregion Global class fields

        public HttpParser(MemoryStream ms)
        {
            // Both streams wrap the same underlying buffer; one is read to the end as text and
            // closed, the other stays for byte access.
            _mems = new MemoryStream(ms.GetBuffer());

            MemoryStream bufferStream = new MemoryStream(ms.GetBuffer());

            _httpPack = new ArrayList();
            
            StreamReader httpReader = new StreamReader(bufferStream, Encoding.GetEncoding(1251));
            while (!httpReader.EndOfStream)
            {
                string str = httpReader.ReadLine();
                _httpPack.Add(str);
            }
            httpReader.Close();
        }

        public int GetResponseCode()
        {
            int result = 200;
            string firstHeader = (string)_httpPack[0];
            try
            {
                //Parse http code of HTTP/1.0 or HTTP/1.1
                int offset = firstHeader.IndexOf(@"HTTP/1.");
                // The code starts nine characters after the match, the length of "HTTP/1.x ": for
                // "HTTP/1.1 401 Unauthorized" the next space is at 12, giving "401". With no
                // status line or no space after the code, the exception is swallowed and 200 is
                // returned.
                int offsetFin = firstHeader.IndexOf(" ", offset + 4 + 1 + 3 + 1);
                firstHeader = firstHeader.Substring(offset + 4 + 1 + 3 + 1, offsetFin - offset - 4 - 1 - 3 - 1);

                result = int.Parse(firstHeader);
            }
            catch (Exception e)
            {
                e.ToString();
            }

            return result;
        }

        public string GetHeaderFieldValue(string fieldName)
        {
            string fieldValue = "";
            
            for (int i = 0; i < _httpPack.Count; i++)
            {
                string str = (string)_httpPack[i];
                // The headers end at the blank line, the body follows
                if (str == "")
                {
                    break;
                }
                
                // A line matches when it contains the name and a colon anywhere; the value starts
                // one character past the colon, a later match replaces an earlier one, and no
                // match returns an empty string.
                int offset = str.IndexOf(fieldName + ":");
                if (offset != -1)
                {
                    fieldValue = str.Substring(offset + fieldName.Length + 1 + 1);
                }
            }
            
            return fieldValue;
        }

        public string GetBody()
        {
            string body = "";
            
            // With no blank line the index is -1 and the whole packet is returned; each line gets
            // CRLF appended, including the last.
            int offset = _httpPack.IndexOf("");
            
            for (int i = offset + 1; i < _httpPack.Count; i++)
            {
                body = body + (string)_httpPack[i] + "\r\n";
            }

            return body;
        }

        public MemoryStream GetBodyMemoryStream()
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                string str = GetHeaderFieldValue("Content-Length");
                if (str != "")
                {
                    int contentLength = int.Parse(str);
                    byte[] buff = new byte[_mems.Length];
                    // The body is the last Content-Length bytes: 1200 bytes with Content-Length
                    // 1000 start at 200. Without the header, or when the length is not below the
                    // buffer size, an empty stream is returned; a parse failure shows a message
                    // and returns null.
                    int offset = (int)_mems.Length - contentLength;
                    if (offset > 0)
                    {
                        _mems.Position = 0;
                        _mems.Read(buff, 0, buff.Length);
                        ms = new MemoryStream(buff, offset, contentLength);
                    }
                }
            }
            catch (Exception e)
            {
                ms = null;
                e.ToString();
                MessageBox.Show(OrionMobileWinMobile.Properties.Resources.ParseErrorString,OrionMobileWinMobile.Properties.Resources.ErrorString);
            }
            return ms;
        }
    }
}
