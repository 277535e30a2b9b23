/*
 * Sends one text request over a TCP connection and collects the reply into a memory stream. It
 * reads until the counted body bytes equal the Content-Length header or the peer closes. The
 * caller builds it with host, port and receive buffer size, then calls Connect, Send and Close in
 * that order, all on the same socket. Socket and other errors are shown in a message box instead
 * of being thrown, so callers learn of failure only from Connect's return value or an empty
 * stream.
 */
namespace OrionMobileWinMobile.DataSender
{
  using System;
  using System.Net.Sockets;
  using System.Text;
  using System.IO;
  using System.Net;
  
  class SocketDataSender
  {
    /// <summary>
    /// Created once in the constructor and shared by Connect, Send and Close; once Close has run,
    /// the socket cannot be connected again.
    /// </summary>
    Socket _sock;
    int _port;
    string _ip;
    int _packetSize;
    /// <summary>
    /// Loop flag for Send; it is set to true at the start of each Send.
    /// </summary>
    bool _isRecieve;

    public SocketDataSender(string ip,int port, int packetSize)
    {
      _sock = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
      _ip = ip;
      _port = port;
      _packetSize = packetSize;
    }

    public bool Connect()
    {
      try
      {
        // The host string always goes through DNS lookup, and only the first address returned is
        // tried. A failure shows a message and falls through, so the return value reports whether
        // the socket ended up connected.
        IPHostEntry ihe = Dns.GetHostEntry(_ip);
        IPAddress ia = ihe.AddressList[0];
        EndPoint ep = new IPEndPoint(ia,_port);
        _sock.Connect(ep);

      }
      catch(SocketException se)
      {
        System.Windows.Forms.MessageBox.Show(Properties.Resources.SocketErrorString + se.Message, Properties.Resources.ErrorString);
      }
      catch(Exception e)
      {
        System.Windows.Forms.MessageBox.Show(e.ToString(), Properties.Resources.ErrorString);
      }

      return _sock.Connected;
    }

    public void Close()
    {
      try
      {
        // A shutdown error is shown but does not stop the Close below, so the socket is released
        // either way.
        _sock.Shutdown(SocketShutdown.Both);
      }
      catch(SocketException se)
      {
        System.Windows.Forms.MessageBox.Show(Properties.Resources.SocketErrorString + se.ErrorCode.ToString(), Properties.Resources.ErrorString);
      }
      catch(Exception e)
      {
        System.Windows.Forms.MessageBox.Show(e.ToString(), Properties.Resources.ErrorString);
      }

      _sock.Close();
    }

    public void Send(string request, out MemoryStream mems, out int len)
    {
      mems = new MemoryStream();		
      int ContentLength = 0;
      try
      {

        // The request is encoded with the platform default code page, and the same encoding is
        // used below to read header text.
        byte[] byData = System.Text.Encoding.Default.GetBytes(request);
        _sock.Send(byData, SocketFlags.None);					

        byte[] buffer = new Byte[_packetSize];
        int size = 0;
        int bytes = 0;
        int count = 0;
										
        _isRecieve = true;

        while( _isRecieve )
        { 
          bytes = _sock.Receive(buffer,buffer.Length,SocketFlags.None);
          // The peer has closed the connection: nothing more will come
          if(bytes == 0)
          {
            _isRecieve = false;
            break;
          }
          mems.Write(buffer,0,bytes);
          size += bytes;
          // Once the headers are read, every packet is body
          if(ContentLength != 0)
          {
            count += bytes;
          }

          if(ContentLength == 0)
          {
            // Only the current packet is decoded and searched for the header.
            string content = System.Text.Encoding.Default.GetString(buffer,
                                                      0,
                                                      bytes);
										
            int findpos = content.IndexOf("Content-Length:");
            if(findpos != -1)
            {
              int len_pos = content.IndexOf("\r\n", findpos);
              if(len_pos != -1)
              {
                // Skips the 15 characters of "Content-Length:". For "Content-Length: 1234\r\n"
                // starting at 0, the line end is at 20 and the substring is " 1234"; int.Parse
                // accepts its leading space. A value that does not parse lands in the general
                // catch.
                string tmp = content.Substring(findpos + 14 + 1, len_pos - findpos - 14 - 1);
								
                ContentLength = int.Parse(tmp);

                // The blank line after the headers ends them, whichever header comes last; count
                // starts as the body bytes already in this packet.
                int content_pos = content.IndexOf("\r\n\r\n", len_pos);
                if(content_pos != -1)
                {
                  // With packet size 512 and the blank line at 98, count = 512 - 102 = 410 body
                  // bytes.
                  count = bytes - (content_pos + 4);
                }
              }
            }
          }

          // The loop stops once the counted body bytes equal Content-Length exactly; a read that
          // never reaches that number keeps it receiving until the peer closes.
          if(ContentLength == count)
          {
            _isRecieve = false;
            break;
          }
          System.Array.Clear(buffer,0,buffer.Length);
        }


      }
      catch(SocketException se)
      {
        System.Windows.Forms.MessageBox.Show(Properties.Resources.SocketErrorString + se.Message, Properties.Resources.ErrorString);
      }
      catch(Exception e)
      {
        System.Windows.Forms.MessageBox.Show(e.ToString(), Properties.Resources.ErrorString);
      }

      finally
      {
        // Assigned in finally so the out parameter is set even when an exception was caught. It
        // holds only the body length, while mems also holds the headers.
        len = ContentLength;  
      }
      // Rewound so the caller reads from the start, with capacity trimmed to the bytes received.
      mems.Position = 0;
      mems.Capacity = (int)mems.Length;
    }

    #region Propeties

    public string IP
    {
      get{ return _ip; }
      set{ _ip = value; }
    }

    public int Port
    {
      get{ return _port; }
      set{ _port = value; }
    }

    #endregion
  }
}
